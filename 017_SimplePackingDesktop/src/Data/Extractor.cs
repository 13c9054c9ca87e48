/*
 * Unpacks a project archive into the current project directory, then checks what was unpacked.
 * Extract wipes and recreates that directory and writes every entry, reporting percent progress
 * through the Progress event. CheckLicense and CheckSubscriptionAsync are static and read the same
 * directory afterwards. CheckLicense verifies sign.json against project.xml and this machine's
 * device code. CheckSubscriptionAsync compares a stored date with the current time.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Ionic.Zip;
using Newtonsoft.Json;
using System.IO;
using System.Security.Cryptography;
using Common;
using Common.Utils;
using Microsoft.Extensions.DependencyInjection;
using SimplePacking.Model.OperatorWorkplace.Services.Signing;

namespace SimplePackingDesktop.Data
{
    public class ProgressEventArgs : EventArgs 
    {
        public readonly int Progress;
        public readonly string Message;

        public ProgressEventArgs(string message, int progress)
        {
            Message = message;
            Progress = progress;
        }
    }
   
    public class DoneEventArgs : EventArgs
    { 
        public readonly bool IsOk;
        public readonly Exception Exception;
        public readonly string Message;

        public DoneEventArgs(bool isOK, Exception exp, string message)
        {
            IsOk = isOK;
            Exception = exp;
            Message = message;
        }
    }    
    
    /// <summary>
    /// Thrown with a user-facing message when an archive entry name would resolve outside the
    /// project directory.
    /// </summary>
    public class ExtractException : Exception
    {
        public readonly string FriendlyMessage;

        public ExtractException(string friendlyMessage):base(friendlyMessage)
        {
            FriendlyMessage = friendlyMessage;
        }
    }

    public class Extractor
    {
        const string PROJECT_FILE_NAME = "project.xml";
        const string SIGN_FILE_NAME = "sign.json";

        /// <summary>
        /// Public key in .NET XML form, used by CheckLicense to verify the signature from
        /// sign.json.
        /// </summary>
        private const string RSA_PUB_KEY = "<RSAKeyValue><Modulus>0Yyl4a1WjjXTWXqQDCGgzS1s2PoQLlR5BdgZ7DkmD98JNKdYPJJy4CXEFUwqqUr+4mE/c3RJJJnI/wJFnEEgcpIJyTw4hbT/8+2A2QAKaC6QVpGmuzaZVEQ+OyotL4Hee8dodbAvxmIsM7L6GoBwTkoIaIcTwabdm9zDpAYGHiNjvnjkQes8vtfsX4ubvVBNprChBz4+8CefdKwGpDwGFYkqEJREUtKD1f+uMnc6ORnx3WzZn8WyuzN+7Or7wjTKES13FrhpVnrR75P2NCctqgsdnqbmaCBJWftr2u3O64XdOcldh+shxbc5bAhNT3uq/lEIL2uSIbldroeQLOetFQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        
        public event EventHandler<ProgressEventArgs> Progress;
        private string m_fileName;
        private bool m_abort;

        
        public bool NeedRestart { get; private set; }

        private void OnProgress(string message, int progress)
        {
            if (Progress != null)
                Progress(this, new ProgressEventArgs(message, progress));

        }

        public Extractor(string fileName)
        {
            m_fileName = fileName;
        }

        /// <summary>
        /// Deletes the whole previous project directory before recreating it, so files from an
        /// earlier project never mix with the new ones.
        /// </summary>
        void Unzipp()
        {
            
            OnProgress("Распаковка данных...", 0);
            string dir = Utils.CurrentProjectDir;
            if(Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(dir);
            using (ZipFile zip = new ZipFile(m_fileName, System.Text.Encoding.UTF8))
            {
                // Entry names are always decoded as UTF-8, so non-ASCII names come out intact.
                zip.AlternateEncodingUsage = ZipOption.Always;
                // Bytes are counted across all entries against the total uncompressed size. For
                // example, 500 of 2,000 bytes gives 500*100/2000 = 25.
                long total = zip.Entries.Sum(x => x.UncompressedSize);
                long current = 0;
                zip.ExtractProgress += (sender, e) =>
                {
                    e.Cancel = m_abort;
                    current += e.BytesTransferred;
                    long ct = (current * 100) / total;
                    OnProgress("Распаковка данных...", (int)ct);
                };

                foreach (ZipEntry it in zip.Entries)
                {
                    // An entry with "Fonts" anywhere in its name is flattened into dir/Fonts by
                    // bare file name, dropping its folders. Entries with the same file name
                    // overwrite one another, and folder entries are skipped.
                    if(it.FileName.Contains("Fonts"))
                    {
                        string dstDir = Path.Combine(dir, "Fonts");
                        if (!Directory.Exists(dstDir))
                            Directory.CreateDirectory(dstDir);
                        string file = Path.GetFileName(it.FileName);
                        if (it.IsDirectory || string.IsNullOrEmpty(file))
                            continue;
                        using (FileStream stream = File.Create(Path.Combine(dstDir, file)))
                        {
                            it.Extract(stream);
                        }
                        continue;
                    }

                    // Every other entry keeps its relative path. A name that fails the check
                    // throws ExtractException before that entry is written.
                    string entryPath = GetEntryPath(dir, it.FileName);
                    if (it.IsDirectory)
                    {
                        Directory.CreateDirectory(entryPath);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                    using (FileStream stream = File.Create(entryPath))
                    {
                        it.Extract(stream);
                    }
                }
            }          
        }

        /// <summary>
        /// Resolves the entry against the full base directory and requires the result to start with
        /// it. The trailing separator matters: with base C:\p\, the path C:\p2\x fails the prefix
        /// test, and "..\x" resolves to C:\x and is rejected.
        /// </summary>
        private static string GetEntryPath(string dir, string entryName)
        {
            string baseDir = Path.GetFullPath(dir);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, entryName));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new ExtractException("Недопустимое имя файла в архиве проекта: " + entryName);
            return fullPath;
        }

        public void Extract()
        {
            Unzipp();
        }

        /// <summary>
        /// Shape of sign.json: Sign is the RSA signature, ProjectHash a Base64 SHA-256 digest of
        /// project.xml, and Devices the device codes covered by the signature.
        /// </summary>
        public class SignResultModel
        {   
            public byte[] Sign { get; set; }
            public string ProjectHash { get; set; }
            public string[] Devices { get; set; }
        }

        public class CheckSubscriptionrResult
        {
            public bool Result { get; private set; }
            public string Message { get; private set; }

            public CheckSubscriptionrResult(bool result, string message)
            {
                Result = result;
                Message = message;
            }
        }

        /// <summary>
        /// Returns true only if both files exist, the hash matches, the signature verifies and this
        /// machine's code is listed. Any failed step returns false.
        /// </summary>
        public static bool CheckLicense()
        {
            string dir = Utils.CurrentProjectDir;
            string signFileName = Path.Combine(dir, SIGN_FILE_NAME);
            string projectFileName = Path.Combine(dir, PROJECT_FILE_NAME);
            if (!File.Exists(signFileName))
                return false;
            if(!File.Exists(projectFileName))
                return false;
            using(SHA256 sha256 = SHA256.Create())
            using(RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(RSA_PUB_KEY);
                var data = File.ReadAllBytes(projectFileName);
                var jsonData = File.ReadAllText(signFileName);
                var sr = JsonConvert.DeserializeObject<SignResultModel>(jsonData);
                var projectHash = Convert.FromBase64String(sr.ProjectHash);
                var currentHash = sha256.ComputeHash(data);
                // The lengths must match and the hashes must agree byte by byte, so any change to
                // project.xml fails here.
                if (projectHash.Length != currentHash.Length || 
                    !Enumerable.Range(0, projectHash.Length).All(idx => projectHash[idx] == currentHash[idx] ))
                {
                    return false;
                }
                // The signed text is the Base64 hash string followed by each device code, joined
                // by commas. For example, hash "AbC=" with devices D1 and D2 gives "AbC=,D1,D2",
                // which binds the device list to this exact project.
                string deviceList = string.Join(",", (new string[]{ sr.ProjectHash }).Concat(sr.Devices));
                byte[] encoded = Encoding.UTF8.GetBytes(deviceList);
                var verifyRes = rsa.VerifyData(encoded, sr.Sign, 
                    HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1 );

                if (!verifyRes)
                    return false;

                // Devices must contain this exact code, the device code of this machine; the
                // comparison is case-sensitive.
                string code = ServiceLocator.ServiceProvider.GetRequiredService<IDeviceCodeProvider>()
                    .GetDevideCodeAsync(System.Threading.CancellationToken.None).GetAwaiter().GetResult();

                return sr.Devices.Contains(code);
            }
        }

        /// <summary>
        /// Reads a Base64-encoded UTF-8 date string from a fixed-name file in the project
        /// directory. The subscription counts as active while the current time from
        /// ComputerDateTimeProvider is not later than that date, so equal times still pass.
        /// </summary>
        internal static async Task<CheckSubscriptionrResult> CheckSubscriptionAsync()
        {
            string timerFilePath = Path.Combine(Utils.CurrentProjectDir, "230120251633.dat");

            if (File.Exists(timerFilePath))
            {
                string base64DateTime = File.ReadAllText(timerFilePath);
                byte[] data = Convert.FromBase64String(base64DateTime);
                base64DateTime = Encoding.UTF8.GetString(data);
                // DateTime.Parse uses the current culture's format rules, so the stored text must
                // match them.
                DateTime dt = DateTime.Parse(base64DateTime);
                ComputerDateTimeProvider cdtp = new ComputerDateTimeProvider();
                using (var ctSource = new System.Threading.CancellationTokenSource())
                {
                    bool res = !(await cdtp.GetCurrentDateTimeAsync(ctSource.Token) > dt);
                    return new CheckSubscriptionrResult(res, res ? "Подписка активна" : "Подписка истекла");
                }
            }

            // A missing date file fails the check with a message asking the user to update the
            // editor and rebuild the data project.
            return new CheckSubscriptionrResult(false, "Обновите редактор SimplePacking и пересоздайте проект данных");
        }
    }
}
