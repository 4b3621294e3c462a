/*
 * A small progress window that callers drive by hand: set Min and Max, Show it, then call Step
 * once per unit of work.
 */
using System;
using System.Windows.Forms;

namespace ModelCheck
{
    public partial class ProgressBarForm : Form
    {
        public ProgressBarForm()
        {
            InitializeComponent();
            // Without the control box the form has no close button, so only code closes it.
            ControlBox = false;
        }

        public int Min { get { return progressBar.Minimum; } set{ progressBar.Minimum = value; } }

        public int Max { get { return progressBar.Maximum; } set { progressBar.Maximum = value; } }

        public void Step(int pos = 1)
        {
            progressBar.Value += pos;
            // Each Update repaints at once, since the caller's loop does not return to the message
            // queue; the label then reads, e.g., 3/10.
            progressBar.Update();
            labelProgress.Text = progressBar.Value.ToString() + "/" + progressBar.Maximum.ToString();
            labelProgress.Update();
            Update();
        }

        public int Current { get { return progressBar.Value; } }

        private void button1_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
