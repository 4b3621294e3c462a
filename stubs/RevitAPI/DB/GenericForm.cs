// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A form of a family document. The model file's "solid": false makes it a void.</summary>
    public class GenericForm : Element
    {
        internal bool isSolid = true;

        public bool IsSolid => isSolid;

        /// <summary>The shape's loops as a sketch on the plane of the first loop.</summary>
        internal Sketch ShapeSketch()
        {
            CurveArrArray profile = ShapeLoops();
            List<XYZ> first = shape.Loops[0];
            XYZ x = (first[1] - first[0]).Normalize();
            XYZ y = shape.Direction.CrossProduct(x).Normalize();
            return new Sketch(profile, new Plane(x, y, first[0]));
        }
    }
}
