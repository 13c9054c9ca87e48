namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// State of the group printing run.
    /// </summary>
    public enum CurrentState
    {
        Stopped,
        Started,
        Paused,
        Error
    }

    /// <summary>
    /// What one group printing run prints: the label, the copies of each and how many labels remain.
    /// </summary>
    public class PrintingThreadParameters
    {
        public Common.Label.LabelTemplate2024 LabelTemplate { get; set; }
        public int NumberOfCopies { get; set; }
        public int RequiredLabels { get; set; }
    }
}
