/*
 * Shows an exception in a dialog that can be closed, sent as a mail report, or enlarged for
 * details. The constructor stores the exception, and Load writes its type, message and stack trace
 * into textEdit1. The send button reads that text back as the mail body, so the report's content
 * depends on Load having run.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace SimplePacking
{
    /// <summary>
    /// Error window that opens compact with the message, the buttons and a small stack-trace box
    /// below; the details button enlarges the form and the box.
    /// </summary>
    public class XtraCriticalErrorForm : XtraForm
    {
        /// <summary>
        /// The exception being shown; set once in the constructor and read by Load and by the send
        /// button.
        /// </summary>
        private readonly Exception m_exp;
        private IContainer components;
        private LayoutControl layoutControl1;
        private LayoutControlGroup Root;
        private SimpleButton simpleButton3;
        private SimpleButton simpleButton2;
        private SimpleButton simpleButton1;
        private LayoutControlItem layoutControlItem2;
        private LayoutControlItem layoutControlItem3;
        private LayoutControlItem layoutControlItem4;
        private MemoEdit textEdit2;
        private LayoutControlItem layoutControlItem6;
        private MemoEdit textEdit1;
        private LayoutControlItem layoutControlItem1;

        public XtraCriticalErrorForm(Exception exp)
        {
            InitializeComponent();
            m_exp = exp;
            // At 495x216 the layout shrinks the two text boxes in proportion, so the message and
            // the buttons show above a small textEdit1 until simpleButton3 makes the form taller.
            Size = new Size(495, 216);
        }

        private void XtraCriticalErrorForm_Load(object sender, System.EventArgs e)
        {
            // An IOException with the message Disk full starts as "System.IO.IOException - Disk
            // full", followed by the separator and the stack trace. A null stack trace formats as
            // empty.
            textEdit1.Text = string.Format("{0} - {1}\r\n==========\r\nStack trace:\r\n\r\n{2}", m_exp.GetType(), m_exp.Message, m_exp.StackTrace);
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            // The subject uses the short type name, while the body carries the full type name
            // taken from textEdit1.
            string subject = "Отчет об ошибке " + m_exp.GetType().Name;
            string body = textEdit1.Text + "\r\n\r\nНапишите, пожалуйста, что вы сделали, чтобы вызвать эту ошибку. Этим вы поможете нам быстрее её исправить.\r\nПояснение: \r\n\r\n";

            // Subject and body are fully escaped so '&', '?', '%' and line breaks cannot
            // start a new mailto parameter or cut the text short.
            try
            {
                Process.Start($"mailto:support@vendor.example?subject={Uri.EscapeDataString(subject)}&body={Uri.EscapeDataString(body)}");
            }
            catch (Exception ex) when (ex is Win32Exception || ex is UriFormatException || ex is InvalidOperationException)
            {
                // Only the three exception types in the filter are caught and shown as a warning;
                // any other exception propagates out of the click handler.
                XtraMessageBox.Show(this, "Не удалось открыть почтовую программу.\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void simpleButton3_Click(object sender, EventArgs e)
        {
            textEdit1.Visible = true;
            // A height of 215 + 180 = 395 pixels gives the layout room to grow textEdit1 below the
            // buttons.
            Size = new Size(495, 215 + 180);
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            Close();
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
        /// Designer-built layout: the disabled red textEdit2 holds a resource message at the top,
        /// the three buttons share a row at y 231, and textEdit1 fills the space below at y 282.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(XtraCriticalErrorForm));
            this.layoutControl1 = new LayoutControl();
            this.simpleButton3 = new SimpleButton();
            this.simpleButton2 = new SimpleButton();
            this.simpleButton1 = new SimpleButton();
            this.textEdit2 = new MemoEdit();
            this.Root = new LayoutControlGroup();
            this.layoutControlItem2 = new LayoutControlItem();
            this.layoutControlItem3 = new LayoutControlItem();
            this.layoutControlItem4 = new LayoutControlItem();
            this.layoutControlItem6 = new LayoutControlItem();
            this.layoutControlItem1 = new LayoutControlItem();
            this.textEdit1 = new MemoEdit();
            ((ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((ISupportInitialize)(this.textEdit2.Properties)).BeginInit();
            ((ISupportInitialize)(this.Root)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.simpleButton3);
            this.layoutControl1.Controls.Add(this.simpleButton2);
            this.layoutControl1.Controls.Add(this.simpleButton1);
            this.layoutControl1.Controls.Add(this.textEdit2);
            this.layoutControl1.Controls.Add(this.textEdit1);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle(1404, 292, 1300, 800);
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new Size(550, 619);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // simpleButton3
            // 
            this.simpleButton3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("simpleButton3.ImageOptions.SvgImage")));
            this.simpleButton3.Location = new Point(365, 243);
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Size = new Size(173, 47);
            this.simpleButton3.StyleController = this.layoutControl1;
            this.simpleButton3.TabIndex = 7;
            this.simpleButton3.Text = "Детали...";
            this.simpleButton3.Click += new EventHandler(this.simpleButton3_Click);
            // 
            // simpleButton2
            // 
            this.simpleButton2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("simpleButton2.ImageOptions.SvgImage")));
            this.simpleButton2.Location = new Point(189, 243);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new Size(172, 47);
            this.simpleButton2.StyleController = this.layoutControl1;
            this.simpleButton2.TabIndex = 6;
            this.simpleButton2.Text = "Отправить";
            this.simpleButton2.Click += new EventHandler(this.simpleButton2_Click);
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new Point(12, 243);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new Size(173, 47);
            this.simpleButton1.StyleController = this.layoutControl1;
            this.simpleButton1.TabIndex = 5;
            this.simpleButton1.Text = "Ok";
            this.simpleButton1.Click += new EventHandler(this.simpleButton1_Click);
            // 
            // textEdit2
            // 
            this.textEdit2.EditValue = resources.GetString("textEdit2.EditValue");
            this.textEdit2.Enabled = false;
            this.textEdit2.Location = new Point(12, 12);
            this.textEdit2.Name = "textEdit2";
            this.textEdit2.Properties.Appearance.Font = new Font("Tahoma", 10.125F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.textEdit2.Properties.Appearance.ForeColor = Color.FromArgb(192, 0, 0);
            this.textEdit2.Properties.Appearance.Options.UseFont = true;
            this.textEdit2.Properties.Appearance.Options.UseForeColor = true;
            this.textEdit2.Size = new Size(526, 227);
            this.textEdit2.StyleController = this.layoutControl1;
            this.textEdit2.TabIndex = 9;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new BaseLayoutItem[] {
                this.layoutControlItem2,
                this.layoutControlItem3,
                this.layoutControlItem4,
                this.layoutControlItem6,
                this.layoutControlItem1});
            this.Root.Name = "Root";
            this.Root.Size = new Size(550, 619);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.simpleButton1;
            this.layoutControlItem2.Location = new Point(0, 231);
            this.layoutControlItem2.MinSize = new Size(24, 26);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new Size(177, 51);
            this.layoutControlItem2.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem2.TextSize = new Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.simpleButton2;
            this.layoutControlItem3.Location = new Point(177, 231);
            this.layoutControlItem3.MinSize = new Size(102, 40);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new Size(176, 51);
            this.layoutControlItem3.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem3.TextSize = new Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.simpleButton3;
            this.layoutControlItem4.Location = new Point(353, 231);
            this.layoutControlItem4.MinSize = new Size(96, 40);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new Size(177, 51);
            this.layoutControlItem4.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem4.TextSize = new Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.textEdit2;
            this.layoutControlItem6.Location = new Point(0, 0);
            this.layoutControlItem6.MinSize = new Size(14, 22);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new Size(530, 231);
            this.layoutControlItem6.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem6.TextSize = new Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.textEdit1;
            this.layoutControlItem1.Location = new Point(0, 282);
            this.layoutControlItem1.MinSize = new Size(50, 25);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new Size(530, 317);
            this.layoutControlItem1.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // textEdit1
            // 
            this.textEdit1.Location = new Point(12, 294);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new Size(526, 313);
            this.textEdit1.StyleController = this.layoutControl1;
            this.textEdit1.TabIndex = 10;
            // 
            // XtraCriticalErrorForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(550, 619);
            this.Controls.Add(this.layoutControl1);
            this.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.IconOptions.Image = global::SimplePacking.Properties.Resources.logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XtraCriticalErrorForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Произошла критическая ошибка";
            this.Load += new EventHandler(this.XtraCriticalErrorForm_Load);
            ((ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.textEdit2.Properties)).EndInit();
            ((ISupportInitialize)(this.Root)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
