// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Joins between elements: the model file's "joined" lists, kept both ways.</summary>
    public static class JoinGeometryUtils
    {
        public static ICollection<ElementId> GetJoinedElements(Document document, Element element)
        {
            return new List<ElementId>(element.joined);
        }

        public static void UnjoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            if (!firstElement.joined.Contains(secondElement.Id))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The elements are not joined.");
            }
            firstElement.Changing();
            secondElement.Changing();
            firstElement.joined.Remove(secondElement.Id);
            secondElement.joined.Remove(firstElement.Id);
        }
    }
}
