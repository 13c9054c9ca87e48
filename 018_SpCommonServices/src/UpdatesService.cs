/*
 * Finds, downloads and launches the newest installer for one named package from a package
 * registry. GetLatestAvailableVersionAsync makes two JSON requests, one for the package list and
 * one for the chosen package's files, and returns a version with a download address, or null.
 * DownloadLatestVersion fetches that address into a temporary file. RunInstallProcess passes the
 * file to msiexec. All requests go through one WebClient that carries the access-token header, so
 * the calls are meant to run one after another, not at the same time.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace SpCommon.Services
{
    /// <summary>
    /// Предоставляет службы по установке и поиску новых версий
    /// </summary>
    public class UpdatesService
    {
        private const string m_packagesUrlBase = "https://gitlab.example/api/v4/projects/9/packages";
        private const string m_privateToken = "<PRIVATE_TOKEN>";

        /// <summary>
        /// Matched exactly, case-sensitively, against each package's name.
        /// </summary>
        private readonly string m_packageName;
        // The package server can be set by the environment variable Servers__Updates (its packages address);
        // the address above stays the default.
        private readonly string m_packagesUrl = Environment.GetEnvironmentVariable("Servers__Updates") ?? m_packagesUrlBase;
        /// <summary>
        /// Shared by every method. A WebClient that is busy refuses a second operation, so
        /// downloads must not overlap.
        /// </summary>
        private readonly WebClient m_webClient = new WebClient();
        /// <summary>
        /// Создаёт службу поиска и установки обновлений
        /// </summary>
        /// <param name="packageName">Имя пакета</param>
        public UpdatesService(string packageName)
        {
            m_packageName = packageName;

            // Set once here, so every later request on this client sends the token.
            m_webClient.Headers.Add("PRIVATE-TOKEN", m_privateToken);
        }

        /// <summary>
        /// Получает информацию о последней доступной версии
        /// </summary>
        /// <returns><see cref="Tuple"/> из версии и адреса пакета, или null при ошибке</returns>
        public async Task<(Version version, Uri packageUri)?> GetLatestAvailableVersionAsync()
        {
            try
            {
                // The list is asked for in descending order, and the first entry with a matching
                // name is taken as the latest. For example, from [A 2.0, B 1.5, A 1.9] it picks A
                // 2.0.
                var packagesUri = new Uri(m_packagesUrl + "?sort=desc");

                var packagesJson = await m_webClient.DownloadStringTaskAsync(packagesUri);
                // A response body of "null" gives a null array. The next line then throws, and the
                // catch turns that into a null result.
                var packages = JsonConvert.DeserializeObject<GitLabPackage[]>(packagesJson);

                var latestPackage = packages.FirstOrDefault(x => x.Name == m_packageName);
                if (latestPackage != null)
                {
                    var latestPackageFilesUri = new Uri($"{m_packagesUrl}/{latestPackage.Id}/package_files");
                    var packageFilesJson = await m_webClient.DownloadStringTaskAsync(latestPackageFilesUri);
                    var packageFiles = JsonConvert.DeserializeObject<GitLabPackageFile[]>(packageFilesJson);
                    // Only the first file of the package is used.
                    var latestPackageFile = packageFiles.FirstOrDefault();
                    // Needs two to four numeric parts. "1.2.3" parses, but "1.2.3-beta" fails and
                    // leads to null.
                    if (latestPackageFile != null && Version.TryParse(latestPackage.Version, out var version))
                    {
                        //Такой вот особый косяк GitLab, всё через жопу
                        var latestPackageUri = new Uri($"{m_packagesUrl}/generic/{latestPackage.Name}/{latestPackage.Version}/{latestPackageFile.FileName}");
                        // The address uses the package name, version and file name, not its id.
                        return (version, latestPackageUri);
                    }
                }
            }
            catch (Exception) { }

            // Covers a missing package, missing files, an unparsable version and any swallowed
            // exception alike.
            return null;
        }

        /// <summary>
        /// Загружает последнюю доступную версию
        /// </summary>
        /// <param name="downloadUri">Адрес, по которому скачается файл</param>
        /// <param name="onProgress">Действие при каждом прогрессе загрузке пакета</param>
        /// <param name="ct">Токен отмены</param>
        /// <returns>Путь к скачанному файлу</returns>
        public async Task<string> DownloadLatestVersion(Uri downloadUri, Action<DownloadProgressChangedEventArgs> onProgress, CancellationToken ct)
        {
            DownloadProgressChangedEventHandler downloadProgressChangedHandler =
                (sender, args) => onProgress(args);

            // Creates an empty file that the download then overwrites.
            var fileName = Path.GetTempFileName();

            try
            {
                m_webClient.DownloadProgressChanged += downloadProgressChangedHandler;
                // Cancelling the token aborts the shared client's current operation, so the
                // awaited download ends in an exception.
                ct.Register(m_webClient.CancelAsync);
                await m_webClient.DownloadFileTaskAsync(downloadUri, fileName);
                return fileName;
            }
            finally
            {
                // Unsubscribing keeps later downloads from calling this caller's onProgress.
                m_webClient.DownloadProgressChanged -= downloadProgressChangedHandler;
            }
        }

        /// <summary>
        /// Инициирует запуск установщика из указанного пути
        /// </summary>
        /// <param name="fileName">Имя файла установщика</param>
        public void RunInstallProcess(string fileName)
        {
            var process = new Process
            {
                StartInfo =
                {
                    FileName = "msiexec",
                    Arguments = $"/i \"{fileName}\""
                }
            };
            // Start returns false only when no new process began. The installer is not waited on.
            if (!process.Start())
                throw new Exception("Failed to start msiexec");
        }

        #region Вот несколько полезных DTO

        /// <summary>
        /// The property names map to the snake_case fields of the package list response.
        /// </summary>
        private class GitLabPackage
        {
            [JsonProperty("id")]
            public int Id { get; set; }
            [JsonProperty("name")]
            public string Name { get; set; }
            [JsonProperty("version")]
            public string Version { get; set; }
            [JsonProperty("package_type")]
            public string PackageType { get; set; }
        }

        private class GitLabPackageFile
        {
            [JsonProperty("file_name")]
            public string FileName { get; set; }
        }

        #endregion
    }
}
