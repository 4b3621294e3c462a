using System;
using System.Windows.Forms;

namespace Revit2GFCControls.NavigationPage
{
    public static class ColumnHelper
    {
        /// <summary>
        /// Creates a grid column from the name of its WinForms class, e.g.
        /// "DataGridViewComboBoxColumn", as ProductConfig.xml names it.
        /// </summary>
        public static DataGridViewColumn CreateColumn(string columnType)
        {
            Type type = typeof(DataGridViewColumn).Assembly.GetType("System.Windows.Forms." + columnType, true);
            return (DataGridViewColumn)Activator.CreateInstance(type);
        }
    }
}
