namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// An element with a place in the drawing order: higher values are drawn later, on top.
    /// </summary>
    public interface IZindex
    {
        int ZIndex { get; set; }
    }
}
