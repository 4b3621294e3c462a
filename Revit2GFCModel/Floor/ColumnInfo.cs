/*
 * Holds the settings of one column as plain read/write properties with no logic or validation. By
 * default ReadOnly and Visible are true, Alignment is 16, the other integers are 0 and the strings
 * are empty, so a new instance can be used without null checks on its text fields.
 */
namespace Revit2GFCModel.Floor
{
    public class ColumnInfo
    {
        private bool _readOnly = true;
        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; } }
        private bool _visible = true;
        public bool Visible { get { return _visible; } set { _visible = value; } }
        private int _alignment = 16;
        public int Alignment { get { return _alignment; } set { _alignment = value; } }
        private int _autoSizeMode = 0;
        public int AutoSizeMode { get { return _autoSizeMode; } set { _autoSizeMode = value; } }
        private int _sortMode = 0;
        public int SortMode { get { return _sortMode; } set { _sortMode = value; } }
        private int _width = 0;
        public int Width { get { return _width; } set { _width = value; } }
        private int _minimumWidth = 0;
        public int MinimumWidth { get { return _minimumWidth; } set { _minimumWidth = value; } }
        private string _name = string.Empty;
        public string Name { get { return _name; } set { _name = value; } }
        private string _headerText = string.Empty;
        public string HeaderText { get { return _headerText; } set { _headerText = value; } }
        private string _columnType = string.Empty;
        public string ColumnType { get { return _columnType; } set { _columnType = value; } }
    }
}
