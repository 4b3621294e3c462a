/*
 * Shows export progress in a fixed, topmost dialog, reached through a lazily created shared
 * instance that releaseSingle closes and clears so the next call builds a new form. Callers set
 * the range with SetMin and SetMax, then push position and hint text through UpdateProgressBar,
 * which moves the work onto the form's UI thread when needed.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace Revit2GFCControls
{
    public partial class ExportProgressBar: System.Windows.Forms.Form
    {
        private delegate void SetPosAndText(int nPos, string str);
        private static ExportProgressBar m_singleProgressBar = null;

        public String Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public ExportProgressBar()
        {
            InitializeComponent();
            ShowInTaskbar = false;
        }

        public static ExportProgressBar instanceSingle()
        {
            if (m_singleProgressBar == null)
            {
                m_singleProgressBar = new ExportProgressBar();
            }

            return m_singleProgressBar;
        }

        public static void releaseSingle()
        {
            // Needs a prior instanceSingle call, since a null field makes Close throw.
            m_singleProgressBar.Close();
            m_singleProgressBar = null;
        }
        public void SetPos(int iPos)
        {
            // Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so set the range
            // first.
            progressBar.Value = iPos;
            // With iPos 12 and Maximum 40 the label reads "12/40".
            string str = string.Format("{0:d}/{1:d}", iPos, progressBar.Maximum);
            PosText.Text = str;
            PosText.Refresh();
        }

        public void SetTipText(string str)
        {
             tiplabel.Text = str;
             tiplabel.Refresh();
        }

        public void SetMin(int nMin)
        {
            progressBar.Minimum = nMin;
        }

        public void SetMax(int nMax)
        {
            progressBar.Maximum = nMax;
        }

        public void UpdateProgressBar(int nPos, String str)
        {
            if (InvokeRequired)
            {
                SetPosAndText c = new SetPosAndText(updateText);
                // Invoke blocks the calling thread until updateText finishes on the UI thread.
                Invoke(c, new Object[] { nPos, str });
            }
            else
            {
                updateText(nPos, str);
            }
        }

        private void updateText(int nPos, String str)
        {
            SetPos(nPos);
            SetTipText(str);
        }
    }
}
