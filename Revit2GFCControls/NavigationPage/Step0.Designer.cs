
namespace Revit2GFCControls.NavigationPage
{
    partial class Step0
    {
        private System.ComponentModel.IContainer components;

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
            this.m_linkRevitPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtProjectName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxStructureType = new System.Windows.Forms.ComboBox();
            this.cbxProtectedIntensity = new System.Windows.Forms.ComboBox();
            this.cbxAseismicGrade = new System.Windows.Forms.ComboBox();
            this.txtEavesHeight = new System.Windows.Forms.TextBox();
            this.m_projectSetPanel = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtGroundElev = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_linkRevittree = new TreeViewEx();
            this.m_linkRevitPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.m_projectSetPanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_linkRevitPanel
            // 
            this.m_linkRevitPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_linkRevitPanel.BackColor = System.Drawing.Color.White;
            this.m_linkRevitPanel.Controls.Add(this.groupBox1);
            this.m_linkRevitPanel.Location = new System.Drawing.Point(349, 3);
            this.m_linkRevitPanel.Name = "m_linkRevitPanel";
            this.m_linkRevitPanel.Size = new System.Drawing.Size(448, 444);
            this.m_linkRevitPanel.TabIndex = 47;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_linkRevittree);
            this.groupBox1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox1.Location = new System.Drawing.Point(16, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(407, 384);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "导出范围";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 17);
            this.label1.TabIndex = 30;
            this.label1.Text = "工程名称";
            // 
            // txtProjectName
            // 
            this.txtProjectName.Location = new System.Drawing.Point(130, 34);
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.Size = new System.Drawing.Size(121, 23);
            this.txtProjectName.TabIndex = 31;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 91);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 32;
            this.label2.Text = "结构类型";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 145);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 17);
            this.label3.TabIndex = 33;
            this.label3.Text = "设防烈度";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 199);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 17);
            this.label4.TabIndex = 34;
            this.label4.Text = "檐高(m)";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 253);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 17);
            this.label5.TabIndex = 35;
            this.label5.Text = "抗震等级";
            // 
            // cbxStructureType
            // 
            this.cbxStructureType.DisplayMember = "Value";
            this.cbxStructureType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxStructureType.FormattingEnabled = true;
            this.cbxStructureType.Location = new System.Drawing.Point(130, 89);
            this.cbxStructureType.Name = "cbxStructureType";
            this.cbxStructureType.Size = new System.Drawing.Size(121, 25);
            this.cbxStructureType.TabIndex = 36;
            // 
            // cbxProtectedIntensity
            // 
            this.cbxProtectedIntensity.DisplayMember = "Value";
            this.cbxProtectedIntensity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxProtectedIntensity.FormattingEnabled = true;
            this.cbxProtectedIntensity.Location = new System.Drawing.Point(130, 143);
            this.cbxProtectedIntensity.Name = "cbxProtectedIntensity";
            this.cbxProtectedIntensity.Size = new System.Drawing.Size(121, 25);
            this.cbxProtectedIntensity.TabIndex = 37;
            // 
            // cbxAseismicGrade
            // 
            this.cbxAseismicGrade.DisplayMember = "Value";
            this.cbxAseismicGrade.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAseismicGrade.FormattingEnabled = true;
            this.cbxAseismicGrade.Location = new System.Drawing.Point(130, 252);
            this.cbxAseismicGrade.Name = "cbxAseismicGrade";
            this.cbxAseismicGrade.Size = new System.Drawing.Size(121, 25);
            this.cbxAseismicGrade.TabIndex = 38;
            // 
            // txtEavesHeight
            // 
            this.txtEavesHeight.Location = new System.Drawing.Point(130, 197);
            this.txtEavesHeight.Name = "txtEavesHeight";
            this.txtEavesHeight.Size = new System.Drawing.Size(121, 23);
            this.txtEavesHeight.TabIndex = 39;
            this.txtEavesHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEavesHeight_KeyPress);
            // 
            // m_projectSetPanel
            // 
            this.m_projectSetPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_projectSetPanel.BackColor = System.Drawing.Color.White;
            this.m_projectSetPanel.Controls.Add(this.groupBox2);
            this.m_projectSetPanel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_projectSetPanel.Location = new System.Drawing.Point(3, 3);
            this.m_projectSetPanel.Name = "m_projectSetPanel";
            this.m_projectSetPanel.Size = new System.Drawing.Size(341, 444);
            this.m_projectSetPanel.TabIndex = 46;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtGroundElev);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.txtEavesHeight);
            this.groupBox2.Controls.Add(this.txtProjectName);
            this.groupBox2.Controls.Add(this.cbxAseismicGrade);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.cbxProtectedIntensity);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.cbxStructureType);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox2.Location = new System.Drawing.Point(25, 16);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(271, 368);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "工程特征";
            // 
            // txtGroundElev
            // 
            this.txtGroundElev.Location = new System.Drawing.Point(177, 304);
            this.txtGroundElev.Name = "txtGroundElev";
            this.txtGroundElev.Size = new System.Drawing.Size(74, 23);
            this.txtGroundElev.TabIndex = 41;
            this.txtGroundElev.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGroundElev_KeyPress);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 307);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(163, 17);
            this.label6.TabIndex = 40;
            this.label6.Text = "室外地坪相对±0.000标高(m)";
            // 
            // m_linkRevittree
            // 
            this.m_linkRevittree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_linkRevittree.Indent = 19;
            this.m_linkRevittree.ItemHeight = 19;
            this.m_linkRevittree.Location = new System.Drawing.Point(23, 20);
            this.m_linkRevittree.Name = "m_linkRevittree";
            this.m_linkRevittree.Size = new System.Drawing.Size(364, 348);
            this.m_linkRevittree.TabIndex = 1;
            // 
            // Step0
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_linkRevitPanel);
            this.Controls.Add(this.m_projectSetPanel);
            this.Name = "Step0";
            this.Size = new System.Drawing.Size(800, 450);
            this.m_linkRevitPanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.m_projectSetPanel.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_linkRevitPanel;
        private TreeViewEx m_linkRevittree;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtProjectName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbxStructureType;
        private System.Windows.Forms.ComboBox cbxProtectedIntensity;
        private System.Windows.Forms.ComboBox cbxAseismicGrade;
        private System.Windows.Forms.TextBox txtEavesHeight;
        private System.Windows.Forms.Panel m_projectSetPanel;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtGroundElev;
        private System.Windows.Forms.Label label6;
    }
}
