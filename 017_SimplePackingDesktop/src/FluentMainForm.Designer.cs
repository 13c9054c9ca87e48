namespace SimplePackingDesktop
{
    partial class FluentMainForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FluentMainForm));
            this.fluentDesignFormContainer1 = new DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormContainer();
            this.navigationFrame = new DevExpress.XtraBars.Navigation.NavigationFrame();
            this.accordionControl = new DevExpress.XtraBars.Navigation.AccordionControl();
            this.accordionControlElement_SingleMode = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_GroupMode = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_ProductsMode = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement6 = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_aggregationsReport = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_utilisationReports = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_dropoutReports = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_introduceGoods = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_receiptControl = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_statisticByProject = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_Settings = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_About = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.accordionControlElement_KioskMode = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.fluentDesignFormControl1 = new DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl();
            this.fluentFormDefaultManager = new DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager(this.components);
            this.fluentDesignFormContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navigationFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.accordionControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager)).BeginInit();
            this.SuspendLayout();
            // 
            // fluentDesignFormContainer1
            // 
            this.fluentDesignFormContainer1.Controls.Add(this.navigationFrame);
            this.fluentDesignFormContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fluentDesignFormContainer1.Location = new System.Drawing.Point(350, 31);
            this.fluentDesignFormContainer1.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.fluentDesignFormContainer1.Name = "fluentDesignFormContainer1";
            this.fluentDesignFormContainer1.Size = new System.Drawing.Size(623, 634);
            this.fluentDesignFormContainer1.TabIndex = 0;
            // 
            // navigationFrame
            // 
            this.navigationFrame.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this.navigationFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationFrame.Location = new System.Drawing.Point(0, 0);
            this.navigationFrame.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.navigationFrame.Name = "navigationFrame";
            this.navigationFrame.SelectedPage = null;
            this.navigationFrame.Size = new System.Drawing.Size(623, 634);
            this.navigationFrame.TabIndex = 0;
            this.navigationFrame.Text = "navigationFrame";
            // 
            // accordionControl
            // 
            this.accordionControl.Appearance.AccordionControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(91)))), ((int)(((byte)(135)))));
            this.accordionControl.Appearance.AccordionControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(91)))), ((int)(((byte)(135)))));
            this.accordionControl.Appearance.AccordionControl.Options.UseBackColor = true;
            this.accordionControl.Appearance.AccordionControl.Options.UseBorderColor = true;
            this.accordionControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.accordionControl.DistanceBetweenRootGroups = 15;
            this.accordionControl.Dock = System.Windows.Forms.DockStyle.Left;
            this.accordionControl.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.accordionControlElement_SingleMode,
            this.accordionControlElement_GroupMode,
            this.accordionControlElement_ProductsMode,
            this.accordionControlElement6,
            this.accordionControlElement_Settings,
            this.accordionControlElement_About,
            this.accordionControlElement_KioskMode});
            this.accordionControl.Location = new System.Drawing.Point(0, 31);
            this.accordionControl.Margin = new System.Windows.Forms.Padding(5);
            this.accordionControl.Name = "accordionControl";
            this.accordionControl.Padding = new System.Windows.Forms.Padding(5);
            this.accordionControl.ScaleImages = DevExpress.Utils.DefaultBoolean.True;
            this.accordionControl.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Hidden;
            this.accordionControl.Size = new System.Drawing.Size(350, 634);
            this.accordionControl.TabIndex = 1;
            this.accordionControl.UseDirectXPaint = DevExpress.Utils.DefaultBoolean.False;
            this.accordionControl.ViewType = DevExpress.XtraBars.Navigation.AccordionControlViewType.HamburgerMenu;
            this.accordionControl.StateChanged += new System.EventHandler(this.accordionControl_StateChanged);
            // 
            // accordionControlElement_SingleMode
            // 
            this.accordionControlElement_SingleMode.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 13.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.accordionControlElement_SingleMode.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_SingleMode.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("accordionControlElement_SingleMode.ImageOptions.SvgImage")));
            this.accordionControlElement_SingleMode.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
            this.accordionControlElement_SingleMode.Name = "accordionControlElement_SingleMode";
            this.accordionControlElement_SingleMode.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_SingleMode.Text = "Единичная маркировка";
            // 
            // accordionControlElement_GroupMode
            // 
            this.accordionControlElement_GroupMode.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 13.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.accordionControlElement_GroupMode.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_GroupMode.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("accordionControlElement_GroupMode.ImageOptions.SvgImage")));
            this.accordionControlElement_GroupMode.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
            this.accordionControlElement_GroupMode.Name = "accordionControlElement_GroupMode";
            this.accordionControlElement_GroupMode.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_GroupMode.Text = "Групповая маркировка";
            // 
            // accordionControlElement_ProductsMode
            // 
            this.accordionControlElement_ProductsMode.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 13.2F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_ProductsMode.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_ProductsMode.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("accordionControlElement_ProductsMode.ImageOptions.SvgImage")));
            this.accordionControlElement_ProductsMode.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
            this.accordionControlElement_ProductsMode.Name = "accordionControlElement_ProductsMode";
            this.accordionControlElement_ProductsMode.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_ProductsMode.Text = "Маркировка номенклатуры";
            // 
            // accordionControlElement6
            // 
            this.accordionControlElement6.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 13.2F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement6.Appearance.Default.FontStyleDelta = System.Drawing.FontStyle.Bold;
            this.accordionControlElement6.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement6.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.accordionControlElement_aggregationsReport,
            this.accordionControlElement_utilisationReports,
            this.accordionControlElement_dropoutReports,
            this.accordionControlElement_introduceGoods,
            this.accordionControlElement_receiptControl,
            this.accordionControlElement_statisticByProject});
            this.accordionControlElement6.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.HSLogo;
            this.accordionControlElement6.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
            this.accordionControlElement6.Name = "accordionControlElement6";
            this.accordionControlElement6.Text = "Честный знак";
            // 
            // accordionControlElement_aggregationsReport
            // 
            this.accordionControlElement_aggregationsReport.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_aggregationsReport.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_aggregationsReport.Name = "accordionControlElement_aggregationsReport";
            this.accordionControlElement_aggregationsReport.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_aggregationsReport.Text = "Отчет об агрегации КМ";
            // 
            // accordionControlElement_utilisationReports
            // 
            this.accordionControlElement_utilisationReports.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_utilisationReports.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_utilisationReports.Name = "accordionControlElement_utilisationReports";
            this.accordionControlElement_utilisationReports.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_utilisationReports.Text = "Отчеты о нанесении КМ";
            // 
            // accordionControlElement_dropoutReports
            // 
            this.accordionControlElement_dropoutReports.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_dropoutReports.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_dropoutReports.Name = "accordionControlElement_dropoutReports";
            this.accordionControlElement_dropoutReports.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_dropoutReports.Text = "Отчеты о выбытии КМ";
            // 
            // accordionControlElement_introduceGoods
            // 
            this.accordionControlElement_introduceGoods.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_introduceGoods.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_introduceGoods.Name = "accordionControlElement_introduceGoods";
            this.accordionControlElement_introduceGoods.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_introduceGoods.Text = "Ввод в оборот";
            // 
            // accordionControlElement_receiptControl
            // 
            this.accordionControlElement_receiptControl.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_receiptControl.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_receiptControl.Name = "accordionControlElement_receiptControl";
            this.accordionControlElement_receiptControl.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_receiptControl.Text = "Вывод из оборота";
            // 
            // accordionControlElement_statisticByProject
            // 
            this.accordionControlElement_statisticByProject.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_statisticByProject.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_statisticByProject.Name = "accordionControlElement_statisticByProject";
            this.accordionControlElement_statisticByProject.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_statisticByProject.Text = "Статистика";
            // 
            // accordionControlElement_Settings
            // 
            this.accordionControlElement_Settings.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 13.2F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_Settings.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_Settings.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("accordionControlElement_Settings.ImageOptions.SvgImage")));
            this.accordionControlElement_Settings.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
            this.accordionControlElement_Settings.Name = "accordionControlElement_Settings";
            this.accordionControlElement_Settings.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_Settings.Text = "Настройки";
            // 
            // accordionControlElement_About
            // 
            this.accordionControlElement_About.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 13.2F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_About.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_About.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("accordionControlElement_About.ImageOptions.SvgImage")));
            this.accordionControlElement_About.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
            this.accordionControlElement_About.Name = "accordionControlElement_About";
            this.accordionControlElement_About.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_About.Text = "О программе";
            // 
            // accordionControlElement_KioskMode
            // 
            this.accordionControlElement_KioskMode.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 13.2F, System.Drawing.FontStyle.Bold);
            this.accordionControlElement_KioskMode.Appearance.Default.Options.UseFont = true;
            this.accordionControlElement_KioskMode.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("accordionControlElement_KioskMode.ImageOptions.SvgImage")));
            this.accordionControlElement_KioskMode.ImageOptions.SvgImageSize = new System.Drawing.Size(48, 48);
            this.accordionControlElement_KioskMode.Name = "accordionControlElement_KioskMode";
            this.accordionControlElement_KioskMode.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.accordionControlElement_KioskMode.Text = "Режим киоска";
            this.accordionControlElement_KioskMode.Click += new System.EventHandler(this.accordionControlElement_KioskMode_Click);
            // 
            // fluentDesignFormControl1
            // 
            this.fluentDesignFormControl1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.fluentDesignFormControl1.FluentDesignForm = this;
            this.fluentDesignFormControl1.Location = new System.Drawing.Point(0, 0);
            this.fluentDesignFormControl1.Manager = this.fluentFormDefaultManager;
            this.fluentDesignFormControl1.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.fluentDesignFormControl1.Name = "fluentDesignFormControl1";
            this.fluentDesignFormControl1.Size = new System.Drawing.Size(973, 31);
            this.fluentDesignFormControl1.TabIndex = 2;
            this.fluentDesignFormControl1.TabStop = false;
            // 
            // fluentFormDefaultManager
            // 
            this.fluentFormDefaultManager.AllowCustomization = false;
            this.fluentFormDefaultManager.Form = this;
            this.fluentFormDefaultManager.TransparentEditorsMode = DevExpress.Utils.DefaultBoolean.False;
            // 
            // FluentMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(973, 665);
            this.ControlContainer = this.fluentDesignFormContainer1;
            this.Controls.Add(this.fluentDesignFormContainer1);
            this.Controls.Add(this.accordionControl);
            this.Controls.Add(this.fluentDesignFormControl1);
            this.EnableAcrylicAccent = false;
            this.FluentDesignFormControl = this.fluentDesignFormControl1;
            this.IconOptions.Image = global::SimplePackingDesktop.Properties.Resources.logo;
            this.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.Name = "FluentMainForm";
            this.NavigationControl = this.accordionControl;
            this.Text = "SimplePackingDesktop";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FluentMainForm_FormClosing);
            this.Load += new System.EventHandler(this.FluentMainForm_Load);
            this.fluentDesignFormContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navigationFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.accordionControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormContainer fluentDesignFormContainer1;
        private DevExpress.XtraBars.Navigation.AccordionControl accordionControl;
        private DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl fluentDesignFormControl1;
        private DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager fluentFormDefaultManager;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_SingleMode;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_GroupMode;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_ProductsMode;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_Settings;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_About;
        private DevExpress.XtraBars.Navigation.NavigationFrame navigationFrame;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement6;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_utilisationReports;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_dropoutReports;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_introduceGoods;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_receiptControl;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_statisticByProject;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_aggregationsReport;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement_KioskMode;
    }
}
