using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using HonestSign.Controls;
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.Model.OperatorWorkplace.Services.Signing;

namespace SimplePackingDesktop.Controls
{
    /// <summary>
    /// The About page: program name, version, copyright and the device code of this computer.
    /// </summary>
    public class InfoControlEx : XtraUserControl, IBaseControl
    {
        private readonly IDeviceCodeProvider _deviceCodeProvider;
        private readonly IApplicationData _applicationData;
        private readonly Label m_name;
        private readonly Label m_version;
        private readonly Label m_copyright;
        private readonly TextBox m_deviceCode;

        public InfoControlEx(IDeviceCodeProvider deviceCodeProvider, IApplicationData applicationData)
        {
            _deviceCodeProvider = deviceCodeProvider;
            _applicationData = applicationData;

            var font = new Font("Tahoma", 14F);
            m_name = new Label { Font = new Font("Tahoma", 20F, FontStyle.Bold), Location = new Point(30, 30), Size = new Size(700, 40) };
            m_version = new Label { Font = font, Location = new Point(30, 90), Size = new Size(700, 30) };
            m_copyright = new Label { Font = font, Location = new Point(30, 130), Size = new Size(700, 30) };
            var deviceCaption = new Label { Text = "Код устройства:", Font = font, Location = new Point(30, 190), Size = new Size(200, 30) };
            // A read-only text box still lets the code be selected and copied, which a label does
            // not.
            m_deviceCode = new TextBox { Font = font, ReadOnly = true, Location = new Point(240, 187), Size = new Size(420, 30) };
            Controls.AddRange(new Control[] { m_name, m_version, m_copyright, deviceCaption, m_deviceCode });
        }

        /// <summary>
        /// The three labels are filled at once; the device code arrives after the await, and until
        /// then the text box keeps whatever text it had.
        /// </summary>
        public async void Initialize()
        {
            m_name.Text = _applicationData.Name;
            m_version.Text = $"Версия программы: {Assembly.GetExecutingAssembly().GetName().Version}";
            m_copyright.Text = _applicationData.CopyRight;
            try
            {
                // CancellationToken.None means the request cannot be cancelled from here, even if
                // the page is left.
                m_deviceCode.Text = await _deviceCodeProvider.GetDevideCodeAsync(CancellationToken.None);
            }
            catch (Exception e)
            {
                // The exception is not rethrown: its message takes the place of the code, so the
                // page still shows and the error is visible.
                m_deviceCode.Text = e.Message;
            }
        }

        /// <summary>
        /// Nothing to release, because the page subscribes to nothing.
        /// </summary>
        public void Deinitialize()
        {
        }
    }
}
