/*
 * Provides IRegistryService with a class body that declares no members.
 */
namespace SimplePacking.Model.OperatorWorkplace.Services.Printer
{
    class RegistryService : IRegistryService
    {
    }
}
