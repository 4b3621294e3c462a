/*
 * Holds a normal, an origin point and a Mesh.
 */
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class SectionFace
    {
        public XYZ Normal { set; get; }
        public XYZ Origin { set; get; }
        public Mesh Triangulate { set; get; }
    }
}
