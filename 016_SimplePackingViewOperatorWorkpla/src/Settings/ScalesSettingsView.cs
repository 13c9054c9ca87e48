/*
 * A user control for the scales settings. Each editor is one row of a DevExpress LayoutControl,
 * and AddItem places the rows. The properties read and write the editors directly. The caller
 * first fills the choice lists with SetAvailableScales and SetAvailableSerialPorts, then sets the
 * values. After ApplySettings it reads the values back. The TCP check box switches which
 * connection fields are enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using SimplePacking.View.OperatorWorkplace.Settings;

namespace SimplePacking.View.OperatorWorkplace.Impl.Settings
{
    /// <summary>
    /// Settings page of the scales (model, connection, printing by weight), shown in a tab page.
    /// Save raises ApplySettings.
    /// </summary>
    internal class ScalesSettingsView : UserControlViewBase, IScalesSettingsView
    {
        /// <summary>
        /// Runs parallel to the scale combo items: item i shows the name whose id is _scaleIds[i].
        /// SetAvailableScales fills both from the same dictionary and relies on its Keys and Values
        /// listing in the same order.
        /// </summary>
        private readonly List<string> _scaleIds = new List<string>();

        private IContainer components;
        private LayoutControl layoutControl1;
        private LayoutControlGroup Root;
        private CheckEdit checkEdit_UseScales;
        private ComboBoxEdit comboBoxEdit_Scale;
        private CheckEdit checkEdit_OverTcp;
        private ComboBoxEdit comboBoxEdit_SerialPort;
        private TextEdit textEdit_TcpAddress;
        private SpinEdit spinEdit_TcpPort;
        private CheckEdit checkEdit_UseWeightProcessor;
        private SpinEdit spinEdit_MinWeight;
        private SpinEdit spinEdit_Tolerance;
        private SimpleButton simpleButton_Save;
        private LayoutControlItem layoutControlItem_SerialPort;
        private LayoutControlItem layoutControlItem_TcpAddress;
        private LayoutControlItem layoutControlItem_TcpPort;

        public event EventHandler<EventArgs> ApplySettings;

        public ScalesSettingsView()
        {
            InitializeComponent();
            simpleButton_Save.Click += (s, e) => ApplySettings?.Invoke(this, EventArgs.Empty);
            checkEdit_OverTcp.CheckedChanged += (s, e) => UpdateConnectionItems();
            // CheckedChanged does not fire for the initial unchecked state, so the enabled flags
            // are set once here.
            UpdateConnectionItems();
        }

        public bool UseScales { get => checkEdit_UseScales.Checked; set => checkEdit_UseScales.Checked = value; }

        public string ScaleId
        {
            // With no selection the getter gives null rather than an id.
            get => comboBoxEdit_Scale.SelectedIndex >= 0 ? _scaleIds[comboBoxEdit_Scale.SelectedIndex] : null;
            // An id that is null or not in the list gives IndexOf -1, which clears the selection.
            // SetAvailableScales must therefore run before this setter.
            set => comboBoxEdit_Scale.SelectedIndex = _scaleIds.IndexOf(value);
        }

        public bool ConnectionOverTcp { get => checkEdit_OverTcp.Checked; set => checkEdit_OverTcp.Checked = value; }

        /// <summary>
        /// Reads Text, so a port typed by hand is returned too. Only the scale combo has its text
        /// editor disabled.
        /// </summary>
        public string SerialPort { get => comboBoxEdit_SerialPort.Text; set => comboBoxEdit_SerialPort.EditValue = value; }

        public string TcpAddress { get => textEdit_TcpAddress.Text; set => textEdit_TcpAddress.Text = value; }

        /// <summary>
        /// The editor is set up for whole numbers from 0 to 65535, so the cast loses nothing.
        /// </summary>
        public int TcpPort { get => (int)spinEdit_TcpPort.Value; set => spinEdit_TcpPort.Value = value; }

        public bool UseWeightProcessor { get => checkEdit_UseWeightProcessor.Checked; set => checkEdit_UseWeightProcessor.Checked = value; }

        public decimal MinWeight { get => spinEdit_MinWeight.Value; set => spinEdit_MinWeight.Value = value; }

        public decimal Tolerance { get => spinEdit_Tolerance.Value; set => spinEdit_Tolerance.Value = value; }

        /// <summary>
        /// Clears both the ids and the items first, so each call replaces the whole list.
        /// </summary>
        public void SetAvailableScales(IDictionary<string, string> scales)
        {
            _scaleIds.Clear();
            _scaleIds.AddRange(scales.Keys);
            comboBoxEdit_Scale.Properties.Items.Clear();
            foreach (var name in scales.Values)
                comboBoxEdit_Scale.Properties.Items.Add(name);
        }

        public void SetAvailableSerialPorts(string[] serialPorts)
        {
            comboBoxEdit_SerialPort.Properties.Items.Clear();
            foreach (var port in serialPorts)
                comboBoxEdit_SerialPort.Properties.Items.Add(port);
        }

        /// <summary>
        /// Called from the constructor and on every change of the TCP box, so it always matches
        /// checkEdit_OverTcp.
        /// </summary>
        private void UpdateConnectionItems()
        {
            // Only the fields of the chosen connection can be edited.
            layoutControlItem_SerialPort.Enabled = !checkEdit_OverTcp.Checked;
            layoutControlItem_TcpAddress.Enabled = checkEdit_OverTcp.Checked;
            layoutControlItem_TcpPort.Enabled = checkEdit_OverTcp.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every row is 40 px high. A row without a caption hides the caption and lets the control
        /// span from x 12 with width 641. A captioned row reserves 260 px for the caption and puts
        /// the control at x 282 with width 371. For example, row 3 places the item at y 120 and the
        /// control at y 132.
        /// </summary>
        private LayoutControlItem AddItem(Control control, string text, int row)
        {
            // All controls get the same large font, which fits the 32 px control height.
            control.Font = new Font("Tahoma", 14F);
            control.Location = new Point(text == null ? 12 : 282, 12 + row * 40);
            control.Size = new Size(text == null ? 641 : 371, 32);
            this.layoutControl1.Controls.Add(control);
            var item = new LayoutControlItem
            {
                Control = control,
                Location = new Point(0, row * 40),
                Size = new Size(645, 40),
                Text = text ?? string.Empty,
                TextVisible = text != null,
                TextSize = new Size(text == null ? 0 : 260, 23),
            };
            this.Root.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Items are added between BeginInit/SuspendLayout and EndInit/ResumeLayout, so the layout
        /// is computed once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutControl1 = new LayoutControl();
            this.Root = new LayoutControlGroup();
            this.checkEdit_UseScales = new CheckEdit();
            this.comboBoxEdit_Scale = new ComboBoxEdit();
            this.checkEdit_OverTcp = new CheckEdit();
            this.comboBoxEdit_SerialPort = new ComboBoxEdit();
            this.textEdit_TcpAddress = new TextEdit();
            this.spinEdit_TcpPort = new SpinEdit();
            this.checkEdit_UseWeightProcessor = new CheckEdit();
            this.spinEdit_MinWeight = new SpinEdit();
            this.spinEdit_Tolerance = new SpinEdit();
            this.simpleButton_Save = new SimpleButton();
            ((ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((ISupportInitialize)(this.Root)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new Size(665, 430);
            this.layoutControl1.TabIndex = 0;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Name = "Root";
            this.Root.ShowInCustomizationForm = false;
            this.Root.Size = new Size(665, 430);
            this.Root.TextVisible = false;
            // 
            // editors
            // 
            this.checkEdit_UseScales.Properties.Caption = "Использовать весы";
            this.comboBoxEdit_Scale.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.checkEdit_OverTcp.Properties.Caption = "Подключение по сети (TCP)";
            this.spinEdit_TcpPort.Properties.IsFloatValue = false;
            this.spinEdit_TcpPort.Properties.MinValue = 0;
            this.spinEdit_TcpPort.Properties.MaxValue = 65535;
            this.checkEdit_UseWeightProcessor.Properties.Caption = "Печать по весу";
            this.spinEdit_MinWeight.Properties.MaskSettings.Set("mask", "N3");
            this.spinEdit_MinWeight.Properties.Increment = 0.001m;
            this.spinEdit_Tolerance.Properties.MaskSettings.Set("mask", "N3");
            this.spinEdit_Tolerance.Properties.Increment = 0.001m;
            this.simpleButton_Save.Text = "Сохранить";
            AddItem(this.checkEdit_UseScales, null, 0);
            AddItem(this.comboBoxEdit_Scale, "Модель весов", 1);
            AddItem(this.checkEdit_OverTcp, null, 2);
            this.layoutControlItem_SerialPort = AddItem(this.comboBoxEdit_SerialPort, "COM-порт", 3);
            this.layoutControlItem_TcpAddress = AddItem(this.textEdit_TcpAddress, "IP-адрес", 4);
            this.layoutControlItem_TcpPort = AddItem(this.spinEdit_TcpPort, "Порт", 5);
            AddItem(this.checkEdit_UseWeightProcessor, null, 6);
            AddItem(this.spinEdit_MinWeight, "Минимальный вес, кг", 7);
            AddItem(this.spinEdit_Tolerance, "Допуск, кг", 8);
            AddItem(this.simpleButton_Save, null, 9);
            // 
            // ScalesSettingsView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "ScalesSettingsView";
            this.Size = new Size(665, 430);
            ((ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.Root)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
