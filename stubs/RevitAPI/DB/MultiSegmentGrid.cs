// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A grid made of several segments, each a Grid element.</summary>
    public class MultiSegmentGrid : Element
    {
        internal List<ElementId> gridIds = new List<ElementId>();

        public ICollection<ElementId> GetGridIds()
        {
            return new List<ElementId>(gridIds);
        }
    }
}
