namespace Revit2GFCControls.NavigationPage
{
    partial class Step2
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Step2));
            System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer treeListViewItemCollectionComparer1 = new System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer();
            System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer treeListViewItemCollectionComparer2 = new System.Windows.Forms.TreeListViewItemCollection.TreeListViewItemCollectionComparer();
            this.ToolStripSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripCancelAll = new System.Windows.Forms.ToolStripMenuItem();
            this.折叠ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.展开ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.imagePanel = new System.Windows.Forms.Panel();
            this.m_richTextBox = new System.Windows.Forms.RichTextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.m_tbName = new System.Windows.Forms.TextBox();
            this.m_cbNormerixType = new System.Windows.Forms.ComboBox();
            this.m_btnBatchModifyName = new System.Windows.Forms.Button();
            this.treeListViewNoMatch = new System.Windows.Forms.TreeListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioAll = new System.Windows.Forms.RadioButton();
            this.radioNoMatch = new System.Windows.Forms.RadioButton();
            this.treeListViewNORMERIXType = new System.Windows.Forms.TreeListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.btnRule = new System.Windows.Forms.Button();
            this.m_btnApply = new System.Windows.Forms.Button();
            this.m_btnThreeDim = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.imagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contentPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolStripSelectAll
            // 
            this.ToolStripSelectAll.Name = "ToolStripSelectAll";
            this.ToolStripSelectAll.Size = new System.Drawing.Size(124, 22);
            this.ToolStripSelectAll.Text = "全选";
            this.ToolStripSelectAll.Click += new System.EventHandler(this.ToolStripSelectAll_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripSelectAll,
            this.ToolStripCancelAll,
            this.折叠ToolStripMenuItem,
            this.展开ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 92);
            // 
            // ToolStripCancelAll
            // 
            this.ToolStripCancelAll.Name = "ToolStripCancelAll";
            this.ToolStripCancelAll.Size = new System.Drawing.Size(124, 22);
            this.ToolStripCancelAll.Text = "全消";
            this.ToolStripCancelAll.Click += new System.EventHandler(this.ToolStripCancelAll_Click);
            // 
            // 折叠ToolStripMenuItem
            // 
            this.折叠ToolStripMenuItem.Name = "折叠ToolStripMenuItem";
            this.折叠ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.折叠ToolStripMenuItem.Text = "全部折叠";
            this.折叠ToolStripMenuItem.Click += new System.EventHandler(this.折叠ToolStripMenuItem_Click);
            // 
            // 展开ToolStripMenuItem
            // 
            this.展开ToolStripMenuItem.Name = "展开ToolStripMenuItem";
            this.展开ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.展开ToolStripMenuItem.Text = "全部展开";
            this.展开ToolStripMenuItem.Click += new System.EventHandler(this.展开ToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "1.png");
            this.imageList1.Images.SetKeyName(1, "1.png");
            this.imageList1.Images.SetKeyName(2, "3.png");
            // 
            // imagePanel
            // 
            this.imagePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imagePanel.BackColor = System.Drawing.SystemColors.Control;
            this.imagePanel.Controls.Add(this.m_richTextBox);
            this.imagePanel.Controls.Add(this.pictureBox1);
            this.imagePanel.Controls.Add(this.m_elementHost);
            this.imagePanel.Location = new System.Drawing.Point(543, 38);
            this.imagePanel.Name = "imagePanel";
            this.imagePanel.Size = new System.Drawing.Size(253, 407);
            this.imagePanel.TabIndex = 43;
            // 
            // m_richTextBox
            // 
            this.m_richTextBox.Enabled = false;
            this.m_richTextBox.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_richTextBox.ForeColor = System.Drawing.Color.Silver;
            this.m_richTextBox.Location = new System.Drawing.Point(0, 0);
            this.m_richTextBox.Name = "m_richTextBox";
            this.m_richTextBox.Size = new System.Drawing.Size(250, 404);
            this.m_richTextBox.TabIndex = 91;
            this.m_richTextBox.Text = "                                                                                               \n\n\n\n" +
    " \n\n    三维模型展示区";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(250, 404);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 90;
            this.pictureBox1.TabStop = false;
            // 
            // m_elementHost
            // 
            this.m_elementHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_elementHost.Location = new System.Drawing.Point(0, 0);
            this.m_elementHost.Name = "m_elementHost";
            this.m_elementHost.Size = new System.Drawing.Size(250, 404);
            this.m_elementHost.TabIndex = 0;
            this.m_elementHost.Text = "elementHost1";
            this.m_elementHost.Child = null;
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.contentPanel.BackColor = System.Drawing.SystemColors.Control;
            this.contentPanel.Controls.Add(this.m_tbName);
            this.contentPanel.Controls.Add(this.m_cbNormerixType);
            this.contentPanel.Controls.Add(this.m_btnBatchModifyName);
            this.contentPanel.Controls.Add(this.treeListViewNoMatch);
            this.contentPanel.Controls.Add(this.groupBox1);
            this.contentPanel.Controls.Add(this.treeListViewNORMERIXType);
            this.contentPanel.Controls.Add(this.btnRule);
            this.contentPanel.Location = new System.Drawing.Point(6, 1);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(534, 418);
            this.contentPanel.TabIndex = 42;
            // 
            // m_tbName
            // 
            this.m_tbName.Location = new System.Drawing.Point(6, 63);
            this.m_tbName.Name = "m_tbName";
            this.m_tbName.Size = new System.Drawing.Size(100, 21);
            this.m_tbName.TabIndex = 91;
            // 
            // m_cbNormerixType
            // 
            this.m_cbNormerixType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbNormerixType.FormattingEnabled = true;
            this.m_cbNormerixType.Location = new System.Drawing.Point(408, 106);
            this.m_cbNormerixType.Name = "m_cbNormerixType";
            this.m_cbNormerixType.Size = new System.Drawing.Size(55, 20);
            this.m_cbNormerixType.TabIndex = 90;
            // 
            // m_btnBatchModifyName
            // 
            this.m_btnBatchModifyName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_btnBatchModifyName.Location = new System.Drawing.Point(305, 7);
            this.m_btnBatchModifyName.Name = "m_btnBatchModifyName";
            this.m_btnBatchModifyName.Size = new System.Drawing.Size(101, 23);
            this.m_btnBatchModifyName.TabIndex = 89;
            this.m_btnBatchModifyName.Text = "批量修改族名称";
            this.m_btnBatchModifyName.UseVisualStyleBackColor = true;
            this.m_btnBatchModifyName.Click += new System.EventHandler(this.m_btnBatchModifyName_Click);
            // 
            // treeListViewNoMatch
            // 
            this.treeListViewNoMatch.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListViewNoMatch.CheckBoxes = System.Windows.Forms.CheckBoxesTypes.Recursive;
            this.treeListViewNoMatch.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader4,
            this.columnHeader10});
            treeListViewItemCollectionComparer1.Column = 0;
            treeListViewItemCollectionComparer1.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeListViewNoMatch.Comparer = treeListViewItemCollectionComparer1;
            this.treeListViewNoMatch.ContextMenuStrip = this.contextMenuStrip1;
            this.treeListViewNoMatch.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.treeListViewNoMatch.GridLines = true;
            this.treeListViewNoMatch.Location = new System.Drawing.Point(0, 35);
            this.treeListViewNoMatch.Name = "treeListViewNoMatch";
            this.treeListViewNoMatch.Size = new System.Drawing.Size(534, 379);
            this.treeListViewNoMatch.SmallImageList = this.imageList1;
            this.treeListViewNoMatch.Sorting = System.Windows.Forms.SortOrder.None;
            this.treeListViewNoMatch.TabIndex = 88;
            this.treeListViewNoMatch.UseCompatibleStateImageBehavior = false;
            this.treeListViewNoMatch.Visible = false;
            this.treeListViewNoMatch.BeforeExpand += new System.Windows.Forms.TreeListViewCancelEventHandler(this.treeListViewNoMatch_BeforeExpand);
            this.treeListViewNoMatch.BeforeCollapse += new System.Windows.Forms.TreeListViewCancelEventHandler(this.treeListViewNoMatch_BeforeCollapse);
            this.treeListViewNoMatch.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeListViewNoMatch_MouseClick);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Revit模型";
            this.columnHeader3.Width = 190;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Revit原材质";
            this.columnHeader8.Width = 120;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "算量类型";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "算量类别";
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "混凝土强度等级";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioAll);
            this.groupBox1.Controls.Add(this.radioNoMatch);
            this.groupBox1.Location = new System.Drawing.Point(0, -7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(178, 42);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            // 
            // radioAll
            // 
            this.radioAll.AutoSize = true;
            this.radioAll.Checked = true;
            this.radioAll.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radioAll.Location = new System.Drawing.Point(6, 14);
            this.radioAll.Name = "radioAll";
            this.radioAll.Size = new System.Drawing.Size(74, 21);
            this.radioAll.TabIndex = 1;
            this.radioAll.TabStop = true;
            this.radioAll.Text = "全部构件";
            this.radioAll.UseVisualStyleBackColor = true;
            this.radioAll.Click += new System.EventHandler(this.radioAll_Click);
            // 
            // radioNoMatch
            // 
            this.radioNoMatch.AutoSize = true;
            this.radioNoMatch.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radioNoMatch.Location = new System.Drawing.Point(83, 14);
            this.radioNoMatch.Name = "radioNoMatch";
            this.radioNoMatch.Size = new System.Drawing.Size(86, 21);
            this.radioNoMatch.TabIndex = 2;
            this.radioNoMatch.Text = "未转化构件";
            this.radioNoMatch.UseVisualStyleBackColor = true;
            this.radioNoMatch.Click += new System.EventHandler(this.radioNoMatch_Click);
            // 
            // treeListViewNORMERIXType
            // 
            this.treeListViewNORMERIXType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListViewNORMERIXType.CheckBoxes = System.Windows.Forms.CheckBoxesTypes.Recursive;
            this.treeListViewNORMERIXType.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader2,
            this.columnHeader7});
            treeListViewItemCollectionComparer2.Column = 0;
            treeListViewItemCollectionComparer2.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.treeListViewNORMERIXType.Comparer = treeListViewItemCollectionComparer2;
            this.treeListViewNORMERIXType.ContextMenuStrip = this.contextMenuStrip1;
            this.treeListViewNORMERIXType.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.treeListViewNORMERIXType.GridLines = true;
            this.treeListViewNORMERIXType.Location = new System.Drawing.Point(0, 35);
            this.treeListViewNORMERIXType.Name = "treeListViewNORMERIXType";
            this.treeListViewNORMERIXType.Size = new System.Drawing.Size(534, 379);
            this.treeListViewNORMERIXType.SmallImageList = this.imageList1;
            this.treeListViewNORMERIXType.TabIndex = 28;
            this.treeListViewNORMERIXType.UseCompatibleStateImageBehavior = false;
            this.treeListViewNORMERIXType.BeforeExpand += new System.Windows.Forms.TreeListViewCancelEventHandler(this.treeListViewNORMERIXType_BeforeExpand);
            this.treeListViewNORMERIXType.BeforeCollapse += new System.Windows.Forms.TreeListViewCancelEventHandler(this.treeListViewNORMERIXType_BeforeCollapse);
            this.treeListViewNORMERIXType.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeListViewNORMERIXType_MouseClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Revit模型";
            this.columnHeader1.Width = 190;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Revit原材质";
            this.columnHeader5.Width = 120;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "算量类型";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "算量类别";
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "混凝土强度等级";
            // 
            // btnRule
            // 
            this.btnRule.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRule.Location = new System.Drawing.Point(412, 7);
            this.btnRule.Name = "btnRule";
            this.btnRule.Size = new System.Drawing.Size(101, 23);
            this.btnRule.TabIndex = 41;
            this.btnRule.Text = "构件转换规则";
            this.btnRule.UseVisualStyleBackColor = true;
            this.btnRule.Click += new System.EventHandler(this.btnRule_Click);
            // 
            // m_btnApply
            // 
            this.m_btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnApply.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_btnApply.Location = new System.Drawing.Point(453, 424);
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.Size = new System.Drawing.Size(87, 23);
            this.m_btnApply.TabIndex = 44;
            this.m_btnApply.Text = "应用到未转化构件";
            this.m_btnApply.UseVisualStyleBackColor = true;
            this.m_btnApply.Click += new System.EventHandler(this.m_btnApply_Click_1);
            // 
            // m_btnThreeDim
            // 
            this.m_btnThreeDim.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_btnThreeDim.Location = new System.Drawing.Point(525, 8);
            this.m_btnThreeDim.Name = "m_btnThreeDim";
            this.m_btnThreeDim.Size = new System.Drawing.Size(89, 23);
            this.m_btnThreeDim.TabIndex = 45;
            this.m_btnThreeDim.Text = "三维模型";
            this.m_btnThreeDim.UseVisualStyleBackColor = true;
            this.m_btnThreeDim.Click += new System.EventHandler(this.m_btnThreeDim_Click);
            // 
            // Step2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_btnThreeDim);
            this.Controls.Add(this.m_btnApply);
            this.Controls.Add(this.imagePanel);
            this.Controls.Add(this.contentPanel);
            this.Name = "Step2";
            this.Size = new System.Drawing.Size(800, 450);
            this.contextMenuStrip1.ResumeLayout(false);
            this.imagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ToolStripMenuItem ToolStripSelectAll;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripCancelAll;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel imagePanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Integration.ElementHost m_elementHost;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioAll;
        private System.Windows.Forms.RadioButton radioNoMatch;
        private System.Windows.Forms.Button btnRule;
        private System.Windows.Forms.Button m_btnBatchModifyName;
        private System.Windows.Forms.ToolStripMenuItem 折叠ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 展开ToolStripMenuItem;
        private System.Windows.Forms.ComboBox m_cbNormerixType;
        private System.Windows.Forms.TextBox m_tbName;
        private System.Windows.Forms.TreeListView treeListViewNORMERIXType;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.Button m_btnApply;
        private System.Windows.Forms.TreeListView treeListViewNoMatch;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.Button m_btnThreeDim;
        private System.Windows.Forms.RichTextBox m_richTextBox;
    }
}
