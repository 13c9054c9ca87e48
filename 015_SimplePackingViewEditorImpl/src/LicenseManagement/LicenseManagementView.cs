/*
 * A DevExpress dialog that shows the licence expiry date, the device limit and a grid of
 * registered devices. The caller fills it through the Set methods and reacts to the AddDevice and
 * RenameDevice events. The grid is bound to m_devices, a private list of row copies. SetDevices
 * replaces that list, and SetDeviceName edits one of its rows in place and repaints the grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using SimplePacking.Model.Services.License;
using SimplePacking.View.Editor.LicenseManagement;

namespace SimplePacking.View.Editor.Impl.LicenseManagement
{
    /// <summary>
    /// Licence expiry, device limit and the registered devices. Renaming asks for the new name and
    /// raises RenameDevice; the list shows a new name only once the subscriber sets it.
    /// </summary>
    internal class LicenseManagementView : ViewBase, ILicenseManagementView
    {
        private LabelControl labelControl_ExpiresAt;
        private LabelControl labelControl_DevicesLimit;
        private GridControl gridControl_Devices;
        private GridView gridView_Devices;
        private GridColumn gridColumn_DeviceCode;
        private GridColumn gridColumn_Name;
        private SimpleButton simpleButton_AddDevice;
        private SimpleButton simpleButton_RenameDevice;
        private SimpleButton simpleButton_Close;
        /// <summary>
        /// The grid's data source. SetDevices swaps in a new list, and SetDeviceName changes a row
        /// inside it.
        /// </summary>
        private List<Device> m_devices = new List<Device>();

        public event EventHandler<EventArgs> AddDevice;
        public event EventHandler<RenameDeviceEventArgs> RenameDevice;

        public LicenseManagementView()
        {
            InitializeComponent();
        }

        public void SetAddingDeviceAllowed(bool enabled)
        {
            simpleButton_AddDevice.Enabled = enabled;
        }

        public void SetDevices(IReadOnlyCollection<Device> devices)
        {
            // The rows are copies, so a name typed here never changes the subscriber's devices.
            m_devices = devices.Select(d => new Device { DeviceCode = d.DeviceCode, Name = d.Name }).ToList();
            // A new list is bound each time, so rows from an earlier call are dropped.
            gridControl_Devices.DataSource = m_devices;
        }

        public void SetExpiresAt(DateTime expiresAt, bool highlight)
        {
            // The "d" format gives the short date pattern of the current culture.
            labelControl_ExpiresAt.Text = $"Лицензия действует до: {expiresAt:d}";
            labelControl_ExpiresAt.Appearance.ForeColor = highlight ? Color.Red : SystemColors.ControlText;
        }

        public void SetDevicesLimit(int limit, bool highlight)
        {
            labelControl_DevicesLimit.Text = $"Лимит устройств: {limit}";
            labelControl_DevicesLimit.Appearance.FontStyleDelta = highlight ? FontStyle.Bold : FontStyle.Regular;
        }

        public void SetDeviceName(string deviceCode, string newDeviceName)
        {
            // The row is found by device code. An unknown code changes nothing, and with duplicate
            // codes only the first row is renamed.
            var device = m_devices.FirstOrDefault(d => d.DeviceCode == deviceCode);
            if (device != null)
            {
                device.Name = newDeviceName;
                // A List<T> raises no change notifications, so the grid must be told to redraw
                // after a row's Name is set.
                gridControl_Devices.RefreshDataSource();
            }
        }

        private void simpleButton_RenameDevice_Click(object sender, EventArgs e)
        {
            // With nothing selected, FirstOrDefault gives row handle 0. An empty grid has no row
            // there, so GetRow returns null and the method stops.
            var device = gridView_Devices.GetRow(gridView_Devices.GetSelectedRows().FirstOrDefault()) as Device;
            if (device == null)
                return;

            var newName = XtraInputBox.Show(new XtraInputBoxArgs { Prompt = "Новое имя устройства", DefaultResponse = device.Name }) as string;
            // A cancelled box gives null, and null, blank or unchanged names raise nothing. The
            // row itself keeps its old name until SetDeviceName is called.
            if (!string.IsNullOrWhiteSpace(newName) && newName != device.Name)
                RenameDevice?.Invoke(this, new RenameDeviceEventArgs(newName, device.DeviceCode));
        }

        /// <summary>
        /// The buttons are anchored to the bottom so they stay below the grid when the form is
        /// resized. Close returns OK and is the CancelButton, so Esc closes the dialog too.
        /// </summary>
        private void InitializeComponent()
        {
            labelControl_ExpiresAt = new LabelControl();
            labelControl_DevicesLimit = new LabelControl();
            gridControl_Devices = new GridControl();
            gridView_Devices = new GridView();
            gridColumn_DeviceCode = new GridColumn();
            gridColumn_Name = new GridColumn();
            simpleButton_AddDevice = new SimpleButton();
            simpleButton_RenameDevice = new SimpleButton();
            simpleButton_Close = new SimpleButton();
            SuspendLayout();
            // 
            // labelControl_ExpiresAt
            // 
            labelControl_ExpiresAt.Location = new Point(12, 12);
            labelControl_ExpiresAt.Name = "labelControl_ExpiresAt";
            // 
            // labelControl_DevicesLimit
            // 
            labelControl_DevicesLimit.Appearance.Options.UseFont = true;
            labelControl_DevicesLimit.Location = new Point(12, 36);
            labelControl_DevicesLimit.Name = "labelControl_DevicesLimit";
            // 
            // gridColumn_DeviceCode
            // 
            gridColumn_DeviceCode.Caption = "Код устройства";
            gridColumn_DeviceCode.FieldName = "DeviceCode";
            gridColumn_DeviceCode.Name = "gridColumn_DeviceCode";
            gridColumn_DeviceCode.Visible = true;
            gridColumn_DeviceCode.VisibleIndex = 0;
            // 
            // gridColumn_Name
            // 
            gridColumn_Name.Caption = "Имя устройства";
            gridColumn_Name.FieldName = "Name";
            gridColumn_Name.Name = "gridColumn_Name";
            gridColumn_Name.Visible = true;
            gridColumn_Name.VisibleIndex = 1;
            // 
            // gridView_Devices
            // 
            gridView_Devices.Columns.AddRange(new GridColumn[] { gridColumn_DeviceCode, gridColumn_Name });
            gridView_Devices.Name = "gridView_Devices";
            gridView_Devices.OptionsBehavior.Editable = false;
            gridView_Devices.OptionsView.ShowGroupPanel = false;
            // 
            // gridControl_Devices
            // 
            gridControl_Devices.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridControl_Devices.Location = new Point(12, 64);
            gridControl_Devices.MainView = gridView_Devices;
            gridControl_Devices.Name = "gridControl_Devices";
            gridControl_Devices.Size = new Size(576, 240);
            // 
            // simpleButton_AddDevice
            // 
            simpleButton_AddDevice.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButton_AddDevice.Location = new Point(12, 316);
            simpleButton_AddDevice.Name = "simpleButton_AddDevice";
            simpleButton_AddDevice.Size = new Size(160, 26);
            simpleButton_AddDevice.Text = "Добавить устройство";
            simpleButton_AddDevice.Click += (s, e) => AddDevice?.Invoke(this, e);
            // 
            // simpleButton_RenameDevice
            // 
            simpleButton_RenameDevice.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            simpleButton_RenameDevice.Location = new Point(178, 316);
            simpleButton_RenameDevice.Name = "simpleButton_RenameDevice";
            simpleButton_RenameDevice.Size = new Size(160, 26);
            simpleButton_RenameDevice.Text = "Переименовать";
            simpleButton_RenameDevice.Click += simpleButton_RenameDevice_Click;
            // 
            // simpleButton_Close
            // 
            simpleButton_Close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            simpleButton_Close.DialogResult = DialogResult.OK;
            simpleButton_Close.Location = new Point(468, 316);
            simpleButton_Close.Name = "simpleButton_Close";
            simpleButton_Close.Size = new Size(120, 26);
            simpleButton_Close.Text = "Закрыть";
            // 
            // LicenseManagementView
            // 
            CancelButton = simpleButton_Close;
            ClientSize = new Size(600, 354);
            Controls.Add(labelControl_ExpiresAt);
            Controls.Add(labelControl_DevicesLimit);
            Controls.Add(gridControl_Devices);
            Controls.Add(simpleButton_AddDevice);
            Controls.Add(simpleButton_RenameDevice);
            Controls.Add(simpleButton_Close);
            Font = new Font("Segoe UI", 9F);
            Name = "LicenseManagementView";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Управление лицензией";
            ResumeLayout(false);
        }
    }
}
