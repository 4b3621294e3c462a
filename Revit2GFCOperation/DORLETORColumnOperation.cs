/*
 * Checks whether an element's geometry is one straight prism along a given curve. It takes the
 * curve's tangent at each end and requires a single solid that does not split. That solid must
 * have exactly two planar end caps facing those tangents, with equal areas and one loop each. Cap
 * area times the longest edge parallel to the curve must then match the solid's volume. With no
 * curve given, a vertical unit line is used, so the test runs along Z.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class DORLETORColumnoperation
    {
        /// <summary>
        /// 判断是否为斜柱
        /// </summary>
        public static bool IsPodetium(Element element, Curve location = null)
        {
            if (location == null)
            {
                // Default vertical unit line: both end tangents are Z, so the caps looked for are
                // horizontal faces.
                location = Line.CreateBound(XYZ.Zero, XYZ.BasisZ);
            }
            // BasisX of the derivatives is the tangent at that end. For a line both ends agree,
            // but for an arc they differ, so each cap is matched against either tangent.
            var leftnormal = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            var rightnormal = location.ComputeDerivatives(location.GetEndParameter(1), false).BasisX;
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshes = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes);
            // Zero-volume or faceless solids are dropped before counting, so empty geometry
            // fragments do not cause a rejection.
            var newsolids = solids.Where(s => s.Volume > 0 && s.Faces.Size > 0).ToList();
            if (newsolids.Count != 1)
            {
                return false;
            }

            // A count above one means the solid holds disjoint lumps, which cannot form one prism.
            if (SolidUtils.SplitVolumes(newsolids[0]).Count != 1)
            {
                return false;
            }

            List<PlanarFace> planarfaces = new List<PlanarFace>();
            double length = 0;
            foreach (Face face in newsolids[0].Faces)
            {
                var faceisparallel = face as PlanarFace;
                if (faceisparallel != null)
                {
                    // A cap's normal runs along the tangent, so the faces kept here are the end
                    // caps, not the side faces.
                    if (GeometryUtil.IsParallel(faceisparallel.GetPlanceFaceNormal(), leftnormal) ||
                        GeometryUtil.IsParallel(faceisparallel.GetPlanceFaceNormal(), rightnormal))
                    {
                        planarfaces.Add(faceisparallel);
                    }
                }

                // The longest edge parallel to the curve is taken as the prism height.
                foreach (EdgeArray edges in face.EdgeLoops)
                {
                    foreach (Edge edge in edges)
                    {
                        var curve = edge.AsCurve();
                        if (GeometryUtil.IsParallel(curve, location))
                        {
                            if (curve.Length > length)
                            {
                                length = curve.Length;
                            }
                        }
                    }
                }
            }

            if (planarfaces.Count != 2)
            {
                return false;
            }

            if (
                !MathUtil.IsAlmostEqual(planarfaces[0].Area, planarfaces[1].Area))
            {
                return false;
            }

            // More than one loop means the cap has a hole.
            if (planarfaces[0].GetEdgesAsCurveLoops().Count > 1)
            {
                return false;
            }

            // Example: cap area 0.5 and edge length 10 give 5. A notched or tapered side makes the
            // real volume smaller than 5, and the element is rejected.
            double vol = planarfaces[0].Area * length;
            return MathUtil.IsAlmostEqual(vol, newsolids[0].Volume, 0.001);
        }
    }
}
