// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        internal Selection()
        {
        }

        internal static ICollection<ElementId> selected = new List<ElementId>();

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            selected = new List<ElementId>(elementIds);
        }
    }
}
