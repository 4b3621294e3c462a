/*
 * Wraps a raw window handle as an IWin32Window, so Windows Forms calls that take an owner window
 * can accept it; the handle is stored exactly as given.
 */
using System;
using System.Windows.Forms;

namespace Revit2GFCControls
{
    public class RevitWindow : IWin32Window
    {
        private IntPtr _hWnd;
        public RevitWindow(IntPtr hWnd)
        {
            _hWnd = hWnd;
        }

        public IntPtr Handle
        {
            get { return _hWnd; }
        }
    }
}
