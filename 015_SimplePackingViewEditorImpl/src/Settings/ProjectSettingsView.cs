/*
 * Implements a fixed-size settings dialog that shows project options as DevExpress editors
 * arranged in a layout control. It exposes each editor's value through a get/set property of
 * IProjectSettingsView. The properties read and write the editors directly, so the form keeps no
 * separate copy of the settings. Checkbox changes are not acted on here; they are forwarded as
 * view events. The box, pallet and barcode-parsing groups and the custom-size fields start
 * disabled and change only through the enabled-state properties.
 */
namespace SimplePacking.View.Editor.Impl.Settings
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.Utils.Svg;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraLayout;
    using SimplePacking.View.Editor.Settings;

    /// <summary>
    /// Holds no state beyond its controls, so any property returns what the user currently has in
    /// the editor, including edits made before Cancel.
    /// </summary>
    internal class ProjectSettingsView : ViewBase, IProjectSettingsView
    {
        private IContainer components;
        private LayoutControl layoutControl;
        private CheckEdit checkEdit_OperatorsAvailable;
        private SpinEdit spinEdit_NumberOfDecimalPlaces;
        private SpinEdit spinEdit_WeightLength;
        private SpinEdit spinEdit_WeightPosition;
        private SpinEdit spinEdit_ProductCodeLength;
        private SpinEdit spinEdit_ProductCodePosition;
        /// <summary>
        /// The six label width and height spin edits are limited to 10..200 and start at 10. The
        /// three copy counts and the five barcode-parsing spin edits start at 0 and have no
        /// MinValue or MaxValue set.
        /// </summary>
        private SpinEdit spinEdit_Pallet_LabelHeight;
        private SpinEdit spinEdit_Pallet_LabelWidth;
        private SpinEdit spinEdit_Pallet_Repeats;
        private SpinEdit spinEdit_Box_LabelHeight;
        private SpinEdit spinEdit_Box_LabelWidth;
        private SpinEdit spinEdit_Box_Repeats;
        private SpinEdit spinEdit_Portion_LabelHeight;
        private SpinEdit spinEdit_Portion_Repeats;
        private SpinEdit spinEdit_Portion_LabelWidth;
        private TextEdit textEdit_ProjectName;
        private LayoutControlGroup Root;
        private SimpleButton simpleButton_Cancel;
        private SimpleButton simpleButton_Ok;
        private LayoutControlItem layoutControlItem18;
        private LayoutControlItem layoutControlItem19;
        private CheckEdit checkEdit_Pallet_Available;
        private CheckEdit checkEdit_Box_Available;
        private CheckEdit checkEdit_Pallet_CustomLabelSize;
        private CheckEdit checkEdit_Box_CustomLabelSize;
        private EmptySpaceItem emptySpaceItem1;
        private CheckEdit checkEdit_ParseBarcode;
        private LayoutControlGroup layoutControlGroup1;
        private LayoutControlItem layoutControlItem4;
        /// <summary>
        /// The portion size items have no enabled-state property and are never disabled, unlike the
        /// box and pallet size items.
        /// </summary>
        private LayoutControlItem layoutControlItem_Portion_LabelWidth;
        private LayoutControlItem layoutControlItem_Portion_LabelHeight;
        private LayoutControlGroup layoutControlGroup2;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem22;
        private LayoutControlItem layoutControlItem17;
        private LayoutControlItem layoutControlItem24;
        private LayoutControlItem layoutControlItem23;
        /// <summary>
        /// Read and written by BoxGroupIsEnabled; InitializeComponent creates it disabled, as it
        /// does the pallet and barcode-parsing groups.
        /// </summary>
        private LayoutControlGroup layoutControlGroup_Box;
        private LayoutControlItem layoutControlItem6;
        private LayoutControlItem layoutControlItem_Box_LabelWidth;
        private LayoutControlItem layoutControlItem_Box_LabelHeight;
        private LayoutControlItem layoutControlItem20;
        private LayoutControlGroup layoutControlGroup_Pallet;
        private LayoutControlItem layoutControlItem9;
        private LayoutControlItem layoutControlItem_Pallet_LabelWidth;
        private LayoutControlItem layoutControlItem_Pallet_LabelHeight;
        private LayoutControlItem layoutControlItem21;
        private LayoutControlGroup layoutControlGroup_ParseBarcode;
        private LayoutControlItem layoutControlItem12;
        private LayoutControlItem layoutControlItem13;
        private LayoutControlItem layoutControlItem14;
        private LayoutControlItem layoutControlItem15;
        private LayoutControlItem layoutControlItem16;

        public ProjectSettingsView()
        {
            // Every property below dereferences controls that exist only after this call.
            this.InitializeComponent();
        }

        public string ProjectName
        {
            // Text is passed through as typed, with no trimming or validation.
            get => this.textEdit_ProjectName.Text;
            set => this.textEdit_ProjectName.Text = value;
        }

        public bool OperatorSelection
        {
            // This checkbox has no CheckedChanged handler, so toggling it raises no view event; it
            // is only read through this property.
            get => this.checkEdit_OperatorsAvailable.Checked;
            set => this.checkEdit_OperatorsAvailable.Checked = value;
        }

        public bool BoxesMark
        {
            get => this.checkEdit_Box_Available.Checked;
            set => this.checkEdit_Box_Available.Checked = value;
        }

        public bool PalletesMark
        {
            get => this.checkEdit_Pallet_Available.Checked;
            set => this.checkEdit_Pallet_Available.Checked = value;
        }

        /// <summary>
        /// Checking this box does not itself enable the parsing group; the group changes only
        /// through ParceBarcodeGroupIsEnabled.
        /// </summary>
        public bool ParseBarcode
        {
            get => this.checkEdit_ParseBarcode.Checked;
            set => this.checkEdit_ParseBarcode.Checked = value;
        }

        public int PortionLabelCopies
        {
            // Value is a decimal and the cast drops any fraction toward zero, though IsFloatValue
            // false and the N00 mask keep these editors at whole numbers. The same holds for every
            // int getter below.
            get => (int)this.spinEdit_Portion_Repeats.Value;
            // The int widens to decimal implicitly; no range check is made here for any setter.
            set => this.spinEdit_Portion_Repeats.Value = value;
        }

        public int PortionLabelWidth
        {
            get => (int)this.spinEdit_Portion_LabelWidth.Value;
            set => this.spinEdit_Portion_LabelWidth.Value = value;
        }

        public int PortionLabelHeight
        {
            get => (int)this.spinEdit_Portion_LabelHeight.Value;
            set => this.spinEdit_Portion_LabelHeight.Value = value;
        }

        public int BoxLabelCopies
        {
            get => (int)this.spinEdit_Box_Repeats.Value;
            set => this.spinEdit_Box_Repeats.Value = value;
        }

        public bool MySizeBoxLabel
        {
            get => this.checkEdit_Box_CustomLabelSize.Checked;
            set => this.checkEdit_Box_CustomLabelSize.Checked = value;
        }

        public int? BoxLabelWidth
        {
            // Never returns null: the editor always holds a number, so a null written through the
            // setter reads back as 0.
            get => (int)this.spinEdit_Box_LabelWidth.Value;
            // Null maps to 0 because SpinEdit.Value is a non-nullable decimal; the pallet size
            // setters do the same.
            set => this.spinEdit_Box_LabelWidth.Value = value ?? 0;
        }

        public int? BoxLabelHeight
        {
            get => (int)this.spinEdit_Box_LabelHeight.Value;
            set => this.spinEdit_Box_LabelHeight.Value = value ?? 0;
        }

        public int PalleteLabelCopies
        {
            get => (int)this.spinEdit_Pallet_Repeats.Value;
            set => this.spinEdit_Pallet_Repeats.Value = value;
        }

        public bool MySizePalleteLabel
        {
            get => this.checkEdit_Pallet_CustomLabelSize.Checked;
            set => this.checkEdit_Pallet_CustomLabelSize.Checked = value;
        }

        public int? PalleteLabelWidth
        {
            get => (int)this.spinEdit_Pallet_LabelWidth.Value;
            set => this.spinEdit_Pallet_LabelWidth.Value = value ?? 0;
        }

        public int? PalleteLabelHeight
        {
            get => (int)this.spinEdit_Pallet_LabelHeight.Value;
            set => this.spinEdit_Pallet_LabelHeight.Value = value ?? 0;
        }

        public int ProductCodePosition
        {
            get => (int)this.spinEdit_ProductCodePosition.Value;
            set => this.spinEdit_ProductCodePosition.Value = value;
        }

        public int ProductCodeLength
        {
            get => (int)this.spinEdit_ProductCodeLength.Value;
            set => this.spinEdit_ProductCodeLength.Value = value;
        }

        public int WeightPosition
        {
            get => (int)this.spinEdit_WeightPosition.Value;
            set => this.spinEdit_WeightPosition.Value = value;
        }

        public int WeightLength
        {
            get => (int)this.spinEdit_WeightLength.Value;
            set => this.spinEdit_WeightLength.Value = value;
        }

        public int DigitCountAfterComa
        {
            get => (int)this.spinEdit_NumberOfDecimalPlaces.Value;
            set => this.spinEdit_NumberOfDecimalPlaces.Value = value;
        }

        /// <summary>
        /// Setting this toggles the whole box group, including its copy count and custom-size
        /// checkbox.
        /// </summary>
        public bool BoxGroupIsEnabled
        {
            get => this.layoutControlGroup_Box.Enabled;
            set => this.layoutControlGroup_Box.Enabled = value;
        }

        public bool PalleteGroupIsEnabled
        {
            get => this.layoutControlGroup_Pallet.Enabled;
            set => this.layoutControlGroup_Pallet.Enabled = value;
        }

        public bool ParceBarcodeGroupIsEnabled
        {
            get => this.layoutControlGroup_ParseBarcode.Enabled;
            set => this.layoutControlGroup_ParseBarcode.Enabled = value;
        }

        /// <summary>
        /// These four items start disabled, so the custom width and height editors stay unusable
        /// until a setter turns them on; their checkboxes only raise events.
        /// </summary>
        public bool IsBoxMyWidthEnabled
        {
            get => this.layoutControlItem_Box_LabelWidth.Enabled;
            set => this.layoutControlItem_Box_LabelWidth.Enabled = value;
        }

        public bool IsBoxMyHeightEnabled
        {
            get => this.layoutControlItem_Box_LabelHeight.Enabled;
            set => this.layoutControlItem_Box_LabelHeight.Enabled = value;
        }

        public bool IsPalleteMyWidthEnabled
        {
            get => this.layoutControlItem_Pallet_LabelWidth.Enabled;
            set => this.layoutControlItem_Pallet_LabelWidth.Enabled = value;
        }

        public bool IsPalleteMyHeightEnabled
        {
            get => this.layoutControlItem_Pallet_LabelHeight.Enabled;
            set => this.layoutControlItem_Pallet_LabelHeight.Enabled = value;
        }

        /// <summary>
        /// Raised only by OK, before DialogResult changes, so handlers can still read every
        /// property from the live editors.
        /// </summary>
        public event EventHandler<EventArgs> ApplySettings;

        /// <summary>
        /// Each of the five checkbox events forwards the matching CheckedChanged with this view as
        /// sender and the original EventArgs.
        /// </summary>
        public event EventHandler<EventArgs> BoxesMarkCheckedChanged;

        public event EventHandler<EventArgs> PalletesMarkCheckedChanged;
        public event EventHandler<EventArgs> ParseBarcodeCheckedChanged;
        public event EventHandler<EventArgs> BoxCustomLabelSizeCheckedChanged;
        public event EventHandler<EventArgs> PalletCustomLabelSizeCheckedChanged;

        /// <summary>
        /// Raised by both OK and Cancel after DialogResult is set, so a handler can tell which
        /// button closed the view by reading DialogResult.
        /// </summary>
        public event EventHandler<EventArgs> CloseView;

        private void simpleButton_Ok_Click(object sender, EventArgs e)
        {
            // ApplySettings goes first so handlers receive the settings before the dialog is
            // marked finished. With no subscribers the null-conditional call does nothing.
            this.ApplySettings?.Invoke(this, e);
            this.DialogResult = DialogResult.OK;
            this.CloseView?.Invoke(this, e);
        }

        private void simpleButton_Cancel_Click(object sender, EventArgs e)
        {
            // No ApplySettings here, so the edits are not reported. They stay in the controls
            // until the properties are written again or the form is disposed.
            this.DialogResult = DialogResult.Cancel;
            this.CloseView?.Invoke(this, e);
        }

        private void checkEdit_Box_Available_CheckedChanged(object sender, EventArgs e)
            => this.BoxesMarkCheckedChanged?.Invoke(this, e);

        private void checkEdit_Pallet_Available_CheckedChanged(object sender, EventArgs e)
            => this.PalletesMarkCheckedChanged?.Invoke(this, e);

        private void checkEdit_ParseBarcode_CheckedChanged(object sender, EventArgs e)
            => this.ParseBarcodeCheckedChanged?.Invoke(this, e);

        private void checkEdit_Box_CustomLabelSize_CheckedChanged(object sender, EventArgs e)
            => this.BoxCustomLabelSizeCheckedChanged?.Invoke(this, e);

        private void checkEdit_Pallet_CustomLabelSize_CheckedChanged(object sender, EventArgs e)
            => this.PalletCustomLabelSizeCheckedChanged?.Invoke(this, e);

        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit Dispose, not from a finalizer, and only
            // when it is non-null; the base call runs in every case.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form in one pass. It creates every editor and layout item, then wraps the
        /// configuration in BeginInit/EndInit and SuspendLayout/ResumeLayout so layout is not
        /// recalculated per property. It sets ranges, masks and captions, hooks the five
        /// CheckedChanged and two Click handlers, and nests the items in groups under Root. The
        /// layout control positions each control from its layout item, and the icon is loaded from
        /// the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProjectSettingsView));
            this.layoutControl = new LayoutControl();
            this.checkEdit_ParseBarcode = new CheckEdit();
            this.checkEdit_Pallet_Available = new CheckEdit();
            this.checkEdit_Box_Available = new CheckEdit();
            this.checkEdit_Pallet_CustomLabelSize = new CheckEdit();
            this.checkEdit_Box_CustomLabelSize = new CheckEdit();
            this.simpleButton_Cancel = new SimpleButton();
            this.simpleButton_Ok = new SimpleButton();
            this.checkEdit_OperatorsAvailable = new CheckEdit();
            this.spinEdit_NumberOfDecimalPlaces = new SpinEdit();
            this.spinEdit_WeightLength = new SpinEdit();
            this.spinEdit_WeightPosition = new SpinEdit();
            this.spinEdit_ProductCodeLength = new SpinEdit();
            this.spinEdit_ProductCodePosition = new SpinEdit();
            this.spinEdit_Pallet_LabelHeight = new SpinEdit();
            this.spinEdit_Pallet_LabelWidth = new SpinEdit();
            this.spinEdit_Pallet_Repeats = new SpinEdit();
            this.spinEdit_Box_LabelHeight = new SpinEdit();
            this.spinEdit_Box_LabelWidth = new SpinEdit();
            this.spinEdit_Box_Repeats = new SpinEdit();
            this.spinEdit_Portion_LabelHeight = new SpinEdit();
            this.spinEdit_Portion_Repeats = new SpinEdit();
            this.spinEdit_Portion_LabelWidth = new SpinEdit();
            this.textEdit_ProjectName = new TextEdit();
            this.Root = new LayoutControlGroup();
            this.layoutControlGroup1 = new LayoutControlGroup();
            this.layoutControlItem4 = new LayoutControlItem();
            this.layoutControlItem_Portion_LabelWidth = new LayoutControlItem();
            this.layoutControlItem_Portion_LabelHeight = new LayoutControlItem();
            this.layoutControlGroup2 = new LayoutControlGroup();
            this.layoutControlItem1 = new LayoutControlItem();
            this.layoutControlItem22 = new LayoutControlItem();
            this.layoutControlItem17 = new LayoutControlItem();
            this.layoutControlItem24 = new LayoutControlItem();
            this.layoutControlItem23 = new LayoutControlItem();
            this.layoutControlGroup_Box = new LayoutControlGroup();
            this.layoutControlItem6 = new LayoutControlItem();
            this.layoutControlItem_Box_LabelWidth = new LayoutControlItem();
            this.layoutControlItem_Box_LabelHeight = new LayoutControlItem();
            this.layoutControlItem20 = new LayoutControlItem();
            this.layoutControlGroup_Pallet = new LayoutControlGroup();
            this.layoutControlItem9 = new LayoutControlItem();
            this.layoutControlItem_Pallet_LabelWidth = new LayoutControlItem();
            this.layoutControlItem_Pallet_LabelHeight = new LayoutControlItem();
            this.layoutControlItem21 = new LayoutControlItem();
            this.layoutControlGroup_ParseBarcode = new LayoutControlGroup();
            this.layoutControlItem12 = new LayoutControlItem();
            this.layoutControlItem13 = new LayoutControlItem();
            this.layoutControlItem14 = new LayoutControlItem();
            this.layoutControlItem15 = new LayoutControlItem();
            this.layoutControlItem16 = new LayoutControlItem();
            this.layoutControlItem18 = new LayoutControlItem();
            this.layoutControlItem19 = new LayoutControlItem();
            this.emptySpaceItem1 = new EmptySpaceItem();
            ((ISupportInitialize)this.layoutControl).BeginInit();
            this.layoutControl.SuspendLayout();
            ((ISupportInitialize)this.checkEdit_ParseBarcode.Properties).BeginInit();
            ((ISupportInitialize)this.checkEdit_Pallet_Available.Properties).BeginInit();
            ((ISupportInitialize)this.checkEdit_Box_Available.Properties).BeginInit();
            ((ISupportInitialize)this.checkEdit_Pallet_CustomLabelSize.Properties).BeginInit();
            ((ISupportInitialize)this.checkEdit_Box_CustomLabelSize.Properties).BeginInit();
            ((ISupportInitialize)this.checkEdit_OperatorsAvailable.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_NumberOfDecimalPlaces.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_WeightLength.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_WeightPosition.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_ProductCodeLength.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_ProductCodePosition.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_Pallet_LabelHeight.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_Pallet_LabelWidth.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_Pallet_Repeats.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_Box_LabelHeight.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_Box_LabelWidth.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_Box_Repeats.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_Portion_LabelHeight.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_Portion_Repeats.Properties).BeginInit();
            ((ISupportInitialize)this.spinEdit_Portion_LabelWidth.Properties).BeginInit();
            ((ISupportInitialize)this.textEdit_ProjectName.Properties).BeginInit();
            ((ISupportInitialize)this.Root).BeginInit();
            ((ISupportInitialize)this.layoutControlGroup1).BeginInit();
            ((ISupportInitialize)this.layoutControlItem4).BeginInit();
            ((ISupportInitialize)this.layoutControlItem_Portion_LabelWidth).BeginInit();
            ((ISupportInitialize)this.layoutControlItem_Portion_LabelHeight).BeginInit();
            ((ISupportInitialize)this.layoutControlGroup2).BeginInit();
            ((ISupportInitialize)this.layoutControlItem1).BeginInit();
            ((ISupportInitialize)this.layoutControlItem22).BeginInit();
            ((ISupportInitialize)this.layoutControlItem17).BeginInit();
            ((ISupportInitialize)this.layoutControlItem24).BeginInit();
            ((ISupportInitialize)this.layoutControlItem23).BeginInit();
            ((ISupportInitialize)this.layoutControlGroup_Box).BeginInit();
            ((ISupportInitialize)this.layoutControlItem6).BeginInit();
            ((ISupportInitialize)this.layoutControlItem_Box_LabelWidth).BeginInit();
            ((ISupportInitialize)this.layoutControlItem_Box_LabelHeight).BeginInit();
            ((ISupportInitialize)this.layoutControlItem20).BeginInit();
            ((ISupportInitialize)this.layoutControlGroup_Pallet).BeginInit();
            ((ISupportInitialize)this.layoutControlItem9).BeginInit();
            ((ISupportInitialize)this.layoutControlItem_Pallet_LabelWidth).BeginInit();
            ((ISupportInitialize)this.layoutControlItem_Pallet_LabelHeight).BeginInit();
            ((ISupportInitialize)this.layoutControlItem21).BeginInit();
            ((ISupportInitialize)this.layoutControlGroup_ParseBarcode).BeginInit();
            ((ISupportInitialize)this.layoutControlItem12).BeginInit();
            ((ISupportInitialize)this.layoutControlItem13).BeginInit();
            ((ISupportInitialize)this.layoutControlItem14).BeginInit();
            ((ISupportInitialize)this.layoutControlItem15).BeginInit();
            ((ISupportInitialize)this.layoutControlItem16).BeginInit();
            ((ISupportInitialize)this.layoutControlItem18).BeginInit();
            ((ISupportInitialize)this.layoutControlItem19).BeginInit();
            ((ISupportInitialize)this.emptySpaceItem1).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl
            // 
            this.layoutControl.AllowCustomization = false;
            this.layoutControl.Controls.Add(this.checkEdit_ParseBarcode);
            this.layoutControl.Controls.Add(this.checkEdit_Pallet_Available);
            this.layoutControl.Controls.Add(this.checkEdit_Box_Available);
            this.layoutControl.Controls.Add(this.checkEdit_Pallet_CustomLabelSize);
            this.layoutControl.Controls.Add(this.checkEdit_Box_CustomLabelSize);
            this.layoutControl.Controls.Add(this.simpleButton_Cancel);
            this.layoutControl.Controls.Add(this.simpleButton_Ok);
            this.layoutControl.Controls.Add(this.checkEdit_OperatorsAvailable);
            this.layoutControl.Controls.Add(this.spinEdit_NumberOfDecimalPlaces);
            this.layoutControl.Controls.Add(this.spinEdit_WeightLength);
            this.layoutControl.Controls.Add(this.spinEdit_WeightPosition);
            this.layoutControl.Controls.Add(this.spinEdit_ProductCodeLength);
            this.layoutControl.Controls.Add(this.spinEdit_ProductCodePosition);
            this.layoutControl.Controls.Add(this.spinEdit_Pallet_LabelHeight);
            this.layoutControl.Controls.Add(this.spinEdit_Pallet_LabelWidth);
            this.layoutControl.Controls.Add(this.spinEdit_Pallet_Repeats);
            this.layoutControl.Controls.Add(this.spinEdit_Box_LabelHeight);
            this.layoutControl.Controls.Add(this.spinEdit_Box_LabelWidth);
            this.layoutControl.Controls.Add(this.spinEdit_Box_Repeats);
            this.layoutControl.Controls.Add(this.spinEdit_Portion_LabelHeight);
            this.layoutControl.Controls.Add(this.spinEdit_Portion_Repeats);
            this.layoutControl.Controls.Add(this.spinEdit_Portion_LabelWidth);
            this.layoutControl.Controls.Add(this.textEdit_ProjectName);
            this.layoutControl.Dock = DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 0);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1639, 96, 642, 611);
            this.layoutControl.Root = this.Root;
            this.layoutControl.Size = new System.Drawing.Size(717, 542);
            this.layoutControl.TabIndex = 5;
            this.layoutControl.Text = "layoutControl1";
            // 
            // checkEdit_ParseBarcode
            // 
            this.checkEdit_ParseBarcode.Location = new System.Drawing.Point(25, -181);
            this.checkEdit_ParseBarcode.Name = "checkEdit_ParseBarcode";
            this.checkEdit_ParseBarcode.Properties.Caption = "Получать вес и код продукции из штрихкода";
            this.checkEdit_ParseBarcode.Size = new System.Drawing.Size(633, 40);
            this.checkEdit_ParseBarcode.StyleController = this.layoutControl;
            this.checkEdit_ParseBarcode.TabIndex = 27;
            this.checkEdit_ParseBarcode.CheckedChanged += new EventHandler(this.checkEdit_ParseBarcode_CheckedChanged);
            // 
            // checkEdit_Pallet_Available
            // 
            this.checkEdit_Pallet_Available.Location = new System.Drawing.Point(25, -225);
            this.checkEdit_Pallet_Available.Name = "checkEdit_Pallet_Available";
            this.checkEdit_Pallet_Available.Properties.Caption = "Маркировать паллеты";
            this.checkEdit_Pallet_Available.Size = new System.Drawing.Size(633, 40);
            this.checkEdit_Pallet_Available.StyleController = this.layoutControl;
            this.checkEdit_Pallet_Available.TabIndex = 26;
            this.checkEdit_Pallet_Available.CheckedChanged += new EventHandler(this.checkEdit_Pallet_Available_CheckedChanged);
            // 
            // checkEdit_Box_Available
            // 
            this.checkEdit_Box_Available.Location = new System.Drawing.Point(25, -269);
            this.checkEdit_Box_Available.Name = "checkEdit_Box_Available";
            this.checkEdit_Box_Available.Properties.Caption = "Маркировать ящики";
            this.checkEdit_Box_Available.Size = new System.Drawing.Size(633, 40);
            this.checkEdit_Box_Available.StyleController = this.layoutControl;
            this.checkEdit_Box_Available.TabIndex = 25;
            this.checkEdit_Box_Available.CheckedChanged += new EventHandler(this.checkEdit_Box_Available_CheckedChanged);
            // 
            // checkEdit_Pallet_CustomLabelSize
            // 
            this.checkEdit_Pallet_CustomLabelSize.Location = new System.Drawing.Point(25, 419);
            this.checkEdit_Pallet_CustomLabelSize.Name = "checkEdit_Pallet_CustomLabelSize";
            this.checkEdit_Pallet_CustomLabelSize.Properties.Caption = "Свой размер этикетки";
            this.checkEdit_Pallet_CustomLabelSize.Size = new System.Drawing.Size(633, 40);
            this.checkEdit_Pallet_CustomLabelSize.StyleController = this.layoutControl;
            this.checkEdit_Pallet_CustomLabelSize.TabIndex = 24;
            this.checkEdit_Pallet_CustomLabelSize.CheckedChanged += new EventHandler(this.checkEdit_Pallet_CustomLabelSize_CheckedChanged);
            // 
            // checkEdit_Box_CustomLabelSize
            // 
            this.checkEdit_Box_CustomLabelSize.Location = new System.Drawing.Point(25, 175);
            this.checkEdit_Box_CustomLabelSize.Name = "checkEdit_Box_CustomLabelSize";
            this.checkEdit_Box_CustomLabelSize.Properties.Caption = "Свой размер этикетки";
            this.checkEdit_Box_CustomLabelSize.Size = new System.Drawing.Size(633, 40);
            this.checkEdit_Box_CustomLabelSize.StyleController = this.layoutControl;
            this.checkEdit_Box_CustomLabelSize.TabIndex = 23;
            this.checkEdit_Box_CustomLabelSize.CheckedChanged += new EventHandler(this.checkEdit_Box_CustomLabelSize_CheckedChanged);
            // 
            // simpleButton_Cancel
            // 
            this.simpleButton_Cancel.Location = new System.Drawing.Point(233, 852);
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            this.simpleButton_Cancel.Size = new System.Drawing.Size(215, 44);
            this.simpleButton_Cancel.StyleController = this.layoutControl;
            this.simpleButton_Cancel.TabIndex = 22;
            this.simpleButton_Cancel.Text = "Отмена";
            this.simpleButton_Cancel.Click += new EventHandler(this.simpleButton_Cancel_Click);
            // 
            // simpleButton_Ok
            // 
            this.simpleButton_Ok.Location = new System.Drawing.Point(452, 852);
            this.simpleButton_Ok.Name = "simpleButton_Ok";
            this.simpleButton_Ok.Size = new System.Drawing.Size(219, 44);
            this.simpleButton_Ok.StyleController = this.layoutControl;
            this.simpleButton_Ok.TabIndex = 21;
            this.simpleButton_Ok.Text = "ОК";
            this.simpleButton_Ok.Click += new EventHandler(this.simpleButton_Ok_Click);
            // 
            // checkEdit_OperatorsAvailable
            // 
            this.checkEdit_OperatorsAvailable.Location = new System.Drawing.Point(25, -313);
            this.checkEdit_OperatorsAvailable.Name = "checkEdit_OperatorsAvailable";
            this.checkEdit_OperatorsAvailable.Properties.Caption = "Выбор оператора";
            this.checkEdit_OperatorsAvailable.Size = new System.Drawing.Size(633, 40);
            this.checkEdit_OperatorsAvailable.StyleController = this.layoutControl;
            this.checkEdit_OperatorsAvailable.TabIndex = 20;
            // 
            // spinEdit_NumberOfDecimalPlaces
            // 
            this.spinEdit_NumberOfDecimalPlaces.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEdit_NumberOfDecimalPlaces.Location = new System.Drawing.Point(434, 795);
            this.spinEdit_NumberOfDecimalPlaces.Name = "spinEdit_NumberOfDecimalPlaces";
            this.spinEdit_NumberOfDecimalPlaces.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_NumberOfDecimalPlaces.Properties.IsFloatValue = false;
            this.spinEdit_NumberOfDecimalPlaces.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_NumberOfDecimalPlaces.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_NumberOfDecimalPlaces.StyleController = this.layoutControl;
            this.spinEdit_NumberOfDecimalPlaces.TabIndex = 19;
            // 
            // spinEdit_WeightLength
            // 
            this.spinEdit_WeightLength.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEdit_WeightLength.Location = new System.Drawing.Point(434, 751);
            this.spinEdit_WeightLength.Name = "spinEdit_WeightLength";
            this.spinEdit_WeightLength.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_WeightLength.Properties.IsFloatValue = false;
            this.spinEdit_WeightLength.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_WeightLength.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_WeightLength.StyleController = this.layoutControl;
            this.spinEdit_WeightLength.TabIndex = 18;
            // 
            // spinEdit_WeightPosition
            // 
            this.spinEdit_WeightPosition.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEdit_WeightPosition.Location = new System.Drawing.Point(434, 707);
            this.spinEdit_WeightPosition.Name = "spinEdit_WeightPosition";
            this.spinEdit_WeightPosition.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_WeightPosition.Properties.IsFloatValue = false;
            this.spinEdit_WeightPosition.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_WeightPosition.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_WeightPosition.StyleController = this.layoutControl;
            this.spinEdit_WeightPosition.TabIndex = 17;
            // 
            // spinEdit_ProductCodeLength
            // 
            this.spinEdit_ProductCodeLength.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEdit_ProductCodeLength.Location = new System.Drawing.Point(434, 663);
            this.spinEdit_ProductCodeLength.Name = "spinEdit_ProductCodeLength";
            this.spinEdit_ProductCodeLength.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_ProductCodeLength.Properties.IsFloatValue = false;
            this.spinEdit_ProductCodeLength.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_ProductCodeLength.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_ProductCodeLength.StyleController = this.layoutControl;
            this.spinEdit_ProductCodeLength.TabIndex = 16;
            // 
            // spinEdit_ProductCodePosition
            // 
            this.spinEdit_ProductCodePosition.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEdit_ProductCodePosition.Location = new System.Drawing.Point(434, 619);
            this.spinEdit_ProductCodePosition.Name = "spinEdit_ProductCodePosition";
            this.spinEdit_ProductCodePosition.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_ProductCodePosition.Properties.IsFloatValue = false;
            this.spinEdit_ProductCodePosition.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_ProductCodePosition.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_ProductCodePosition.StyleController = this.layoutControl;
            this.spinEdit_ProductCodePosition.TabIndex = 15;
            // 
            // spinEdit_Pallet_LabelHeight
            // 
            this.spinEdit_Pallet_LabelHeight.EditValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Pallet_LabelHeight.Location = new System.Drawing.Point(434, 507);
            this.spinEdit_Pallet_LabelHeight.Name = "spinEdit_Pallet_LabelHeight";
            this.spinEdit_Pallet_LabelHeight.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_Pallet_LabelHeight.Properties.IsFloatValue = false;
            this.spinEdit_Pallet_LabelHeight.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Pallet_LabelHeight.Properties.MaxValue = new decimal(new int[] { 200, 0, 0, 0 });
            this.spinEdit_Pallet_LabelHeight.Properties.MinValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Pallet_LabelHeight.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_Pallet_LabelHeight.StyleController = this.layoutControl;
            this.spinEdit_Pallet_LabelHeight.TabIndex = 14;
            // 
            // spinEdit_Pallet_LabelWidth
            // 
            this.spinEdit_Pallet_LabelWidth.EditValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Pallet_LabelWidth.Location = new System.Drawing.Point(434, 463);
            this.spinEdit_Pallet_LabelWidth.Name = "spinEdit_Pallet_LabelWidth";
            this.spinEdit_Pallet_LabelWidth.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_Pallet_LabelWidth.Properties.IsFloatValue = false;
            this.spinEdit_Pallet_LabelWidth.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Pallet_LabelWidth.Properties.MaxValue = new decimal(new int[] { 200, 0, 0, 0 });
            this.spinEdit_Pallet_LabelWidth.Properties.MinValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Pallet_LabelWidth.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_Pallet_LabelWidth.StyleController = this.layoutControl;
            this.spinEdit_Pallet_LabelWidth.TabIndex = 13;
            // 
            // spinEdit_Pallet_Repeats
            // 
            this.spinEdit_Pallet_Repeats.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEdit_Pallet_Repeats.Location = new System.Drawing.Point(434, 375);
            this.spinEdit_Pallet_Repeats.Name = "spinEdit_Pallet_Repeats";
            this.spinEdit_Pallet_Repeats.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_Pallet_Repeats.Properties.IsFloatValue = false;
            this.spinEdit_Pallet_Repeats.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Pallet_Repeats.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_Pallet_Repeats.StyleController = this.layoutControl;
            this.spinEdit_Pallet_Repeats.TabIndex = 12;
            // 
            // spinEdit_Box_LabelHeight
            // 
            this.spinEdit_Box_LabelHeight.EditValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Box_LabelHeight.Location = new System.Drawing.Point(434, 263);
            this.spinEdit_Box_LabelHeight.Name = "spinEdit_Box_LabelHeight";
            this.spinEdit_Box_LabelHeight.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_Box_LabelHeight.Properties.IsFloatValue = false;
            this.spinEdit_Box_LabelHeight.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Box_LabelHeight.Properties.MaxValue = new decimal(new int[] { 200, 0, 0, 0 });
            this.spinEdit_Box_LabelHeight.Properties.MinValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Box_LabelHeight.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_Box_LabelHeight.StyleController = this.layoutControl;
            this.spinEdit_Box_LabelHeight.TabIndex = 11;
            // 
            // spinEdit_Box_LabelWidth
            // 
            this.spinEdit_Box_LabelWidth.EditValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Box_LabelWidth.Location = new System.Drawing.Point(434, 219);
            this.spinEdit_Box_LabelWidth.Name = "spinEdit_Box_LabelWidth";
            this.spinEdit_Box_LabelWidth.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_Box_LabelWidth.Properties.IsFloatValue = false;
            this.spinEdit_Box_LabelWidth.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Box_LabelWidth.Properties.MaxValue = new decimal(new int[] { 200, 0, 0, 0 });
            this.spinEdit_Box_LabelWidth.Properties.MinValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Box_LabelWidth.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_Box_LabelWidth.StyleController = this.layoutControl;
            this.spinEdit_Box_LabelWidth.TabIndex = 10;
            // 
            // spinEdit_Box_Repeats
            // 
            this.spinEdit_Box_Repeats.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEdit_Box_Repeats.Location = new System.Drawing.Point(434, 131);
            this.spinEdit_Box_Repeats.Name = "spinEdit_Box_Repeats";
            this.spinEdit_Box_Repeats.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_Box_Repeats.Properties.IsFloatValue = false;
            this.spinEdit_Box_Repeats.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Box_Repeats.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_Box_Repeats.StyleController = this.layoutControl;
            this.spinEdit_Box_Repeats.TabIndex = 9;
            // 
            // spinEdit_Portion_LabelHeight
            // 
            this.spinEdit_Portion_LabelHeight.EditValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Portion_LabelHeight.Location = new System.Drawing.Point(434, 19);
            this.spinEdit_Portion_LabelHeight.Name = "spinEdit_Portion_LabelHeight";
            this.spinEdit_Portion_LabelHeight.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_Portion_LabelHeight.Properties.IsFloatValue = false;
            this.spinEdit_Portion_LabelHeight.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Portion_LabelHeight.Properties.MaxValue = new decimal(new int[] { 200, 0, 0, 0 });
            this.spinEdit_Portion_LabelHeight.Properties.MinValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Portion_LabelHeight.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_Portion_LabelHeight.StyleController = this.layoutControl;
            this.spinEdit_Portion_LabelHeight.TabIndex = 8;
            // 
            // spinEdit_Portion_Repeats
            // 
            this.spinEdit_Portion_Repeats.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEdit_Portion_Repeats.Location = new System.Drawing.Point(434, -69);
            this.spinEdit_Portion_Repeats.Name = "spinEdit_Portion_Repeats";
            this.spinEdit_Portion_Repeats.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_Portion_Repeats.Properties.IsFloatValue = false;
            this.spinEdit_Portion_Repeats.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Portion_Repeats.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_Portion_Repeats.StyleController = this.layoutControl;
            this.spinEdit_Portion_Repeats.TabIndex = 7;
            // 
            // spinEdit_Portion_LabelWidth
            // 
            this.spinEdit_Portion_LabelWidth.EditValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Portion_LabelWidth.Location = new System.Drawing.Point(434, -25);
            this.spinEdit_Portion_LabelWidth.Name = "spinEdit_Portion_LabelWidth";
            this.spinEdit_Portion_LabelWidth.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.spinEdit_Portion_LabelWidth.Properties.IsFloatValue = false;
            this.spinEdit_Portion_LabelWidth.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_Portion_LabelWidth.Properties.MaxValue = new decimal(new int[] { 200, 0, 0, 0 });
            this.spinEdit_Portion_LabelWidth.Properties.MinValue = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinEdit_Portion_LabelWidth.Size = new System.Drawing.Size(224, 40);
            this.spinEdit_Portion_LabelWidth.StyleController = this.layoutControl;
            this.spinEdit_Portion_LabelWidth.TabIndex = 6;
            // 
            // textEdit_ProjectName
            // 
            this.textEdit_ProjectName.Location = new System.Drawing.Point(434, -357);
            this.textEdit_ProjectName.Name = "textEdit_ProjectName";
            this.textEdit_ProjectName.Size = new System.Drawing.Size(224, 40);
            this.textEdit_ProjectName.StyleController = this.layoutControl;
            this.textEdit_ProjectName.TabIndex = 4;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new BaseLayoutItem[] {
                this.layoutControlGroup1,
                this.layoutControlGroup2,
                this.layoutControlGroup_Box,
                this.layoutControlGroup_Pallet,
                this.layoutControlGroup_ParseBarcode,
                this.layoutControlItem18,
                this.layoutControlItem19,
                this.emptySpaceItem1 });
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(683, 1332);
            this.Root.TextVisible = false;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] {
                this.layoutControlItem4,
                this.layoutControlItem_Portion_LabelWidth,
                this.layoutControlItem_Portion_LabelHeight });
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 288);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(663, 200);
            this.layoutControlGroup1.Text = "Порция";
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.spinEdit_Portion_Repeats;
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem4.Text = "Количество копий";
            this.layoutControlItem4.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem_Portion_LabelWidth
            // 
            this.layoutControlItem_Portion_LabelWidth.Control = this.spinEdit_Portion_LabelWidth;
            this.layoutControlItem_Portion_LabelWidth.CustomizationFormText = "Ширина этикети, мм";
            this.layoutControlItem_Portion_LabelWidth.Location = new System.Drawing.Point(0, 44);
            this.layoutControlItem_Portion_LabelWidth.Name = "layoutControlItem_Portion_LabelWidth";
            this.layoutControlItem_Portion_LabelWidth.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem_Portion_LabelWidth.Text = "Ширина этикетки, мм";
            this.layoutControlItem_Portion_LabelWidth.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem_Portion_LabelHeight
            // 
            this.layoutControlItem_Portion_LabelHeight.Control = this.spinEdit_Portion_LabelHeight;
            this.layoutControlItem_Portion_LabelHeight.CustomizationFormText = "Высота этикетки, мм";
            this.layoutControlItem_Portion_LabelHeight.Location = new System.Drawing.Point(0, 88);
            this.layoutControlItem_Portion_LabelHeight.Name = "layoutControlItem_Portion_LabelHeight";
            this.layoutControlItem_Portion_LabelHeight.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem_Portion_LabelHeight.Text = "Высота этикетки, мм";
            this.layoutControlItem_Portion_LabelHeight.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.Items.AddRange(new BaseLayoutItem[] {
                this.layoutControlItem1,
                this.layoutControlItem22,
                this.layoutControlItem17,
                this.layoutControlItem24,
                this.layoutControlItem23 });
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Size = new System.Drawing.Size(663, 288);
            this.layoutControlGroup2.Text = "Основные";
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.textEdit_ProjectName;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem1.Text = "Название проекта";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem22
            // 
            this.layoutControlItem22.Control = this.checkEdit_Box_Available;
            this.layoutControlItem22.Location = new System.Drawing.Point(0, 88);
            this.layoutControlItem22.Name = "layoutControlItem22";
            this.layoutControlItem22.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem22.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem22.TextVisible = false;
            // 
            // layoutControlItem17
            // 
            this.layoutControlItem17.Control = this.checkEdit_OperatorsAvailable;
            this.layoutControlItem17.Location = new System.Drawing.Point(0, 44);
            this.layoutControlItem17.Name = "layoutControlItem17";
            this.layoutControlItem17.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem17.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem17.TextVisible = false;
            // 
            // layoutControlItem24
            // 
            this.layoutControlItem24.Control = this.checkEdit_ParseBarcode;
            this.layoutControlItem24.Location = new System.Drawing.Point(0, 176);
            this.layoutControlItem24.Name = "layoutControlItem24";
            this.layoutControlItem24.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem24.Text = "Получать вес и код продукции из штрихкода";
            this.layoutControlItem24.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem24.TextVisible = false;
            // 
            // layoutControlItem23
            // 
            this.layoutControlItem23.Control = this.checkEdit_Pallet_Available;
            this.layoutControlItem23.Location = new System.Drawing.Point(0, 132);
            this.layoutControlItem23.Name = "layoutControlItem23";
            this.layoutControlItem23.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem23.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem23.TextVisible = false;
            // 
            // layoutControlGroup_Box
            // 
            this.layoutControlGroup_Box.Enabled = false;
            this.layoutControlGroup_Box.Items.AddRange(new BaseLayoutItem[] {
                this.layoutControlItem6,
                this.layoutControlItem_Box_LabelWidth,
                this.layoutControlItem_Box_LabelHeight,
                this.layoutControlItem20 });
            this.layoutControlGroup_Box.Location = new System.Drawing.Point(0, 488);
            this.layoutControlGroup_Box.Name = "layoutControlGroup_Box";
            this.layoutControlGroup_Box.Size = new System.Drawing.Size(663, 244);
            this.layoutControlGroup_Box.Text = "Ящик";
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.spinEdit_Box_Repeats;
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem6.Text = "Количество копий";
            this.layoutControlItem6.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem_Box_LabelWidth
            // 
            this.layoutControlItem_Box_LabelWidth.Control = this.spinEdit_Box_LabelWidth;
            this.layoutControlItem_Box_LabelWidth.CustomizationFormText = "Ширина этикетки, мм";
            this.layoutControlItem_Box_LabelWidth.Enabled = false;
            this.layoutControlItem_Box_LabelWidth.Location = new System.Drawing.Point(0, 88);
            this.layoutControlItem_Box_LabelWidth.Name = "layoutControlItem_Box_LabelWidth";
            this.layoutControlItem_Box_LabelWidth.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem_Box_LabelWidth.Text = "Ширина этикетки, мм";
            this.layoutControlItem_Box_LabelWidth.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem_Box_LabelHeight
            // 
            this.layoutControlItem_Box_LabelHeight.Control = this.spinEdit_Box_LabelHeight;
            this.layoutControlItem_Box_LabelHeight.CustomizationFormText = "Высота этикетки, мм";
            this.layoutControlItem_Box_LabelHeight.Enabled = false;
            this.layoutControlItem_Box_LabelHeight.Location = new System.Drawing.Point(0, 132);
            this.layoutControlItem_Box_LabelHeight.Name = "layoutControlItem_Box_LabelHeight";
            this.layoutControlItem_Box_LabelHeight.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem_Box_LabelHeight.Text = "Высота этикетки, мм";
            this.layoutControlItem_Box_LabelHeight.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem20
            // 
            this.layoutControlItem20.Control = this.checkEdit_Box_CustomLabelSize;
            this.layoutControlItem20.Location = new System.Drawing.Point(0, 44);
            this.layoutControlItem20.Name = "layoutControlItem20";
            this.layoutControlItem20.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem20.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem20.TextVisible = false;
            // 
            // layoutControlGroup_Pallet
            // 
            this.layoutControlGroup_Pallet.Enabled = false;
            this.layoutControlGroup_Pallet.Items.AddRange(new BaseLayoutItem[] {
                this.layoutControlItem9,
                this.layoutControlItem_Pallet_LabelWidth,
                this.layoutControlItem_Pallet_LabelHeight,
                this.layoutControlItem21 });
            this.layoutControlGroup_Pallet.Location = new System.Drawing.Point(0, 732);
            this.layoutControlGroup_Pallet.Name = "layoutControlGroup_Pallet";
            this.layoutControlGroup_Pallet.Size = new System.Drawing.Size(663, 244);
            this.layoutControlGroup_Pallet.Text = "Паллета";
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.spinEdit_Pallet_Repeats;
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem9.Text = "Количество копий";
            this.layoutControlItem9.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem_Pallet_LabelWidth
            // 
            this.layoutControlItem_Pallet_LabelWidth.Control = this.spinEdit_Pallet_LabelWidth;
            this.layoutControlItem_Pallet_LabelWidth.CustomizationFormText = "Ширина этикетки, мм";
            this.layoutControlItem_Pallet_LabelWidth.Enabled = false;
            this.layoutControlItem_Pallet_LabelWidth.Location = new System.Drawing.Point(0, 88);
            this.layoutControlItem_Pallet_LabelWidth.Name = "layoutControlItem_Pallet_LabelWidth";
            this.layoutControlItem_Pallet_LabelWidth.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem_Pallet_LabelWidth.Text = "Ширина этикетки, мм";
            this.layoutControlItem_Pallet_LabelWidth.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem_Pallet_LabelHeight
            // 
            this.layoutControlItem_Pallet_LabelHeight.Control = this.spinEdit_Pallet_LabelHeight;
            this.layoutControlItem_Pallet_LabelHeight.CustomizationFormText = "Высота этикетки, мм";
            this.layoutControlItem_Pallet_LabelHeight.Enabled = false;
            this.layoutControlItem_Pallet_LabelHeight.Location = new System.Drawing.Point(0, 132);
            this.layoutControlItem_Pallet_LabelHeight.Name = "layoutControlItem_Pallet_LabelHeight";
            this.layoutControlItem_Pallet_LabelHeight.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem_Pallet_LabelHeight.Text = "Высота этикетки, мм";
            this.layoutControlItem_Pallet_LabelHeight.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem21
            // 
            this.layoutControlItem21.Control = this.checkEdit_Pallet_CustomLabelSize;
            this.layoutControlItem21.Location = new System.Drawing.Point(0, 44);
            this.layoutControlItem21.Name = "layoutControlItem21";
            this.layoutControlItem21.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem21.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem21.TextVisible = false;
            // 
            // layoutControlGroup_ParseBarcode
            // 
            this.layoutControlGroup_ParseBarcode.Enabled = false;
            this.layoutControlGroup_ParseBarcode.Items.AddRange(new BaseLayoutItem[] {
                this.layoutControlItem12,
                this.layoutControlItem13,
                this.layoutControlItem14,
                this.layoutControlItem15,
                this.layoutControlItem16 });
            this.layoutControlGroup_ParseBarcode.Location = new System.Drawing.Point(0, 976);
            this.layoutControlGroup_ParseBarcode.Name = "layoutControlGroup_ParseBarcode";
            this.layoutControlGroup_ParseBarcode.Size = new System.Drawing.Size(663, 288);
            this.layoutControlGroup_ParseBarcode.Text = "Параметры разбора штрихкода";
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.spinEdit_ProductCodePosition;
            this.layoutControlItem12.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem12.Text = "Позиция идентификатора номенклатуры";
            this.layoutControlItem12.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem13
            // 
            this.layoutControlItem13.Control = this.spinEdit_ProductCodeLength;
            this.layoutControlItem13.Location = new System.Drawing.Point(0, 44);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem13.Text = "Длина идентификатора номенклатуры";
            this.layoutControlItem13.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem14
            // 
            this.layoutControlItem14.Control = this.spinEdit_WeightPosition;
            this.layoutControlItem14.Location = new System.Drawing.Point(0, 88);
            this.layoutControlItem14.Name = "layoutControlItem14";
            this.layoutControlItem14.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem14.Text = "Позиция веса";
            this.layoutControlItem14.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.Control = this.spinEdit_WeightLength;
            this.layoutControlItem15.Location = new System.Drawing.Point(0, 132);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem15.Text = "Длина веса";
            this.layoutControlItem15.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem16
            // 
            this.layoutControlItem16.Control = this.spinEdit_NumberOfDecimalPlaces;
            this.layoutControlItem16.Location = new System.Drawing.Point(0, 176);
            this.layoutControlItem16.Name = "layoutControlItem16";
            this.layoutControlItem16.Size = new System.Drawing.Size(637, 44);
            this.layoutControlItem16.Text = "Число знаков после запятой";
            this.layoutControlItem16.TextSize = new System.Drawing.Size(397, 25);
            // 
            // layoutControlItem18
            // 
            this.layoutControlItem18.Control = this.simpleButton_Ok;
            this.layoutControlItem18.Location = new System.Drawing.Point(440, 1264);
            this.layoutControlItem18.Name = "layoutControlItem18";
            this.layoutControlItem18.Size = new System.Drawing.Size(223, 48);
            this.layoutControlItem18.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem18.TextVisible = false;
            // 
            // layoutControlItem19
            // 
            this.layoutControlItem19.Control = this.simpleButton_Cancel;
            this.layoutControlItem19.Location = new System.Drawing.Point(221, 1264);
            this.layoutControlItem19.Name = "layoutControlItem19";
            this.layoutControlItem19.Size = new System.Drawing.Size(219, 48);
            this.layoutControlItem19.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem19.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 1264);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(221, 48);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // ProjectSettingsView
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(717, 542);
            this.Controls.Add(this.layoutControl);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.IconOptions.Icon = (System.Drawing.Icon)resources.GetObject("ProjectSettingsView.IconOptions.Icon");
            this.IconOptions.SvgImage = (SvgImage)resources.GetObject("ProjectSettingsView.IconOptions.SvgImage");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectSettingsView";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Настройки проекта";
            ((ISupportInitialize)this.layoutControl).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((ISupportInitialize)this.checkEdit_ParseBarcode.Properties).EndInit();
            ((ISupportInitialize)this.checkEdit_Pallet_Available.Properties).EndInit();
            ((ISupportInitialize)this.checkEdit_Box_Available.Properties).EndInit();
            ((ISupportInitialize)this.checkEdit_Pallet_CustomLabelSize.Properties).EndInit();
            ((ISupportInitialize)this.checkEdit_Box_CustomLabelSize.Properties).EndInit();
            ((ISupportInitialize)this.checkEdit_OperatorsAvailable.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_NumberOfDecimalPlaces.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_WeightLength.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_WeightPosition.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_ProductCodeLength.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_ProductCodePosition.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_Pallet_LabelHeight.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_Pallet_LabelWidth.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_Pallet_Repeats.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_Box_LabelHeight.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_Box_LabelWidth.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_Box_Repeats.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_Portion_LabelHeight.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_Portion_Repeats.Properties).EndInit();
            ((ISupportInitialize)this.spinEdit_Portion_LabelWidth.Properties).EndInit();
            ((ISupportInitialize)this.textEdit_ProjectName.Properties).EndInit();
            ((ISupportInitialize)this.Root).EndInit();
            ((ISupportInitialize)this.layoutControlGroup1).EndInit();
            ((ISupportInitialize)this.layoutControlItem4).EndInit();
            ((ISupportInitialize)this.layoutControlItem_Portion_LabelWidth).EndInit();
            ((ISupportInitialize)this.layoutControlItem_Portion_LabelHeight).EndInit();
            ((ISupportInitialize)this.layoutControlGroup2).EndInit();
            ((ISupportInitialize)this.layoutControlItem1).EndInit();
            ((ISupportInitialize)this.layoutControlItem22).EndInit();
            ((ISupportInitialize)this.layoutControlItem17).EndInit();
            ((ISupportInitialize)this.layoutControlItem24).EndInit();
            ((ISupportInitialize)this.layoutControlItem23).EndInit();
            ((ISupportInitialize)this.layoutControlGroup_Box).EndInit();
            ((ISupportInitialize)this.layoutControlItem6).EndInit();
            ((ISupportInitialize)this.layoutControlItem_Box_LabelWidth).EndInit();
            ((ISupportInitialize)this.layoutControlItem_Box_LabelHeight).EndInit();
            ((ISupportInitialize)this.layoutControlItem20).EndInit();
            ((ISupportInitialize)this.layoutControlGroup_Pallet).EndInit();
            ((ISupportInitialize)this.layoutControlItem9).EndInit();
            ((ISupportInitialize)this.layoutControlItem_Pallet_LabelWidth).EndInit();
            ((ISupportInitialize)this.layoutControlItem_Pallet_LabelHeight).EndInit();
            ((ISupportInitialize)this.layoutControlItem21).EndInit();
            ((ISupportInitialize)this.layoutControlGroup_ParseBarcode).EndInit();
            ((ISupportInitialize)this.layoutControlItem12).EndInit();
            ((ISupportInitialize)this.layoutControlItem13).EndInit();
            ((ISupportInitialize)this.layoutControlItem14).EndInit();
            ((ISupportInitialize)this.layoutControlItem15).EndInit();
            ((ISupportInitialize)this.layoutControlItem16).EndInit();
            ((ISupportInitialize)this.layoutControlItem18).EndInit();
            ((ISupportInitialize)this.layoutControlItem19).EndInit();
            ((ISupportInitialize)this.emptySpaceItem1).EndInit();
            this.ResumeLayout(false);
        }
    }
}
