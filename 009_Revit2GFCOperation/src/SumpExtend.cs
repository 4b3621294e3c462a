/*
 * Collects the geometry of a sump pit or ramp and looks up stored results for an element.
 * GetSumpHostCurves takes the element's top faces. For each top face it records the mesh vertices.
 * For each planar top face it also records the edge loops of the matching solid faces.
 * FindSumpExtend only reads GlobalDocumentVar.curSumpHostExtendTable, keyed by the element's
 * integer id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NORMERIXRevitAPI;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 集水坑
    /// </summary>
    public class SumpExtend
    {
        /// <summary>
        /// 集水坑与坡道的截面信息
        /// </summary>
        public List<List<CurveLoop>> Loops { set; get; }

        /// <summary>
        /// 集水坑与坡道顶面的曲线构成的点
        /// </summary>
        public List<List<XYZ>> TopFacesXyz { set; get; }

        /// <summary>
        /// 计算集水坑截面信息和顶面信息
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="sumpExtend"></param>
        /// <returns></returns>
        public static bool GetSumpHostCurves(Element elem, ref SumpExtend sumpExtend)
        {
            // Both lists are replaced on every call, so the caller must pass a non-null instance
            // and any earlier results are discarded.
            sumpExtend.Loops = new List<List<CurveLoop>>();
            sumpExtend.TopFacesXyz = new List<List<XYZ>>();
            List<Face> listTopFace = FaceUtils.GetTopFaces(elem, false);
            foreach (Face face in listTopFace)
            {
                // Every top face adds one vertex list, planar or not, so TopFacesXyz has one entry
                // per top face.
                sumpExtend.TopFacesXyz.Add(face.Triangulate().Vertices.ToList());
                List<Face> listFace = new List<Face>();
                // Only planar top faces get section loops; a curved top face adds vertices but
                // nothing to Loops.
                PlanarFace planarFace = face as PlanarFace;
                if (planarFace != null)
                {
                    var Solids = FaceUtils.GetSolids(elem);
                    foreach (var solid in Solids)
                    {
                        foreach (Face face2 in solid.Faces)
                        {
                            PlanarFace planarFace2 = face2 as PlanarFace;
                            // A solid face matches when it is planar and its normal and origin
                            // agree with the top face within Revit's default tolerance.
                            if (planarFace2 != null
                                && planarFace2.GetPlanceFaceNormal().IsAlmostEqualTo(planarFace.GetPlanceFaceNormal()) &&
                                planarFace2.Origin.IsAlmostEqualTo(planarFace.Origin))
                            {
                                // Areas must agree within 1e-06, but with a single top face any
                                // face with the same normal and origin is accepted.
                                if (MathUtil.IsAlmostEqual(planarFace2.Area, planarFace.Area, 1e-06) || listTopFace.Count == 1)
                                {
                                    if (!listFace.Contains(face2))
                                    {
                                        listFace.Add(face2);
                                    }
                                }
                            }
                        }
                    }
                }

                // Each matched face adds one entry to Loops, holding all of that face's loops.
                foreach (var item in listFace)
                {
                    var temp = new List<CurveLoop>();
                    temp.AddRange(item.GetLoopsList());
                    sumpExtend.Loops.Add(temp);
                }
            }

            // Returns true even when no faces or loops were found.
            return true;
        }

        /// <summary>
        /// 查询集水坑的界限
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static SumpExtend FindSumpExtend(Element element)
        {
            // Returns null for an element that has no entry in the table.
            if (GlobalDocumentVar.curSumpHostExtendTable.ContainsKey(element.Id.IntegerValue))
            {
                return GlobalDocumentVar.curSumpHostExtendTable[element.Id.IntegerValue];
            }

            return null;
        }
    }
}
