/*
 * Base data for a split wall: the Wall plus its solids and faces.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
namespace Revit2GFCOperation
{
    public class SplitWallExtend
    {
        public List<Solid> Bodys { get; set; }
        public List<Face> Faces { get; set; }
        public Wall Wall { get; set; }
    }
}
