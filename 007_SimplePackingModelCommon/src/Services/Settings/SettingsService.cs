/*
 * Stores settings objects as indented JSON through IConfigFileProvider, one config entry per type,
 * keyed by the type's simple name, so two types with the same name share an entry. Reading falls
 * back to a new default instance when the entry is missing. Writing saves first, then notifies
 * every registered ISettingsMonitor<T>.
 */
using Melvania.Logs;
using FluentResults;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SimplePacking.Model.Common.Services.Config;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Model.Common.Services.Settings;

internal class SettingsService
    (IConfigFileProvider        configFileProvider,
     IServiceProvider           serviceProvider,
     Microsoft.Extensions.Logging.ILogger<SettingsService> logger)
    : ISettingsService
{
    public async Task<Result<T>> GetSettingsAsync<T>(CancellationToken ct)
    {
        var result = await configFileProvider.LoadConfigAsync(typeof(T).Name, ct);
        if (result.IsSuccess)
        {
            using var msReader = new MemoryStream(result.Value);
            using var sr = new StreamReader(msReader);
            using var reader = new JsonTextReader(sr);
            try {
                var res = JsonSerializer.Create().Deserialize<T>(reader);
                // Content that deserializes to null, such as an empty entry or the JSON literal
                // null, yields a default T, which requires a public parameterless constructor.
                return Result.Ok(res ?? Activator.CreateInstance<T>());
            } 
            catch (Exception exp)
            {
                logger.LogError(exp, "Failed to deserialize {TypeName} from config", typeof(T).Name);
                return Result.Fail(new ExceptionalError(exp));
            }
        }

        // A missing file gives callers default settings; any other load failure passes its errors
        // through unchanged.
        if (result.HasError<FileNotFoundError>())
        {
            return Result.Ok(Activator.CreateInstance<T>());
        }

        return Result.Fail(result.Errors);
    }

    public async Task PutSettingsAsync<T>(T settings, CancellationToken ct)
    {
        var serialized = JsonConvert.SerializeObject(settings, Formatting.Indented);
        
        await configFileProvider.SaveConfigAsync(typeof(T).Name, Encoding.UTF8.GetBytes(serialized), ct);

        // Monitors are resolved on each call and awaited one after another, after the save.
        var monitorsForParticularSetting = serviceProvider.GetServices<ISettingsMonitor<T>>();
        foreach (var monitor in monitorsForParticularSetting)
        {
            await monitor.HandleSettingsChanged(settings, ct);
        }
    }
}
