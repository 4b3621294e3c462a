using System.Drawing;
using System.Windows.Forms;

namespace Revit2GFCControls
{
    /// <summary>
    /// How the cells of a ListViewEx column may be edited.
    /// </summary>
    public enum ListViewColumnStyleEx
    {
        ReadOnly
    }

    /// <summary>
    /// A list view column that carries its edit style.
    /// </summary>
    public class ColumnHeaderEx : ColumnHeader
    {
        public ColumnHeaderEx(ListViewColumnStyleEx style)
        {
            ColumnStyle = style;
        }

        public ListViewColumnStyleEx ColumnStyle { get; private set; }
    }

    /// <summary>
    /// A list view whose columns are ColumnHeaderEx; the fonts and colours are those of the cell
    /// editors.
    /// </summary>
    public class ListViewEx : ListView
    {
        public Font EditFont { get; set; }

        public Color EditBgColor { get; set; }

        public Font ComboBoxFont { get; set; }

        public Color ComboBoxBgColor { get; set; }
    }
}
