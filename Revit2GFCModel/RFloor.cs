/*
 * Holds one floor's name, id, elevation and four export flags, and provides two comparers that
 * sort floors by elevation, one ascending and one descending.
 */
using Autodesk.Revit.DB;

namespace Revit2GFCModel
{
    public class RFloor
    {
        private string _name;
        private int _id;
        private double _elevation;

        public string Name { get => _name; set => _name = value; }
        public int Id { get => _id; set => _id = value; }
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public bool NeedExport
        {
            get { return _needExport; }
            set { _needExport = value; }
        }

        public bool IsBuildLevel
        {
            get { return _isBuildLevel; }
            set { _isBuildLevel = value; }
        }

        public bool IsStructureLevel
        {
            get { return _isStructureLevel; }
            set { _isStructureLevel = value; }
        }

        public double Elevation { get => _elevation; set => _elevation = value; }

        /// <summary>
        /// This is an ascending comparer for List.Sort. A floor at 3.0 is ordered before one at
        /// 6.0. Equal elevations return 0, so the sort decides their relative order.
        /// </summary>
        public static int OrderByLess(RFloor x, RFloor y)
        {
            if (x.Elevation > y.Elevation)
                return 1;
            else if (x.Elevation < y.Elevation)
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// This mirrors OrderByLess to sort from top to bottom: a floor at 6.0 is ordered before
        /// one at 3.0.
        /// </summary>
        public static int OrderByBigger(RFloor x, RFloor y)
        {
            if (x.Elevation < y.Elevation)
                return 1;
            else if (x.Elevation > y.Elevation)
                return -1;
            else
                return 0;
        }

        #region -define-
        /// <summary>
        /// All four flags start true, so a new floor counts as selected, exported and both kinds of
        /// level until a caller clears them.
        /// </summary>
        private bool _selected = true;
        private bool _needExport = true;
        private bool _isBuildLevel = true;
        private bool _isStructureLevel = true;
        #endregion

        /// <summary>
        /// This is a public field, not a property, and it stays -1 until code assigns it.
        /// </summary>
        public int RevitDataId = -1; 
    }
}
