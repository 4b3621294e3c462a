namespace Revit2GFCControls.NavigationPage
{
    partial class Step3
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Step3));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.controlMEP = new Revit2GFCControls.Public.FloorBelongMEP();
            this.controlCivil = new Revit2GFCControls.Public.FloorBelongCivil();
            this.imgPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contentPanel.SuspendLayout();
            this.imgPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.contentPanel.AutoScroll = true;
            this.contentPanel.Controls.Add(this.controlMEP);
            this.contentPanel.Controls.Add(this.controlCivil);
            this.contentPanel.Location = new System.Drawing.Point(3, 3);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(467, 408);
            this.contentPanel.TabIndex = 45;
            // 
            // controlMEP
            // 
            this.controlMEP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.controlMEP.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.controlMEP.Location = new System.Drawing.Point(0, 0);
            this.controlMEP.Name = "controlMEP";
            this.controlMEP.Size = new System.Drawing.Size(487, 387);
            this.controlMEP.TabIndex = 0;
            // 
            // controlCivil
            // 
            this.controlCivil.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.controlCivil.Location = new System.Drawing.Point(0, 0);
            this.controlCivil.Name = "controlCivil";
            this.controlCivil.Size = new System.Drawing.Size(471, 377);
            this.controlCivil.TabIndex = 1;
            // 
            // imgPanel
            // 
            this.imgPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imgPanel.Controls.Add(this.pictureBox1);
            this.imgPanel.Location = new System.Drawing.Point(470, 3);
            this.imgPanel.Name = "imgPanel";
            this.imgPanel.Size = new System.Drawing.Size(320, 408);
            this.imgPanel.TabIndex = 44;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(2, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(317, 374);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // Step3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.imgPanel);
            this.Name = "Step3";
            this.Size = new System.Drawing.Size(800, 450);
            this.contentPanel.ResumeLayout(false);
            this.imgPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel contentPanel;
        private Revit2GFCControls.Public.FloorBelongMEP controlMEP;
        private Revit2GFCControls.Public.FloorBelongCivil controlCivil;
        private System.Windows.Forms.Panel imgPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
