// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A family type. The model file may give it a shape in its own coordinates, or the
    /// closed polygon of lines that is the geometry of a profile family's type.</summary>
    public class FamilySymbol : ElementType
    {
        internal ElementId familyId = ElementId.InvalidElementId;
        internal List<XYZ> profile;

        public Family Family => doc.GetElement(familyId) as Family;

        internal override GeometryElement Geometry(Options options)
        {
            if (profile == null) return base.Geometry(options);
            return new GeometryElement(profile.Select((p, i) => (GeometryObject)Line.CreateBound(p, profile[(i + 1) % profile.Count])));
        }
    }
}
