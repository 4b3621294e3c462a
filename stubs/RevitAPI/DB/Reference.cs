// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>A reference to a face or edge of an element's geometry.</summary>
    public class Reference
    {
        internal Reference(Element element, GeometryObject geometryObject)
        {
            ElementId = element.Id;
            GeometryObject = geometryObject;
        }

        public ElementId ElementId { get; }

        internal GeometryObject GeometryObject { get; }
    }
}
