// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Cuts of one element by others: the model file's "cutBy" lists.</summary>
    public static class SolidSolidCutUtils
    {
        public static ICollection<ElementId> GetCuttingSolids(Element element)
        {
            return new List<ElementId>(element.cutBy);
        }

        public static void RemoveCutBetweenSolids(Document document, Element first, Element second)
        {
            first.Changing();
            second.Changing();
            first.cutBy.Remove(second.Id);
            second.cutBy.Remove(first.Id);
        }
    }
}
