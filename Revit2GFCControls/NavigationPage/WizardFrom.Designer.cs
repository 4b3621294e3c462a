namespace Revit2GFCControls.NavigationPage
{
    partial class WizardFrom
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        Step0 controlStep0_GMP; 
        Step0 controlStep0_GQI;
        Step1 controlStep1;
        Step2 controlStep2_GMP;
        Step2_GQI controlStep2_GQI;
        Step3 controlStep3;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.preBtn = new System.Windows.Forms.Button();
            this.exportBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.controlStep3 = new Revit2GFCControls.NavigationPage.Step3();
            this.m_nextBtn = new System.Windows.Forms.Button();
            this.m_elementFloorSetRB = new System.Windows.Forms.RadioButton();
            this.m_elementTransRB = new System.Windows.Forms.RadioButton();
            this.m_floorTransRB = new System.Windows.Forms.RadioButton();
            this.m_projectAtrriRB = new System.Windows.Forms.RadioButton();
            this.m_navigationPanel = new System.Windows.Forms.Panel();
            this.contentPanel.SuspendLayout();
            this.m_navigationPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // preBtn
            // 
            this.preBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.preBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.preBtn.Location = new System.Drawing.Point(586, 457);
            this.preBtn.Name = "preBtn";
            this.preBtn.Size = new System.Drawing.Size(75, 23);
            this.preBtn.TabIndex = 0;
            this.preBtn.Text = "上一步";
            this.preBtn.UseVisualStyleBackColor = true;
            this.preBtn.Click += new System.EventHandler(this.preBtn_Click);
            // 
            // exportBtn
            // 
            this.exportBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.exportBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.exportBtn.Location = new System.Drawing.Point(748, 457);
            this.exportBtn.Name = "exportBtn";
            this.exportBtn.Size = new System.Drawing.Size(75, 23);
            this.exportBtn.TabIndex = 2;
            this.exportBtn.Text = "完成";
            this.exportBtn.UseVisualStyleBackColor = true;
            this.exportBtn.Click += new System.EventHandler(this.exportBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cancelBtn.Location = new System.Drawing.Point(829, 457);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 3;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contentPanel.Controls.Add(this.controlStep3);
            this.contentPanel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.contentPanel.Location = new System.Drawing.Point(123, 1);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(789, 450);
            this.contentPanel.TabIndex = 5;
            // 
            // controlStep3
            // 
            this.controlStep3.Anchor = this.contentPanel.Anchor;
            this.controlStep3.BackColor = System.Drawing.Color.White;
            this.controlStep3.Location = new System.Drawing.Point(0, 0);
            this.controlStep3.Name = "controlStep3";
            this.controlStep3.Size = this.contentPanel.Size;
            this.controlStep3.TabIndex = 0;
            this.controlStep3.Visible = false;
            // 
            // m_nextBtn
            // 
            this.m_nextBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_nextBtn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_nextBtn.Location = new System.Drawing.Point(667, 457);
            this.m_nextBtn.Name = "m_nextBtn";
            this.m_nextBtn.Size = new System.Drawing.Size(75, 23);
            this.m_nextBtn.TabIndex = 6;
            this.m_nextBtn.Text = "下一步";
            this.m_nextBtn.UseVisualStyleBackColor = true;
            this.m_nextBtn.Click += new System.EventHandler(this.nextBtn_Click);
            // 
            // m_elementFloorSetRB
            // 
            this.m_elementFloorSetRB.AutoSize = true;
            this.m_elementFloorSetRB.BackColor = System.Drawing.Color.Transparent;
            this.m_elementFloorSetRB.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_elementFloorSetRB.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_elementFloorSetRB.Location = new System.Drawing.Point(18, 197);
            this.m_elementFloorSetRB.Name = "m_elementFloorSetRB";
            this.m_elementFloorSetRB.Size = new System.Drawing.Size(98, 21);
            this.m_elementFloorSetRB.TabIndex = 3;
            this.m_elementFloorSetRB.TabStop = true;
            this.m_elementFloorSetRB.Text = "构件楼层归属";
            this.m_elementFloorSetRB.UseVisualStyleBackColor = false;
            this.m_elementFloorSetRB.Click += new System.EventHandler(this.m_elementFloorSetRB_Click);
            // 
            // m_elementTransRB
            // 
            this.m_elementTransRB.AutoSize = true;
            this.m_elementTransRB.BackColor = System.Drawing.Color.Transparent;
            this.m_elementTransRB.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_elementTransRB.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_elementTransRB.Location = new System.Drawing.Point(18, 154);
            this.m_elementTransRB.Name = "m_elementTransRB";
            this.m_elementTransRB.Size = new System.Drawing.Size(74, 21);
            this.m_elementTransRB.TabIndex = 2;
            this.m_elementTransRB.TabStop = true;
            this.m_elementTransRB.Text = "构件转化";
            this.m_elementTransRB.UseVisualStyleBackColor = false;
            this.m_elementTransRB.Click += new System.EventHandler(this.m_elementTransRB_Click);
            // 
            // m_floorTransRB
            // 
            this.m_floorTransRB.AutoSize = true;
            this.m_floorTransRB.BackColor = System.Drawing.Color.Transparent;
            this.m_floorTransRB.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_floorTransRB.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_floorTransRB.Location = new System.Drawing.Point(18, 111);
            this.m_floorTransRB.Name = "m_floorTransRB";
            this.m_floorTransRB.Size = new System.Drawing.Size(74, 21);
            this.m_floorTransRB.TabIndex = 1;
            this.m_floorTransRB.TabStop = true;
            this.m_floorTransRB.Text = "楼层转化";
            this.m_floorTransRB.UseVisualStyleBackColor = false;
            this.m_floorTransRB.Click += new System.EventHandler(this.m_floorTransRB_Click);
            // 
            // m_projectAtrriRB
            // 
            this.m_projectAtrriRB.AutoSize = true;
            this.m_projectAtrriRB.BackColor = System.Drawing.Color.Transparent;
            this.m_projectAtrriRB.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_projectAtrriRB.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_projectAtrriRB.Location = new System.Drawing.Point(18, 68);
            this.m_projectAtrriRB.Name = "m_projectAtrriRB";
            this.m_projectAtrriRB.Size = new System.Drawing.Size(74, 21);
            this.m_projectAtrriRB.TabIndex = 0;
            this.m_projectAtrriRB.TabStop = true;
            this.m_projectAtrriRB.Text = "工程概况";
            this.m_projectAtrriRB.UseVisualStyleBackColor = false;
            this.m_projectAtrriRB.Click += new System.EventHandler(this.m_projectAtrriRB_Click);
            // 
            // m_navigationPanel
            // 
            this.m_navigationPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_navigationPanel.Controls.Add(this.m_elementFloorSetRB);
            this.m_navigationPanel.Controls.Add(this.m_elementTransRB);
            this.m_navigationPanel.Controls.Add(this.m_floorTransRB);
            this.m_navigationPanel.Controls.Add(this.m_projectAtrriRB);
            this.m_navigationPanel.Location = new System.Drawing.Point(3, 1);
            this.m_navigationPanel.Name = "m_navigationPanel";
            this.m_navigationPanel.Size = new System.Drawing.Size(118, 450);
            this.m_navigationPanel.TabIndex = 17;
            // 
            // WizardFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(913, 484);
            this.Controls.Add(this.m_navigationPanel);
            this.Controls.Add(this.m_nextBtn);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.exportBtn);
            this.Controls.Add(this.preBtn);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Location = new System.Drawing.Point(0, 1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardFrom";
            this.Text = "WizardFrom";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WizardFrom_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WizardFrom_FormClosed);
            this.contentPanel.ResumeLayout(false);
            this.m_navigationPanel.ResumeLayout(false);
            this.m_navigationPanel.PerformLayout();
            this.ResumeLayout(false);

            controlStep0_GMP = new Step0();
            controlStep0_GMP.Anchor = contentPanel.Anchor;
            controlStep0_GMP.Visible = false;
            controlStep0_GMP.Size = contentPanel.Size;
            controlStep0_GMP.Top = 0;
            controlStep0_GMP.Left = 0;
            this.contentPanel.Controls.Add(controlStep0_GMP);

            controlStep0_GQI = new Step0();
            controlStep0_GQI.Anchor = contentPanel.Anchor;
            controlStep0_GQI.Visible = false;
            controlStep0_GQI.Size = contentPanel.Size;
            controlStep0_GQI.Top = 0;
            controlStep0_GQI.Left = 0;
            this.contentPanel.Controls.Add(controlStep0_GQI);

            controlStep1 = new Step1();
            controlStep1.Anchor = contentPanel.Anchor;
            controlStep1.Visible = false;
            controlStep1.Size = contentPanel.Size;
            controlStep1.Top = 0;
            controlStep1.Left = 0;
            this.contentPanel.Controls.Add(controlStep1);

            controlStep2_GMP = new Step2();
            controlStep2_GMP.Anchor = contentPanel.Anchor;
            controlStep2_GMP.Visible = false;
            controlStep2_GMP.Size = contentPanel.Size;
            controlStep2_GMP.Top = 0;
            controlStep2_GMP.Left = 0;
            this.contentPanel.Controls.Add(controlStep2_GMP);

            controlStep2_GQI = new Step2_GQI();
            controlStep2_GQI.Anchor = contentPanel.Anchor;
            controlStep2_GQI.Visible = false;
            controlStep2_GQI.Size = contentPanel.Size;
            controlStep2_GQI.Top = 0;
            controlStep2_GQI.Left = 0;
            this.contentPanel.Controls.Add(controlStep2_GQI);

            controlStep3 = new Step3();
            controlStep3.Anchor = contentPanel.Anchor;
            controlStep3.Visible = false;
            controlStep3.Size = contentPanel.Size;
            controlStep3.Top = 0;
            controlStep3.Left = 0;
            this.contentPanel.Controls.Add(controlStep3);
            
        }

        #endregion

        private System.Windows.Forms.Button preBtn;
        private System.Windows.Forms.Button exportBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.Button m_nextBtn;
        private System.Windows.Forms.RadioButton m_elementFloorSetRB;
        private System.Windows.Forms.RadioButton m_elementTransRB;
        private System.Windows.Forms.RadioButton m_floorTransRB;
        private System.Windows.Forms.RadioButton m_projectAtrriRB;
        private System.Windows.Forms.Panel m_navigationPanel;

    }
}
