/*
 * A modal dialog that edits a Project in place. The constructor copies the project's name, label
 * options and barcode-parsing settings into the editors, and the OK handler writes every editor
 * back before closing with DialogResult.OK. Cancel closes without touching the project, because
 * edits live only in the controls until OK. The CheckedChanged handlers enable or disable the
 * layout groups and items that depend on each checkbox. Uses of obsolete members are compiled
 * without CS0618 warnings from here until the restore inside the OK handler.
 */
#pragma warning disable CS0618
using Common;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace SimplePacking
{
    public class ProjectSettingsForm : XtraForm
    {
        /// <summary>
        /// The caller's Project instance. The OK handler mutates it directly, so the caller sees
        /// the changes through its own reference. Nothing is copied back on Cancel.
        /// </summary>
        private readonly Project m_project;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl;
        private CheckEdit checkEdit_OperatorsAvailable;
        private SpinEdit spinEdit_NumberOfDecimalPlaces;
        private SpinEdit spinEdit_WeightLength;
        private SpinEdit spinEdit_WeightPosition;
        private SpinEdit spinEdit_ProductCodeLength;
        private SpinEdit spinEdit_ProductCodePosition;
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
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private SimpleButton simpleButton_Cancel;
        private SimpleButton simpleButton_Ok;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private CheckEdit checkEdit_Pallet_Available;
        private CheckEdit checkEdit_Box_Available;
        private CheckEdit checkEdit_Pallet_CustomLabelSize;
        private CheckEdit checkEdit_Box_CustomLabelSize;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private CheckEdit checkEdit_ParseBarcode;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Portion_LabelWidth;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Portion_LabelHeight;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        /// <summary>
        /// Starts disabled in the designer. Only checkEdit_Box_Available_CheckedChanged turns it
        /// on, so its state follows the box-marking checkbox.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_Box;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Box_LabelWidth;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Box_LabelHeight;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_Pallet;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Pallet_LabelWidth;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Pallet_LabelHeight;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        /// <summary>
        /// Starts disabled and is enabled only through checkEdit_ParseBarcode_CheckedChanged. The
        /// barcode position, length and decimal fields it holds are still saved on OK while it is
        /// disabled.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_ParseBarcode;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;

        /// <summary>
        /// InitializeComponent must run before any editor is touched, because it creates the
        /// controls and subscribes the CheckedChanged handlers. Loading values afterwards lets
        /// those handlers bring the disabled groups in line with the project's flags.
        /// </summary>
        public ProjectSettingsForm(Project project)
        {
            InitializeComponent();
            this.m_project = project;
            this.textEdit_ProjectName.Text = project.Name;
            this.checkEdit_OperatorsAvailable.Checked = project.ProjectSettings.OperatorEnabled;
            // Setting Checked to true raises CheckedChanged and enables the matching group that
            // the designer left disabled. If the flag is false the value does not change, no event
            // fires, and the group correctly stays disabled.
            this.checkEdit_Box_Available.Checked = project.ProjectSettings.BoxEnabled;
            this.checkEdit_Pallet_Available.Checked = project.ProjectSettings.ContainerEnabled;
            this.checkEdit_ParseBarcode.Checked = project.IsWeightAndProductCodeFromBarcode;
            this.spinEdit_Portion_Repeats.Value = project.ProjectSettings.PortionRepeats;
            this.spinEdit_Portion_LabelWidth.Value = project.ProjectSettings.Width;
            this.spinEdit_Portion_LabelHeight.Value = project.ProjectSettings.Height;
            this.spinEdit_Box_Repeats.Value = project.ProjectSettings.BoxRepeats;
            // A custom box size counts only when both dimensions are present. If either is null,
            // the spin editors keep their designer value of 10 and the custom-size items stay
            // disabled. For example, width 50 with no height shows 10 × 10, unchecked.
            if (project.ProjectSettings.BoxLabelHeight.HasValue && project.ProjectSettings.BoxLabelWidth.HasValue)
            {
                this.spinEdit_Box_LabelWidth.Value = project.ProjectSettings.BoxLabelWidth.Value;
                this.spinEdit_Box_LabelHeight.Value = project.ProjectSettings.BoxLabelHeight.Value;
                this.checkEdit_Box_CustomLabelSize.Checked = true;
            }

            this.spinEdit_Pallet_Repeats.Value = project.ProjectSettings.ContainerRepeats;
            // Same rule as for boxes. The != null test on a nullable is equivalent to HasValue.
            if (project.ProjectSettings.PalletLabelWidth != null && project.ProjectSettings.PalletLabelHeight != null)
            {
                this.spinEdit_Pallet_LabelWidth.Value = project.ProjectSettings.PalletLabelWidth.Value;
                this.spinEdit_Pallet_LabelHeight.Value = project.ProjectSettings.PalletLabelHeight.Value;
                this.checkEdit_Pallet_CustomLabelSize.Checked = true;
            }


            // These fields are loaded whatever IsWeightAndProductCodeFromBarcode is, so the stored
            // positions survive turning parsing off and on again.
            this.spinEdit_ProductCodePosition.Value = project.ProductCodePosition;
            this.spinEdit_ProductCodeLength.Value = project.ProductCodeLength;
            this.spinEdit_WeightPosition.Value = project.WeightPosition;
            this.spinEdit_WeightLength.Value = project.WeightLength;
            this.spinEdit_NumberOfDecimalPlaces.Value = project.NumberOfDecimalPlaces;
        }

        /// <summary>
        /// Writes every editor back into m_project, then closes. No value is validated here beyond
        /// the editors' own masks and Min/Max limits.
        /// </summary>
        private void simpleButton_Ok_Click(object sender, EventArgs e)
        {
            this.m_project.Name = this.textEdit_ProjectName.Text;
            this.m_project.ProjectSettings.OperatorEnabled = this.checkEdit_OperatorsAvailable.Checked;
            this.m_project.ProjectSettings.BoxEnabled = this.checkEdit_Box_Available.Checked;
            this.m_project.ProjectSettings.ContainerEnabled = this.checkEdit_Pallet_Available.Checked;
            // The editors hold decimals. IsFloatValue is false and the mask is N00, so the values
            // are whole numbers and Convert.ToInt32 yields them unchanged.
            this.m_project.ProjectSettings.Height = Convert.ToInt32(this.spinEdit_Portion_LabelHeight.Value);
            this.m_project.ProjectSettings.Width = Convert.ToInt32(this.spinEdit_Portion_LabelWidth.Value);
            // Repeat counts are saved even when the box or pallet group is disabled, so a disabled
            // section keeps its last values.
            this.m_project.ProjectSettings.PortionRepeats = Convert.ToInt32(this.spinEdit_Portion_Repeats.Value);
            this.m_project.ProjectSettings.BoxRepeats = Convert.ToInt32(this.spinEdit_Box_Repeats.Value);
            this.m_project.ProjectSettings.ContainerRepeats = Convert.ToInt32(this.spinEdit_Pallet_Repeats.Value);

            // Width and height are always stored together, both set or both null. This is the pair
            // the constructor checks when deciding whether to tick the custom-size box.
            if (this.checkEdit_Box_CustomLabelSize.Checked)
            {
                this.m_project.ProjectSettings.BoxLabelWidth = Convert.ToInt32(this.spinEdit_Box_LabelWidth.Value);
                this.m_project.ProjectSettings.BoxLabelHeight = Convert.ToInt32(this.spinEdit_Box_LabelHeight.Value);
            }
            else
            {
                this.m_project.ProjectSettings.BoxLabelWidth = null;
                this.m_project.ProjectSettings.BoxLabelHeight = null;
            }


            if (this.checkEdit_Pallet_CustomLabelSize.Checked)
            {
                this.m_project.ProjectSettings.PalletLabelWidth = Convert.ToInt32(this.spinEdit_Pallet_LabelWidth.Value);
                this.m_project.ProjectSettings.PalletLabelHeight = Convert.ToInt32(this.spinEdit_Pallet_LabelHeight.Value);
            }
            else
            {
                this.m_project.ProjectSettings.PalletLabelWidth = null;
                this.m_project.ProjectSettings.PalletLabelHeight = null;
            }

            // The parse flag and the parse parameters are written independently. Unchecking
            // parsing keeps the positions and lengths in the project.
            this.m_project.IsWeightAndProductCodeFromBarcode = this.checkEdit_ParseBarcode.Checked;
            this.m_project.ProductCodePosition = Convert.ToInt32(this.spinEdit_ProductCodePosition.Value);
            this.m_project.NumberOfDecimalPlaces = Convert.ToInt32(this.spinEdit_NumberOfDecimalPlaces.Value);
            this.m_project.ProductCodeLength = Convert.ToInt32(this.spinEdit_ProductCodeLength.Value);
            this.m_project.WeightLength = Convert.ToInt32(this.spinEdit_WeightLength.Value);
            this.m_project.WeightPosition = Convert.ToInt32(this.spinEdit_WeightPosition.Value);
#pragma warning restore CS0618
            // DialogResult is assigned before Close so that ShowDialog returns OK. The caller can
            // use that result to know the project was changed.
            this.DialogResult = DialogResult.OK;
            this.Close();

        }

        /// <summary>
        /// Leaves m_project untouched. Any edits made in the controls are discarded with the form.
        /// </summary>
        private void simpleButton_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Enabling or disabling the group cascades to every item inside it, including the
        /// custom-size checkbox and the size fields.
        /// </summary>
        private void checkEdit_Box_Available_CheckedChanged(object sender, EventArgs e)
        {
            this.layoutControlGroup_Box.Enabled = this.checkEdit_Box_Available.Checked;
        }

        private void checkEdit_Pallet_Available_CheckedChanged(object sender, EventArgs e)
        {
            this.layoutControlGroup_Pallet.Enabled = this.checkEdit_Pallet_Available.Checked;
        }

        private void checkEdit_ParseBarcode_CheckedChanged(object sender, EventArgs e)
        {
            this.layoutControlGroup_ParseBarcode.Enabled = this.checkEdit_ParseBarcode.Checked;
        }

        private void checkEdit_Box_CustomLabelSize_CheckedChanged(object sender, EventArgs e)
        {
            // One chained assignment keeps both size items in the same state, matching the
            // both-or-neither rule used when saving. Because they sit inside
            // layoutControlGroup_Box, they remain unusable while that group is disabled, even when
            // checked.
            this.layoutControlItem_Box_LabelWidth.Enabled = this.layoutControlItem_Box_LabelHeight.Enabled = this.checkEdit_Box_CustomLabelSize.Checked;
        }

        private void checkEdit_Pallet_CustomLabelSize_CheckedChanged(object sender, EventArgs e)
        {
            // Pallet counterpart of the box handler, with the same pairing of width and height.
            this.layoutControlItem_Pallet_LabelWidth.Enabled = this.layoutControlItem_Pallet_LabelHeight.Enabled = this.checkEdit_Pallet_CustomLabelSize.Checked;
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not during finalization,
            // when disposing is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectSettingsForm));
			this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
			this.checkEdit_ParseBarcode = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_Pallet_Available = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_Box_Available = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_Pallet_CustomLabelSize = new DevExpress.XtraEditors.CheckEdit();
			this.checkEdit_Box_CustomLabelSize = new DevExpress.XtraEditors.CheckEdit();
			this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton_Ok = new DevExpress.XtraEditors.SimpleButton();
			this.checkEdit_OperatorsAvailable = new DevExpress.XtraEditors.CheckEdit();
			this.spinEdit_NumberOfDecimalPlaces = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_WeightLength = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_WeightPosition = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_ProductCodeLength = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_ProductCodePosition = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_Pallet_LabelHeight = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_Pallet_LabelWidth = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_Pallet_Repeats = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_Box_LabelHeight = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_Box_LabelWidth = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_Box_Repeats = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_Portion_LabelHeight = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_Portion_Repeats = new DevExpress.XtraEditors.SpinEdit();
			this.spinEdit_Portion_LabelWidth = new DevExpress.XtraEditors.SpinEdit();
			this.textEdit_ProjectName = new DevExpress.XtraEditors.TextEdit();
			this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem_Portion_LabelWidth = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem_Portion_LabelHeight = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem24 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlGroup_Box = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem_Box_LabelWidth = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem_Box_LabelHeight = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlGroup_Pallet = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem_Pallet_LabelWidth = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem_Pallet_LabelHeight = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlGroup_ParseBarcode = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
			this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
			this.layoutControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_ParseBarcode.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Pallet_Available.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Box_Available.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Pallet_CustomLabelSize.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Box_CustomLabelSize.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_OperatorsAvailable.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_NumberOfDecimalPlaces.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_WeightLength.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_WeightPosition.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProductCodeLength.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProductCodePosition.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Pallet_LabelHeight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Pallet_LabelWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Pallet_Repeats.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Box_LabelHeight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Box_LabelWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Box_Repeats.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Portion_LabelHeight.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Portion_Repeats.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Portion_LabelWidth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_ProjectName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Portion_LabelWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Portion_LabelHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem24)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem23)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Box)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Box_LabelWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Box_LabelHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Pallet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Pallet_LabelWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Pallet_LabelHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_ParseBarcode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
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
			this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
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
			this.checkEdit_ParseBarcode.Location = new System.Drawing.Point(25, -31);
			this.checkEdit_ParseBarcode.Name = "checkEdit_ParseBarcode";
			this.checkEdit_ParseBarcode.Properties.Caption = "Получать вес и код продукции из штрихкода";
			this.checkEdit_ParseBarcode.Size = new System.Drawing.Size(633, 40);
			this.checkEdit_ParseBarcode.StyleController = this.layoutControl;
			this.checkEdit_ParseBarcode.TabIndex = 27;
			this.checkEdit_ParseBarcode.CheckedChanged += new System.EventHandler(this.checkEdit_ParseBarcode_CheckedChanged);
			// 
			// checkEdit_Pallet_Available
			// 
			this.checkEdit_Pallet_Available.Location = new System.Drawing.Point(25, -75);
			this.checkEdit_Pallet_Available.Name = "checkEdit_Pallet_Available";
			this.checkEdit_Pallet_Available.Properties.Caption = "Маркировать паллеты";
			this.checkEdit_Pallet_Available.Size = new System.Drawing.Size(633, 40);
			this.checkEdit_Pallet_Available.StyleController = this.layoutControl;
			this.checkEdit_Pallet_Available.TabIndex = 26;
			this.checkEdit_Pallet_Available.CheckedChanged += new System.EventHandler(this.checkEdit_Pallet_Available_CheckedChanged);
			// 
			// checkEdit_Box_Available
			// 
			this.checkEdit_Box_Available.Location = new System.Drawing.Point(25, -119);
			this.checkEdit_Box_Available.Name = "checkEdit_Box_Available";
			this.checkEdit_Box_Available.Properties.Caption = "Маркировать ящики";
			this.checkEdit_Box_Available.Size = new System.Drawing.Size(633, 40);
			this.checkEdit_Box_Available.StyleController = this.layoutControl;
			this.checkEdit_Box_Available.TabIndex = 25;
			this.checkEdit_Box_Available.CheckedChanged += new System.EventHandler(this.checkEdit_Box_Available_CheckedChanged);
			// 
			// checkEdit_Pallet_CustomLabelSize
			// 
			this.checkEdit_Pallet_CustomLabelSize.Location = new System.Drawing.Point(25, 569);
			this.checkEdit_Pallet_CustomLabelSize.Name = "checkEdit_Pallet_CustomLabelSize";
			this.checkEdit_Pallet_CustomLabelSize.Properties.Caption = "Свой размер этикетки";
			this.checkEdit_Pallet_CustomLabelSize.Size = new System.Drawing.Size(633, 40);
			this.checkEdit_Pallet_CustomLabelSize.StyleController = this.layoutControl;
			this.checkEdit_Pallet_CustomLabelSize.TabIndex = 24;
			this.checkEdit_Pallet_CustomLabelSize.CheckedChanged += new System.EventHandler(this.checkEdit_Pallet_CustomLabelSize_CheckedChanged);
			// 
			// checkEdit_Box_CustomLabelSize
			// 
			this.checkEdit_Box_CustomLabelSize.Location = new System.Drawing.Point(25, 325);
			this.checkEdit_Box_CustomLabelSize.Name = "checkEdit_Box_CustomLabelSize";
			this.checkEdit_Box_CustomLabelSize.Properties.Caption = "Свой размер этикетки";
			this.checkEdit_Box_CustomLabelSize.Size = new System.Drawing.Size(633, 40);
			this.checkEdit_Box_CustomLabelSize.StyleController = this.layoutControl;
			this.checkEdit_Box_CustomLabelSize.TabIndex = 23;
			this.checkEdit_Box_CustomLabelSize.CheckedChanged += new System.EventHandler(this.checkEdit_Box_CustomLabelSize_CheckedChanged);
			// 
			// simpleButton_Cancel
			// 
			this.simpleButton_Cancel.Location = new System.Drawing.Point(233, 1002);
			this.simpleButton_Cancel.Name = "simpleButton_Cancel";
			this.simpleButton_Cancel.Size = new System.Drawing.Size(215, 44);
			this.simpleButton_Cancel.StyleController = this.layoutControl;
			this.simpleButton_Cancel.TabIndex = 22;
			this.simpleButton_Cancel.Text = "Отмена";
			this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
			// 
			// simpleButton_Ok
			// 
			this.simpleButton_Ok.Location = new System.Drawing.Point(452, 1002);
			this.simpleButton_Ok.Name = "simpleButton_Ok";
			this.simpleButton_Ok.Size = new System.Drawing.Size(219, 44);
			this.simpleButton_Ok.StyleController = this.layoutControl;
			this.simpleButton_Ok.TabIndex = 21;
			this.simpleButton_Ok.Text = "ОК";
			this.simpleButton_Ok.Click += new System.EventHandler(this.simpleButton_Ok_Click);
			// 
			// checkEdit_OperatorsAvailable
			// 
			this.checkEdit_OperatorsAvailable.Location = new System.Drawing.Point(25, -163);
			this.checkEdit_OperatorsAvailable.Name = "checkEdit_OperatorsAvailable";
			this.checkEdit_OperatorsAvailable.Properties.Caption = "Выбор оператора";
			this.checkEdit_OperatorsAvailable.Size = new System.Drawing.Size(633, 40);
			this.checkEdit_OperatorsAvailable.StyleController = this.layoutControl;
			this.checkEdit_OperatorsAvailable.TabIndex = 20;
			// 
			// spinEdit_NumberOfDecimalPlaces
			// 
			this.spinEdit_NumberOfDecimalPlaces.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.spinEdit_NumberOfDecimalPlaces.Location = new System.Drawing.Point(434, 945);
			this.spinEdit_NumberOfDecimalPlaces.Name = "spinEdit_NumberOfDecimalPlaces";
			this.spinEdit_NumberOfDecimalPlaces.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_NumberOfDecimalPlaces.Properties.IsFloatValue = false;
			this.spinEdit_NumberOfDecimalPlaces.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_NumberOfDecimalPlaces.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_NumberOfDecimalPlaces.StyleController = this.layoutControl;
			this.spinEdit_NumberOfDecimalPlaces.TabIndex = 19;
			// 
			// spinEdit_WeightLength
			// 
			this.spinEdit_WeightLength.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.spinEdit_WeightLength.Location = new System.Drawing.Point(434, 901);
			this.spinEdit_WeightLength.Name = "spinEdit_WeightLength";
			this.spinEdit_WeightLength.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_WeightLength.Properties.IsFloatValue = false;
			this.spinEdit_WeightLength.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_WeightLength.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_WeightLength.StyleController = this.layoutControl;
			this.spinEdit_WeightLength.TabIndex = 18;
			// 
			// spinEdit_WeightPosition
			// 
			this.spinEdit_WeightPosition.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.spinEdit_WeightPosition.Location = new System.Drawing.Point(434, 857);
			this.spinEdit_WeightPosition.Name = "spinEdit_WeightPosition";
			this.spinEdit_WeightPosition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_WeightPosition.Properties.IsFloatValue = false;
			this.spinEdit_WeightPosition.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_WeightPosition.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_WeightPosition.StyleController = this.layoutControl;
			this.spinEdit_WeightPosition.TabIndex = 17;
			// 
			// spinEdit_ProductCodeLength
			// 
			this.spinEdit_ProductCodeLength.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.spinEdit_ProductCodeLength.Location = new System.Drawing.Point(434, 813);
			this.spinEdit_ProductCodeLength.Name = "spinEdit_ProductCodeLength";
			this.spinEdit_ProductCodeLength.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_ProductCodeLength.Properties.IsFloatValue = false;
			this.spinEdit_ProductCodeLength.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_ProductCodeLength.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_ProductCodeLength.StyleController = this.layoutControl;
			this.spinEdit_ProductCodeLength.TabIndex = 16;
			// 
			// spinEdit_ProductCodePosition
			// 
			this.spinEdit_ProductCodePosition.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.spinEdit_ProductCodePosition.Location = new System.Drawing.Point(434, 769);
			this.spinEdit_ProductCodePosition.Name = "spinEdit_ProductCodePosition";
			this.spinEdit_ProductCodePosition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_ProductCodePosition.Properties.IsFloatValue = false;
			this.spinEdit_ProductCodePosition.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_ProductCodePosition.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_ProductCodePosition.StyleController = this.layoutControl;
			this.spinEdit_ProductCodePosition.TabIndex = 15;
			// 
			// spinEdit_Pallet_LabelHeight
			// 
			this.spinEdit_Pallet_LabelHeight.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Pallet_LabelHeight.Location = new System.Drawing.Point(434, 657);
			this.spinEdit_Pallet_LabelHeight.Name = "spinEdit_Pallet_LabelHeight";
			this.spinEdit_Pallet_LabelHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_Pallet_LabelHeight.Properties.IsFloatValue = false;
			this.spinEdit_Pallet_LabelHeight.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Pallet_LabelHeight.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.spinEdit_Pallet_LabelHeight.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Pallet_LabelHeight.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_Pallet_LabelHeight.StyleController = this.layoutControl;
			this.spinEdit_Pallet_LabelHeight.TabIndex = 14;
			// 
			// spinEdit_Pallet_LabelWidth
			// 
			this.spinEdit_Pallet_LabelWidth.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Pallet_LabelWidth.Location = new System.Drawing.Point(434, 613);
			this.spinEdit_Pallet_LabelWidth.Name = "spinEdit_Pallet_LabelWidth";
			this.spinEdit_Pallet_LabelWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_Pallet_LabelWidth.Properties.IsFloatValue = false;
			this.spinEdit_Pallet_LabelWidth.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Pallet_LabelWidth.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.spinEdit_Pallet_LabelWidth.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Pallet_LabelWidth.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_Pallet_LabelWidth.StyleController = this.layoutControl;
			this.spinEdit_Pallet_LabelWidth.TabIndex = 13;
			// 
			// spinEdit_Pallet_Repeats
			// 
			this.spinEdit_Pallet_Repeats.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.spinEdit_Pallet_Repeats.Location = new System.Drawing.Point(434, 525);
			this.spinEdit_Pallet_Repeats.Name = "spinEdit_Pallet_Repeats";
			this.spinEdit_Pallet_Repeats.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_Pallet_Repeats.Properties.IsFloatValue = false;
			this.spinEdit_Pallet_Repeats.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Pallet_Repeats.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_Pallet_Repeats.StyleController = this.layoutControl;
			this.spinEdit_Pallet_Repeats.TabIndex = 12;
			// 
			// spinEdit_Box_LabelHeight
			// 
			this.spinEdit_Box_LabelHeight.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Box_LabelHeight.Location = new System.Drawing.Point(434, 413);
			this.spinEdit_Box_LabelHeight.Name = "spinEdit_Box_LabelHeight";
			this.spinEdit_Box_LabelHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_Box_LabelHeight.Properties.IsFloatValue = false;
			this.spinEdit_Box_LabelHeight.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Box_LabelHeight.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.spinEdit_Box_LabelHeight.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Box_LabelHeight.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_Box_LabelHeight.StyleController = this.layoutControl;
			this.spinEdit_Box_LabelHeight.TabIndex = 11;
			// 
			// spinEdit_Box_LabelWidth
			// 
			this.spinEdit_Box_LabelWidth.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Box_LabelWidth.Location = new System.Drawing.Point(434, 369);
			this.spinEdit_Box_LabelWidth.Name = "spinEdit_Box_LabelWidth";
			this.spinEdit_Box_LabelWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_Box_LabelWidth.Properties.IsFloatValue = false;
			this.spinEdit_Box_LabelWidth.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Box_LabelWidth.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.spinEdit_Box_LabelWidth.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Box_LabelWidth.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_Box_LabelWidth.StyleController = this.layoutControl;
			this.spinEdit_Box_LabelWidth.TabIndex = 10;
			// 
			// spinEdit_Box_Repeats
			// 
			this.spinEdit_Box_Repeats.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.spinEdit_Box_Repeats.Location = new System.Drawing.Point(434, 281);
			this.spinEdit_Box_Repeats.Name = "spinEdit_Box_Repeats";
			this.spinEdit_Box_Repeats.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_Box_Repeats.Properties.IsFloatValue = false;
			this.spinEdit_Box_Repeats.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Box_Repeats.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_Box_Repeats.StyleController = this.layoutControl;
			this.spinEdit_Box_Repeats.TabIndex = 9;
			// 
			// spinEdit_Portion_LabelHeight
			// 
			this.spinEdit_Portion_LabelHeight.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Portion_LabelHeight.Location = new System.Drawing.Point(434, 169);
			this.spinEdit_Portion_LabelHeight.Name = "spinEdit_Portion_LabelHeight";
			this.spinEdit_Portion_LabelHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_Portion_LabelHeight.Properties.IsFloatValue = false;
			this.spinEdit_Portion_LabelHeight.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Portion_LabelHeight.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.spinEdit_Portion_LabelHeight.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Portion_LabelHeight.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_Portion_LabelHeight.StyleController = this.layoutControl;
			this.spinEdit_Portion_LabelHeight.TabIndex = 8;
			// 
			// spinEdit_Portion_Repeats
			// 
			this.spinEdit_Portion_Repeats.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.spinEdit_Portion_Repeats.Location = new System.Drawing.Point(434, 81);
			this.spinEdit_Portion_Repeats.Name = "spinEdit_Portion_Repeats";
			this.spinEdit_Portion_Repeats.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_Portion_Repeats.Properties.IsFloatValue = false;
			this.spinEdit_Portion_Repeats.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Portion_Repeats.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_Portion_Repeats.StyleController = this.layoutControl;
			this.spinEdit_Portion_Repeats.TabIndex = 7;
			// 
			// spinEdit_Portion_LabelWidth
			// 
			this.spinEdit_Portion_LabelWidth.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Portion_LabelWidth.Location = new System.Drawing.Point(434, 125);
			this.spinEdit_Portion_LabelWidth.Name = "spinEdit_Portion_LabelWidth";
			this.spinEdit_Portion_LabelWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Up)});
			this.spinEdit_Portion_LabelWidth.Properties.IsFloatValue = false;
			this.spinEdit_Portion_LabelWidth.Properties.MaskSettings.Set("mask", "N00");
			this.spinEdit_Portion_LabelWidth.Properties.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.spinEdit_Portion_LabelWidth.Properties.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit_Portion_LabelWidth.Size = new System.Drawing.Size(224, 40);
			this.spinEdit_Portion_LabelWidth.StyleController = this.layoutControl;
			this.spinEdit_Portion_LabelWidth.TabIndex = 6;
			// 
			// textEdit_ProjectName
			// 
			this.textEdit_ProjectName.Location = new System.Drawing.Point(434, -207);
			this.textEdit_ProjectName.Name = "textEdit_ProjectName";
			this.textEdit_ProjectName.Size = new System.Drawing.Size(224, 40);
			this.textEdit_ProjectName.StyleController = this.layoutControl;
			this.textEdit_ProjectName.TabIndex = 4;
			// 
			// Root
			// 
			this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
			this.Root.GroupBordersVisible = false;
			this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup1,
            this.layoutControlGroup2,
            this.layoutControlGroup_Box,
            this.layoutControlGroup_Pallet,
            this.layoutControlGroup_ParseBarcode,
            this.layoutControlItem18,
            this.layoutControlItem19,
            this.emptySpaceItem1});
			this.Root.Name = "Root";
			this.Root.Size = new System.Drawing.Size(683, 1332);
			this.Root.TextVisible = false;
			// 
			// layoutControlGroup1
			// 
			this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem4,
            this.layoutControlItem_Portion_LabelWidth,
            this.layoutControlItem_Portion_LabelHeight});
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
			this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem22,
            this.layoutControlItem17,
            this.layoutControlItem24,
            this.layoutControlItem23});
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
			this.layoutControlGroup_Box.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem6,
            this.layoutControlItem_Box_LabelWidth,
            this.layoutControlItem_Box_LabelHeight,
            this.layoutControlItem20});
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
			this.layoutControlGroup_Pallet.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem9,
            this.layoutControlItem_Pallet_LabelWidth,
            this.layoutControlItem_Pallet_LabelHeight,
            this.layoutControlItem21});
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
			this.layoutControlGroup_ParseBarcode.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem12,
            this.layoutControlItem13,
            this.layoutControlItem14,
            this.layoutControlItem15,
            this.layoutControlItem16});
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
			// ProjectSettingsForm
			// 
			this.Appearance.Options.UseFont = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(717, 542);
			this.Controls.Add(this.layoutControl);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ProjectSettingsForm.IconOptions.Icon")));
			this.IconOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ProjectSettingsForm.IconOptions.SvgImage")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProjectSettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Настройки проекта";
			((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
			this.layoutControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_ParseBarcode.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Pallet_Available.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Box_Available.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Pallet_CustomLabelSize.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_Box_CustomLabelSize.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit_OperatorsAvailable.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_NumberOfDecimalPlaces.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_WeightLength.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_WeightPosition.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProductCodeLength.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_ProductCodePosition.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Pallet_LabelHeight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Pallet_LabelWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Pallet_Repeats.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Box_LabelHeight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Box_LabelWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Box_Repeats.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Portion_LabelHeight.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Portion_Repeats.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit_Portion_LabelWidth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEdit_ProjectName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Portion_LabelWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Portion_LabelHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem24)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem23)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Box)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Box_LabelWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Box_LabelHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Pallet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Pallet_LabelWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Pallet_LabelHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_ParseBarcode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion
    }
}
