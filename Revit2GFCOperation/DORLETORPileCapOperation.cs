/*
 * Classifies an isolated footing's geometry as regular or irregular and turns one of its faces
 * into a section profile. IsAbnormality demands a single solid whose faces are either vertical
 * sides or exactly two distinct horizontal faces, and hands back the top or bottom one plus the
 * vertical gap between them. A face can then be given to GetSectionByFace, which moves its edge
 * loops through a transform and builds a rectangle, circle or general polygon section.
 * IsStrictRect decides the rectangle case and ConvertXYZ2UV builds the flattened 2D boundary.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 独立基础操作
    /// </summary>
    public class DORLETORPileCapOperation
    {
        #region 异形判定

        #region 分解独立基础Face列表，剔除侧面，用来判断异形
        /// <summary>
        /// 判断是否为异形独立基础
        /// </summary>
        /// <param name="element"></param>
        /// <param name="curFace"></param>
        /// <param name="trForm"></param>
        /// <param name="height"></param>
        /// <param name="bTopFace"></param>
        /// <returns></returns>
        public static bool IsAbnormality(Element element, ref PlanarFace curFace, ref Transform trForm, ref double height, bool bTopFace = false)
        {
            //1.分解Solid集合，分解后只能有一个solid
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs);
            // Meshes are collected by the helper but play no part in the decision; zero or several
            // solids make the footing irregular at once, and the ref outputs are left untouched on
            // every early return.
            if (solids.Count != 1)
            {
                return true;
            }
            Solid pcSolid = solids[0];
            List<PlanarFace> Faces = new List<PlanarFace>();
            //2.记录侧面
            List<Face> bottomFaces = new List<Face>();
            foreach (Face face in pcSolid.Faces)
            {
                //PlanarFace类型的face只能是侧面、底部或顶部
                if (face is PlanarFace)
                {
                    PlanarFace planarFace = face as PlanarFace;
                    XYZ planarFaceNormal = MultiVersionFunctions.GetPlanceFaceNormal(planarFace);
                    // A normal nearly perpendicular to Z (dot product magnitude below 0.001) marks
                    // a vertical side face; such faces go into bottomFaces and are not examined
                    // further.
                    if (Math.Abs(planarFaceNormal.DotProduct(XYZ.BasisZ)) < 0.001)
                    {
                        bottomFaces.Add(planarFace);
                    }
                    else
                    {
                        // A normal that is not vertical-face and not parallel to Z means a tilted
                        // plane, which makes the footing irregular; otherwise the face is
                        // horizontal and counts toward the top/bottom pair.
                        if (!planarFaceNormal.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                        {
                            //为斜面
                            return true;
                        }
                        else
                        {
                            Faces.Add(planarFace);
                        }
                    }
                    continue;
                }
                else
                {
                    // Curved faces are judged only by the normal of their first mesh triangle: a
                    // roughly horizontal normal means a vertical curved side, such as the round
                    // wall of a circular footing, and is accepted; any other orientation is
                    // irregular.
                    Mesh mesh = face.Triangulate();
                    MeshTriangle triangle = mesh.get_Triangle(0);
                    XYZ pnt1 = triangle.get_Vertex(0);
                    XYZ pnt2 = triangle.get_Vertex(1);
                    XYZ pnt3 = triangle.get_Vertex(2);
                    XYZ normal = (pnt2 - pnt1).CrossProduct(pnt3 - pnt1);
                    if (Math.Abs(normal.DotProduct(XYZ.BasisZ)) < 0.001)
                    {
                        bottomFaces.Add(face);
                        continue;
                    }
                    return true;
                }

            }

            //3.只能有两个平面，一个上平面，一个下平面
            if (Faces.Count != 2)
            {
                // More or fewer than two horizontal faces, for example the four of a stepped
                // footing, is irregular.
                return true;
            }
            //4.两个平面不能重合
            if (Faces[0].Origin.IsAlmostEqualTo(Faces[1].Origin))
            {
                // Two horizontal faces sharing an origin are treated as coincident and also
                // rejected.
                return true;
            }
            // With bTopFace the face whose origin has the higher Z is returned, otherwise the
            // lower one; on equal Z the first face wins in the top case and the second in the
            // bottom case. trForm is never written.
            if (bTopFace)
            {
                curFace = Faces[0].Origin.Z < Faces[1].Origin.Z ? Faces[1] : Faces[0];
            }
            else
            {
                curFace = Faces[0].Origin.Z < Faces[1].Origin.Z ? Faces[0] : Faces[1];
            }

            // Height is the Z gap between the two origins, e.g. faces at Z 0.0 and 1.5 give 1.5
            // whichever face was returned.
            height = Math.Abs(Faces[0].Origin.Z - Faces[1].Origin.Z);
            return false;
        }

        #endregion 分解独立基础solid

        /// <summary>
        /// 根据独立基础的Face返回截面
        /// </summary>
        /// <param name="face"></param>
        /// <param name="trForm"></param>
        /// <returns></returns>
        public static PolySection GetSectionByFace(Face face, Transform trForm)
        {
            PolySection section = null;
            CurveArray curves = new CurveArray();
            // Edges from every loop, outer and inner, are appended in order into one CurveArray
            // after being moved by trForm, so the section and its UV boundary are expressed in the
            // transformed frame.
            foreach (EdgeArray eleArr in face.EdgeLoops)
            {
                foreach (Edge edge in eleArr)
                {
                    curves.Append(edge.AsCurve().CreateTransformed(trForm));
                }
            }
            double width = 0.0;
            double height = 0.0;
            // The axis-aligned rectangle test runs first, then the circle test, and any other
            // outline falls back to a plain PolySection.
            if (IsStrictRect(curves, ref width, ref height))
            {
                section = new RectSection();
                (section as RectSection).Width = width;
                (section as RectSection).Height = height;
            }
            else if ((curves.Size == 1 && curves[0] is Arc)
                || (curves.Size == 2 && curves[0] is Arc && curves[1] is Arc
                    && (curves[0] as Arc).Center.IsAlmostEqualTo((curves[1] as Arc).Center)
                    && Math.Abs((curves[0] as Arc).Radius - (curves[1] as Arc).Radius) < 0.001))
            {
                // A circle is either a single arc or two arcs with the same centre and radii
                // within 0.001, as when a full circle is stored as two edges; the first arc's
                // radius is used.
                var arc = curves[0] as Arc;
                section = new CircleSection();
                (section as CircleSection).Radius = arc.Radius;
            }
            else
            {
                section = new PolySection();
            }

            // Every section kind, rectangle and circle included, also keeps the transformed curves
            // and their flattened boundary.
            section.Edges = curves;
            section.BoundaryUV = ConvertXYZ2UV(curves);
            return section;
        }

        /// <summary>
        /// 转化为UV集合
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        static List<List<UV>> ConvertXYZ2UV(CurveArray curves)
        {
            List<List<UV>> uvs = new List<List<UV>>();
            List<UV> eachUV = null;

            IList<XYZ> pnts;
            // Each curve becomes its own UV list of tessellated points with Z dropped, so a
            // straight edge contributes its two end points and an arc several points; lists follow
            // the order of the CurveArray.
            foreach (Curve curve in curves)
            {
                eachUV = new List<UV>();
                pnts = curve.Tessellate();
                foreach (XYZ pnt in pnts)
                {
                    eachUV.Add(new UV(pnt.X, pnt.Y));
                }

                uvs.Add(eachUV);
            }

            return uvs;
        }

        /// <summary>
        /// Accepts exactly four lines, each parallel to the X or Y axis in either direction, two of
        /// each. Width is the length of the first X-parallel line and height that of the first
        /// Y-parallel one, e.g. X edges of 2.0 and Y edges of 1.0 give width 2.0 and height 1.0;
        /// outputs are written only on success.
        /// </summary>
        static bool IsStrictRect(CurveArray curves, ref double width, ref double Heigt)
        {
            if (curves.Size != 4)
            {
                return false;
            }

            List<Line> arrayOne = new List<Line>();
            List<Line> arrayTwo = new List<Line>();

            foreach (Curve curve in curves)
            {
                if (curve is Line)
                {
                    Line line = (curve as Line);
                    XYZ dir = line.Direction;
                    // A zero cross product with BasisX means the direction lies along X; any arc
                    // or diagonal line ends the test with false.
                    if (dir.CrossProduct(XYZ.BasisX).IsAlmostEqualTo(XYZ.Zero))
                    {
                        arrayOne.Add(line);
                        continue;
                    }
                    else if (dir.CrossProduct(XYZ.BasisY).IsAlmostEqualTo(XYZ.Zero))
                    {
                        arrayTwo.Add(line);
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            if (arrayOne.Count != 2 || arrayTwo.Count != 2)
            {
                return false;
            }
            else
            {
                width = arrayOne[0].Length;
                Heigt = arrayTwo[0].Length;
                return true;
            }
        }
        #endregion
    }
}
