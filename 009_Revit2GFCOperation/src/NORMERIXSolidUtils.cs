/*
 * Holds two geometry checks on single elements. IsSlabAbnormitySolid flags a slab whose level
 * offset is non-zero and whose top faces include a cylindrical or conical face; otherwise it
 * defers to FaceUtils.IsEqualThick. GetSolidMinElev finds the lowest Z among the tessellated edges
 * of every solid, including solids inside geometry instances.
 */
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCOperation
{
    public class NORMERIXSolidUtils
    {



        /// <summary>
        /// 判断楼板是否是异型,带锥形洞口
        /// </summary>
        /// <param name="element">楼板</param>
        /// <param name="bSlope">判断坡度太牛了反正写错了，别删除这个参数了.....</param>
        /// <returns></returns>
        public static bool IsSlabAbnormitySolid(Element element, bool bSlope = true)
        {
            #region 带洞口 获取洞口名字
            var par = element.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM) ??
                      element.get_Parameter(BuiltInParameter.ROOF_LEVEL_OFFSET_PARAM);
            // The floor offset parameter is tried first and the roof offset is the fallback; an
            // offset within 0.0001 of zero skips the curved-face check.
            if (par != null && Math.Abs(par.AsDouble()) > 0.0001)
            {
                var faces = FaceUtils.GetTopFaces(element, false);
                // Faces are matched by the name of their runtime type.
                if (faces.Any(face => face.GetType().Name == "CylindricalFace" || face.GetType().Name == "ConicalFace"))
                    return true;
            }
            #endregion
            // Otherwise the slab is abnormal exactly when FaceUtils.IsEqualThick reports unequal
            // thickness.
            return !FaceUtils.IsEqualThick(element);
        }
        /// <summary>
        /// 获取构件Solid最低值
        /// </summary>
        /// <param name="element"> 构件</param>
        /// <returns> double</returns>
        public static double GetSolidMinElev(Element element)
        {
            // double.MinValue is returned both for a null element and for one with no solid edge
            // points.
            double dMinElevation = double.MinValue;
            if (element == null)
            {
                return dMinElevation;
            }

            Options opt = new Options
            {
                DetailLevel = ViewDetailLevel.Fine,
                IncludeNonVisibleObjects = true
            };
            GeometryElement gElem = element.get_Geometry(opt);
            List<double> eleZValues = new List<double>();
            List<GeometryObject> geoObjs = new List<GeometryObject>();
            // Instances are expanded with GetInstanceGeometry so that their solids are in model
            // coordinates like the rest.
            foreach (GeometryObject g in gElem)
            {
                GeometryInstance gi = g as GeometryInstance;
                if (gi != null)
                    geoObjs.AddRange(gi.GetInstanceGeometry());
                else
                    geoObjs.Add(g);
            }
            foreach (GeometryObject geoObj in geoObjs)
            {
                if (geoObj == null || !(geoObj is Solid))
                {
                    continue;
                }
                Solid solid = (geoObj as Solid);
                foreach (Edge edg in solid.Edges)
                {
                    var points = edg.AsCurve().Tessellate();
                    foreach (XYZ xyz in points)
                        eleZValues.Add(xyz.Z);
                }
            }
            // An ascending sort puts the lowest Z first.
            eleZValues.Sort();
            if (eleZValues.Count > 0)
            {
                dMinElevation = eleZValues.First();
            }
            return dMinElevation;
        }
    }
}
