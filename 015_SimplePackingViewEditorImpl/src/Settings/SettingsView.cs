/*
 * A fixed-size settings dialog whose properties read and write its editor controls directly, with
 * no separate backing fields. A caller fills the lookups through the two SetHonestSignAvailable
 * methods, sets or reads the typed properties, and subscribes to ApplySettings and About. The
 * buttons only raise those events, so saving and validating are left to the subscriber. The
 * certificate and product-group lookups draw their items from binding sources, and the selected
 * item is read back as the lookup's EditValue.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;

using SimplePacking.View.Editor.Settings;

namespace SimplePacking.View.Editor.Impl.Settings
{
    internal class SettingsView : ViewBase, ISettingsView
    {
        /// <summary>
        /// Owns both binding sources, which are created with it as container; Dispose releases it.
        /// </summary>
        private IContainer components;
        private LayoutControl layoutControl;
        private SimpleButton simpleButton_About;
        private SimpleButton simpleButton_Apply;
        private CheckEdit honestSign_UseSandbox;
        private TextEdit honestSign_ConnectionId;
        private TextEdit honestSign_OMSID;
        /// <summary>
        /// Masked with '*' on screen, but Text and SpLicPassword still return the real string;
        /// ozon_ApiKey and wildberries_Token behave the same way.
        /// </summary>
        private TextEdit spLic_Password;
        private TextEdit spLic_Login;
        private LayoutControlGroup Root;
        private LayoutControlGroup layoutControlGroup_HonestSign;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem2;
        private LayoutControlItem layoutControlItem6;
        private LayoutControlGroup layoutControlGroup_License;
        private LayoutControlItem layoutControlItem4;
        private LayoutControlItem layoutControlItem5;
        private LayoutControlItem layoutControlItem7;
        private EmptySpaceItem emptySpaceItem2;
        private LayoutControlItem layoutControlItem9;
        private LookUpEdit honestSign_Certificates;
        private LayoutControlItem layoutControlItem3;
        private EmptySpaceItem emptySpaceItem3;
        private HyperlinkLabelControl hyperlinkLabelControl1;
        private TextEdit ozon_ApiKey;
        private TextEdit ozon_ClientId;
        private LayoutControlGroup layoutControlGroup_Ozon;
        private LayoutControlItem layoutControlItem11;
        private LayoutControlItem layoutControlItem12;
        private LayoutControlItem layoutControlItem13;
        private HyperlinkLabelControl hyperlinkLabelControl2;
        private TextEdit wildberries_Token;
        private LayoutControlGroup layoutControlGroup_Wildberries;
        private LayoutControlItem layoutControlItem14;
        private LayoutControlItem layoutControlItem15;
        private BindingSource honestSignCertificateLocalizedBindingSource;
        private LookUpEdit honestSign_ProductGroups;
        private BindingSource honestSignProductGroupLocalizedBindingSource;
        private LayoutControlItem layoutControlItem16;

        /// <summary>
        /// Each property reads or writes the control itself, so a value set before or after the
        /// form is shown appears at once, and reading returns whatever the user last typed.
        /// </summary>
        public string SpLicLogin
        {
            get => spLic_Login.Text;
            set => spLic_Login.Text = value;
        }

        public string SpLicPassword
        {
            get => spLic_Password.Text;
            set => spLic_Password.Text = value;
        }

        public string HonestSignOMSID
        {
            get => honestSign_OMSID.Text;
            set => honestSign_OMSID.Text = value;
        }

        public string HonestSignConnectionId
        {
            get => honestSign_ConnectionId.Text;
            set => honestSign_ConnectionId.Text = value;
        }

        public bool HonestSignUseSandbox
        {
            get => honestSign_UseSandbox.Checked;
            set => honestSign_UseSandbox.Checked = value;
        }

        public HonestSignProductGroupLocalized SelectedHonestSignProductGroup
        {
            // The 'as' cast returns null when nothing is selected or EditValue holds another type,
            // so callers must handle null.
            get => honestSign_ProductGroups.EditValue as HonestSignProductGroupLocalized;
            set => honestSign_ProductGroups.EditValue = value;
        }

        public HonestSignCertificateLocalized SelectedHonestSignCertificate
        {
            get => honestSign_Certificates.EditValue as HonestSignCertificateLocalized;
            set => honestSign_Certificates.EditValue = value;
        }

        public string OzonClientId
        {
            get => ozon_ClientId.Text;
            set => ozon_ClientId.Text = value;
        }

        public string OzonApiKey
        {
            get => ozon_ApiKey.Text;
            set => ozon_ApiKey.Text = value;
        }

        public string WildberriesToken
        {
            get => wildberries_Token.Text;
            set => wildberries_Token.Text = value;
        }

        /// <summary>
        /// Both events are nullable and raised with '?.', so with no subscriber a click does
        /// nothing.
        /// </summary>
        public event EventHandler<EventArgs>? ApplySettings;
        public event EventHandler<EventArgs>? About;

        public SettingsView()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the groups must exist first; a missing
            // resource gives null and so no caption image.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsView));
            layoutControlGroup_Ozon.CaptionImageOptions.Image = (System.Drawing.Bitmap)resources.GetObject("ozon");
            layoutControlGroup_Wildberries.CaptionImageOptions.Image = (System.Drawing.Bitmap)resources.GetObject("wb");
        }

        private void simpleButton_About_Click(object sender, EventArgs e)
        {
            About?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// When the form was opened with ShowDialog, setting Cancel before Close makes ShowDialog
        /// return Cancel.
        /// </summary>
        private void simpleButton_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void simpleButton_Apply_Click(object sender, EventArgs e)
        {
            // Passes on the click's own EventArgs, whereas About sends EventArgs.Empty.
            ApplySettings?.Invoke(this, e);
        }

        private void hyperlinkLabelControl_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
        {
            // e.Link is the href target from the label's text; UseShellExecute must be true for a
            // URL to open in the default browser on .NET Core and later, where it defaults to
            // false.
            Process.Start(new ProcessStartInfo(e.Link) { UseShellExecute = true });
        }

        public void SetHonestSignAvailableProductGroups(HonestSignProductGroupLocalized[] productGroups)
        {
            // The designer first binds this source to the element type so the DisplayName column
            // exists before data arrives; assigning the array replaces the items shown in the
            // lookup.
            honestSignProductGroupLocalizedBindingSource.DataSource = productGroups;
        }

        public void SetHonestSignAvailableCertificates(HonestSignCertificateLocalized[] certificates)
        {
            honestSignCertificateLocalizedBindingSource.DataSource = certificates;
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null only if InitializeComponent did not run, hence the check.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the account group at the top, then the honest-sign, Ozon and Wildberries groups,
        /// then the About and Apply row. BeginInit and SuspendLayout wrap the setup so layout is
        /// computed once, at the matching EndInit and ResumeLayout calls.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(SettingsView));
            layoutControl = new LayoutControl();
            honestSign_ProductGroups = new LookUpEdit();
            honestSignProductGroupLocalizedBindingSource = new BindingSource(components);
            hyperlinkLabelControl2 = new HyperlinkLabelControl();
            wildberries_Token = new TextEdit();
            hyperlinkLabelControl1 = new HyperlinkLabelControl();
            ozon_ApiKey = new TextEdit();
            ozon_ClientId = new TextEdit();
            honestSign_Certificates = new LookUpEdit();
            honestSignCertificateLocalizedBindingSource = new BindingSource(components);
            simpleButton_About = new SimpleButton();
            simpleButton_Apply = new SimpleButton();
            honestSign_UseSandbox = new CheckEdit();
            honestSign_ConnectionId = new TextEdit();
            honestSign_OMSID = new TextEdit();
            spLic_Password = new TextEdit();
            spLic_Login = new TextEdit();
            Root = new LayoutControlGroup();
            layoutControlGroup_HonestSign = new LayoutControlGroup();
            layoutControlItem1 = new LayoutControlItem();
            layoutControlItem2 = new LayoutControlItem();
            layoutControlItem6 = new LayoutControlItem();
            layoutControlItem3 = new LayoutControlItem();
            layoutControlItem16 = new LayoutControlItem();
            layoutControlGroup_License = new LayoutControlGroup();
            layoutControlItem4 = new LayoutControlItem();
            layoutControlItem5 = new LayoutControlItem();
            layoutControlItem7 = new LayoutControlItem();
            emptySpaceItem2 = new EmptySpaceItem();
            layoutControlItem9 = new LayoutControlItem();
            emptySpaceItem3 = new EmptySpaceItem();
            layoutControlGroup_Ozon = new LayoutControlGroup();
            layoutControlItem11 = new LayoutControlItem();
            layoutControlItem12 = new LayoutControlItem();
            layoutControlItem13 = new LayoutControlItem();
            layoutControlGroup_Wildberries = new LayoutControlGroup();
            layoutControlItem14 = new LayoutControlItem();
            layoutControlItem15 = new LayoutControlItem();
            ((ISupportInitialize)layoutControl).BeginInit();
            layoutControl.SuspendLayout();
            ((ISupportInitialize)honestSign_ProductGroups.Properties).BeginInit();
            ((ISupportInitialize)honestSignProductGroupLocalizedBindingSource).BeginInit();
            ((ISupportInitialize)wildberries_Token.Properties).BeginInit();
            ((ISupportInitialize)ozon_ApiKey.Properties).BeginInit();
            ((ISupportInitialize)ozon_ClientId.Properties).BeginInit();
            ((ISupportInitialize)honestSign_Certificates.Properties).BeginInit();
            ((ISupportInitialize)honestSignCertificateLocalizedBindingSource).BeginInit();
            ((ISupportInitialize)honestSign_UseSandbox.Properties).BeginInit();
            ((ISupportInitialize)honestSign_ConnectionId.Properties).BeginInit();
            ((ISupportInitialize)honestSign_OMSID.Properties).BeginInit();
            ((ISupportInitialize)spLic_Password.Properties).BeginInit();
            ((ISupportInitialize)spLic_Login.Properties).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)layoutControlGroup_HonestSign).BeginInit();
            ((ISupportInitialize)layoutControlItem1).BeginInit();
            ((ISupportInitialize)layoutControlItem2).BeginInit();
            ((ISupportInitialize)layoutControlItem6).BeginInit();
            ((ISupportInitialize)layoutControlItem3).BeginInit();
            ((ISupportInitialize)layoutControlItem16).BeginInit();
            ((ISupportInitialize)layoutControlGroup_License).BeginInit();
            ((ISupportInitialize)layoutControlItem4).BeginInit();
            ((ISupportInitialize)layoutControlItem5).BeginInit();
            ((ISupportInitialize)layoutControlItem7).BeginInit();
            ((ISupportInitialize)emptySpaceItem2).BeginInit();
            ((ISupportInitialize)layoutControlItem9).BeginInit();
            ((ISupportInitialize)emptySpaceItem3).BeginInit();
            ((ISupportInitialize)layoutControlGroup_Ozon).BeginInit();
            ((ISupportInitialize)layoutControlItem11).BeginInit();
            ((ISupportInitialize)layoutControlItem12).BeginInit();
            ((ISupportInitialize)layoutControlItem13).BeginInit();
            ((ISupportInitialize)layoutControlGroup_Wildberries).BeginInit();
            ((ISupportInitialize)layoutControlItem14).BeginInit();
            ((ISupportInitialize)layoutControlItem15).BeginInit();
            SuspendLayout();
            // 
            // layoutControl
            // 
            layoutControl.AllowCustomization = false;
            layoutControl.Controls.Add(honestSign_ProductGroups);
            layoutControl.Controls.Add(hyperlinkLabelControl2);
            layoutControl.Controls.Add(wildberries_Token);
            layoutControl.Controls.Add(hyperlinkLabelControl1);
            layoutControl.Controls.Add(ozon_ApiKey);
            layoutControl.Controls.Add(ozon_ClientId);
            layoutControl.Controls.Add(honestSign_Certificates);
            layoutControl.Controls.Add(simpleButton_About);
            layoutControl.Controls.Add(simpleButton_Apply);
            layoutControl.Controls.Add(honestSign_UseSandbox);
            layoutControl.Controls.Add(honestSign_ConnectionId);
            layoutControl.Controls.Add(honestSign_OMSID);
            layoutControl.Controls.Add(spLic_Password);
            layoutControl.Controls.Add(spLic_Login);
            layoutControl.Dock = DockStyle.Fill;
            layoutControl.Location = new Point(0, 0);
            layoutControl.Name = "layoutControl";
            layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(1082, 357, 903, 734);
            layoutControl.Root = Root;
            layoutControl.Size = new Size(699, 511);
            layoutControl.TabIndex = 9;
            layoutControl.Text = "layoutControl";
            // 
            // honestSign_ProductGroups
            // 
            honestSign_ProductGroups.Location = new Point(181, 210);
            honestSign_ProductGroups.Name = "honestSign_ProductGroups";
            honestSign_ProductGroups.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            honestSign_ProductGroups.Properties.Columns.AddRange(new LookUpColumnInfo[] { new LookUpColumnInfo("DisplayName", "Товарная группа", 73, FormatType.None, "", true, HorzAlignment.Near, ColumnSortOrder.None, DefaultBoolean.Default) });
            honestSign_ProductGroups.Properties.DataSource = honestSignProductGroupLocalizedBindingSource;
            honestSign_ProductGroups.Properties.DisplayMember = "DisplayName";
            honestSign_ProductGroups.Size = new Size(494, 20);
            honestSign_ProductGroups.StyleController = layoutControl;
            honestSign_ProductGroups.TabIndex = 23;
            // 
            // honestSignProductGroupLocalizedBindingSource
            // 
            honestSignProductGroupLocalizedBindingSource.DataSource = typeof(HonestSignProductGroupLocalized);
            // 
            // hyperlinkLabelControl2
            // 
            hyperlinkLabelControl2.Location = new Point(24, 437);
            hyperlinkLabelControl2.Name = "hyperlinkLabelControl2";
            hyperlinkLabelControl2.Size = new Size(89, 13);
            hyperlinkLabelControl2.StyleController = layoutControl;
            hyperlinkLabelControl2.TabIndex = 22;
            hyperlinkLabelControl2.Text = "<href=https://seller.wildberries.ru/supplier-settings/access-to-api>Где взять токен?</href>";
            hyperlinkLabelControl2.HyperlinkClick += hyperlinkLabelControl_HyperlinkClick;
            // 
            // wildberries_Token
            // 
            wildberries_Token.Location = new Point(181, 413);
            wildberries_Token.Name = "wildberries_Token";
            wildberries_Token.Properties.PasswordChar = '*';
            wildberries_Token.Size = new Size(494, 20);
            wildberries_Token.StyleController = layoutControl;
            wildberries_Token.TabIndex = 21;
            // 
            // hyperlinkLabelControl1
            // 
            hyperlinkLabelControl1.Location = new Point(24, 351);
            hyperlinkLabelControl1.Name = "hyperlinkLabelControl1";
            hyperlinkLabelControl1.Size = new Size(148, 13);
            hyperlinkLabelControl1.StyleController = layoutControl;
            hyperlinkLabelControl1.TabIndex = 20;
            hyperlinkLabelControl1.Text = "<href=https://docs.ozon.ru/api/seller/#section/Kak-poluchit-API-klyuch>Где взять Client Id и API key?</href>";
            hyperlinkLabelControl1.HyperlinkClick += hyperlinkLabelControl_HyperlinkClick;
            // 
            // ozon_ApiKey
            // 
            ozon_ApiKey.Location = new Point(181, 327);
            ozon_ApiKey.Name = "ozon_ApiKey";
            ozon_ApiKey.Properties.PasswordChar = '*';
            ozon_ApiKey.Size = new Size(494, 20);
            ozon_ApiKey.StyleController = layoutControl;
            ozon_ApiKey.TabIndex = 19;
            // 
            // ozon_ClientId
            // 
            ozon_ClientId.Location = new Point(181, 303);
            ozon_ClientId.Name = "ozon_ClientId";
            ozon_ClientId.Size = new Size(494, 20);
            ozon_ClientId.StyleController = layoutControl;
            ozon_ClientId.TabIndex = 18;
            // 
            // honestSign_Certificates
            // 
            honestSign_Certificates.Location = new Point(181, 186);
            honestSign_Certificates.Name = "honestSign_Certificates";
            honestSign_Certificates.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            honestSign_Certificates.Properties.Columns.AddRange(new LookUpColumnInfo[] { new LookUpColumnInfo("DisplayName", "Сертификат", 73, FormatType.None, "", true, HorzAlignment.Near, ColumnSortOrder.None, DefaultBoolean.Default) });
            honestSign_Certificates.Properties.DataSource = honestSignCertificateLocalizedBindingSource;
            honestSign_Certificates.Properties.DisplayMember = "DisplayName";
            honestSign_Certificates.Size = new Size(494, 20);
            honestSign_Certificates.StyleController = layoutControl;
            honestSign_Certificates.TabIndex = 16;
            // 
            // honestSignCertificateLocalizedBindingSource
            // 
            honestSignCertificateLocalizedBindingSource.DataSource = typeof(HonestSignCertificateLocalized);
            // 
            // simpleButton_About
            // 
            simpleButton_About.Location = new Point(12, 477);
            simpleButton_About.Name = "simpleButton_About";
            simpleButton_About.Size = new Size(165, 22);
            simpleButton_About.StyleController = layoutControl;
            simpleButton_About.TabIndex = 15;
            simpleButton_About.Text = "О программе...";
            simpleButton_About.Click += simpleButton_About_Click;
            // 
            // simpleButton_Apply
            // 
            simpleButton_Apply.Location = new Point(520, 477);
            simpleButton_Apply.Name = "simpleButton_Apply";
            simpleButton_Apply.Size = new Size(167, 22);
            simpleButton_Apply.StyleController = layoutControl;
            simpleButton_Apply.TabIndex = 13;
            simpleButton_Apply.Text = "Применить";
            simpleButton_Apply.Click += simpleButton_Apply_Click;
            // 
            // honestSign_UseSandbox
            // 
            honestSign_UseSandbox.Location = new Point(24, 234);
            honestSign_UseSandbox.Name = "honestSign_UseSandbox";
            honestSign_UseSandbox.Properties.Caption = "Тестовый контур";
            honestSign_UseSandbox.Size = new Size(651, 20);
            honestSign_UseSandbox.StyleController = layoutControl;
            honestSign_UseSandbox.TabIndex = 12;
            // 
            // honestSign_ConnectionId
            // 
            honestSign_ConnectionId.Location = new Point(181, 162);
            honestSign_ConnectionId.Name = "honestSign_ConnectionId";
            honestSign_ConnectionId.Size = new Size(494, 20);
            honestSign_ConnectionId.StyleController = layoutControl;
            honestSign_ConnectionId.TabIndex = 10;
            // 
            // honestSign_OMSID
            // 
            honestSign_OMSID.Location = new Point(181, 138);
            honestSign_OMSID.Name = "honestSign_OMSID";
            honestSign_OMSID.Size = new Size(494, 20);
            honestSign_OMSID.StyleController = layoutControl;
            honestSign_OMSID.TabIndex = 9;
            // 
            // spLic_Password
            // 
            spLic_Password.Location = new Point(181, 69);
            spLic_Password.Name = "spLic_Password";
            spLic_Password.Properties.PasswordChar = '*';
            spLic_Password.Size = new Size(494, 20);
            spLic_Password.StyleController = layoutControl;
            spLic_Password.TabIndex = 8;
            // 
            // spLic_Login
            // 
            spLic_Login.Location = new Point(181, 45);
            spLic_Login.Name = "spLic_Login";
            spLic_Login.Size = new Size(494, 20);
            spLic_Login.StyleController = layoutControl;
            spLic_Login.TabIndex = 7;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] { layoutControlGroup_HonestSign, layoutControlGroup_License, layoutControlItem7, emptySpaceItem2, layoutControlItem9, emptySpaceItem3, layoutControlGroup_Ozon, layoutControlGroup_Wildberries });
            Root.Name = "Root";
            Root.Size = new Size(699, 511);
            Root.TextVisible = false;
            // 
            // layoutControlGroup_HonestSign
            // 
            layoutControlGroup_HonestSign.CaptionImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("layoutControlGroup_HonestSign.CaptionImageOptions.SvgImage");
            layoutControlGroup_HonestSign.CaptionImageOptions.SvgImageSize = new Size(16, 16);
            layoutControlGroup_HonestSign.Items.AddRange(new BaseLayoutItem[] { layoutControlItem1, layoutControlItem2, layoutControlItem6, layoutControlItem3, layoutControlItem16 });
            layoutControlGroup_HonestSign.Location = new Point(0, 93);
            layoutControlGroup_HonestSign.Name = "layoutControlGroup_HonestSign";
            layoutControlGroup_HonestSign.Size = new Size(679, 165);
            layoutControlGroup_HonestSign.Text = "Честный знак";
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = honestSign_OMSID;
            layoutControlItem1.Location = new Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new Size(655, 24);
            layoutControlItem1.Text = "OMS ID";
            layoutControlItem1.TextSize = new Size(145, 13);
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = honestSign_ConnectionId;
            layoutControlItem2.Location = new Point(0, 24);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new Size(655, 24);
            layoutControlItem2.Text = "Идентификатор соединения";
            layoutControlItem2.TextSize = new Size(145, 13);
            // 
            // layoutControlItem6
            // 
            layoutControlItem6.Control = honestSign_UseSandbox;
            layoutControlItem6.Location = new Point(0, 96);
            layoutControlItem6.Name = "layoutControlItem6";
            layoutControlItem6.Size = new Size(655, 24);
            layoutControlItem6.TextSize = new Size(0, 0);
            layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = honestSign_Certificates;
            layoutControlItem3.Location = new Point(0, 48);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new Size(655, 24);
            layoutControlItem3.Text = "Сертификат";
            layoutControlItem3.TextSize = new Size(145, 13);
            // 
            // layoutControlItem16
            // 
            layoutControlItem16.Control = honestSign_ProductGroups;
            layoutControlItem16.CustomizationFormText = "Товарная группа";
            layoutControlItem16.Location = new Point(0, 72);
            layoutControlItem16.Name = "layoutControlItem16";
            layoutControlItem16.Size = new Size(655, 24);
            layoutControlItem16.Text = "Товарная группа";
            layoutControlItem16.TextSize = new Size(145, 13);
            // 
            // layoutControlGroup_License
            // 
            layoutControlGroup_License.Items.AddRange(new BaseLayoutItem[] { layoutControlItem4, layoutControlItem5 });
            layoutControlGroup_License.Location = new Point(0, 0);
            layoutControlGroup_License.Name = "layoutControlGroup_License";
            layoutControlGroup_License.Size = new Size(679, 93);
            layoutControlGroup_License.Text = "Учетная запись Simple Packing";
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = spLic_Login;
            layoutControlItem4.Location = new Point(0, 0);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new Size(655, 24);
            layoutControlItem4.Text = "Логин";
            layoutControlItem4.TextSize = new Size(145, 13);
            // 
            // layoutControlItem5
            // 
            layoutControlItem5.Control = spLic_Password;
            layoutControlItem5.Location = new Point(0, 24);
            layoutControlItem5.Name = "layoutControlItem5";
            layoutControlItem5.Size = new Size(655, 24);
            layoutControlItem5.Text = "Пароль";
            layoutControlItem5.TextSize = new Size(145, 13);
            // 
            // layoutControlItem7
            // 
            layoutControlItem7.Control = simpleButton_Apply;
            layoutControlItem7.Location = new Point(508, 465);
            layoutControlItem7.Name = "layoutControlItem7";
            layoutControlItem7.Size = new Size(171, 26);
            layoutControlItem7.TextSize = new Size(0, 0);
            layoutControlItem7.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            emptySpaceItem2.AllowHotTrack = false;
            emptySpaceItem2.Location = new Point(169, 465);
            emptySpaceItem2.Name = "emptySpaceItem2";
            emptySpaceItem2.Size = new Size(339, 26);
            emptySpaceItem2.TextSize = new Size(0, 0);
            // 
            // layoutControlItem9
            // 
            layoutControlItem9.Control = simpleButton_About;
            layoutControlItem9.Location = new Point(0, 465);
            layoutControlItem9.Name = "layoutControlItem9";
            layoutControlItem9.Size = new Size(169, 26);
            layoutControlItem9.TextSize = new Size(0, 0);
            layoutControlItem9.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            emptySpaceItem3.AllowHotTrack = false;
            emptySpaceItem3.Location = new Point(0, 454);
            emptySpaceItem3.Name = "emptySpaceItem3";
            emptySpaceItem3.Size = new Size(679, 11);
            emptySpaceItem3.TextSize = new Size(0, 0);
            // 
            // layoutControlGroup_Ozon
            // 
            layoutControlGroup_Ozon.Items.AddRange(new BaseLayoutItem[] { layoutControlItem11, layoutControlItem12, layoutControlItem13 });
            layoutControlGroup_Ozon.Location = new Point(0, 258);
            layoutControlGroup_Ozon.Name = "layoutControlGroup_Ozon";
            layoutControlGroup_Ozon.Size = new Size(679, 110);
            layoutControlGroup_Ozon.Text = "OZON";
            // 
            // layoutControlItem11
            // 
            layoutControlItem11.Control = ozon_ClientId;
            layoutControlItem11.Location = new Point(0, 0);
            layoutControlItem11.Name = "layoutControlItem11";
            layoutControlItem11.Size = new Size(655, 24);
            layoutControlItem11.Text = "Client ID";
            layoutControlItem11.TextSize = new Size(145, 13);
            // 
            // layoutControlItem12
            // 
            layoutControlItem12.Control = ozon_ApiKey;
            layoutControlItem12.Location = new Point(0, 24);
            layoutControlItem12.Name = "layoutControlItem12";
            layoutControlItem12.Size = new Size(655, 24);
            layoutControlItem12.Text = "API key";
            layoutControlItem12.TextSize = new Size(145, 13);
            // 
            // layoutControlItem13
            // 
            layoutControlItem13.Control = hyperlinkLabelControl1;
            layoutControlItem13.Location = new Point(0, 48);
            layoutControlItem13.Name = "layoutControlItem13";
            layoutControlItem13.Size = new Size(655, 17);
            layoutControlItem13.TextSize = new Size(0, 0);
            layoutControlItem13.TextVisible = false;
            // 
            // layoutControlGroup_Wildberries
            // 
            layoutControlGroup_Wildberries.Items.AddRange(new BaseLayoutItem[] { layoutControlItem14, layoutControlItem15 });
            layoutControlGroup_Wildberries.Location = new Point(0, 368);
            layoutControlGroup_Wildberries.Name = "layoutControlGroup_Wildberries";
            layoutControlGroup_Wildberries.Size = new Size(679, 86);
            layoutControlGroup_Wildberries.Text = "Wildberries";
            // 
            // layoutControlItem14
            // 
            layoutControlItem14.Control = wildberries_Token;
            layoutControlItem14.Location = new Point(0, 0);
            layoutControlItem14.Name = "layoutControlItem14";
            layoutControlItem14.Size = new Size(655, 24);
            layoutControlItem14.Text = "Токен";
            layoutControlItem14.TextSize = new Size(145, 13);
            // 
            // layoutControlItem15
            // 
            layoutControlItem15.Control = hyperlinkLabelControl2;
            layoutControlItem15.Location = new Point(0, 24);
            layoutControlItem15.Name = "layoutControlItem15";
            layoutControlItem15.Size = new Size(655, 17);
            layoutControlItem15.TextSize = new Size(0, 0);
            layoutControlItem15.TextVisible = false;
            // 
            // SettingsView
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(699, 511);
            Controls.Add(layoutControl);
            Font = new Font("Segoe UI", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            IconOptions.Icon = (Icon)resources.GetObject("SettingsView.IconOptions.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsView";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Настройки";
            ((ISupportInitialize)layoutControl).EndInit();
            layoutControl.ResumeLayout(false);
            ((ISupportInitialize)honestSign_ProductGroups.Properties).EndInit();
            ((ISupportInitialize)honestSignProductGroupLocalizedBindingSource).EndInit();
            ((ISupportInitialize)wildberries_Token.Properties).EndInit();
            ((ISupportInitialize)ozon_ApiKey.Properties).EndInit();
            ((ISupportInitialize)ozon_ClientId.Properties).EndInit();
            ((ISupportInitialize)honestSign_Certificates.Properties).EndInit();
            ((ISupportInitialize)honestSignCertificateLocalizedBindingSource).EndInit();
            ((ISupportInitialize)honestSign_UseSandbox.Properties).EndInit();
            ((ISupportInitialize)honestSign_ConnectionId.Properties).EndInit();
            ((ISupportInitialize)honestSign_OMSID.Properties).EndInit();
            ((ISupportInitialize)spLic_Password.Properties).EndInit();
            ((ISupportInitialize)spLic_Login.Properties).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)layoutControlGroup_HonestSign).EndInit();
            ((ISupportInitialize)layoutControlItem1).EndInit();
            ((ISupportInitialize)layoutControlItem2).EndInit();
            ((ISupportInitialize)layoutControlItem6).EndInit();
            ((ISupportInitialize)layoutControlItem3).EndInit();
            ((ISupportInitialize)layoutControlItem16).EndInit();
            ((ISupportInitialize)layoutControlGroup_License).EndInit();
            ((ISupportInitialize)layoutControlItem4).EndInit();
            ((ISupportInitialize)layoutControlItem5).EndInit();
            ((ISupportInitialize)layoutControlItem7).EndInit();
            ((ISupportInitialize)emptySpaceItem2).EndInit();
            ((ISupportInitialize)layoutControlItem9).EndInit();
            ((ISupportInitialize)emptySpaceItem3).EndInit();
            ((ISupportInitialize)layoutControlGroup_Ozon).EndInit();
            ((ISupportInitialize)layoutControlItem11).EndInit();
            ((ISupportInitialize)layoutControlItem12).EndInit();
            ((ISupportInitialize)layoutControlItem13).EndInit();
            ((ISupportInitialize)layoutControlGroup_Wildberries).EndInit();
            ((ISupportInitialize)layoutControlItem14).EndInit();
            ((ISupportInitialize)layoutControlItem15).EndInit();
            ResumeLayout(false);
        }
    }
}
