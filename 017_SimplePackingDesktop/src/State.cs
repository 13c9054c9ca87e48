namespace SimplePackingDesktop
{
    /// <summary>
    /// Why a label could not be printed; shown to the operator as the code PS_n.
    /// </summary>
    public enum State
    {
        Ok = 0,
        NoPrinter = 1,
        PrinterNotFound = 2,
        RenderError = 3,
        PrintError = 4
    }
}
