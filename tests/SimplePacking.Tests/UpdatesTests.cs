/*
 * Checks update lookup and download against PackageServer, an in-process HTTP server started on a
 * temp folder laid out as product, version and file. StartServer points the service at it through
 * the Servers__Updates environment variable, and Dispose clears that variable along with the
 * folder. UpdatesService finds the newest version and its package address.
 * DowloadingProgressDialog downloads it while shown modally through ShowDialog, whose
 * ControlContext sends the dialog's await continuations back through the dialog's own message
 * queue. The tests cover the newest-version choice, a missing server or package, a full download,
 * cancellation and a 404.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using SpCommon.Dialogs;
using SpCommon.Services;
using UpdateServer;

using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>Update check and download (UpdatesService, DowloadingProgressDialog) against the package server stand-in.</summary>
    public class UpdatesTests : IDisposable
    {
        const string Product = "SimplePackingDesktop";
        /// <summary>
        /// A fresh folder for each test instance, since xunit creates the class anew for each test.
        /// </summary>
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "sp-updates-" + Guid.NewGuid().ToString("N"));

        public UpdatesTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            // The variable is process-wide, so it is cleared before another test reads it.
            Environment.SetEnvironmentVariable("Servers__Updates", null);
            Directory.Delete(m_folder, true);
        }

        byte[] AddPackage(string name, string version, string file, int size)
        {
            // Laid out as product, version and file under m_folder, the tree the server is started
            // on.
            var dir = Directory.CreateDirectory(Path.Combine(m_folder, name, version)).FullName;
            var bytes = new byte[size];
            // Seeded with the size, so a given size always gives the same content; the bytes are
            // returned for comparison with the download.
            new Random(size).NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(dir, file), bytes);
            return bytes;
        }

        PackageServer StartServer()
        {
            var server = new PackageServer(m_folder);
            // UpdatesService instances created after this reach the server through the variable.
            Environment.SetEnvironmentVariable("Servers__Updates", server.PackagesUrl);
            return server;
        }

        /// <summary>The address the update check gives for a package file (see NewestVersionOfTheProductIsReadFromThePackageServer).</summary>
        static Uri FileUri(PackageServer server, string version) => new Uri(server.PackagesUrl + "/generic/" + Product + "/" + version + "/" + Product + ".msi");

        /// <summary>
        /// Shows the dialog as the main form does; a dialog still open after 30 s is closed, which cancels its download.
        /// Mono posts WindowsFormsSynchronizationContext work to the thread that first used it, so the awaits of the
        /// dialog continue through its own message queue here, as they do on the program's UI thread.
        /// </summary>
        static DialogResult ShowDialog(DowloadingProgressDialog dialog)
        {
            var previous = SynchronizationContext.Current;
            var previousAutoInstall = WindowsFormsSynchronizationContext.AutoInstall;
            // Turned off so showing the dialog does not install a
            // WindowsFormsSynchronizationContext over ControlContext; both settings are restored
            // in finally.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new ControlContext(dialog));
            try
            {
                // A 30 s timer on the dialog's own loop ends a stuck test by closing the dialog.
                using (var guard = new System.Windows.Forms.Timer { Interval = 30000 })
                {
                    guard.Tick += (s, e) => dialog.Close();
                    guard.Start();
                    return dialog.ShowDialog();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                WindowsFormsSynchronizationContext.AutoInstall = previousAutoInstall;
            }
        }

        sealed class ControlContext : SynchronizationContext
        {
            readonly Control m_control;

            public ControlContext(Control control)
            {
                m_control = control;
            }

            /// <summary>
            /// BeginInvoke queues the callback to the control's message loop and returns at once.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => m_control.BeginInvoke(d, state);

            /// <summary>
            /// Returns itself so captured copies keep posting to the dialog; the base class would
            /// hand out a plain context that posts to the thread pool.
            /// </summary>
            public override SynchronizationContext CreateCopy() => this;
        }

        [Fact]
        public async Task NewestVersionOfTheProductIsReadFromThePackageServer()
        {
            // 2.10.0 must beat 2.4.1 by version number rather than string order, and the other
            // product's 9.0.0 must be ignored.
            AddPackage(Product, "2.4.1", Product + ".msi", 10);
            AddPackage(Product, "2.10.0", Product + ".msi", 10);
            AddPackage("OtherProduct", "9.0.0", "OtherProduct.msi", 10);
            using (var server = StartServer())
            {
                var latest = await new UpdatesService(Product).GetLatestAvailableVersionAsync();

                Assert.True(latest.HasValue);
                Assert.Equal(new Version(2, 10, 0), latest.Value.version);
                Assert.Equal(FileUri(server, "2.10.0"), latest.Value.packageUri);
            }
        }

        [Fact]
        public async Task NoServerOrNoPackageGivesNoVersion()
        {
            // A port freed right after binding refuses connections, so the update check finds no
            // server there.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            Environment.SetEnvironmentVariable("Servers__Updates", "http://127.0.0.1:" + port + "/api/v4/projects/9/packages");
            // An unreachable server gives null, not an exception.
            Assert.Null(await new UpdatesService(Product).GetLatestAvailableVersionAsync());

            // A server holding only another product also gives null.
            AddPackage("OtherProduct", "9.0.0", "OtherProduct.msi", 10);
            using (StartServer())
                Assert.Null(await new UpdatesService(Product).GetLatestAvailableVersionAsync());
        }

        [Fact]
        public void DownloadThroughTheDialogArrivesCompleteWithProgress()
        {
            // 300 KiB, so the file arrives in several chunks and progress moves before it ends.
            var content = AddPackage(Product, "3.0.0", Product + ".msi", 300 * 1024);
            using (var server = StartServer())
            {
                using (var dialog = new DowloadingProgressDialog(FileUri(server, "3.0.0"), new UpdatesService(Product)))
                {
                    Assert.Equal(DialogResult.OK, ShowDialog(dialog));
                    Assert.Null(dialog.DownloadingError);
                    Assert.Equal(content, File.ReadAllBytes(dialog.DownloadedFile));
                    // Progress ends at 100 once the whole file is in.
                    Assert.Equal(100, dialog.Controls.OfType<ProgressBar>().Single().Value);
                    // Deleted here; Dispose removes only m_folder.
                    File.Delete(dialog.DownloadedFile);
                }
            }
        }

        [Fact]
        public void CancelStopsTheDownloadWithoutError()
        {
            AddPackage(Product, "3.0.0", Product + ".msi", 1024 * 1024);
            using (var server = StartServer())
            {
                // 1 MiB in 64 chunks is 16 KiB each; at 50 ms per chunk the download outlasts the
                // click below.
                server.ChunkDelayMilliseconds = 50; // 64 chunks: about 3 s for the whole file
                using (var dialog = new DowloadingProgressDialog(FileUri(server, "3.0.0"), new UpdatesService(Product)))
                {
                    // Clicks Cancel as soon as the dialog is shown, long before the roughly 3 s
                    // download could finish.
                    dialog.Shown += (s, e) => ((Button)dialog.Controls["buttonCancel"]).PerformClick();

                    Assert.Equal(DialogResult.Cancel, ShowDialog(dialog));
                    Assert.Null(dialog.DownloadedFile);
                    // Cancelling is not an error, so DownloadingError stays null.
                    Assert.Null(dialog.DownloadingError);
                }
            }
        }

        [Fact]
        public void ServerErrorEndsInTheErrorPath()
        {
            // No package was added, so the server answers 404 for the file.
            using (var server = StartServer())
            {
                using (var dialog = new DowloadingProgressDialog(FileUri(server, "3.0.0"), new UpdatesService(Product)))
                {
                    // Only "not OK" is asserted; which result the dialog gives on error is left
                    // open.
                    Assert.NotEqual(DialogResult.OK, ShowDialog(dialog));
                    Assert.Null(dialog.DownloadedFile);
                    var error = Assert.IsType<WebException>(dialog.DownloadingError);
                    Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
                }
            }
        }
    }
}
