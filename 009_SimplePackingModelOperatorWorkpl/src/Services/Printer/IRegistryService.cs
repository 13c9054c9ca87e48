namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    /// <summary>
    /// Registered with the printer services; nothing calls a member of it.
    /// </summary>
    public interface IRegistryService
    {
    }
}
