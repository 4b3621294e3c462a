// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>An opening cut in its host: a rectangle (two corners) or a boundary polygon.</summary>
    public class Opening : Element
    {
        internal List<XYZ> boundaryRect;
        internal List<XYZ> boundary;

        public Element Host => doc.GetElement(hostId);

        public bool IsRectBoundary => boundaryRect != null;

        public IList<XYZ> BoundaryRect => boundaryRect == null ? null : new List<XYZ>(boundaryRect);

        public CurveArray BoundaryCurves
        {
            get
            {
                if (boundary == null) return null;
                CurveArray curves = new CurveArray();
                for (int i = 0; i < boundary.Count; i++)
                {
                    curves.Append(Line.CreateBound(boundary[i], boundary[(i + 1) % boundary.Count]));
                }
                return curves;
            }
        }
    }
}
