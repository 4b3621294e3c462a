using System.Drawing;
using System.Windows.Forms;
using Revit2GFCModel;

namespace Revit2GFCControls
{
    /// <summary>
    /// The about window: product, version, description, company and copyright as ProductConfig.xml
    /// and version.ini give them. One window at a time.
    /// </summary>
    public class AboutRevit2GFC : Form
    {
        private static AboutRevit2GFC g_About;

        public static AboutRevit2GFC GetInstance()
        {
            // A form closed after being shown non-modally is disposed, so the next call builds a
            // fresh window instead of returning a dead one.
            if (g_About == null || g_About.IsDisposed)
            {
                g_About = new AboutRevit2GFC();
            }
            return g_About;
        }

        private AboutRevit2GFC()
        {
            RevitModel model = RevitModel.Current();
            Text = model.Title;
            ShowInTaskbar = false;
            MaximizeBox = false;
            MinimizeBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(380, 170);
            Label label = new Label();
            label.SetBounds(16, 16, 350, 110);
            label.Text = model.ProductName + "  " + model.Version + "\n\n" + model.Descript + "\n\n"
                + model.Company + "\n" + model.CopyRight;
            Button okBtn = new Button();
            okBtn.Text = "确定";
            okBtn.SetBounds(290, 136, 75, 23);
            okBtn.Click += (s, e) => Close();
            Controls.Add(label);
            Controls.Add(okBtn);
        }
    }
}
