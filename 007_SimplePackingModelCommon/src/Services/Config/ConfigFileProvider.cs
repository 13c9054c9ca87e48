/*
 * Saves and loads whole config files as byte arrays in the application's config directory. Both
 * operations take the same one-slot semaphore, so within one provider a save and a load, or two
 * saves, never touch the files at the same time. Saving replaces the file completely. Loading a
 * missing file gives a failed Result carrying FileNotFoundError instead of throwing.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FluentResults;
using SimplePacking.Model.Common.Services.ApplicationData;

namespace SimplePacking.Model.Common.Services.Config;

internal class ConfigFileProvider : IConfigFileProvider
{
    private readonly string _configDirectory;
    private readonly SemaphoreSlim _semaphore = new(1);

    public ConfigFileProvider(IApplicationData applicationData)
    {
        // The directory is read once here, so later changes to ConfigDirectory are not seen by
        // this instance.
        _configDirectory = applicationData.ConfigDirectory;
    }

    public async Task SaveConfigAsync(string fileName, byte[] data, CancellationToken ct)
    {
        // The wait sits before the try, so a cancelled wait throws without releasing a slot it
        // never took.
        await _semaphore.WaitAsync(ct);

        try
        {
            if (!Directory.Exists(_configDirectory))
                Directory.CreateDirectory(_configDirectory!);

            string filePath = Path.Combine(_configDirectory, fileName);

            // FileMode.Create truncates an existing file, so shorter data leaves no old tail
            // behind.
            using var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);

            await fileStream.WriteAsync(data, 0, data.Length, ct);
        }
        finally
        {
            _semaphore.Release();
        }
    }

    public async Task<Result<byte[]>> LoadConfigAsync(string fileName, CancellationToken ct)
    {
        await _semaphore.WaitAsync(ct);

        try
        {
            string filePath = Path.Combine(_configDirectory, fileName);

            if (!File.Exists(filePath))
            {
                return Result.Fail(FileNotFoundError.Instance);
            }

            using var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);

            byte[] bytes = new byte[fileStream.Length];
            int offset = 0;

            // ReadAsync may return fewer bytes than requested, so the loop keeps reading until the
            // buffer, sized from the file length, is full.
            while (offset < fileStream.Length)
            {
                int lastOffset = offset;
                int length = await fileStream.ReadAsync(bytes, offset, bytes.Length - offset, ct);
                offset = lastOffset + length;
            }

            return bytes;
        }
        finally
        {
            _semaphore.Release();
        }
    }
}
