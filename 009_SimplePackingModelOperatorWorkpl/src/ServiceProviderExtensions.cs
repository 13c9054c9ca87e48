/*
 * Runs asynchronous start-up work on a built provider by resolving the DirectPrinterService
 * singleton and awaiting its InitAsync; it requires the AddWorkplaceModel registrations to be
 * present.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.DependencyInjection;

using SimplePacking.Model.OperatorWorkplace.Services.Printer;

namespace SimplePacking.Model.OperatorWorkplace.Services
{
    public static class ServiceProviderExtensions
    {
        public static async Task InitializeAsync(this IServiceProvider sp, CancellationToken ct)
        {
            var directPrinterService = sp.GetRequiredService<DirectPrinterService>();
            await directPrinterService.InitAsync(ct);
        }
    }
}
