/*
 * A progress dialog for automatic scale detection: a label names the scales being checked and,
 * unless the check runs over Ethernet, the serial port, above a progress bar and a cancel button.
 * Each setter may be called from any thread; it marshals itself onto the UI thread, stores its
 * value and rebuilds the label from all three stored values, so the setters can be called in any
 * order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SimplePacking.View.OperatorWorkplace.Settings;

namespace SimplePacking.View.OperatorWorkplace.Impl.Settings
{
    internal class ScalesAutoDetectView: FormViewBase, IScalesAutoDetectView
    {
        /// <summary>
        /// Kept so each setter can redraw the full label; any not yet set shows as empty text.
        /// </summary>
        private string _checkingScales;
        private string _checkingSerialPort;
        private bool _checkingOverEth;

        private IContainer components;
        private LayoutControl layoutControl1;
        private SimpleButton simpleButton_Cancel;
        private LabelControl labelControl_Info;
        private LayoutControlGroup Root;
        private LayoutControlItem layoutControlItem_Info;
        private LayoutControlItem layoutControlItem4;
        private ProgressBarControl progressBarControl1;
        private LayoutControlItem layoutControlItem1;

        /// <summary>
        /// Subscribers attach directly to the button's Click, so the sender they receive is the
        /// button, not the form.
        /// </summary>
        public event EventHandler OnCancelClicked
        {
            add => simpleButton_Cancel.Click += value;
            remove => simpleButton_Cancel.Click -= value;
        }

        public ScalesAutoDetectView()
        {
            InitializeComponent();
        }
        public void SetCheckingScales(string checkingScales)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the caller until the UI thread re-enters this method, where
                // InvokeRequired is false and the value is applied.
                Invoke(new Action(() => { SetCheckingScales(checkingScales); }));
                return;
            }

            _checkingScales = checkingScales;
            UpdateLabel();
        }

        public void SetCheckingSerialPort(string checkingSerialPort)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { SetCheckingSerialPort(checkingSerialPort); }));
                return;
            }

            _checkingSerialPort = checkingSerialPort;
            UpdateLabel();
        }

        public void SetCheckingOverEth(bool checkinOverTcp)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { SetCheckingOverEth(checkinOverTcp); }));
                return;
            }

            _checkingOverEth = checkinOverTcp;
            UpdateLabel();
        }

        public void SetProgress(int progress)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { SetProgress(progress); }));
                return;
            }

            // A value outside the bar's range is handled by the progress bar control, not by this
            // method.
            progressBarControl1.Position = progress;
        }

        private void UpdateLabel()
        {
            // Over Ethernet the stored serial port is ignored even when it has been set.
            if (_checkingOverEth)
                labelControl_Info.Text = $"Проверяется {_checkingScales}";
            else
                labelControl_Info.Text = $"Проверяется {_checkingScales} на {_checkingSerialPort}";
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
        /// The items stack at heights 0, 37 and 97. Custom size constraints hold the progress bar
        /// at 60 pixels tall.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutControl1 = new LayoutControl();
            this.progressBarControl1 = new ProgressBarControl();
            this.simpleButton_Cancel = new SimpleButton();
            this.labelControl_Info = new LabelControl();
            this.Root = new LayoutControlGroup();
            this.layoutControlItem_Info = new LayoutControlItem();
            this.layoutControlItem4 = new LayoutControlItem();
            this.layoutControlItem1 = new LayoutControlItem();
            ((ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            ((ISupportInitialize)(this.Root)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem_Info)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.progressBarControl1);
            this.layoutControl1.Controls.Add(this.simpleButton_Cancel);
            this.layoutControl1.Controls.Add(this.labelControl_Info);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(1130, 0, 784, 563);
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new Size(665, 172);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // progressBarControl1
            // 
            this.progressBarControl1.EditValue = 50;
            this.progressBarControl1.Location = new Point(12, 49);
            this.progressBarControl1.Name = "progressBarControl1";
            this.progressBarControl1.Properties.Appearance.Font = new Font("Tahoma", 20F);
            this.progressBarControl1.Size = new Size(641, 56);
            this.progressBarControl1.StyleController = this.layoutControl1;
            this.progressBarControl1.TabIndex = 8;
            // 
            // simpleButton_Cancel
            // 
            this.simpleButton_Cancel.Appearance.Font = new Font("Tahoma", 20F);
            this.simpleButton_Cancel.Appearance.Options.UseFont = true;
            this.simpleButton_Cancel.Location = new Point(12, 122);
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            this.simpleButton_Cancel.Size = new Size(641, 38);
            this.simpleButton_Cancel.StyleController = this.layoutControl1;
            this.simpleButton_Cancel.TabIndex = 7;
            this.simpleButton_Cancel.Text = "Отменить поиск";
            // 
            // labelControl_Info
            // 
            this.labelControl_Info.Appearance.Font = new Font("Tahoma", 20F);
            this.labelControl_Info.Appearance.Options.UseFont = true;
            this.labelControl_Info.Location = new Point(12, 12);
            this.labelControl_Info.Name = "labelControl_Info";
            this.labelControl_Info.Size = new Size(641, 33);
            this.labelControl_Info.StyleController = this.layoutControl1;
            this.labelControl_Info.TabIndex = 6;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new BaseLayoutItem[] {
            this.layoutControlItem_Info,
            this.layoutControlItem4,
            this.layoutControlItem1});
            this.Root.Name = "Root";
            this.Root.ShowInCustomizationForm = false;
            this.Root.Size = new Size(665, 172);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem_Info
            // 
            this.layoutControlItem_Info.Control = this.labelControl_Info;
            this.layoutControlItem_Info.Location = new Point(0, 0);
            this.layoutControlItem_Info.Name = "layoutControlItem_Info";
            this.layoutControlItem_Info.Size = new Size(645, 37);
            this.layoutControlItem_Info.TextSize = new Size(0, 0);
            this.layoutControlItem_Info.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.ContentVertAlignment = VertAlignment.Bottom;
            this.layoutControlItem4.Control = this.simpleButton_Cancel;
            this.layoutControlItem4.Location = new Point(0, 97);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new Size(645, 55);
            this.layoutControlItem4.TextSize = new Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.progressBarControl1;
            this.layoutControlItem1.Location = new Point(0, 37);
            this.layoutControlItem1.MaxSize = new Size(0, 60);
            this.layoutControlItem1.MinSize = new Size(54, 60);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new Size(645, 60);
            this.layoutControlItem1.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // ScalesAutoDetectView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(665, 172);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "ScalesAutoDetectView";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Поиск подключенных весов";
            ((ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            ((ISupportInitialize)(this.Root)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem_Info)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
