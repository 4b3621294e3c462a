/*
 * Holds a section plane's normal, origin and triangulated mesh together.
 */
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class SectionFace
    {
        public XYZ Normal { get; set; }

        public XYZ Origin { get; set; }

        public Mesh Triangulate { get; set; }
    }
}
