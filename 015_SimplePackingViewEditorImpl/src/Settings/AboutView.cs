/*
 * A fixed About dialog whose properties write straight into its labels and a read-only rich text
 * box, which the caller fills before showing it.
 */
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using SimplePacking.View.Editor.Settings;

namespace SimplePacking.View.Editor.Impl.Settings
{
    /// <summary>
    /// About dialog: program name, version, copyright and the licence text.
    /// </summary>
    internal class AboutView : ViewBase, IAboutView
    {
        private LabelControl labelControl_AppName;
        private LabelControl labelControl_Version;
        private LabelControl labelControl_CopyRight;
        private RichTextBox richTextBox_License;
        private SimpleButton simpleButton_Close;
        /// <summary>
        /// Keeps the bare version, because the label text carries a prefix. This lets the getter
        /// return exactly what was set.
        /// </summary>
        private string m_version;

        public AboutView()
        {
            InitializeComponent();
        }

        public string AppName
        {
            get => labelControl_AppName.Text;
            set => labelControl_AppName.Text = value;
        }

        public string Version
        {
            get => m_version;
            set
            {
                m_version = value;
                labelControl_Version.Text = $"Версия программы: {value}";
            }
        }

        public string CopyRight
        {
            get => labelControl_CopyRight.Text;
            set => labelControl_CopyRight.Text = value;
        }

        public string LicenseRtf
        {
            // Returns RTF markup even when plain text was set, because the control converts its
            // content.
            get => richTextBox_License.Rtf;
            // Text that is not RTF markup (the programs give " " while they ship no licence text)
            // is shown as it is.
            set
            {
                // Only text that opens with the RTF header is loaded as markup, since plain text
                // assigned to Rtf would not load as markup.
                if (value != null && value.StartsWith(@"{\rtf"))
                    richTextBox_License.Rtf = value;
                else
                    richTextBox_License.Text = value;
            }
        }

        /// <summary>
        /// Close is both AcceptButton and CancelButton, so Enter and Esc both close the dialog with
        /// OK.
        /// </summary>
        private void InitializeComponent()
        {
            labelControl_AppName = new LabelControl();
            labelControl_Version = new LabelControl();
            labelControl_CopyRight = new LabelControl();
            richTextBox_License = new RichTextBox();
            simpleButton_Close = new SimpleButton();
            SuspendLayout();
            // 
            // labelControl_AppName
            // 
            labelControl_AppName.Appearance.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            labelControl_AppName.Appearance.Options.UseFont = true;
            labelControl_AppName.Location = new Point(12, 12);
            labelControl_AppName.Name = "labelControl_AppName";
            // 
            // labelControl_Version
            // 
            labelControl_Version.Location = new Point(12, 52);
            labelControl_Version.Name = "labelControl_Version";
            // 
            // labelControl_CopyRight
            // 
            labelControl_CopyRight.Location = new Point(12, 76);
            labelControl_CopyRight.Name = "labelControl_CopyRight";
            // 
            // richTextBox_License
            // 
            richTextBox_License.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            richTextBox_License.Location = new Point(12, 104);
            richTextBox_License.Name = "richTextBox_License";
            richTextBox_License.ReadOnly = true;
            richTextBox_License.Size = new Size(476, 200);
            // 
            // simpleButton_Close
            // 
            simpleButton_Close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            simpleButton_Close.DialogResult = DialogResult.OK;
            simpleButton_Close.Location = new Point(368, 316);
            simpleButton_Close.Name = "simpleButton_Close";
            simpleButton_Close.Size = new Size(120, 26);
            simpleButton_Close.Text = "Закрыть";
            // 
            // AboutView
            // 
            AcceptButton = simpleButton_Close;
            CancelButton = simpleButton_Close;
            ClientSize = new Size(500, 354);
            Controls.Add(labelControl_AppName);
            Controls.Add(labelControl_Version);
            Controls.Add(labelControl_CopyRight);
            Controls.Add(richTextBox_License);
            Controls.Add(simpleButton_Close);
            Font = new Font("Segoe UI", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutView";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "О программе";
            ResumeLayout(false);
        }
    }
}
