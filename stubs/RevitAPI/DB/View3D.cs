// Part of the stand-in for the host's API (Autodesk Revit).
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        internal ViewOrientation3D orientation;
        internal BoundingBoxXYZ sectionBox;

        internal View3D()
        {
        }

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            // The type id is stored without checking that it names a three-dimensional view family
            // type, which Revit's CreateIsometric rejects with an ArgumentException.
            View3D view = new View3D { typeId = viewFamilyTypeId };
            document.AddElement(view);
            view.name = "3D View " + document.elements.Values.OfType<View3D>().Count();
            view.parameters["VIEW_DISCIPLINE"] = new Parameter(view, "VIEW_DISCIPLINE", 4095, null, false);
            return view;
        }

        public void SetOrientation(ViewOrientation3D newViewOrientation3D)
        {
            Changing();
            orientation = newViewOrientation3D;
        }

        public void SetSectionBox(BoundingBoxXYZ boundingBoxXYZ)
        {
            Changing();
            sectionBox = boundingBoxXYZ;
        }
    }
}
