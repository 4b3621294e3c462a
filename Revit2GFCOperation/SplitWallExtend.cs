using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Holds the solids and faces produced for one wall.
    /// </summary>
    public class SplitWallExtend
    {
        public List<Solid> Bodys { get; set; }
        public List<Face> Faces { get; set; }
        public Wall Wall { get; set; }
    }
}
