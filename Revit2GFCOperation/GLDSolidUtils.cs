/*
 * Geometry checks for slab-like elements: IsSlabAbnormitySolid flags a sloped element with a
 * cylindrical or conical top face as irregular and otherwise defers to FaceUtils.IsEqualThick,
 * while GetSolidMinElev finds the lowest Z reached by any solid edge of an element.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class GLDSolidUtils
    {
        private const BuiltInParameter REVIT_FLOOR_SLOPE = (BuiltInParameter)(-1001601);
        private const BuiltInParameter REVIT_ROOF_SLOPE = (BuiltInParameter)(-1001900);

        #region 异形误判
        /// <summary>
        /// 判断板是否误判为异形
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsSlabAbnormitySolid(Element element, bool bSlope = true)
        {
            // The first raw parameter id is tried on the element and the second only when the
            // first is absent.
            Parameter para = element.get_Parameter(REVIT_FLOOR_SLOPE);
            if (para == null)
            {
                para = element.get_Parameter(REVIT_ROOF_SLOPE);
            }
            
            if (para != null)
            {
                var slope = para.AsDouble();
                // Only a parameter magnitude above 0.0001 triggers the face check; faces are
                // matched by runtime type name, so other curved face types pass on to the
                // thickness test.
                if (Math.Abs(slope) > 0.0001)
                {
                    var topFaces = FaceUtils.GetTopFaces(element, false);
                    if (topFaces.Any(face => face.GetType().Name == "CylindricalFace" ||
                  face.GetType().Name == "ConicalFace"))
                    {
                        return true;
                    } 
                }
            }

            // Elements with no such parameter, a near-zero value, or no matching face type are
            // irregular exactly when FaceUtils reports unequal thickness.
            return !FaceUtils.IsEqualThick(element);


        }

        /// <summary>
        /// 获取solid的最小标高
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static double GetSolidMinElev(Element element)
        {
            // double.MinValue is returned for a null element and also when no solid edge yields a
            // point.
            var minValue = double.MinValue;
            if (element == null)
            {
                return minValue;
            }
            Autodesk.Revit.DB.Options opt = new Options();
            opt.DetailLevel = ViewDetailLevel.Fine;
            // Non-visible objects are included, and GeometryInstance contents are taken one level
            // deep via GetInstanceGeometry, which places them in model coordinates.
            opt.IncludeNonVisibleObjects = true;
            GeometryElement geomElem = element.get_Geometry(opt);
            List<double> listDoubleValue = new List<double>();
            List<GeometryObject> listGeoObj = new List<GeometryObject>();
            foreach (GeometryObject geoObj in geomElem)
            {
                GeometryInstance geoIns = geoObj as GeometryInstance;
                if (geoIns != null)
                {
                    listGeoObj.AddRange(geoIns.GetInstanceGeometry());
                }
                else
                {
                    listGeoObj.Add(geoObj);
                }
            }

            foreach (GeometryObject obj in listGeoObj)
            {
                if (obj != null && obj is Solid)
                {
                    var solid = obj as Solid;
                    foreach (Edge edge in solid.Edges)
                    {
                        var cur = edge.AsCurve();
                        // Tessellating each edge samples curved edges too, so an arc dipping below
                        // its end points is measured; after sorting, the first Z is the lowest.
                        var pnts = cur.Tessellate();      //tessellate细分
                        foreach (XYZ pnt in pnts)
                        {
                            listDoubleValue.Add(pnt.Z);
                        }
                    }
                }
            }

            listDoubleValue.Sort();
            if (listDoubleValue.Count > 0)
            {
                minValue = listDoubleValue.First();
            }
            return minValue;
        }
        #endregion
    }
}
