namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    /// <summary>
    /// A printer labels can be sent to. Id is what the workplace settings store to pick it, DPI is
    /// the resolution labels are rendered at for it.
    /// </summary>
    public class Printer
    {
        public Printer(string id, int dpi)
        {
            Id = id;
            DPI = dpi;
        }

        public string Id { get; }

        public int DPI { get; }

        public override string ToString()
        {
            return Id;
        }
    }
}
