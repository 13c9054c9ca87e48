/*
 * Collects a device code and name, and forwards each text change and the Add click as events with
 * the view as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using SimplePacking.View.Editor.LicenseManagement;

namespace SimplePacking.View.Editor.Impl.LicenseManagement
{
    /// <summary>
    /// Dialog for a new device: its code and name. It only relays the edits; the subscriber decides
    /// when adding is allowed and closes the dialog.
    /// </summary>
    internal class AddDeviceView : ViewBase, IAddDeviceView
    {
        private LabelControl labelControl_DeviceCode;
        private TextEdit textEdit_DeviceCode;
        private LabelControl labelControl_DeviceName;
        private TextEdit textEdit_DeviceName;
        private SimpleButton simpleButton_Add;
        private SimpleButton simpleButton_Cancel;

        public event EventHandler<EventArgs> DeviceNameChanged;
        public event EventHandler<EventArgs> DeviceCodeChanged;
        public event EventHandler<EventArgs> AddDevice;

        public AddDeviceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both properties read the editors' current text on each access.
        /// </summary>
        public string DeviceCode => textEdit_DeviceCode.Text;

        public string DeviceName => textEdit_DeviceName.Text;

        public void SetAddButtonEnabled(bool enable)
        {
            simpleButton_Add.Enabled = enable;
        }

        /// <summary>
        /// The Add button has no DialogResult, so clicking it only raises AddDevice; Esc or Cancel
        /// closes the dialog with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            labelControl_DeviceCode = new LabelControl();
            textEdit_DeviceCode = new TextEdit();
            labelControl_DeviceName = new LabelControl();
            textEdit_DeviceName = new TextEdit();
            simpleButton_Add = new SimpleButton();
            simpleButton_Cancel = new SimpleButton();
            SuspendLayout();
            // 
            // labelControl_DeviceCode
            // 
            labelControl_DeviceCode.Location = new Point(12, 15);
            labelControl_DeviceCode.Name = "labelControl_DeviceCode";
            labelControl_DeviceCode.Text = "Код устройства";
            // 
            // textEdit_DeviceCode
            // 
            textEdit_DeviceCode.Location = new Point(130, 12);
            textEdit_DeviceCode.Name = "textEdit_DeviceCode";
            textEdit_DeviceCode.Size = new Size(258, 22);
            textEdit_DeviceCode.TextChanged += (s, e) => DeviceCodeChanged?.Invoke(this, e);
            // 
            // labelControl_DeviceName
            // 
            labelControl_DeviceName.Location = new Point(12, 47);
            labelControl_DeviceName.Name = "labelControl_DeviceName";
            labelControl_DeviceName.Text = "Имя устройства";
            // 
            // textEdit_DeviceName
            // 
            textEdit_DeviceName.Location = new Point(130, 44);
            textEdit_DeviceName.Name = "textEdit_DeviceName";
            textEdit_DeviceName.Size = new Size(258, 22);
            textEdit_DeviceName.TextChanged += (s, e) => DeviceNameChanged?.Invoke(this, e);
            // 
            // simpleButton_Add
            // 
            simpleButton_Add.Location = new Point(142, 82);
            simpleButton_Add.Name = "simpleButton_Add";
            simpleButton_Add.Size = new Size(120, 26);
            simpleButton_Add.Text = "Добавить";
            simpleButton_Add.Click += (s, e) => AddDevice?.Invoke(this, e);
            // 
            // simpleButton_Cancel
            // 
            simpleButton_Cancel.DialogResult = DialogResult.Cancel;
            simpleButton_Cancel.Location = new Point(268, 82);
            simpleButton_Cancel.Name = "simpleButton_Cancel";
            simpleButton_Cancel.Size = new Size(120, 26);
            simpleButton_Cancel.Text = "Отмена";
            // 
            // AddDeviceView
            // 
            CancelButton = simpleButton_Cancel;
            ClientSize = new Size(400, 120);
            Controls.Add(labelControl_DeviceCode);
            Controls.Add(textEdit_DeviceCode);
            Controls.Add(labelControl_DeviceName);
            Controls.Add(textEdit_DeviceName);
            Controls.Add(simpleButton_Add);
            Controls.Add(simpleButton_Cancel);
            Font = new Font("Segoe UI", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddDeviceView";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Добавление устройства";
            ResumeLayout(false);
        }
    }
}
