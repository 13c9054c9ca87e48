namespace SimplePacking.ImportExport
{
    partial class ImportForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportForm));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.simpleButton_AutoMapping = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEdit_ProjectTables = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButtonDeleteAll = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Delete = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_Import = new DevExpress.XtraEditors.SimpleButton();
            this.listBoxControl_Connections = new DevExpress.XtraEditors.ListBoxControl();
            this.simpleButton_Connect = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit_SelectedColumn = new DevExpress.XtraEditors.TextEdit();
            this.comboBoxEdit_SPProjectColumns = new DevExpress.XtraEditors.ComboBoxEdit();
            this.spreadsheetControl1 = new DevExpress.XtraSpreadsheet.SpreadsheetControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.checkEdit_DeleteRows = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ProjectTables.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl_Connections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_SelectedColumn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SPProjectColumns.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DeleteRows.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.checkEdit_DeleteRows);
            this.layoutControl1.Controls.Add(this.simpleButton_AutoMapping);
            this.layoutControl1.Controls.Add(this.comboBoxEdit_ProjectTables);
            this.layoutControl1.Controls.Add(this.simpleButtonDeleteAll);
            this.layoutControl1.Controls.Add(this.simpleButton_Delete);
            this.layoutControl1.Controls.Add(this.simpleButton_Import);
            this.layoutControl1.Controls.Add(this.listBoxControl_Connections);
            this.layoutControl1.Controls.Add(this.simpleButton_Connect);
            this.layoutControl1.Controls.Add(this.textEdit_SelectedColumn);
            this.layoutControl1.Controls.Add(this.comboBoxEdit_SPProjectColumns);
            this.layoutControl1.Controls.Add(this.spreadsheetControl1);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(837, 204, 450, 400);
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(1544, 881);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // simpleButton_AutoMapping
            // 
            this.simpleButton_AutoMapping.Location = new System.Drawing.Point(1200, 531);
            this.simpleButton_AutoMapping.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.simpleButton_AutoMapping.Name = "simpleButton_AutoMapping";
            this.simpleButton_AutoMapping.Size = new System.Drawing.Size(320, 44);
            this.simpleButton_AutoMapping.StyleController = this.layoutControl1;
            this.simpleButton_AutoMapping.TabIndex = 14;
            this.simpleButton_AutoMapping.Text = "Сопоставить поля";
            this.simpleButton_AutoMapping.Click += new System.EventHandler(this.simpleButton_AutoMapping_Click);
            // 
            // comboBoxEdit_ProjectTables
            // 
            this.comboBoxEdit_ProjectTables.Location = new System.Drawing.Point(369, 531);
            this.comboBoxEdit_ProjectTables.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.comboBoxEdit_ProjectTables.Name = "comboBoxEdit_ProjectTables";
            this.comboBoxEdit_ProjectTables.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_ProjectTables.Size = new System.Drawing.Size(823, 40);
            this.comboBoxEdit_ProjectTables.StyleController = this.layoutControl1;
            this.comboBoxEdit_ProjectTables.TabIndex = 13;
            // 
            // simpleButtonDeleteAll
            // 
            this.simpleButtonDeleteAll.Location = new System.Drawing.Point(1200, 816);
            this.simpleButtonDeleteAll.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.simpleButtonDeleteAll.Name = "simpleButtonDeleteAll";
            this.simpleButtonDeleteAll.Size = new System.Drawing.Size(320, 42);
            this.simpleButtonDeleteAll.StyleController = this.layoutControl1;
            this.simpleButtonDeleteAll.TabIndex = 12;
            this.simpleButtonDeleteAll.Text = "Удалить все";
            this.simpleButtonDeleteAll.Click += new System.EventHandler(this.simpleButtonDeleteAll_Click);
            // 
            // simpleButton_Delete
            // 
            this.simpleButton_Delete.Location = new System.Drawing.Point(874, 816);
            this.simpleButton_Delete.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.simpleButton_Delete.Name = "simpleButton_Delete";
            this.simpleButton_Delete.Size = new System.Drawing.Size(318, 42);
            this.simpleButton_Delete.StyleController = this.layoutControl1;
            this.simpleButton_Delete.TabIndex = 11;
            this.simpleButton_Delete.Text = "Удалить связь";
            this.simpleButton_Delete.Click += new System.EventHandler(this.simpleButton_Delete_Click);
            // 
            // simpleButton_Import
            // 
            this.simpleButton_Import.Location = new System.Drawing.Point(540, 816);
            this.simpleButton_Import.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.simpleButton_Import.Name = "simpleButton_Import";
            this.simpleButton_Import.Size = new System.Drawing.Size(316, 42);
            this.simpleButton_Import.StyleController = this.layoutControl1;
            this.simpleButton_Import.TabIndex = 10;
            this.simpleButton_Import.Text = "Импорт";
            this.simpleButton_Import.Click += new System.EventHandler(this.simpleButton_Import_Click);
            // 
            // listBoxControl_Connections
            // 
            this.listBoxControl_Connections.Cursor = System.Windows.Forms.Cursors.Default;
            this.listBoxControl_Connections.Location = new System.Drawing.Point(24, 683);
            this.listBoxControl_Connections.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.listBoxControl_Connections.Name = "listBoxControl_Connections";
            this.listBoxControl_Connections.Size = new System.Drawing.Size(1496, 125);
            this.listBoxControl_Connections.StyleController = this.layoutControl1;
            this.listBoxControl_Connections.TabIndex = 9;
            this.listBoxControl_Connections.SelectedIndexChanged += new System.EventHandler(this.listBoxControl_Connections_SelectedIndexChanged);
            // 
            // simpleButton_Connect
            // 
            this.simpleButton_Connect.Location = new System.Drawing.Point(1376, 631);
            this.simpleButton_Connect.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.simpleButton_Connect.Name = "simpleButton_Connect";
            this.simpleButton_Connect.Size = new System.Drawing.Size(144, 44);
            this.simpleButton_Connect.StyleController = this.layoutControl1;
            this.simpleButton_Connect.TabIndex = 8;
            this.simpleButton_Connect.Text = "Связать";
            this.simpleButton_Connect.Click += new System.EventHandler(this.simpleButton_Connect_Click);
            // 
            // textEdit_SelectedColumn
            // 
            this.textEdit_SelectedColumn.Location = new System.Drawing.Point(369, 583);
            this.textEdit_SelectedColumn.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textEdit_SelectedColumn.Name = "textEdit_SelectedColumn";
            this.textEdit_SelectedColumn.Properties.ReadOnly = true;
            this.textEdit_SelectedColumn.Size = new System.Drawing.Size(1151, 40);
            this.textEdit_SelectedColumn.StyleController = this.layoutControl1;
            this.textEdit_SelectedColumn.TabIndex = 7;
            // 
            // comboBoxEdit_SPProjectColumns
            // 
            this.comboBoxEdit_SPProjectColumns.Location = new System.Drawing.Point(369, 631);
            this.comboBoxEdit_SPProjectColumns.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.comboBoxEdit_SPProjectColumns.Name = "comboBoxEdit_SPProjectColumns";
            this.comboBoxEdit_SPProjectColumns.Properties.AllowDropDownWhenReadOnly = DevExpress.Utils.DefaultBoolean.True;
            this.comboBoxEdit_SPProjectColumns.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_SPProjectColumns.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEdit_SPProjectColumns.Size = new System.Drawing.Size(999, 40);
            this.comboBoxEdit_SPProjectColumns.StyleController = this.layoutControl1;
            this.comboBoxEdit_SPProjectColumns.TabIndex = 6;
            // 
            // spreadsheetControl1
            // 
            this.spreadsheetControl1.Location = new System.Drawing.Point(24, 23);
            this.spreadsheetControl1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.spreadsheetControl1.Name = "spreadsheetControl1";
            this.spreadsheetControl1.Options.Import.Csv.Encoding = null;
            this.spreadsheetControl1.Options.Import.Txt.Encoding = null;
            this.spreadsheetControl1.ReadOnly = true;
            this.spreadsheetControl1.Size = new System.Drawing.Size(1496, 500);
            this.spreadsheetControl1.TabIndex = 4;
            this.spreadsheetControl1.Text = "spreadsheetControl1";
            this.spreadsheetControl1.Click += new System.EventHandler(this.spreadsheetControl1_Click);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem3,
            this.layoutControlItem2,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.layoutControlItem6,
            this.layoutControlItem7,
            this.layoutControlItem8,
            this.emptySpaceItem1,
            this.layoutControlItem9,
            this.layoutControlItem10,
            this.layoutControlItem11});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(1544, 881);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.spreadsheetControl1;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(1504, 508);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.comboBoxEdit_SPProjectColumns;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 608);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(1352, 52);
            this.layoutControlItem3.Text = "Поля текущего проекта:";
            this.layoutControlItem3.TextSize = new System.Drawing.Size(321, 25);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.textEdit_SelectedColumn;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 560);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(1504, 48);
            this.layoutControlItem2.Text = "Выбранный диапазон в колонке:";
            this.layoutControlItem2.TextSize = new System.Drawing.Size(321, 25);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.simpleButton_Connect;
            this.layoutControlItem4.Location = new System.Drawing.Point(1352, 608);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(152, 52);
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.listBoxControl_Connections;
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 660);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(1504, 133);
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.simpleButton_Import;
            this.layoutControlItem6.Location = new System.Drawing.Point(516, 793);
            this.layoutControlItem6.MaxSize = new System.Drawing.Size(324, 50);
            this.layoutControlItem6.MinSize = new System.Drawing.Size(324, 50);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(324, 50);
            this.layoutControlItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.simpleButton_Delete;
            this.layoutControlItem7.Location = new System.Drawing.Point(850, 793);
            this.layoutControlItem7.MaxSize = new System.Drawing.Size(326, 50);
            this.layoutControlItem7.MinSize = new System.Drawing.Size(326, 50);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(326, 50);
            this.layoutControlItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextVisible = false;
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.simpleButtonDeleteAll;
            this.layoutControlItem8.Location = new System.Drawing.Point(1176, 793);
            this.layoutControlItem8.MaxSize = new System.Drawing.Size(328, 50);
            this.layoutControlItem8.MinSize = new System.Drawing.Size(328, 50);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(328, 50);
            this.layoutControlItem8.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(840, 793);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(10, 50);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.comboBoxEdit_ProjectTables;
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 508);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(1176, 52);
            this.layoutControlItem9.Text = "Таблица для сопоставления";
            this.layoutControlItem9.TextSize = new System.Drawing.Size(321, 25);
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.simpleButton_AutoMapping;
            this.layoutControlItem10.Location = new System.Drawing.Point(1176, 508);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(328, 52);
            this.layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextVisible = false;
            // 
            // checkEdit_DeleteRows
            // 
            this.checkEdit_DeleteRows.Location = new System.Drawing.Point(24, 816);
            this.checkEdit_DeleteRows.Name = "checkEdit_DeleteRows";
            this.checkEdit_DeleteRows.Properties.Caption = "удалять отсутствующие записи";
            this.checkEdit_DeleteRows.Size = new System.Drawing.Size(508, 40);
            this.checkEdit_DeleteRows.StyleController = this.layoutControl1;
            this.checkEdit_DeleteRows.TabIndex = 15;
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.checkEdit_DeleteRows;
            this.layoutControlItem11.Location = new System.Drawing.Point(0, 793);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(516, 50);
            this.layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem11.TextVisible = false;
            // 
            // ImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1544, 881);
            this.Controls.Add(this.layoutControl1);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ImportForm.IconOptions.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.MinimumSize = new System.Drawing.Size(538, 332);
            this.Name = "ImportForm";
            this.Text = "Импорт данных";
            this.Load += new System.EventHandler(this.ImportForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_ProjectTables.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl_Connections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_SelectedColumn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_SPProjectColumns.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DeleteRows.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraSpreadsheet.SpreadsheetControl spreadsheetControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.TextEdit textEdit_SelectedColumn;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_SPProjectColumns;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Connect;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Delete;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Import;
        private DevExpress.XtraEditors.ListBoxControl listBoxControl_Connections;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDeleteAll;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraEditors.SimpleButton simpleButton_AutoMapping;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_ProjectTables;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraEditors.CheckEdit checkEdit_DeleteRows;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
    }
}
