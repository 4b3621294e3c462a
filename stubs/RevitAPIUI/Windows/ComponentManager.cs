// Part of the stand-in for the host's API (Autodesk Revit).
using System;

namespace Autodesk.Windows
{
    /// <summary>The host's main window, which add-in dialogs take as their owner: a hidden window of the stand-in host.</summary>
    public class ComponentManager
    {
        private static System.Windows.Forms.Form mainWindow;

        public static IntPtr ApplicationWindow
        {
            get
            {
                if (mainWindow == null) mainWindow = new System.Windows.Forms.Form { Text = "RevitHost" };
                return mainWindow.Handle;
            }
        }
    }
}
