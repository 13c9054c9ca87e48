/*
 * Packs files into an in-memory zip, one entry per file at its directory path, and unpacks such a
 * zip back into files. The two directions mirror each other: writing joins the directory to the
 * name with a forward slash, and reading splits it off the entry's full name. An unreadable
 * archive on reading becomes a failed Result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace SimplePacking.Model.Common.Services.DataPackage
{
    /// <summary>
    /// Датапакет - zip-архив с файлами, разложенными по их директориям
    /// </summary>
    internal class DataPackageCreatorService : IDataPackageService
    {
        public async Task<byte[]> CreateDataPackageAsync(IReadOnlyCollection<DataPackageFile> data, CancellationToken ct)
        {
            using (var ms = new MemoryStream())
            {
                // leaveOpen keeps ms usable after the archive is disposed, and disposal is what
                // writes the zip's directory, so ToArray must come after it.
                using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (var file in data)
                    {
                        // For example Directory fonts\ and FileName a.ttf give fonts/a.ttf; an
                        // empty directory puts the file at the root.
                        var entryName = string.IsNullOrEmpty(file.Directory)
                            ? file.FileName
                            : file.Directory.TrimEnd('/', '\\') + "/" + file.FileName;

                        using (var entryStream = archive.CreateEntry(entryName).Open())
                        {
                            await entryStream.WriteAsync(file.Data, 0, file.Data.Length, ct);
                        }
                    }
                }

                return ms.ToArray();
            }
        }

        public async Task<Result<IReadOnlyCollection<DataPackageFile>>> ReadDataPackageAsync(byte[] data, CancellationToken ct)
        {
            try
            {
                using (var archive = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    var files = new List<DataPackageFile>(archive.Entries.Count);

                    foreach (var entry in archive.Entries)
                    {
                        // Entries for directories carry no file
                        if (string.IsNullOrEmpty(entry.Name))
                            continue;

                        using (var entryStream = entry.Open())
                        using (var fileData = new MemoryStream())
                        {
                            await entryStream.CopyToAsync(fileData, 81920, ct);

                            // For FullName fonts/a.ttf and Name a.ttf this yields fonts; an entry
                            // at the root yields an empty string.
                            var directory = entry.FullName.Substring(0, entry.FullName.Length - entry.Name.Length).TrimEnd('/');
                            files.Add(new DataPackageFile(entry.Name, directory, fileData.ToArray()));
                        }
                    }

                    return Result.Ok<IReadOnlyCollection<DataPackageFile>>(files);
                }
            }
            catch (Exception exp) when (exp is InvalidDataException || exp is IOException || exp is ArgumentException)
            {
                return Result.Fail(DataPackageDecodeError.Instance);
            }
        }
    }
}
