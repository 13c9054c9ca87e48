namespace SimplePacking
{
    partial class ValidationIssuesDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationIssuesDialog));
            this.gridControl_Issues = new DevExpress.XtraGrid.GridControl();
            this.gridView_Issues = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn_Issues = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView_BadFormulaIssues = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn_BadFormulaIssues_ObjectType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn_BadFormulaIssues_ObjectName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn_BadFormulaIssues_Error = new DevExpress.XtraGrid.Columns.GridColumn();
            this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Continue = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem_GridView = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_ContinueButton = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_CancelButton = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_Issues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_Issues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_BadFormulaIssues)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_GridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ContinueButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_CancelButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl_Issues
            // 
            this.gridControl_Issues.Location = new System.Drawing.Point(12, 52);
            this.gridControl_Issues.MainView = this.gridView_Issues;
            this.gridControl_Issues.Name = "gridControl_Issues";
            this.gridControl_Issues.Size = new System.Drawing.Size(930, 437);
            this.gridControl_Issues.TabIndex = 4;
            this.gridControl_Issues.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView_Issues,
            this.gridView_BadFormulaIssues});
            // 
            // gridView_Issues
            // 
            this.gridView_Issues.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn_Issues});
            this.gridView_Issues.GridControl = this.gridControl_Issues;
            this.gridView_Issues.Name = "gridView_Issues";
            this.gridView_Issues.OptionsBehavior.Editable = false;
            this.gridView_Issues.OptionsBehavior.ReadOnly = true;
            this.gridView_Issues.OptionsCustomization.AllowColumnMoving = false;
            this.gridView_Issues.OptionsCustomization.AllowFilter = false;
            this.gridView_Issues.OptionsCustomization.AllowGroup = false;
            this.gridView_Issues.OptionsDetail.ShowDetailTabs = false;
            this.gridView_Issues.OptionsLayout.Columns.AddNewColumns = false;
            this.gridView_Issues.OptionsLayout.Columns.RemoveOldColumns = false;
            this.gridView_Issues.OptionsMenu.EnableColumnMenu = false;
            this.gridView_Issues.OptionsMenu.EnableFooterMenu = false;
            this.gridView_Issues.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView_Issues.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView_Issues.OptionsView.ShowGroupPanel = false;
            this.gridView_Issues.OptionsView.ShowIndicator = false;
            // 
            // gridColumn_Issues
            // 
            this.gridColumn_Issues.Caption = "Категория ошибки";
            this.gridColumn_Issues.FieldName = "CategoryName";
            this.gridColumn_Issues.Name = "gridColumn_Issues";
            this.gridColumn_Issues.Visible = true;
            this.gridColumn_Issues.VisibleIndex = 0;
            // 
            // gridView_BadFormulaIssues
            // 
            this.gridView_BadFormulaIssues.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn_BadFormulaIssues_ObjectType,
            this.gridColumn_BadFormulaIssues_ObjectName,
            this.gridColumn_BadFormulaIssues_Error});
            this.gridView_BadFormulaIssues.GridControl = this.gridControl_Issues;
            this.gridView_BadFormulaIssues.Name = "gridView_BadFormulaIssues";
            this.gridView_BadFormulaIssues.OptionsBehavior.Editable = false;
            this.gridView_BadFormulaIssues.OptionsBehavior.ReadOnly = true;
            this.gridView_BadFormulaIssues.OptionsCustomization.AllowColumnMoving = false;
            this.gridView_BadFormulaIssues.OptionsCustomization.AllowFilter = false;
            this.gridView_BadFormulaIssues.OptionsCustomization.AllowGroup = false;
            this.gridView_BadFormulaIssues.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView_BadFormulaIssues.OptionsView.ShowIndicator = false;
            // 
            // gridColumn_BadFormulaIssues_ObjectType
            // 
            this.gridColumn_BadFormulaIssues_ObjectType.Caption = "Тип объекта";
            this.gridColumn_BadFormulaIssues_ObjectType.Name = "gridColumn_BadFormulaIssues_ObjectType";
            this.gridColumn_BadFormulaIssues_ObjectType.Visible = true;
            this.gridColumn_BadFormulaIssues_ObjectType.VisibleIndex = 0;
            // 
            // gridColumn_BadFormulaIssues_ObjectName
            // 
            this.gridColumn_BadFormulaIssues_ObjectName.Caption = "Объект";
            this.gridColumn_BadFormulaIssues_ObjectName.Name = "gridColumn_BadFormulaIssues_ObjectName";
            this.gridColumn_BadFormulaIssues_ObjectName.Visible = true;
            this.gridColumn_BadFormulaIssues_ObjectName.VisibleIndex = 1;
            // 
            // gridColumn_BadFormulaIssues_Error
            // 
            this.gridColumn_BadFormulaIssues_Error.Caption = "Ошибка";
            this.gridColumn_BadFormulaIssues_Error.Name = "gridColumn_BadFormulaIssues_Error";
            this.gridColumn_BadFormulaIssues_Error.Visible = true;
            this.gridColumn_BadFormulaIssues_Error.VisibleIndex = 2;
            // 
            // layoutControl
            // 
            this.layoutControl.AllowCustomization = false;
            this.layoutControl.Controls.Add(this.labelControl1);
            this.layoutControl.Controls.Add(this.simpleButton_Cancel);
            this.layoutControl.Controls.Add(this.simpleButton_Continue);
            this.layoutControl.Controls.Add(this.gridControl_Issues);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 0);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1268, 256, 450, 400);
            this.layoutControl.Root = this.layoutControlGroup;
            this.layoutControl.Size = new System.Drawing.Size(954, 527);
            this.layoutControl.TabIndex = 0;
            this.layoutControl.Text = "layoutControl1";
            // 
            // simpleButton_Cancel
            // 
            this.simpleButton_Cancel.Location = new System.Drawing.Point(626, 493);
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            this.simpleButton_Cancel.Size = new System.Drawing.Size(150, 22);
            this.simpleButton_Cancel.StyleController = this.layoutControl;
            this.simpleButton_Cancel.TabIndex = 7;
            this.simpleButton_Cancel.Text = "Отмена";
            this.simpleButton_Cancel.Click += new System.EventHandler(this.simpleButton_Cancel_Click);
            // 
            // simpleButton_Continue
            // 
            this.simpleButton_Continue.Location = new System.Drawing.Point(792, 493);
            this.simpleButton_Continue.Name = "simpleButton_Continue";
            this.simpleButton_Continue.Size = new System.Drawing.Size(150, 22);
            this.simpleButton_Continue.StyleController = this.layoutControl;
            this.simpleButton_Continue.TabIndex = 6;
            this.simpleButton_Continue.Text = "Продолжить";
            this.simpleButton_Continue.Click += new System.EventHandler(this.simpleButton_Continue_Click);
            // 
            // layoutControlGroup
            // 
            this.layoutControlGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup.GroupBordersVisible = false;
            this.layoutControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem_GridView,
            this.layoutControlItem_ContinueButton,
            this.layoutControlItem_CancelButton,
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.layoutControlItem1});
            this.layoutControlGroup.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup.Name = "Root";
            this.layoutControlGroup.Size = new System.Drawing.Size(954, 527);
            this.layoutControlGroup.TextVisible = false;
            // 
            // layoutControlItem_GridView
            // 
            this.layoutControlItem_GridView.Control = this.gridControl_Issues;
            this.layoutControlItem_GridView.Location = new System.Drawing.Point(0, 40);
            this.layoutControlItem_GridView.Name = "layoutControlItem_GridView";
            this.layoutControlItem_GridView.Size = new System.Drawing.Size(934, 441);
            this.layoutControlItem_GridView.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_GridView.TextVisible = false;
            // 
            // layoutControlItem_ContinueButton
            // 
            this.layoutControlItem_ContinueButton.BestFitWeight = 25;
            this.layoutControlItem_ContinueButton.Control = this.simpleButton_Continue;
            this.layoutControlItem_ContinueButton.Location = new System.Drawing.Point(780, 481);
            this.layoutControlItem_ContinueButton.Name = "layoutControlItem_ContinueButton";
            this.layoutControlItem_ContinueButton.Size = new System.Drawing.Size(154, 26);
            this.layoutControlItem_ContinueButton.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_ContinueButton.TextVisible = false;
            // 
            // layoutControlItem_CancelButton
            // 
            this.layoutControlItem_CancelButton.BestFitWeight = 25;
            this.layoutControlItem_CancelButton.Control = this.simpleButton_Cancel;
            this.layoutControlItem_CancelButton.Location = new System.Drawing.Point(614, 481);
            this.layoutControlItem_CancelButton.Name = "layoutControlItem_CancelButton";
            this.layoutControlItem_CancelButton.Size = new System.Drawing.Size(154, 26);
            this.layoutControlItem_CancelButton.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_CancelButton.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 481);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(614, 26);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.BestFitWeight = 2;
            this.emptySpaceItem2.Location = new System.Drawing.Point(768, 481);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(12, 26);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.labelControl1.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("labelControl1.Appearance.Image")));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Appearance.Options.UseImage = true;
            this.labelControl1.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(915, 36);
            this.labelControl1.StyleController = this.layoutControl;
            this.labelControl1.TabIndex = 8;
            this.labelControl1.Text = "При проверке проекта обнаружены ошибки.  Ошибки могут привести к некорректной работе программы маркировки.";
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.labelControl1;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(934, 40);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // ValidationIssuesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(954, 527);
            this.ControlBox = false;
            this.Controls.Add(this.layoutControl);
            this.MinimizeBox = false;
            this.Name = "ValidationIssuesDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ошибки в проекте";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl_Issues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_Issues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView_BadFormulaIssues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_GridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_ContinueButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_CancelButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraLayout.LayoutControl layoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup;
        private DevExpress.XtraGrid.GridControl gridControl_Issues;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_Issues;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_GridView;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView_BadFormulaIssues;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_BadFormulaIssues_ObjectType;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_BadFormulaIssues_ObjectName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_BadFormulaIssues_Error;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn_Issues;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Continue;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_ContinueButton;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_CancelButton;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
    }
}
