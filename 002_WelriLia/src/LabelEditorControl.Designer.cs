namespace WelriLia
{
	partial class LabelEditorControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelEditorControl));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.diagramControl = new DevExpress.XtraDiagram.DiagramControl();
            this.popupMenu_Context = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
            this.layoutControl_Right = new DevExpress.XtraLayout.LayoutControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.propertyGridControl1 = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.groupControl_Down = new DevExpress.XtraEditors.GroupControl();
            this.propertyGridControl_Label = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.barManager_TopMenu = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barEditItem_Templates = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSearchLookUpEdit_Templates = new DevExpress.XtraEditors.Repository.RepositoryItemSearchLookUpEdit();
            this.repositoryItemSearchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barEditItem_Subtemplates = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox_Subtemplates = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barButtonItem_Text = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Barcode = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Image = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Symbols = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Shapes = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_Backlight = new DevExpress.XtraBars.BarButtonItem();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemSearchLookUp_LabelTemplates = new DevExpress.XtraEditors.Repository.RepositoryItemSearchLookUpEdit();
            this.repositoryItemSearchLookUp_LabelTemplate_View = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.groupControl_Top = new DevExpress.XtraEditors.GroupControl();
            this.projectObserver1 = new WelriLia.Controls.ProjectObserver();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).BeginInit();
            this.splitContainerControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).BeginInit();
            this.splitContainerControl.Panel2.SuspendLayout();
            this.splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.diagramControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_Context)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_Right)).BeginInit();
            this.layoutControl_Right.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl_Down)).BeginInit();
            this.groupControl_Down.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl_Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager_TopMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUpEdit_Templates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUpEdit1View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Subtemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUp_LabelTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUp_LabelTemplate_View)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl_Top)).BeginInit();
            this.groupControl_Top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl
            // 
            this.layoutControl.Controls.Add(this.splitContainerControl);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 69);
            this.layoutControl.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(936, 126, 650, 400);
            this.layoutControl.Root = this.Root;
            this.layoutControl.Size = new System.Drawing.Size(2086, 1034);
            this.layoutControl.TabIndex = 0;
            this.layoutControl.Text = "layoutControl1";
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Location = new System.Drawing.Point(12, 12);
            this.splitContainerControl.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.splitContainerControl.Name = "splitContainerControl";
            // 
            // splitContainerControl.Panel1
            // 
            this.splitContainerControl.Panel1.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainerControl.Panel1.Appearance.Options.UseBackColor = true;
            this.splitContainerControl.Panel1.Controls.Add(this.diagramControl);
            this.splitContainerControl.Panel1.Text = "Panel1";
            // 
            // splitContainerControl.Panel2
            // 
            this.splitContainerControl.Panel2.Controls.Add(this.layoutControl_Right);
            this.splitContainerControl.Panel2.MinSize = 128;
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.Size = new System.Drawing.Size(2062, 1010);
            this.splitContainerControl.SplitterPosition = 1491;
            this.splitContainerControl.TabIndex = 4;
            // 
            // diagramControl
            // 
            this.diagramControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diagramControl.Location = new System.Drawing.Point(0, 0);
            this.diagramControl.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.diagramControl.Name = "diagramControl";
            this.diagramControl.OptionsBehavior.SelectedStencils = new DevExpress.Diagram.Core.StencilCollection(new string[] {
            "BasicShapes",
            "BasicFlowchartShapes"});
            this.diagramControl.OptionsView.CanvasSizeMode = DevExpress.Diagram.Core.CanvasSizeMode.Fill;
            this.diagramControl.OptionsView.MeasureUnit = DevExpress.Diagram.Core.MeasureUnits.Millimeters;
            this.diagramControl.OptionsView.PageSize = new System.Drawing.SizeF(1123F, 794F);
            this.diagramControl.OptionsView.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.diagramControl.OptionsView.ShowMeasureUnit = true;
            this.barManager_TopMenu.SetPopupContextMenu(this.diagramControl, this.popupMenu_Context);
            this.diagramControl.Size = new System.Drawing.Size(1491, 1010);
            this.diagramControl.TabIndex = 0;
            this.diagramControl.Text = "diagramControl";
            // 
            // popupMenu_Context
            // 
            this.popupMenu_Context.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem6),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem7)});
            this.popupMenu_Context.Manager = this.barManager_TopMenu;
            this.popupMenu_Context.Name = "popupMenu_Context";
            this.popupMenu_Context.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_Context_BeforePopup);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Вырезать";
            this.barButtonItem2.Id = 7;
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Копировать";
            this.barButtonItem1.Id = 6;
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "Вставить";
            this.barButtonItem3.Id = 8;
            this.barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
            // 
            // barButtonItem4
            // 
            this.barButtonItem4.Caption = "Удалить";
            this.barButtonItem4.Id = 9;
            this.barButtonItem4.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem4.ImageOptions.SvgImage")));
            this.barButtonItem4.Name = "barButtonItem4";
            this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);
            // 
            // barButtonItem5
            // 
            this.barButtonItem5.Caption = "Выделить все";
            this.barButtonItem5.Id = 10;
            this.barButtonItem5.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem5.ImageOptions.SvgImage")));
            this.barButtonItem5.Name = "barButtonItem5";
            this.barButtonItem5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick);
            // 
            // barButtonItem6
            // 
            this.barButtonItem6.Caption = "Переместить вперед";
            this.barButtonItem6.Id = 11;
            this.barButtonItem6.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem6.ImageOptions.SvgImage")));
            this.barButtonItem6.Name = "barButtonItem6";
            this.barButtonItem6.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem6_ItemClick);
            // 
            // barButtonItem7
            // 
            this.barButtonItem7.Caption = "Переместить назад";
            this.barButtonItem7.Id = 12;
            this.barButtonItem7.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem7.ImageOptions.SvgImage")));
            this.barButtonItem7.Name = "barButtonItem7";
            this.barButtonItem7.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem7_ItemClick);
            // 
            // layoutControl_Right
            // 
            this.layoutControl_Right.Controls.Add(this.groupControl1);
            this.layoutControl_Right.Controls.Add(this.groupControl_Down);
            this.layoutControl_Right.Controls.Add(this.groupControl_Top);
            this.layoutControl_Right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl_Right.Location = new System.Drawing.Point(0, 0);
            this.layoutControl_Right.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.layoutControl_Right.Name = "layoutControl_Right";
            this.layoutControl_Right.Root = this.layoutControlGroup1;
            this.layoutControl_Right.Size = new System.Drawing.Size(551, 1010);
            this.layoutControl_Right.TabIndex = 0;
            this.layoutControl_Right.Text = "layoutControl_Right";
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.propertyGridControl1);
            this.groupControl1.Location = new System.Drawing.Point(12, 673);
            this.groupControl1.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(527, 325);
            this.groupControl1.TabIndex = 6;
            this.groupControl1.Text = "Рабочая область";
            // 
            // groupControl_Down
            // 
            this.groupControl_Down.Controls.Add(this.propertyGridControl_Label);
            this.groupControl_Down.Location = new System.Drawing.Point(12, 344);
            this.groupControl_Down.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.groupControl_Down.Name = "groupControl_Down";
            this.groupControl_Down.Size = new System.Drawing.Size(527, 325);
            this.groupControl_Down.TabIndex = 5;
            this.groupControl_Down.Text = "Свойства";
            // 
            // propertyGridControl_Label
            // 
            this.propertyGridControl_Label.BandsInterval = 3;
            this.propertyGridControl_Label.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyGridControl_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridControl_Label.Location = new System.Drawing.Point(3, 45);
            this.propertyGridControl_Label.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.propertyGridControl_Label.MenuManager = this.barManager_TopMenu;
            this.propertyGridControl_Label.Name = "propertyGridControl_Label";
            this.propertyGridControl_Label.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
            this.propertyGridControl_Label.OptionsView.FixedLineWidth = 3;
            this.propertyGridControl_Label.OptionsView.MinRowAutoHeight = 19;
            this.propertyGridControl_Label.Size = new System.Drawing.Size(521, 277);
            this.propertyGridControl_Label.TabIndex = 0;
            // 
            // barManager_TopMenu
            // 
            this.barManager_TopMenu.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2,
            this.bar3});
            this.barManager_TopMenu.DockControls.Add(this.barDockControlTop);
            this.barManager_TopMenu.DockControls.Add(this.barDockControlBottom);
            this.barManager_TopMenu.DockControls.Add(this.barDockControlLeft);
            this.barManager_TopMenu.DockControls.Add(this.barDockControlRight);
            this.barManager_TopMenu.Form = this;
            this.barManager_TopMenu.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barEditItem_Templates,
            this.barButtonItem_Text,
            this.barButtonItem_Barcode,
            this.barButtonItem_Image,
            this.barButtonItem_Symbols,
            this.barButtonItem_Shapes,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barButtonItem4,
            this.barButtonItem5,
            this.barButtonItem6,
            this.barButtonItem7,
            this.barEditItem_Subtemplates,
            this.barButtonItem_Backlight});
            this.barManager_TopMenu.MainMenu = this.bar2;
            this.barManager_TopMenu.MaxItemId = 15;
            this.barManager_TopMenu.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemSearchLookUp_LabelTemplates,
            this.repositoryItemSearchLookUpEdit_Templates,
            this.repositoryItemComboBox_Subtemplates});
            this.barManager_TopMenu.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 1;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditItem_Templates, "", false, true, true, 209),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem_Subtemplates),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Text),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Barcode),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Image),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Symbols),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Shapes),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Backlight)});
            this.bar1.Text = "Tools";
            // 
            // barEditItem_Templates
            // 
            this.barEditItem_Templates.Caption = "Шаблоны";
            this.barEditItem_Templates.Edit = this.repositoryItemSearchLookUpEdit_Templates;
            this.barEditItem_Templates.EditWidth = 200;
            this.barEditItem_Templates.Id = 0;
            this.barEditItem_Templates.Name = "barEditItem_Templates";
            this.barEditItem_Templates.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barEditItem_Templates.EditValueChanged += new System.EventHandler(this.barEditItem_Templates_EditValueChanged);
            // 
            // repositoryItemSearchLookUpEdit_Templates
            // 
            this.repositoryItemSearchLookUpEdit_Templates.AutoHeight = false;
            editorButtonImageOptions1.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("editorButtonImageOptions1.SvgImage")));
            editorButtonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
            editorButtonImageOptions2.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("editorButtonImageOptions2.SvgImage")));
            editorButtonImageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
            editorButtonImageOptions3.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("editorButtonImageOptions3.SvgImage")));
            editorButtonImageOptions3.SvgImageSize = new System.Drawing.Size(16, 16);
            this.repositoryItemSearchLookUpEdit_Templates.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Добавить новый", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Изменить", -1, true, true, false, editorButtonImageOptions2, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, "", null, null, DevExpress.Utils.ToolTipAnchor.Default),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Удалить", -1, true, true, false, editorButtonImageOptions3, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.repositoryItemSearchLookUpEdit_Templates.Name = "repositoryItemSearchLookUpEdit_Templates";
            this.repositoryItemSearchLookUpEdit_Templates.PopupView = this.repositoryItemSearchLookUpEdit1View;
            // 
            // repositoryItemSearchLookUpEdit1View
            // 
            this.repositoryItemSearchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.repositoryItemSearchLookUpEdit1View.Name = "repositoryItemSearchLookUpEdit1View";
            this.repositoryItemSearchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.repositoryItemSearchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // barEditItem_Subtemplates
            // 
            this.barEditItem_Subtemplates.Caption = "barEditItem1";
            this.barEditItem_Subtemplates.Edit = this.repositoryItemComboBox_Subtemplates;
            this.barEditItem_Subtemplates.EditWidth = 150;
            this.barEditItem_Subtemplates.Id = 13;
            this.barEditItem_Subtemplates.Name = "barEditItem_Subtemplates";
            this.barEditItem_Subtemplates.EditValueChanged += new System.EventHandler(this.barEditItem_Subtemplates_EditValueChanged);
            // 
            // repositoryItemComboBox_Subtemplates
            // 
            this.repositoryItemComboBox_Subtemplates.AutoHeight = false;
            this.repositoryItemComboBox_Subtemplates.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox_Subtemplates.Name = "repositoryItemComboBox_Subtemplates";
            // 
            // barButtonItem_Text
            // 
            this.barButtonItem_Text.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.barButtonItem_Text.Caption = "Текст";
            this.barButtonItem_Text.Id = 1;
            this.barButtonItem_Text.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Text.ImageOptions.SvgImage")));
            this.barButtonItem_Text.Name = "barButtonItem_Text";
            this.barButtonItem_Text.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barButtonItem_Text.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Text_ItemClick);
            // 
            // barButtonItem_Barcode
            // 
            this.barButtonItem_Barcode.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.barButtonItem_Barcode.Caption = "Штрихкод";
            this.barButtonItem_Barcode.Id = 2;
            this.barButtonItem_Barcode.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Barcode.ImageOptions.SvgImage")));
            this.barButtonItem_Barcode.Name = "barButtonItem_Barcode";
            this.barButtonItem_Barcode.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barButtonItem_Barcode.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Barcode_ItemClick);
            // 
            // barButtonItem_Image
            // 
            this.barButtonItem_Image.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.barButtonItem_Image.Caption = "Изображение";
            this.barButtonItem_Image.Id = 3;
            this.barButtonItem_Image.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Image.ImageOptions.SvgImage")));
            this.barButtonItem_Image.Name = "barButtonItem_Image";
            this.barButtonItem_Image.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barButtonItem_Image.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Image_ItemClick);
            // 
            // barButtonItem_Symbols
            // 
            this.barButtonItem_Symbols.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.barButtonItem_Symbols.Caption = "Символы";
            this.barButtonItem_Symbols.Id = 4;
            this.barButtonItem_Symbols.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Symbols.ImageOptions.SvgImage")));
            this.barButtonItem_Symbols.Name = "barButtonItem_Symbols";
            this.barButtonItem_Symbols.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barButtonItem_Symbols.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Symbols_ItemClick);
            // 
            // barButtonItem_Shapes
            // 
            this.barButtonItem_Shapes.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.barButtonItem_Shapes.Caption = "Фигуры";
            this.barButtonItem_Shapes.Id = 5;
            this.barButtonItem_Shapes.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Shapes.ImageOptions.SvgImage")));
            this.barButtonItem_Shapes.Name = "barButtonItem_Shapes";
            this.barButtonItem_Shapes.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barButtonItem_Shapes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Shapes_ItemClick);
            // 
            // barButtonItem_Backlight
            // 
            this.barButtonItem_Backlight.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.barButtonItem_Backlight.Caption = "Подсветка";
            this.barButtonItem_Backlight.Id = 14;
            this.barButtonItem_Backlight.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_Backlight.ImageOptions.SvgImage")));
            this.barButtonItem_Backlight.Name = "barButtonItem_Backlight";
            this.barButtonItem_Backlight.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.barButtonItem_Backlight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Backlight_ItemClick);
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager_TopMenu;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.barDockControlTop.Size = new System.Drawing.Size(2086, 69);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 1103);
            this.barDockControlBottom.Manager = this.barManager_TopMenu;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.barDockControlBottom.Size = new System.Drawing.Size(2086, 22);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 69);
            this.barDockControlLeft.Manager = this.barManager_TopMenu;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 1034);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(2086, 69);
            this.barDockControlRight.Manager = this.barManager_TopMenu;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 1034);
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemSearchLookUp_LabelTemplates
            // 
            this.repositoryItemSearchLookUp_LabelTemplates.AutoHeight = false;
            this.repositoryItemSearchLookUp_LabelTemplates.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSearchLookUp_LabelTemplates.Name = "repositoryItemSearchLookUp_LabelTemplates";
            this.repositoryItemSearchLookUp_LabelTemplates.NullText = "Выберите шаблон";
            this.repositoryItemSearchLookUp_LabelTemplates.PopupView = this.repositoryItemSearchLookUp_LabelTemplate_View;
            // 
            // repositoryItemSearchLookUp_LabelTemplate_View
            // 
            this.repositoryItemSearchLookUp_LabelTemplate_View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.repositoryItemSearchLookUp_LabelTemplate_View.Name = "repositoryItemSearchLookUp_LabelTemplate_View";
            this.repositoryItemSearchLookUp_LabelTemplate_View.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.repositoryItemSearchLookUp_LabelTemplate_View.OptionsView.ShowGroupPanel = false;
            // 
            // groupControl_Top
            // 
            this.groupControl_Top.Controls.Add(this.projectObserver1);
            this.groupControl_Top.Location = new System.Drawing.Point(12, 12);
            this.groupControl_Top.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.groupControl_Top.Name = "groupControl_Top";
            this.groupControl_Top.Size = new System.Drawing.Size(527, 328);
            this.groupControl_Top.TabIndex = 4;
            this.groupControl_Top.Text = "База данных и переменные";
            // 
            // projectObserver1
            // 
            this.projectObserver1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectObserver1.Location = new System.Drawing.Point(3, 45);
            this.projectObserver1.Margin = new System.Windows.Forms.Padding(12, 11, 12, 11);
            this.projectObserver1.Name = "projectObserver1";
            this.projectObserver1.Size = new System.Drawing.Size(521, 280);
            this.projectObserver1.TabIndex = 0;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.layoutControlItem4});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(551, 1010);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.groupControl_Top;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.MinSize = new System.Drawing.Size(9, 8);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(531, 332);
            this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.groupControl_Down;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 332);
            this.layoutControlItem3.MinSize = new System.Drawing.Size(9, 8);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(531, 329);
            this.layoutControlItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.groupControl1;
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 661);
            this.layoutControlItem4.MinSize = new System.Drawing.Size(9, 8);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(531, 329);
            this.layoutControlItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(2086, 1034);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.splitContainerControl;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(2066, 1014);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // propertyGridControl1
            // 
            this.propertyGridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridControl1.Location = new System.Drawing.Point(3, 45);
            this.propertyGridControl1.MenuManager = this.barManager_TopMenu;
            this.propertyGridControl1.Name = "propertyGridControl1";
            this.propertyGridControl1.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
            this.propertyGridControl1.Size = new System.Drawing.Size(521, 277);
            this.propertyGridControl1.TabIndex = 0;
            // 
            // LabelEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.Name = "LabelEditorControl";
            this.Size = new System.Drawing.Size(2086, 1125);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel1)).EndInit();
            this.splitContainerControl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl.Panel2)).EndInit();
            this.splitContainerControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.diagramControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_Context)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_Right)).EndInit();
            this.layoutControl_Right.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl_Down)).EndInit();
            this.groupControl_Down.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl_Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager_TopMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUpEdit_Templates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUpEdit1View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Subtemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUp_LabelTemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUp_LabelTemplate_View)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl_Top)).EndInit();
            this.groupControl_Top.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridControl1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private DevExpress.XtraLayout.LayoutControl layoutControl;
		private DevExpress.XtraLayout.LayoutControlGroup Root;
		private DevExpress.XtraBars.BarManager barManager_TopMenu;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
		private DevExpress.XtraDiagram.DiagramControl diagramControl;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
		private DevExpress.XtraLayout.LayoutControl layoutControl_Right;
		private DevExpress.XtraEditors.GroupControl groupControl_Down;
		private DevExpress.XtraVerticalGrid.PropertyGridControl propertyGridControl_Label;
		private DevExpress.XtraEditors.GroupControl groupControl_Top;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
		private DevExpress.XtraBars.BarEditItem barEditItem_Templates;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Text;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Barcode;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Image;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Symbols;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Shapes;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemSearchLookUpEdit repositoryItemSearchLookUp_LabelTemplates;
		private DevExpress.XtraGrid.Views.Grid.GridView repositoryItemSearchLookUp_LabelTemplate_View;
		private DevExpress.XtraEditors.Repository.RepositoryItemSearchLookUpEdit repositoryItemSearchLookUpEdit_Templates;
		private DevExpress.XtraGrid.Views.Grid.GridView repositoryItemSearchLookUpEdit1View;
		private DevExpress.XtraBars.PopupMenu popupMenu_Context;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraBars.BarButtonItem barButtonItem4;
		private DevExpress.XtraBars.BarButtonItem barButtonItem5;
		private WelriLia.Controls.ProjectObserver projectObserver1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem6;
		private DevExpress.XtraBars.BarButtonItem barButtonItem7;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraVerticalGrid.PropertyGridControl propertyGridControl1;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
		private DevExpress.XtraBars.BarEditItem barEditItem_Subtemplates;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Subtemplates;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Backlight;
	}
}
