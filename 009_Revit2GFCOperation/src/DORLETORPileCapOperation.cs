/*
 * Classifies a pile cap's geometry and turns one of its end faces into a section description.
 * IsAbnormality accepts only a single solid made of vertical side faces plus exactly two
 * horizontal planar faces, and returns the top or bottom one along with the vertical distance
 * between them. GetSectionByFace transforms that face's edges and tries a strict axis-aligned
 * rectangle, then a full circle, and otherwise falls back to a plain polygon section. Every result
 * carries the transformed edges and a flattened UV copy of them.
 */
using Autodesk.Revit.DB;
using NORMERIXRevitAPI;
using RevitGeometryUtil;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCOperation
{
    public class DORLETORPileCapOperation
    {
        /// <summary>
        /// 判断异型承台,目前只支持端面是矩形的类型
        /// </summary>
        /// <param name="element">承台</param>
        /// <param name="curFace">返回承台的底部面板</param>
        /// <param name="trForm">返回承台实例位置变换矩阵组成变换xyz</param>
        /// <param name="height">承台的高度</param>
        /// <param name="bTopFace">是否查找顶部平面，默认是底部平面</param>
        /// <returns>true:异常类型，false:正常类型</returns>
        public static bool IsAbnormality(Element element, ref PlanarFace curFace, ref Transform trForm, ref double height, bool bTopFace = false)
        {
            // 先假设position边是水平的，方便解析
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            // The element must yield exactly one solid; none or several mark the cap as abnormal.
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);
            if (solids.Count != 1) return true;
            Solid solid = solids[0];

            List<PlanarFace> planalFaces = new List<PlanarFace>();
            List<Face> sideFaces = new List<Face>();
            foreach (Face face in solid.Faces)
            {
                if (!(face is PlanarFace))
                {
                    // compoundface 是水平底面的情况
                    Autodesk.Revit.DB.MeshTriangle t1 = face.Triangulate().get_Triangle(0);
                    XYZ p0 = t1.get_Vertex(0);
                    XYZ p1 = t1.get_Vertex(1);
                    XYZ p2 = t1.get_Vertex(2);
                    if (Math.Abs((p1 - p0).CrossProduct(p2 - p0).DotProduct(XYZ.BasisZ)) < 0.001)
                    {
                        sideFaces.Add(face);
                    }
                    else
                    {
                        return true;
                    }
                    continue;
                }

                PlanarFace planarFace = face as PlanarFace;
                XYZ normal = MultiVersionFunctions.GetPlanceFaceNormal(planarFace);
                // A normal perpendicular to Z means a vertical side face; side faces are collected
                // but not examined further.
                if (Math.Abs(normal.DotProduct(XYZ.BasisZ)) < 0.001)
                {
                    sideFaces.Add(planarFace);
                    continue;
                }

                // The cross product vanishes for normals pointing up or down, so both end faces
                // land here; any tilted normal is a sloped face and makes the cap abnormal.
                if (normal.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                {
                    planalFaces.Add(planarFace);
                    continue;
                }
                else
                {
                    return true;
                }
            }

            // 1.如果有两个面且原点不重合，判断为没有开孔或者斜坡类型
            // 2.比较是否只有一种面, 确定高度，即规则类型 ---判断平面是否是矩形

            if (planalFaces.Count != 2) return true;

            // Exactly two horizontal faces are required, and they must have distinct origins.
            if (planalFaces[0].Origin.IsAlmostEqualTo(planalFaces[1].Origin)) return true;
            // Picks a face by origin height. With origins at Z = 0 and Z = 3, bTopFace picks the Z
            // = 3 face, the default picks the Z = 0 face, and height becomes 3.
            curFace=bTopFace ? (planalFaces[0].Origin.Z < planalFaces[1].Origin.Z ? planalFaces[1] : planalFaces[0])
                                         : (planalFaces[0].Origin.Z < planalFaces[1].Origin.Z ? planalFaces[0] : planalFaces[1]);
            // Both faces are horizontal, so each Origin.Z is that face's elevation, and the
            // difference is the cap height in the model's length units.
            height = Math.Abs(planalFaces[0].Origin.Z - planalFaces[1].Origin.Z);
            return false;
        }

        /// <summary>
        /// 通过端面获取曲面体断面尺寸
        /// </summary>
        /// <param name="face">底部的曲面（拉伸的实体，只有一个CurveArray）</param>
        /// <param name="trForm">变换矩阵</param>
        /// <returns></returns>
        public static PolySection GetSectionByFace(Face face, Transform trForm)
        {
            PolySection section = null;
            CurveArray arrTemp = new CurveArray();
            // Edges of every loop, inner ones included, go into one flat CurveArray after
            // transformation, so a face with an opening gives more than four curves and fails the
            // rectangle test.
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    arrTemp.Append(edge.AsCurve().CreateTransformed(trForm));
                }
            }

            double width = 0, Height = 0;

            if (IsStrictRect(arrTemp, ref width, ref Height))
            {
                section = new RectSection()
                {
                    Width = width,
                    Height = Height
                };
            }
            else if (IsCircleLoop(arrTemp))
            {
                // IsCircleLoop has already required every curve to be an Arc with a shared centre
                // and radius, so the first arc supplies the radius.
                Arc arc = arrTemp[0] as Arc;
                section = new CircleSection()
                {
                    Radius = arc.Radius
                };
            }
            else
            {
                section = new PolySection();
            }

            section.Edges = arrTemp;
            section.BoundaryUV = ConvertXYZ2UV(arrTemp);
            return section;
        }

        /// <summary>
        /// Accepts only arcs that share the first arc's centre and radius (within 0.001) and whose
        /// lengths sum to a full circumference. For example, two half-arcs of radius 1, each of
        /// length π, total 2π and pass. An empty array returns false.
        /// </summary>
        private static bool IsCircleLoop(CurveArray curves)
        {
            if (curves.Size == 0 || !(curves[0] is Arc first)) return false;
            double total = 0;
            foreach (Curve curve in curves)
            {
                if (!(curve is Arc arc) || !arc.Center.IsAlmostEqualTo(first.Center) || Math.Abs(arc.Radius - first.Radius) > 0.001) return false;
                total += arc.Length;
            }
            return Math.Abs(total - 2 * Math.PI * first.Radius) < 0.001;
        }

        /// <summary>
        /// Builds one point list per curve, not per loop, by tessellating each curve and dropping
        /// Z.
        /// </summary>
        private static List<List<UV>> ConvertXYZ2UV(CurveArray curves)
        {
            List<List<UV>> bounds = new List<List<UV>>();
            foreach (Curve curve in curves)
            { 
                List<XYZ> ptsTemp=curve.Tessellate().ToList();
                List<UV> uvs = new List<UV>();
                foreach (XYZ pt in ptsTemp)
                {
                    uvs.Add(new UV(pt.X, pt.Y));
                }
                bounds.Add(uvs);
            }
            return bounds;
        }

        /// <summary>
        /// Requires four Line curves, two parallel to X and two parallel to Y, in either direction.
        /// A 2 by 1 rectangle gives width 2 from the first X-parallel line and height 1 from the
        /// first Y-parallel line.
        /// </summary>
        private static bool IsStrictRect(CurveArray curves, ref double width, ref double Heigt)
        {
            // curves.size=4
            if (curves.Size != 4) return false;
            List<Line> lines1 = new List<Line>();
            List<Line> lines2 = new List<Line>();
            foreach (Curve curve in curves)
            {
                // 是否都是regular line
                if (!(curve is Line line))
                {
                    return false;
                }

                XYZ dirct = line.Direction;

                if (dirct.CrossProduct(XYZ.BasisX).IsAlmostEqualTo(XYZ.Zero))
                {
                    lines1.Add(line);
                    continue;
                }

                if (dirct.CrossProduct(XYZ.BasisY).IsAlmostEqualTo(XYZ.Zero))
                {
                    lines2.Add(line);
                    continue;
                }

                return false;
            }

            if (lines1.Count != 2 || lines2.Count != 2) return false;

            width = lines1[0].Length;
            Heigt = lines2[0].Length;
            return true;
        }


    }
}
