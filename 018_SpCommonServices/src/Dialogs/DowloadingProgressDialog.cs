using SpCommon.Services;
using System;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace SpCommon.Dialogs
{
    /// <summary>
    /// Диалог загрузки новой версии: показывает ход загрузки через <see cref="UpdatesService"/>.
    /// OK - файл загружен (<see cref="DownloadedFile"/>); Abort - ошибка (<see cref="DownloadingError"/>);
    /// Cancel - загрузка отменена.
    /// </summary>
    public partial class DowloadingProgressDialog : Form
    {
        private readonly Uri m_downloadUri;
        private readonly UpdatesService m_updatesService;
        private readonly CancellationTokenSource m_cancellation = new CancellationTokenSource();
        private bool m_downloading;

        public DowloadingProgressDialog(Uri downloadUri, UpdatesService updatesService)
        {
            InitializeComponent();
            m_downloadUri = downloadUri;
            m_updatesService = updatesService;
        }

        /// <summary>
        /// Путь к скачанному файлу
        /// </summary>
        public string DownloadedFile { get; private set; }

        /// <summary>
        /// Ошибка загрузки, null если загрузка прошла или была отменена
        /// </summary>
        public Exception DownloadingError { get; private set; }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The dialog closes only once the download has ended, so nothing is left running on a closed form.
            m_downloading = true;
            string file = null;
            Exception error = null;
            try
            {
                file = await m_updatesService.DownloadLatestVersion(m_downloadUri, OnProgress, m_cancellation.Token);
            }
            catch (Exception exc)
            {
                error = exc;
            }
            m_downloading = false;

            if (error == null)
            {
                DownloadedFile = file;
                DialogResult = DialogResult.OK;
            }
            else if (m_cancellation.IsCancellationRequested)
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                DownloadingError = error;
                DialogResult = DialogResult.Abort;
            }
        }

        private void OnProgress(DownloadProgressChangedEventArgs args)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<DownloadProgressChangedEventArgs>(OnProgress), args);
                return;
            }
            progressBar.Value = Math.Max(0, Math.Min(100, args.ProgressPercentage));
            labelProgress.Text = $"Загружено {args.BytesReceived / 1024} из {args.TotalBytesToReceive / 1024} КБ";
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            buttonCancel.Enabled = false;
            labelProgress.Text = "Отмена загрузки...";
            m_cancellation.Cancel();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing the window cancels the download; the dialog closes when it has stopped.
            if (m_downloading)
            {
                e.Cancel = true;
                buttonCancel_Click(this, EventArgs.Empty);
            }
            base.OnFormClosing(e);
        }
    }
}
