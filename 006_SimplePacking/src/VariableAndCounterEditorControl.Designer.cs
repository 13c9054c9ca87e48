namespace SimplePacking {
    partial class VariableAndCounterEditorControl {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariableAndCounterEditorControl));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.button_Remove = new System.Windows.Forms.Button();
            this.button_Add = new System.Windows.Forms.Button();
            this.listView = new System.Windows.Forms.ListView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuItem_String = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuItem_Numeric = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuItem_MinWeight = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuItem_MaxWeight = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.button_Remove);
            this.splitContainer.Panel1.Controls.Add(this.button_Add);
            this.splitContainer.Panel1.Controls.Add(this.listView);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainer.Size = new System.Drawing.Size(502, 280);
            this.splitContainer.SplitterDistance = 329;
            this.splitContainer.TabIndex = 0;
            // 
            // button_Remove
            // 
            this.button_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Remove.Enabled = false;
            this.button_Remove.Location = new System.Drawing.Point(170, 254);
            this.button_Remove.Name = "button_Remove";
            this.button_Remove.Size = new System.Drawing.Size(75, 23);
            this.button_Remove.TabIndex = 2;
            this.button_Remove.Text = "Удалить";
            this.button_Remove.UseVisualStyleBackColor = true;
            this.button_Remove.Click += new System.EventHandler(this.button_Remove_Click);
            // 
            // button_Add
            // 
            this.button_Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Add.Location = new System.Drawing.Point(251, 254);
            this.button_Add.Name = "button_Add";
            this.button_Add.Size = new System.Drawing.Size(75, 23);
            this.button_Add.TabIndex = 1;
            this.button_Add.Text = "Добавить";
            this.button_Add.UseVisualStyleBackColor = true;
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // listView
            // 
            this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView.LargeImageList = this.imageList;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Margin = new System.Windows.Forms.Padding(10);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(327, 248);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "string_variable_32.png");
            this.imageList.Images.SetKeyName(1, "numeric_variable_32.png");
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGrid.Size = new System.Drawing.Size(169, 280);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.SelectedObjectsChanged += new System.EventHandler(this.propertyGrid_SelectedObjectsChanged);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuItem_String,
            this.contextMenuItem_Numeric,
            this.contextMenuItem_MinWeight,
            this.contextMenuItem_MaxWeight});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(183, 114);
            // 
            // contextMenuItem_String
            // 
            this.contextMenuItem_String.Name = "contextMenuItem_String";
            this.contextMenuItem_String.Size = new System.Drawing.Size(182, 22);
            this.contextMenuItem_String.Text = "Строковая";
            this.contextMenuItem_String.Visible = false;
            this.contextMenuItem_String.Click += new System.EventHandler(this.contextMenuItem_String_Click);
            // 
            // contextMenuItem_Numeric
            // 
            this.contextMenuItem_Numeric.Name = "contextMenuItem_Numeric";
            this.contextMenuItem_Numeric.Size = new System.Drawing.Size(182, 22);
            this.contextMenuItem_Numeric.Text = "Числовая";
            this.contextMenuItem_Numeric.Click += new System.EventHandler(this.contextMenuItem_Numeric_Click);
            // 
            // contextMenuItem_MinWeight
            // 
            this.contextMenuItem_MinWeight.Name = "contextMenuItem_MinWeight";
            this.contextMenuItem_MinWeight.Size = new System.Drawing.Size(182, 22);
            this.contextMenuItem_MinWeight.Text = "Минимальный вес";
            this.contextMenuItem_MinWeight.Click += new System.EventHandler(this.contextMenuItem_MinWeight_Click);
            // 
            // contextMenuItem_MaxWeight
            // 
            this.contextMenuItem_MaxWeight.Name = "contextMenuItem_MaxWeight";
            this.contextMenuItem_MaxWeight.Size = new System.Drawing.Size(182, 22);
            this.contextMenuItem_MaxWeight.Text = "Максимальный вес";
            this.contextMenuItem_MaxWeight.Click += new System.EventHandler(this.contextMenuItem_MaxWeight_Click);
            // 
            // VariableAndCounterEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "VariableAndCounterEditorControl";
            this.Size = new System.Drawing.Size(502, 280);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.Button button_Remove;
        private System.Windows.Forms.Button button_Add;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem contextMenuItem_String;
        private System.Windows.Forms.ToolStripMenuItem contextMenuItem_Numeric;
        private System.Windows.Forms.ToolStripMenuItem contextMenuItem_MinWeight;
        private System.Windows.Forms.ToolStripMenuItem contextMenuItem_MaxWeight;
    }
}
