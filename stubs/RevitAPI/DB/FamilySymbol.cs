// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>A family type. The model file may give it a shape in its own coordinates.</summary>
    public class FamilySymbol : ElementType
    {
        internal ElementId familyId = ElementId.InvalidElementId;

        public Family Family => doc.GetElement(familyId) as Family;
    }
}
