/*
 * Contract for saving and loading named config files as raw bytes; a missing file on load is
 * reported through Result.
 */
using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace SimplePacking.Model.Common.Services.Config;

public interface IConfigFileProvider
{
    Task SaveConfigAsync(string fileName, byte[] data, CancellationToken ct);

    Task<Result<byte[]>> LoadConfigAsync(string fileName, CancellationToken ct);
}
