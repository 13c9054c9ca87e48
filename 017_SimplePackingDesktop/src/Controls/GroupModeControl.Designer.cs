namespace SimplePackingDesktop.Controls
{
    partial class GroupModeControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupModeControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.simpleButtonPlayPause = new DevExpress.XtraEditors.SimpleButton();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.sbttnWorkTimeSettings = new DevExpress.XtraEditors.SimpleButton();
            this.tbProjectName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.simpleButton8 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton6 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton7 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton9 = new DevExpress.XtraEditors.SimpleButton();
            this.cbProductTypes = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cbTemplates = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.simpleButton_NumberOfBoxesToTotal_Right = new DevExpress.XtraEditors.SimpleButton();
            this.numericUpDown_NumberOfBoxesToTotal = new System.Windows.Forms.NumericUpDown();
            this.simpleButton_NumberOfBoxesToTotal_Left = new DevExpress.XtraEditors.SimpleButton();
            this.label9 = new System.Windows.Forms.Label();
            this.simpleButton_NumberOfServingsToTotal_Right = new DevExpress.XtraEditors.SimpleButton();
            this.numericUpDown_NumberOfServingsToTotal = new System.Windows.Forms.NumericUpDown();
            this.simpleButton_NumberOfServingsToTotal_Left = new DevExpress.XtraEditors.SimpleButton();
            this.label4 = new System.Windows.Forms.Label();
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.nudValue = new System.Windows.Forms.NumericUpDown();
            this.simpleButton5 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.bttnOperatorRight = new DevExpress.XtraEditors.SimpleButton();
            this.cbOperators = new System.Windows.Forms.ComboBox();
            this.cbProducts = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_NumberOfBoxesToTotal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_NumberOfServingsToTotal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.tbProjectName);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.simpleButtonPlayPause);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.sbttnWorkTimeSettings);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // simpleButtonPlayPause
            // 
            this.simpleButtonPlayPause.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButtonPlayPause.Appearance.Font")));
            this.simpleButtonPlayPause.Appearance.Options.UseFont = true;
            this.simpleButtonPlayPause.ImageOptions.Image = global::SimplePackingDesktop.Properties.Resources.play_32x32;
            this.simpleButtonPlayPause.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.TopCenter;
            resources.ApplyResources(this.simpleButtonPlayPause, "simpleButtonPlayPause");
            this.simpleButtonPlayPause.Name = "simpleButtonPlayPause";
            this.simpleButtonPlayPause.Click += new System.EventHandler(this.simpleButtonPlayPause_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // sbttnWorkTimeSettings
            // 
            this.sbttnWorkTimeSettings.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this.sbttnWorkTimeSettings.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("sbttnWorkTimeSettings.ImageOptions.SvgImage")));
            this.sbttnWorkTimeSettings.ImageOptions.SvgImageSize = new System.Drawing.Size(64, 64);
            resources.ApplyResources(this.sbttnWorkTimeSettings, "sbttnWorkTimeSettings");
            this.sbttnWorkTimeSettings.Name = "sbttnWorkTimeSettings";
            this.sbttnWorkTimeSettings.Click += new System.EventHandler(this.sbttnWorkTimeSettings_Click);
            // 
            // tbProjectName
            // 
            this.tbProjectName.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.tbProjectName, "tbProjectName");
            this.tbProjectName.ForeColor = System.Drawing.Color.Green;
            this.tbProjectName.Name = "tbProjectName";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.simpleButton8);
            this.groupBox1.Controls.Add(this.simpleButton6);
            this.groupBox1.Controls.Add(this.simpleButton7);
            this.groupBox1.Controls.Add(this.simpleButton9);
            this.groupBox1.Controls.Add(this.cbProductTypes);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.cbTemplates);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.simpleButton_NumberOfBoxesToTotal_Right);
            this.groupBox1.Controls.Add(this.numericUpDown_NumberOfBoxesToTotal);
            this.groupBox1.Controls.Add(this.simpleButton_NumberOfBoxesToTotal_Left);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.simpleButton_NumberOfServingsToTotal_Right);
            this.groupBox1.Controls.Add(this.numericUpDown_NumberOfServingsToTotal);
            this.groupBox1.Controls.Add(this.simpleButton_NumberOfServingsToTotal_Left);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.simpleButton4);
            this.groupBox1.Controls.Add(this.simpleButton3);
            this.groupBox1.Controls.Add(this.nudValue);
            this.groupBox1.Controls.Add(this.simpleButton5);
            this.groupBox1.Controls.Add(this.simpleButton2);
            this.groupBox1.Controls.Add(this.simpleButton1);
            this.groupBox1.Controls.Add(this.bttnOperatorRight);
            this.groupBox1.Controls.Add(this.cbOperators);
            this.groupBox1.Controls.Add(this.cbProducts);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // simpleButton8
            // 
            this.simpleButton8.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton8.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
            this.simpleButton8.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton8, "simpleButton8");
            this.simpleButton8.Name = "simpleButton8";
            this.simpleButton8.Click += new System.EventHandler(this.simpleButton8_Click);
            // 
            // simpleButton6
            // 
            this.simpleButton6.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton6.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
            this.simpleButton6.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton6, "simpleButton6");
            this.simpleButton6.Name = "simpleButton6";
            this.simpleButton6.Click += new System.EventHandler(this.simpleButton6_Click);
            // 
            // simpleButton7
            // 
            this.simpleButton7.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton7.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
            this.simpleButton7.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton7, "simpleButton7");
            this.simpleButton7.Name = "simpleButton7";
            this.simpleButton7.Click += new System.EventHandler(this.simpleButton7_Click);
            // 
            // simpleButton9
            // 
            this.simpleButton9.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton9.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
            this.simpleButton9.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton9, "simpleButton9");
            this.simpleButton9.Name = "simpleButton9";
            this.simpleButton9.Click += new System.EventHandler(this.simpleButton9_Click);
            // 
            // cbProductTypes
            // 
            this.cbProductTypes.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbProductTypes.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbProductTypes.BackColor = System.Drawing.SystemColors.Window;
            this.cbProductTypes.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cbProductTypes, "cbProductTypes");
            this.cbProductTypes.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbProductTypes.FormattingEnabled = true;
            this.cbProductTypes.Name = "cbProductTypes";
            this.cbProductTypes.SelectedIndexChanged += new System.EventHandler(this.cbProductTypes_SelectedIndexChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // cbTemplates
            // 
            this.cbTemplates.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbTemplates.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbTemplates.BackColor = System.Drawing.SystemColors.Window;
            this.cbTemplates.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cbTemplates, "cbTemplates");
            this.cbTemplates.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbTemplates.FormattingEnabled = true;
            this.cbTemplates.Name = "cbTemplates";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // simpleButton_NumberOfBoxesToTotal_Right
            // 
            this.simpleButton_NumberOfBoxesToTotal_Right.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton_NumberOfBoxesToTotal_Right.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
            this.simpleButton_NumberOfBoxesToTotal_Right.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton_NumberOfBoxesToTotal_Right, "simpleButton_NumberOfBoxesToTotal_Right");
            this.simpleButton_NumberOfBoxesToTotal_Right.Name = "simpleButton_NumberOfBoxesToTotal_Right";
            this.simpleButton_NumberOfBoxesToTotal_Right.Click += new System.EventHandler(this.simpleButton_NumberOfBoxesToTotal_Right_Click);
            // 
            // numericUpDown_NumberOfBoxesToTotal
            // 
            resources.ApplyResources(this.numericUpDown_NumberOfBoxesToTotal, "numericUpDown_NumberOfBoxesToTotal");
            this.numericUpDown_NumberOfBoxesToTotal.BackColor = System.Drawing.SystemColors.Window;
            this.numericUpDown_NumberOfBoxesToTotal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.numericUpDown_NumberOfBoxesToTotal.Maximum = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.numericUpDown_NumberOfBoxesToTotal.Name = "numericUpDown_NumberOfBoxesToTotal";
            // 
            // simpleButton_NumberOfBoxesToTotal_Left
            // 
            this.simpleButton_NumberOfBoxesToTotal_Left.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton_NumberOfBoxesToTotal_Left.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
            this.simpleButton_NumberOfBoxesToTotal_Left.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton_NumberOfBoxesToTotal_Left, "simpleButton_NumberOfBoxesToTotal_Left");
            this.simpleButton_NumberOfBoxesToTotal_Left.Name = "simpleButton_NumberOfBoxesToTotal_Left";
            this.simpleButton_NumberOfBoxesToTotal_Left.Click += new System.EventHandler(this.simpleButton_NumberOfBoxesToTotal_Left_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // simpleButton_NumberOfServingsToTotal_Right
            // 
            this.simpleButton_NumberOfServingsToTotal_Right.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton_NumberOfServingsToTotal_Right.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
            this.simpleButton_NumberOfServingsToTotal_Right.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton_NumberOfServingsToTotal_Right, "simpleButton_NumberOfServingsToTotal_Right");
            this.simpleButton_NumberOfServingsToTotal_Right.Name = "simpleButton_NumberOfServingsToTotal_Right";
            this.simpleButton_NumberOfServingsToTotal_Right.Click += new System.EventHandler(this.simpleButton_NumberOfServingsToTotal_Right_Click);
            // 
            // numericUpDown_NumberOfServingsToTotal
            // 
            resources.ApplyResources(this.numericUpDown_NumberOfServingsToTotal, "numericUpDown_NumberOfServingsToTotal");
            this.numericUpDown_NumberOfServingsToTotal.BackColor = System.Drawing.SystemColors.Window;
            this.numericUpDown_NumberOfServingsToTotal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.numericUpDown_NumberOfServingsToTotal.Maximum = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.numericUpDown_NumberOfServingsToTotal.Name = "numericUpDown_NumberOfServingsToTotal";
            // 
            // simpleButton_NumberOfServingsToTotal_Left
            // 
            this.simpleButton_NumberOfServingsToTotal_Left.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton_NumberOfServingsToTotal_Left.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
            this.simpleButton_NumberOfServingsToTotal_Left.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton_NumberOfServingsToTotal_Left, "simpleButton_NumberOfServingsToTotal_Left");
            this.simpleButton_NumberOfServingsToTotal_Left.Name = "simpleButton_NumberOfServingsToTotal_Left";
            this.simpleButton_NumberOfServingsToTotal_Left.Click += new System.EventHandler(this.simpleButton_NumberOfServingsToTotal_Left_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // simpleButton4
            // 
            this.simpleButton4.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton4.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
            this.simpleButton4.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton4, "simpleButton4");
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Click += new System.EventHandler(this.simpleButton4_Click);
            // 
            // simpleButton3
            // 
            this.simpleButton3.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton3.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
            this.simpleButton3.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton3, "simpleButton3");
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Click += new System.EventHandler(this.simpleButton3_Click);
            // 
            // nudValue
            // 
            resources.ApplyResources(this.nudValue, "nudValue");
            this.nudValue.BackColor = System.Drawing.SystemColors.Window;
            this.nudValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.nudValue.Maximum = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.nudValue.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudValue.Name = "nudValue";
            this.nudValue.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudValue.ValueChanged += new System.EventHandler(this.nudValue_ValueChanged);
            // 
            // simpleButton5
            // 
            this.simpleButton5.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton5.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
            this.simpleButton5.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton5, "simpleButton5");
            this.simpleButton5.Name = "simpleButton5";
            this.simpleButton5.Click += new System.EventHandler(this.simpleButton5_Click);
            // 
            // simpleButton2
            // 
            this.simpleButton2.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton2.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
            this.simpleButton2.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // simpleButton1
            // 
            this.simpleButton1.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton1.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.undo;
            this.simpleButton1.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // bttnOperatorRight
            // 
            this.bttnOperatorRight.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.bttnOperatorRight.ImageOptions.SvgImage = global::SimplePackingDesktop.Properties.Resources.redo;
            this.bttnOperatorRight.ImageOptions.SvgImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.bttnOperatorRight, "bttnOperatorRight");
            this.bttnOperatorRight.Name = "bttnOperatorRight";
            this.bttnOperatorRight.Click += new System.EventHandler(this.bttnOperatorRight_Click);
            // 
            // cbOperators
            // 
            this.cbOperators.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbOperators.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbOperators.BackColor = System.Drawing.SystemColors.Window;
            this.cbOperators.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cbOperators, "cbOperators");
            this.cbOperators.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbOperators.FormattingEnabled = true;
            this.cbOperators.Name = "cbOperators";
            this.cbOperators.SelectedIndexChanged += new System.EventHandler(this.cbOperators_SelectedIndexChanged);
            // 
            // cbProducts
            // 
            this.cbProducts.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbProducts.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbProducts.BackColor = System.Drawing.SystemColors.Window;
            this.cbProducts.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.cbProducts, "cbProducts");
            this.cbProducts.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbProducts.FormattingEnabled = true;
            this.cbProducts.Name = "cbProducts";
            this.cbProducts.SelectedIndexChanged += new System.EventHandler(this.cbProducts_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // GroupModeControl
            // 
            this.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("GroupModeControl.Appearance.Font")));
            this.Appearance.Options.UseFont = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "GroupModeControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_NumberOfBoxesToTotal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_NumberOfServingsToTotal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonPlayPause;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraEditors.SimpleButton sbttnWorkTimeSettings;
        private System.Windows.Forms.TextBox tbProjectName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private System.Windows.Forms.NumericUpDown nudValue;
        private DevExpress.XtraEditors.SimpleButton simpleButton5;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton bttnOperatorRight;
        private System.Windows.Forms.ComboBox cbOperators;
        private System.Windows.Forms.ComboBox cbProducts;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label9;
        private DevExpress.XtraEditors.SimpleButton simpleButton_NumberOfServingsToTotal_Right;
        private System.Windows.Forms.NumericUpDown numericUpDown_NumberOfServingsToTotal;
        private DevExpress.XtraEditors.SimpleButton simpleButton_NumberOfServingsToTotal_Left;
        private System.Windows.Forms.Label label10;
        private DevExpress.XtraEditors.SimpleButton simpleButton_NumberOfBoxesToTotal_Right;
        private System.Windows.Forms.NumericUpDown numericUpDown_NumberOfBoxesToTotal;
        private DevExpress.XtraEditors.SimpleButton simpleButton_NumberOfBoxesToTotal_Left;
        private DevExpress.XtraEditors.SimpleButton simpleButton6;
        private DevExpress.XtraEditors.SimpleButton simpleButton7;
        private System.Windows.Forms.ComboBox cbProductTypes;
        private System.Windows.Forms.Label label11;
        private DevExpress.XtraEditors.SimpleButton simpleButton8;
        private DevExpress.XtraEditors.SimpleButton simpleButton9;
        private System.Windows.Forms.ComboBox cbTemplates;
        private System.Windows.Forms.Label label12;
    }
}
