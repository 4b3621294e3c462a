namespace Revit2GFCControls.NavigationPage
{
    partial class Step1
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.choseLevelMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.chooseAllL = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelAllL = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.AsDefalutSetting = new System.Windows.Forms.Button();
            this.floorSetting = new System.Windows.Forms.DataGridView();
            this.CopyToOtherFloor = new System.Windows.Forms.Button();
            this.floorPanel = new System.Windows.Forms.Panel();
            this.floorGridView = new System.Windows.Forms.DataGridView();
            this.firstFloor = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.floorName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.floorHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.topLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bottomLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LiveID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.levelPanel = new System.Windows.Forms.Panel();
            this.levelContentPanel = new System.Windows.Forms.Panel();
            this.cboElevType = new System.Windows.Forms.ComboBox();
            this.choseLevelMenu.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.floorSetting)).BeginInit();
            this.floorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.floorGridView)).BeginInit();
            this.levelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // choseLevelMenu
            // 
            this.choseLevelMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chooseAllL,
            this.cancelAllL});
            this.choseLevelMenu.Name = "contextMenuStrip1";
            this.choseLevelMenu.ShowImageMargin = false;
            this.choseLevelMenu.Size = new System.Drawing.Size(76, 48);
            // 
            // chooseAllL
            // 
            this.chooseAllL.AutoSize = false;
            this.chooseAllL.Name = "chooseAllL";
            this.chooseAllL.Size = new System.Drawing.Size(100, 22);
            this.chooseAllL.Text = "全选";
            this.chooseAllL.Click += new System.EventHandler(this.chooseAllL_Click);
            // 
            // cancelAllL
            // 
            this.cancelAllL.AutoSize = false;
            this.cancelAllL.Name = "cancelAllL";
            this.cancelAllL.Size = new System.Drawing.Size(100, 22);
            this.cancelAllL.Text = "全消";
            this.cancelAllL.Click += new System.EventHandler(this.cancelAllL_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.AsDefalutSetting);
            this.panel1.Controls.Add(this.floorSetting);
            this.panel1.Controls.Add(this.CopyToOtherFloor);
            this.panel1.Location = new System.Drawing.Point(225, 203);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(571, 244);
            this.panel1.TabIndex = 27;
            // 
            // AsDefalutSetting
            // 
            this.AsDefalutSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.AsDefalutSetting.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.AsDefalutSetting.Location = new System.Drawing.Point(492, 216);
            this.AsDefalutSetting.Name = "AsDefalutSetting";
            this.AsDefalutSetting.Size = new System.Drawing.Size(75, 23);
            this.AsDefalutSetting.TabIndex = 3;
            this.AsDefalutSetting.Text = "默认值";
            this.AsDefalutSetting.UseVisualStyleBackColor = true;
            this.AsDefalutSetting.Click += new System.EventHandler(this.AsDefalutSetting_Click);
            // 
            // floorSetting
            // 
            this.floorSetting.AllowUserToAddRows = false;
            this.floorSetting.AllowUserToDeleteRows = false;
            this.floorSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.floorSetting.BackgroundColor = System.Drawing.SystemColors.Window;
            this.floorSetting.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.floorSetting.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.floorSetting.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.floorSetting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.floorSetting.DefaultCellStyle = dataGridViewCellStyle2;
            this.floorSetting.Location = new System.Drawing.Point(0, -1);
            this.floorSetting.Name = "floorSetting";
            this.floorSetting.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.floorSetting.RowHeadersVisible = false;
            this.floorSetting.RowTemplate.Height = 23;
            this.floorSetting.Size = new System.Drawing.Size(570, 212);
            this.floorSetting.TabIndex = 0;
            this.floorSetting.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.floorSetting_CellBeginEdit);
            this.floorSetting.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.floorSetting_CellEndEdit);
            this.floorSetting.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.floorSetting_EditingControlShowing);
            // 
            // CopyToOtherFloor
            // 
            this.CopyToOtherFloor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CopyToOtherFloor.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CopyToOtherFloor.Location = new System.Drawing.Point(384, 216);
            this.CopyToOtherFloor.Name = "CopyToOtherFloor";
            this.CopyToOtherFloor.Size = new System.Drawing.Size(102, 23);
            this.CopyToOtherFloor.TabIndex = 3;
            this.CopyToOtherFloor.Text = "复制到其他楼层";
            this.CopyToOtherFloor.UseVisualStyleBackColor = true;
            this.CopyToOtherFloor.Click += new System.EventHandler(this.CopyToOtherFloor_Click);
            // 
            // floorPanel
            // 
            this.floorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.floorPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.floorPanel.Controls.Add(this.floorGridView);
            this.floorPanel.Location = new System.Drawing.Point(225, 0);
            this.floorPanel.Name = "floorPanel";
            this.floorPanel.Size = new System.Drawing.Size(571, 197);
            this.floorPanel.TabIndex = 26;
            // 
            // floorGridView
            // 
            this.floorGridView.AllowUserToAddRows = false;
            this.floorGridView.AllowUserToDeleteRows = false;
            this.floorGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.floorGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.floorGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.floorGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.floorGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.floorGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.floorGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.firstFloor,
            this.floorName,
            this.floorHeight,
            this.topLevel,
            this.bottomLevel,
            this.LiveID});
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.floorGridView.DefaultCellStyle = dataGridViewCellStyle4;
            this.floorGridView.Location = new System.Drawing.Point(1, 1);
            this.floorGridView.Name = "floorGridView";
            this.floorGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.floorGridView.RowHeadersVisible = false;
            this.floorGridView.RowTemplate.Height = 23;
            this.floorGridView.Size = new System.Drawing.Size(569, 191);
            this.floorGridView.TabIndex = 1;
            this.floorGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.floorGridView_CellClick);
            this.floorGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.floorGridView_CellContentClick);
            // 
            // firstFloor
            // 
            this.firstFloor.FillWeight = 50F;
            this.firstFloor.HeaderText = "首层";
            this.firstFloor.MinimumWidth = 50;
            this.firstFloor.Name = "firstFloor";
            this.firstFloor.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.firstFloor.Width = 50;
            // 
            // floorName
            // 
            this.floorName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.floorName.DefaultCellStyle = dataGridViewCellStyle5;
            this.floorName.HeaderText = "楼层名称";
            this.floorName.MinimumWidth = 120;
            this.floorName.Name = "floorName";
            this.floorName.ReadOnly = true;
            this.floorName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // floorHeight
            // 
            this.floorHeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.floorHeight.DefaultCellStyle = dataGridViewCellStyle6;
            this.floorHeight.HeaderText = "层高(m)";
            this.floorHeight.MinimumWidth = 50;
            this.floorHeight.Name = "floorHeight";
            this.floorHeight.ReadOnly = true;
            this.floorHeight.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // topLevel
            // 
            this.topLevel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.topLevel.DefaultCellStyle = dataGridViewCellStyle7;
            this.topLevel.HeaderText = "顶标高(m)";
            this.topLevel.MinimumWidth = 80;
            this.topLevel.Name = "topLevel";
            this.topLevel.ReadOnly = true;
            this.topLevel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // bottomLevel
            // 
            this.bottomLevel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.bottomLevel.DefaultCellStyle = dataGridViewCellStyle8;
            this.bottomLevel.HeaderText = "底标高(m)";
            this.bottomLevel.MinimumWidth = 80;
            this.bottomLevel.Name = "bottomLevel";
            this.bottomLevel.ReadOnly = true;
            this.bottomLevel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // LiveID
            // 
            this.LiveID.HeaderText = "标高ID";
            this.LiveID.Name = "LiveID";
            this.LiveID.Visible = false;
            // 
            // levelPanel
            // 
            this.levelPanel.AutoScroll = true;
            this.levelPanel.BackColor = System.Drawing.Color.White;
            this.levelPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.levelPanel.ContextMenuStrip = this.choseLevelMenu;
            this.levelPanel.Controls.Add(this.levelContentPanel);
            this.levelPanel.Location = new System.Drawing.Point(4, 0);
            this.levelPanel.Name = "levelPanel";
            this.levelPanel.Size = new System.Drawing.Size(215, 415);
            this.levelPanel.TabIndex = 25;
            // 
            // levelContentPanel
            // 
            this.levelContentPanel.BackColor = System.Drawing.Color.White;
            this.levelContentPanel.Location = new System.Drawing.Point(0, 0);
            this.levelContentPanel.Name = "levelContentPanel";
            this.levelContentPanel.Size = new System.Drawing.Size(214, 344);
            this.levelContentPanel.TabIndex = 0;
            this.levelContentPanel.Click += new System.EventHandler(this.levelContentPanel_Click);
            // 
            // cboElevType
            // 
            this.cboElevType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cboElevType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboElevType.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cboElevType.FormattingEnabled = true;
            this.cboElevType.Location = new System.Drawing.Point(3, 422);
            this.cboElevType.Name = "cboElevType";
            this.cboElevType.Size = new System.Drawing.Size(169, 25);
            this.cboElevType.TabIndex = 1;
            this.cboElevType.SelectedIndexChanged += new System.EventHandler(this.cboElevType_SelectedIndexChanged);
            // 
            // Step1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboElevType);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.floorPanel);
            this.Controls.Add(this.levelPanel);
            this.Name = "Step1";
            this.Size = new System.Drawing.Size(800, 450);
            this.choseLevelMenu.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.floorSetting)).EndInit();
            this.floorPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.floorGridView)).EndInit();
            this.levelPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip choseLevelMenu;
        private System.Windows.Forms.ToolStripMenuItem chooseAllL;
        private System.Windows.Forms.ToolStripMenuItem cancelAllL;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button AsDefalutSetting;
        private System.Windows.Forms.DataGridView floorSetting;
        private System.Windows.Forms.Button CopyToOtherFloor;
        private System.Windows.Forms.Panel floorPanel;
        private System.Windows.Forms.DataGridView floorGridView;
        private System.Windows.Forms.Panel levelPanel;
        private System.Windows.Forms.Panel levelContentPanel;
        private System.Windows.Forms.ComboBox cboElevType;
        private System.Windows.Forms.DataGridViewCheckBoxColumn firstFloor;
        private System.Windows.Forms.DataGridViewTextBoxColumn floorName;
        private System.Windows.Forms.DataGridViewTextBoxColumn floorHeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn topLevel;
        private System.Windows.Forms.DataGridViewTextBoxColumn bottomLevel;
        private System.Windows.Forms.DataGridViewTextBoxColumn LiveID;
    }
}
