namespace Revit2GFCControls
{
    partial class ExportProgressBar
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label tiplabel;
        private System.Windows.Forms.Label PosText;
        
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.tiplabel = new System.Windows.Forms.Label();
            this.PosText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(0, 37);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(469, 23);
            this.progressBar.TabIndex = 0;
            // 
            // tiplabel
            // 
            this.tiplabel.AutoSize = true;
            this.tiplabel.Location = new System.Drawing.Point(12, 9);
            this.tiplabel.Name = "tiplabel";
            this.tiplabel.Size = new System.Drawing.Size(77, 12);
            this.tiplabel.TabIndex = 1;
            this.tiplabel.Text = "Export Hint:";
            // 
            // PosText
            // 
            this.PosText.AutoSize = true;
            this.PosText.Location = new System.Drawing.Point(14, 67);
            this.PosText.Name = "PosText";
            this.PosText.Size = new System.Drawing.Size(23, 12);
            this.PosText.TabIndex = 2;
            this.PosText.Text = "1/1";
            // 
            // ExportProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(469, 84);
            this.Controls.Add(this.PosText);
            this.Controls.Add(this.tiplabel);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportProgressBar";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export Element";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
