/*
 * Static holder of the root IServiceProvider, set once by Program.Main and read by Printer.
 */
namespace SimplePackingDesktop
{
    public static class ServiceLocator
    {
        public static IServiceProvider ServiceProvider { get; private set; }

        public static void SetLocation(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }
    }
}
