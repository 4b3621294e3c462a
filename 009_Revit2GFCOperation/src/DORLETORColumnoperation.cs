/*
 * Tests whether an element's geometry is one prism of constant cross-section running along an axis
 * curve. It gathers the element's solids and requires exactly one solid with volume and faces,
 * made of a single closed volume. It collects the planar faces whose normals are parallel to the
 * axis tangent at either end, and it takes the longest edge parallel to the axis as the height.
 * The shape passes only with exactly two such end faces of equal area, the first having a single
 * loop, and with that area times the height matching the solid's volume.
 */
using Autodesk.Revit.DB;
using NORMERIXRevitAPI;
using RevitGeometryUtil;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCOperation
{
    public class DORLETORColumnoperation
    {
        /// <summary>
        /// 判断元素是否为沿定位线方向的等截面柱体
        /// </summary>
        /// <param name="element">元素</param>
        /// <param name="location">定位线，如果是过滤出族实例则传LocationCurve，默认是沿Z轴方向的直线</param>
        /// <returns></returns>
        public static bool IsPodetium(Element element, Curve location = null)
        {
            if (location == null)
            {
                // With no location the axis is a unit line along Z, so only faces with normals
                // parallel to Z count as end faces.
                location = Line.CreateBound(XYZ.Zero, XYZ.BasisZ);
            }

            // These are the tangents at the two curve ends. On a straight axis they are the same,
            // so both tests pick the same faces.
            var startDir = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            var endDir = location.ComputeDerivatives(location.GetEndParameter(1), false).BasisX;
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshes = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes, false);
            IEnumerable<Solid> ss = solids.Where(s => s.Volume > 0 && s.Faces.Size > 0);
            List<Solid> ssList = ss.ToList();
            // 只有一个实体
            if (ssList.Count != 1)
            {
                return false;
            }
            // 只有一个封闭体组成
            if (SolidUtils.SplitVolumes(ssList[0]).Count != 1)
            {
                return false;
            }
            List<PlanarFace> pfs = new List<PlanarFace>();
            double height = 0;
            foreach (Face face in ssList[0].Faces)
            {
                if (face is PlanarFace pf)
                {
                    if (GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(pf), startDir, 0.05235987755982988) ||
                        GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(pf), endDir, 0.05235987755982988))
                    {
                        pfs.Add(pf);
                    }
                }
                foreach (EdgeArray cel in face.EdgeLoops)
                {
                    foreach (Edge e in cel)
                    {
                        Curve c = e.AsCurve();
                        // If no edge is parallel to the axis, the height stays 0 and the final
                        // check then compares the volume against zero.
                        if (GeometryUtil.IsParallel(c, location, null, Transform.Identity, null) && c.Length > height)
                        {
                            height = c.Length;
                        }
                    }
                }
            }

            // 只有两个面垂直于轴线
            if (pfs.Count != 2)
            {
                return false;
            }
            // 这两个面积相等
            if (!MathUtil.IsAlmostEqual(pfs[0].Area, pfs[1].Area, 1e-4))
            {
                return false;
            }
            // 只有一个环
            if (pfs[0].GetEdgesAsCurveLoops().Count > 1)
            {
                return false;
            }
            // 体积等于底面积乘以高度
            return MathUtil.IsAlmostEqual(pfs[0].Area * height, ssList[0].Volume, 1e-3);
        }
    }
}
