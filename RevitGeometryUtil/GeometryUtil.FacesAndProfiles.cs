/*
 * Answers shape questions about Revit geometry: whether a planar face is a rectangle, whether arcs
 * form one circle, whether one face lies on another, and which faces of a solid are
 * near-horizontal, highest or lowest. It also builds bounding boxes from point lists, reads curve
 * end points and projects a point onto a line. Most face queries start from GetSolidFaces or
 * GetSolid, which collect an element's solids and keep only the first. Fails are reported as false
 * or null rather than exceptions, so callers must check the result. Sizes are reported as
 * integers: internal lengths are multiplied by MathUtil.LinearScale and rounded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitGeometryUtil
{
    public partial class GeometryUtil
    {
        /// <summary> 
        /// 判断PlanarFace是否是矩形 
        /// </summary> 
        /// <param name="face"></param> 
        /// <param name="nWidth"></param> 
        /// <param name="nHeight"></param> 
        /// <returns></returns> 
        public static bool IsRect(PlanarFace face, ref int nWidth, ref int nHeight)
        {
            // Tests one outer loop of exactly four straight edges in two passes. The first pass
            // fits a face standing upright: two edges along ±Z and two perpendicular to Z. The
            // second fits a face lying flat: two edges along ±X and two along ±Y. nWidth and
            // nHeight are written as lines are matched, from the last matching line, even when the
            // method then returns false; a caller's value stays unchanged only if no line matches.
            if (null == face)
            {
                return false; //如果为空则返回    
            }
            // More than one loop means the face has holes, so it is rejected before any edge is
            // read.
            EdgeArrayArray edgeLoops = face.EdgeLoops;
            if (edgeLoops.Size != 1)
            {
                return false;//其形状存在孔洞或者上面存在其他形状，必然不会是矩形    
            }
            EdgeArray edgeA = edgeLoops.get_Item(0);
            // Edges whose AsCurve returns null are skipped, so they do not count toward the four.
            CurveArray cvArray = new CurveArray();
            foreach (Edge e in edgeA)
            {
                Curve c = e.AsCurve();
                if (null != c)
                {
                    cvArray.Append(c);
                }
            }
            if (cvArray.Size != 4)
            {
                return false;//曲线数量不为4那么一定不是矩形    
            }
            foreach (Curve curve in cvArray)
            {
                if (curve is Line)
                {
                    continue;
                }
                else
                {
                    return false;//其中一条曲线不是直线那么一定不是矩形 
                }
            }
            // nFlag counts vertical lines and nFlag2 counts lines at right angles to Z, with a
            // dot-product tolerance of 1e-3 on the unit direction.
            int nFlag = 0; int nFlag2 = 0;
            // 判断对边相等    
            foreach (Curve c in cvArray)
            {
                Line line = c as Line;
                //线的方向    
                XYZ dirNormal = GetEndPoint(line, 1).Subtract(GetEndPoint(line, 0)).Normalize();
                // Direction is taken from end point 1 minus end point 0 and normalized, so both
                // senses of the Z axis must be tested.
                if (dirNormal.IsAlmostEqualTo(XYZ.BasisZ) || dirNormal.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                {
                    nHeight = (int)System.Math.Round(line.Length * MathUtil.LinearScale);
                    nFlag++;//计算垂直线的数量    
                }
                else if (System.Math.Abs(dirNormal.DotProduct(XYZ.BasisZ)) < 1e-3)
                {
                    nWidth = (int)System.Math.Round(line.Length * MathUtil.LinearScale);
                    nFlag2++;//计算水平线的数量    
                }
            }//计算不同方向的曲线，如果垂直是2，水平是2则矩形    
            if (nFlag == 2 && nFlag2 == 2)
            {
                return true;
            }

            //计算实例洞口    
            nFlag = 0; nFlag2 = 0;//对于实例洞口
            foreach (Curve c in cvArray)
            {
                Line line = c as Line;
                //线的方向    
                XYZ dirNormal = GetEndPoint(line, 1).Subtract(GetEndPoint(line, 0)).Normalize();
                // Here X-direction lines set nHeight and Y-direction lines set nWidth. A rectangle
                // rotated in plan has no line along X or Y and returns false.
                if (dirNormal.IsAlmostEqualTo(XYZ.BasisX) || dirNormal.IsAlmostEqualTo(XYZ.BasisX.Negate()))
                {
                    nHeight = (int)System.Math.Round(line.Length * MathUtil.LinearScale);
                    nFlag2++;//计算垂直线的数量    
                }
                else if (dirNormal.IsAlmostEqualTo(XYZ.BasisY) || dirNormal.IsAlmostEqualTo(XYZ.BasisY.Negate()))
                {
                    nWidth = (int)System.Math.Round(line.Length * MathUtil.LinearScale);
                    nFlag++;//计算水平线的数量    
                }

            }//计算不同方向的曲线，如果垂直是2，水平是2则矩形  
            if (nFlag == 2)
            {
                if (nFlag2 == 2)
                {
                    return true;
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

        /// <summary> 
        ///  计算传入的Solid是否是矩形长方体 
        /// </summary> 
        /// <param name="elem"></param> 
        /// <param name="op"></param> 
        /// <returns></returns> 
        public static bool IsRectSolid(Element elem, Options op)
        {
            // Only the first collected solid's faces are checked; null comes back when
            // GetSolidFaces finds no usable solid.
            FaceArray faces = GetSolidFaces(elem, op);
            if (null == faces)
            {
                return false;
            }
            // A box has exactly six faces, so any other count rejects the element before the faces
            // are examined.
            if (6 != faces.Size)
            {
                return false;
            }
            foreach (Face face in faces)
            {
                // Any curved face makes the solid non-rectangular at once.
                PlanarFace plFace = face as PlanarFace;
                if (null == plFace)
                {
                    return false;
                }
                if (!IsRect(plFace))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary> 
        /// 判断传入的曲线数组是否构成圆形 
        /// </summary> 
        /// <param name="curves"></param> 
        /// <param name="radius"></param> 
        /// <returns></returns> 
        public static bool IsCircle(CurveArray curves, ref double radius)
        {
            // An empty array is rejected, and any curve that is not an Arc stops the check on the
            // first one found.
            if (0 == curves.Size) { return false; }//如果曲线数组为0直接返回    
            foreach (Curve curve in curves)//验证每一条线是否是弧线    
            {
                if (curve is Arc)
                {
                    continue;
                }
                else
                {
                    return false;//如果到这里还没有返回，那么就是类型都是弧线了    
                }
            }

            // The first arc is the reference; every other arc must match its center, its radius
            // within 1e-6 internal units and its normal. With a single arc the loop has nothing to
            // compare and the method returns true.
            Arc arc = curves.get_Item(0) as Arc;
            if (null == arc) { return false; }
            for (int i = 1; i < curves.Size; i++)//遍历所有的弧线，验证是否符合圆心非距离，半径和法向量三个条件    
            {
                Arc tArc = curves.get_Item(i) as Arc;
                if (!tArc.Center.IsAlmostEqualTo(arc.Center))//圆心进行对比    
                {
                    return false;
                }
                if (!MathUtil.IsAlmostEqual(tArc.Radius, arc.Radius, 1e-06))//这里我偷了点懒直接用API里面的获取半径方法了，那个得到的半径是转换为内部单位制后的半径值，所以如果有构件有50.0001的半径变化，这个方法应该是无法识别的    
                {
                    return false;
                }
                if (!tArc.Normal.IsAlmostEqualTo(arc.Normal))
                {
                    return false;
                }
            }
            // The reference arc's radius is converted from internal units to millimeters before it
            // is handed back. radius is written only when the method returns true.
            radius = UnitConverter.CovertFromAPI(arc.Radius, DisplayUnitType.DUT_MILLIMETERS);
            return true;
        }

        /// <summary> 
        /// 判断fChild是否包含在fParent中 
        /// </summary> 
        /// <param name="fChild"></param> 
        /// <param name="fParent"></param> 
        /// <returns></returns> 
        public static bool IsIncluded(Face fChild, Face fParent)
        {
            // Compares the concrete face types, so a PlanarFace child can only match a PlanarFace
            // parent and a CylindricalFace only a CylindricalFace.
            if (fChild.GetType() != fParent.GetType())
            {
                return false;//如果两面的类型都不一样直接返回    
            }
            // nFlag counts child edges found to lie on fParent. A planar child needs two such
            // edges and a cylindrical one needs three. The checks at the top of each edge use the
            // count from earlier edges, so the method can return before it reaches the last edge.
            EdgeArrayArray edgeLoopsFChild = fChild.EdgeLoops;
            int nFlag = 0;
            int nEdgeLoops = 0;
            if (1 == edgeLoopsFChild.Size)
            {
                EdgeArray edgesFChild = edgeLoopsFChild.get_Item(0);
                // The child must have one loop of exactly four edges, so nEdgeLoops is always 3
                // when it is used in the arc branch.
                nEdgeLoops = edgesFChild.Size - 1;
                if (4 != edgesFChild.Size) { return false; }//如果fChild不是一个矩形直接返回    
                foreach (Edge edge in edgesFChild)
                {
                    Curve curve = edge.AsCurve();
                    if (curve is Line)
                    {
                        if (nFlag >= 2 && fChild is PlanarFace)//如果fChild是矩形的话(因为第一步已经判断过了类型一致所以这两条判断里面fParent也必然是对应的类型) 
                        {
                            return true;
                        }
                        if (nFlag >= 3 && fChild is CylindricalFace)//如果fChild是个圆柱面 
                        {
                            return true;
                        }
                        int nPtFlag = 0;
                        XYZ pt = new XYZ();
                        IntersectionResult ir = null;
                        // Samples points along the line by linear interpolation: at i = 0 the
                        // point is end point 1, and at i = 1 it is end point 0. A point counts
                        // when Face.Project lands exactly on it, meaning the point lies on
                        // fParent. A third hit (nPtFlag > 2) marks the edge as touching and stops
                        // the sampling.
                        for (double i = 0; i <= 1; i += 0.1)//没更小级别的工具方法了由于时间原因，我就选择投影曲线上的十个点，如果有超过三个点被判断为在fParent中则认为fChild是fParent碰撞的一条边    
                        {
                            pt = new XYZ(GetEndPoint(curve, 0).X * i + GetEndPoint(curve, 1).X * (1 - i),
                                GetEndPoint(curve, 0).Y * i + GetEndPoint(curve, 1).Y * (1 - i),
                                GetEndPoint(curve, 0).Z * i + GetEndPoint(curve, 1).Z * (1 - i));
                            ir = fParent.Project(pt);
                            if (null != ir && ir.XYZPoint.IsAlmostEqualTo(pt))
                            {
                                nPtFlag++;
                            }
                            if (nPtFlag > 2)
                            {
                                nFlag++;
                                break;
                            }
                        }
                    }
                    else if (curve is Arc)//目前只有弧线是通过tessellated方法进行处理的 
                    {
                        // Once three edges (nEdgeLoops) are counted, the method returns true for
                        // either face type, before the arc is sampled.
                        if (nFlag >= nEdgeLoops)//如果碰撞的边的数量等于所有的边则认为碰撞了一个面 
                        {
                            return true;
                        }
                        int nPtFlag = 0;
                        IntersectionResult ir = null;
                        // Tessellate gives points along the arc. Two points lying on fParent are
                        // enough here, one fewer than the three required for straight edges.
                        IList<XYZ> points = curve.Tessellate();
                        for (int i = 0; i < points.Count; i++)//没更小级别的工具方法了。这里是因为弧线在境内中转换为line所以取出点来进行投影，如果有三个点都碰撞到了就记录为碰撞到了一条边 
                        {
                            ir = fParent.Project(points[i]);
                            if (null != ir && ir.XYZPoint.IsAlmostEqualTo(points[i]))
                            {
                                nPtFlag++;
                            }
                            if (nPtFlag >= 2)
                            {
                                nFlag++;
                                break;

                            }
                        }
                    }
                }
            }
            else
            {
                return false;//如果fChild的维度大于1那么必然不是矩形    


            }

            // Final count after every edge. For example, a planar child with two edges on the
            // parent returns true, while a cylindrical child with the same two returns false.
            if (nFlag >= 2 && fChild is PlanarFace)//如果fChild是矩形的话 
            {
                return true;
            }
            if (nFlag >= 3 && fChild is CylindricalFace)//如果fChild是个圆柱面 
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds an axis-aligned box by scanning every point for the min and max of each
        /// coordinate. The list must hold at least one point, since loop[0] seeds all six values.
        /// For example, points (0,5,1) and (2,-1,3) give Min (0,-1,1) and Max (2,5,3).
        /// </summary>
        public static BoundingBoxXYZ GetLoopBox3D(List<XYZ> loop)
        {
            XYZ pts = loop[0];
            double minX = pts.X;
            double minY = pts.Y;
            double minZ = pts.Z;
            double maxX = pts.X;
            double maxY = pts.Y;
            double maxZ = pts.Z;
            // Each axis is compared on its own, so a single point can raise one axis maximum and
            // lower another axis minimum.
            for (int i = 1; i < loop.Count(); i++)
            {
                XYZ pt = loop[i];
                if (pt.X > maxX)
                {
                    maxX = pt.X;
                }
                if (pt.X < minX)
                {
                    minX = pt.X;
                }
                if (pt.Y > maxY)
                {
                    maxY = pt.Y;
                }
                if (pt.Y < minY)
                {
                    minY = pt.Y;
                }
                if (pt.Z > maxZ)
                {
                    maxZ = pt.Z;
                }
                if (pt.Z < minZ)
                {
                    minZ = pt.Z;
                }
            }
            BoundingBoxXYZ box = new BoundingBoxXYZ();
            box.Min = new XYZ(minX, minY, minZ);
            box.Max = new XYZ(maxX, maxY, maxZ);
            return box;
        }

        /// <summary>
        /// 获取包围盒
        /// </summary>
        /// <param name="loop"></param>
        /// <returns></returns>
        public static BoundingBoxXYZ GetLoopBox3D(List<Pt3D> loop)
        {
            Pt3D pts = loop[0];
            double minX = pts.X;
            double minY = pts.Y;
            double minZ = pts.Z;
            double maxX = pts.X;
            double maxY = pts.Y;
            double maxZ = pts.Z;
            for (int i = 1; i < loop.Count(); i++)
            {
                Pt3D pt = loop[i];
                if (pt.X > maxX)
                {
                    maxX = pt.X;
                }
                if (pt.X < minX)
                {
                    minX = pt.X;
                }
                if (pt.Y > maxY)
                {
                    maxY = pt.Y;
                }
                if (pt.Y < minY)
                {
                    minY = pt.Y;
                }
                if (pt.Z > maxZ)
                {
                    maxZ = pt.Z;
                }
                if (pt.Z < minZ)
                {
                    minZ = pt.Z;
                }
            }
            BoundingBoxXYZ box = new BoundingBoxXYZ();
            box.Min = new XYZ(minX, minY, minZ);
            box.Max = new XYZ(maxX, maxY, maxZ);
            return box;
        }

        /// <summary>
        /// Both outputs come from GetEndPoint, so a null curve writes null into both.
        /// </summary>
        public static void GetCurveEndPoints(Curve curve, ref XYZ startPt, ref XYZ endPt)
        {
            startPt = GetEndPoint(curve, 0);
            endPt = GetEndPoint(curve, 1);
        }

        public static void GetLineEndPoints(Line line, ref XYZ startPt, ref XYZ endPt)
        {
            GetCurveEndPoints(line, ref startPt, ref endPt);
        }

        /// <summary> 
        /// Returns the end point XYZ of a curve with the specified index. 
        /// 获取曲线的起点结束点的方法，不为空的话返回XYZ不时候并且index为0返回的是起点，为1返回的结束点 
        /// </summary> 
        /// <param name="cv"></param> 
        /// <param name="index"></param> 
        /// <returns></returns> 
        public static XYZ GetEndPoint(Curve cv, int index)
        {
            if (null == cv || index < 0 || index > 1) { return null; }
            return cv.GetEndPoint(index);
        }
        /// <summary> 
        /// Returns the face of an edge with the specified index. 
        /// 获取某条边的第几个面，不为空并且index为0或1时返回对应的面 
        /// </summary> 
        /// <param name="edge"></param> 
        /// <param name="index"></param> 
        /// <returns></returns> 
        public static Face GetFace(Edge edge, int index)
        {
            if (null == edge || index < 0 || index > 1) { return null; }
            return edge.GetFace(index);
        }
        /// <summary> 
        /// 获取一个点在一条线上的投影点 
        /// </summary> 
        /// <param name="lineAB"></param> 
        /// <param name="ptO"></param> 
        /// <returns></returns> 
        public static XYZ GetProjectivePoint(Line lineAB, XYZ ptO)
        {
            XYZ pt1 = null; XYZ pt2 = null;//获取线的两个端点    
            GetLineEndPoints(lineAB, ref pt1, ref pt2);
            XYZ ptPO = ptO - pt1;//线的第一个端点和判断点的向量    
            XYZ ptPA = pt2 - pt1;//线的第一个端点和第二个端点的向量 
            double dCosP = (ptPO.X * ptPA.X + ptPO.Y * ptPA.Y + ptPO.Z * ptPA.Z) / (ptPA.GetLength());
            //获取ptPO在ptPA上的投影长度    
            //获取投影点返回    
            return pt1 + dCosP * ptPA.Normalize();
        }

        /// <summary> 
        /// 判断构件是否上下平齐 
        /// </summary> 
        /// <param name="op"></param> 
        /// <param name="wall"></param> 
        /// <returns></returns> 
        public static bool IsUpAndDownFlat(Options op, Wall wall)
        {
            // A wall counts as flat at top and bottom only when its first solid has exactly two
            // horizontal planar faces. The higher of the two must sit at the bounding box's max Z
            // and the lower at its min Z.
            FaceArray fa = GetSolidFaces(wall, op);
            if (null == fa)
            {
                return false;
            }
            List<PlanarFace> pfas = new List<PlanarFace>();
            foreach (Face face in fa)
            {
                PlanarFace pf = face as PlanarFace;
                if (pf != null)
                {
                    // A face is kept when its normal points along either +Z or -Z. The second test
                    // flips the vector so a downward normal also matches BasisZ.
                    XYZ vetor = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pf);
                    if (vetor.Normalize().IsAlmostEqualTo(XYZ.BasisZ) ||
                        vetor.Negate().Normalize().IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        pfas.Add(pf);
                    }
                }
            }
            // get_BoundingBox(null) gives the model-space box. A null box skips the comparison and
            // returns false.
            BoundingBoxXYZ box = wall.get_BoundingBox(null);
            if (2 == pfas.Count && null != box)
            {
                // The two faces are ordered by their Origin Z. On a horizontal plane this is the
                // face's height, so p0 is the upper face and p1 the lower.
                PlanarFace p0 = pfas[0].Origin.Z > pfas[1].Origin.Z ? pfas[0] : pfas[1];
                PlanarFace p1 = pfas[0].Origin.Z > pfas[1].Origin.Z ? pfas[1] : pfas[0];
                if (MathUtil.IsAlmostEqual(p0.Origin.Z, box.Max.Z)
                    && MathUtil.IsAlmostEqual(p1.Origin.Z, box.Min.Z))//两个面的坐标与墙体的外包盒坐标最高点和最低点相等时说明是平头(等于11英尺时会有问题)  
                {
                    return true;
                }

            }
            return false;
        }
        public static List<PlanarFace> GetTopFaces(Options ro, Solid solid, List<Face> errFaces)
        {
            // Top faces are found from the solid's own triangulation. The errFaces list then
            // adjusts the result: with no top faces found, downward faces from errFaces are used
            // instead. Otherwise each error face either removes a matching top face or, if it
            // faces down, is added. The method returns null when the solid, its faces or the final
            // list is empty.
            if (null == solid)
            {
                return null;
            }
            FaceArray fa = solid.Faces;
            if (null == fa)
            {
                return null;
            }
            List<PlanarFace> tpFas = new List<PlanarFace>();
            foreach (Face face in fa)
            {
                if (face is PlanarFace)
                {

                    PlanarFace pf = face as PlanarFace;
                    // The normal comes from the first mesh triangle: (v2 − v1) × (v0 − v1). Its
                    // direction depends on the triangle's vertex order, and only faces within 5
                    // degrees (about 0.0873 radians) of +Z are kept.
                    Mesh mesh = pf.Triangulate();
                    MeshTriangle mt = mesh.get_Triangle(0);
                    XYZ cross = (mt.get_Vertex(2) - mt.get_Vertex(1)).CrossProduct(mt.get_Vertex(0) - mt.get_Vertex(1));
                    double dA = cross.AngleTo(XYZ.BasisZ);//向量与Z轴的夹角度数    
                    if (dA < (5 * Math.PI / 180))//弧度 
                    {
                        tpFas.Add(pf);
                    }
                }
            }
            //目前得到的符合面为0时走这个分支 
            if (0 == tpFas.Count())
            {
                // Fallback path: with no top faces found, only planar error faces whose normal
                // lies within 5 degrees of -Z are collected.
                foreach (Face face in errFaces)
                {
                    if (face is PlanarFace)
                    {
                        PlanarFace pf = face as PlanarFace;
                        double dA = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pf).AngleTo(XYZ.BasisZ.Negate());
                        if (dA < (5 * Math.PI / 180))//弧度     
                        {
                            tpFas.Add(pf);
                        }
                    }
                }
                if (0 == tpFas.Count)
                {
                    return null;
                }
                else { return tpFas; }
            }
            else
            {
                foreach (Face face in errFaces)
                {
                    // Error faces are matched to listed faces by GetHashCode. A match removes that
                    // face from tpFas. With no match pfev stays null, and List.Remove of a null
                    // that is not in the list changes nothing.
                    bool bTrue = false;
                    if (face is PlanarFace)
                    {
                        PlanarFace pf = face as PlanarFace;
                        PlanarFace pfev = null;
                        for (int i = tpFas.Count - 1; i >= 0; i--)
                        {
                            if (tpFas[i].GetHashCode() == pf.GetHashCode())
                            {
                                bTrue = true;
                                pfev = tpFas[i];
                                break;
                            }
                        }
                        tpFas.Remove(pfev);
                        // An unmatched error face is added only if it faces down within 5 degrees,
                        // so error faces pointing elsewhere are dropped.
                        if (!bTrue)
                        {
                            double dA = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pf).AngleTo(XYZ.BasisZ.Negate());
                            if (dA < (5 * Math.PI / 180))//弧度 
                            {
                                tpFas.Add(pf);
                            }
                        }

                    }
                }
                return tpFas;
            }
        }

        public static FaceArray GetBottomFaces(Options op, Element elem)
        {
            // Despite the name, faces within 5 degrees of either +Z or -Z are kept, so horizontal
            // top faces are included with the bottom ones. Only planar faces are tested.
            FaceArray fa = GetSolidFaces(elem, op);
            if (null == fa)
            {
                return null;
            }
            FaceArray fap = new FaceArray();
            foreach (Face face in fa)
            {
                if (face is PlanarFace)
                {
                    PlanarFace pf = face as PlanarFace;
                    double dA = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pf).AngleTo(XYZ.BasisZ);
                    double dA2 = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pf).AngleTo(XYZ.BasisZ.Negate());
                    if (dA < (5 * Math.PI / 180) || dA2 < (5 * Math.PI / 180))//弧度 
                    {
                        fap.Append(pf);
                    }
                }
            }//计算得到与Z轴负方向向量或者Z轴正方向向量的夹角在正负5度的面返回 
            // Returns null rather than an empty array, so callers test for null only.
            if (0 == fap.Size)
            {
                return null;
            }
            return fap;
        }

        /// <summary>
        /// Same test as the Element overload, applied directly to a given solid; a null solid or
        /// face array gives null.
        /// </summary>
        public static FaceArray GetBottomFaces(Solid solid)
        {
            if (null == solid)
            {
                return null;
            }
            FaceArray fa = solid.Faces;
            if (null == fa)
            {
                return null;
            }
            FaceArray fap = new FaceArray();
            foreach (Face face in fa)
            {
                if (face is PlanarFace)
                {
                    PlanarFace pf = face as PlanarFace;
                    double dA = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pf).AngleTo(XYZ.BasisZ);
                    double dA2 = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pf).AngleTo(XYZ.BasisZ.Negate());
                    if (dA < (5 * Math.PI / 180) || dA2 < (5 * Math.PI / 180))//弧度
                    {
                        fap.Append(pf);
                    }
                }
            }//计算得到与Z轴负方向向量或者Z轴正方向向量的夹角在正负5度的面返回 
            if (0 == fap.Size)
            {
                return null;
            }
            return fap;
        }

        public static FaceArray GetStrictBottomFaces(Options op, Element elem)
        {
            // Only the downward test is used: the face normal must lie within 5 degrees of -Z, so
            // top faces are excluded.
            FaceArray fa = GetSolidFaces(elem, op);
            if (null == fa)
            {
                return null;
            }
            FaceArray fap = new FaceArray();
            foreach (Face face in fa)
            {
                if (face is PlanarFace)
                {
                    PlanarFace pf = face as PlanarFace;
                    double dA2 = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pf).AngleTo(XYZ.BasisZ.Negate());
                    if (dA2 < (5 * Math.PI / 180))//弧度 
                    {
                        fap.Append(pf);
                    }
                }
            }
            if (0 == fap.Size)
            {
                return null;
            }
            return fap;
        }

        /// <summary>
        /// Solid overload of the strict downward test. Null comes back for a null solid, a null
        /// face array, or no matching face.
        /// </summary>
        public static FaceArray GetStrictBottomFaces(Solid solid)
        {
            if (null == solid)
            {
                return null;
            }
            FaceArray fa = solid.Faces;
            if (null == fa)
            {
                return null;
            }
            FaceArray fap = new FaceArray();
            foreach (Face face in fa)
            {
                if (face is PlanarFace)
                {
                    PlanarFace pf = face as PlanarFace;
                    double dA2 = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pf).AngleTo(XYZ.BasisZ.Negate());
                    if (dA2 < (5 * Math.PI / 180))//弧度
                    {
                        fap.Append(pf);
                    }
                }
            }
            if (0 == fap.Size)
            {
                return null;
            }
            return fap;
        }


        /// <summary> 
        /// 当传进来的List的Face集合中有多个对象时，找到Z值最低的面方法 
        /// </summary> 
        /// <param name="tbface"></param> 
        /// <returns></returns> 
        public static PlanarFace GetLowestFace(List<PlanarFace> tbface)
        {
            // Scores each face by the lowest end-point Z over all its straight edges, in every
            // loop. The face with the smallest score wins, and ties keep the earlier face because
            // the comparison is strict. Arcs and other curves are ignored. If no face has a
            // straight edge, nIndexOfListCU stays 0 and the first face is returned.
            PlanarFace plFGet = null;
            double dZ = 0; int nIndexOfListCU = 0; int nFlag = 0;
            for (int i = 0; i < tbface.Count(); i++)
            {
                plFGet = tbface[i];
                EdgeArrayArray edgeArry = plFGet.EdgeLoops;
                for (int j = 0; j < edgeArry.Size; j++)
                {
                    foreach (Edge edge in edgeArry[j])
                    {
                        Curve curve = edge.AsCurve();
                        if (null != curve)
                        {
                            if (curve is Line)
                            {
                                double dZ1 = 0;
                                XYZ pt1 = GetEndPoint(curve, 0);
                                XYZ pt2 = GetEndPoint(curve, 1);
                                // Takes the smaller Z of the two end points. For example, a line
                                // from Z 3.0 down to Z 1.5 scores 1.5.
                                if (pt2.Z > pt1.Z)
                                {
                                    dZ1 = pt1.Z;
                                }
                                else
                                {
                                    dZ1 = pt2.Z;
                                }
                                // nFlag tells whether dZ has been seeded from a line edge yet.
                                if (0 == nFlag)
                                {
                                    dZ = dZ1;
                                    nIndexOfListCU = i;
                                    nFlag = 1;
                                }
                                else if (dZ > dZ1)
                                {
                                    dZ = dZ1;
                                    nIndexOfListCU = i;
                                }
                            }
                        }
                    }
                }
            }//一个循环找到Z值重最低的面 
            plFGet = tbface[nIndexOfListCU];//得到的Z值最低的面为所需面 
            return plFGet;
        }

        public static Solid GetSolid(Element elem, Options op)
        {
            List<Solid> tSo = new List<Solid>();
            List<Mesh> tMe = new List<Mesh>();
            List<GeometryElement> tElem = new List<GeometryElement>();
            // The solid and mesh lists are filled by CollectSolidMeshGeometry from the element's
            // geometry, read with the caller's Options.
            CollectSolidMeshGeometry(elem.get_Geometry(op), tSo, tMe, tElem, false, true);
            // Null is returned when no solid was collected, or when the solid count is not
            // exactly one and no mesh was collected. Otherwise the first collected solid is used.
            if (0 == tSo.Count || (1 != tSo.Count && 0 == tMe.Count))
            {
                return null;
            }
            return tSo[0];
        }

        public static FaceArray GetSolidFaces(Element elem, Options op)
        {
            List<Solid> tSo = new List<Solid>();
            List<Mesh> tMe = new List<Mesh>();
            List<GeometryElement> tElem = new List<GeometryElement>();
            // Uses the same acceptance rule as GetSolid: null unless exactly one solid was found,
            // or several solids came with at least one mesh. In every accepted case the faces of
            // the first solid are returned.
            CollectSolidMeshGeometry(elem.get_Geometry(op), tSo, tMe, tElem, false, true);
            if (0 == tSo.Count || (1 != tSo.Count && 0 == tMe.Count))
            {
                return null;
            }
            return tSo[0].Faces;
        }

        public static void GetProfilefromFamSym(FamilySymbol famSym, ref int width, ref int height)
        {
            if (null != famSym)
            {
                // The symbol's geometry is read at Fine detail. Only Line objects at the top level
                // of that geometry are examined.
                Options op = new Options();
                op.DetailLevel = ViewDetailLevel.Fine;
                GeometryElement geomElem = famSym.get_Geometry(op);
                if (null == geomElem) { return; }
                foreach (GeometryObject go in geomElem)
                {
                    if (null != go)
                    {
                        if (go is Line)
                        {
                            Line line = go as Line;
                            // Lines along ±X set width and lines along ±Y set height. Each is
                            // rounded to whole units after LinearScale, and later lines overwrite
                            // earlier ones. Lines in other directions change nothing, and a null
                            // geometry leaves both values as the caller passed them.
                            if (line.Direction.Normalize().IsAlmostEqualTo(XYZ.BasisX) ||
                                line.Direction.Negate().Normalize().IsAlmostEqualTo(XYZ.BasisX))
                            {
                                width = (int)(System.Math.Round(line.Length * MathUtil.LinearScale, 0));
                            }
                            else if (line.Direction.Normalize().IsAlmostEqualTo(XYZ.BasisY) ||
                                line.Direction.Negate().Normalize().IsAlmostEqualTo(XYZ.BasisY))
                            {
                                height = (int)(System.Math.Round(line.Length * MathUtil.LinearScale, 0));
                            }
                        }
                    }
                }
            }
        }

        /// <summary> 
        /// 计算是不是Profile族 
        /// </summary> 
        /// <param name="profileFamily"></param> 
        /// <param name="width"></param> 
        /// <param name="height"></param> 
        /// <returns></returns> 
        public static bool IsRectProfileFamily(Element profileFamily, ref int width, ref int height)
        {
            if (null != profileFamily)
            {
                // Anything other than a FamilySymbol returns false without touching width or
                // height.
                FamilySymbol familySymbol = profileFamily as FamilySymbol;
                if (null != familySymbol)
                {
                    // Local zeroed copies are used so the caller's width and height are
                    // overwritten only when both sizes are found.
                    int width2 = 0;
                    int height2 = 0;
                    GetProfilefromFamSym(familySymbol, ref width2, ref height2);
                    // True means an X-direction line and a Y-direction line were both found with a
                    // nonzero rounded length; then the caller's width and height get the sizes.
                    if (width2 != 0 && height2 != 0)
                    {
                        width = width2;
                        height = height2;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary> 
        /// 获取构件的某个面，该面与solid的中心坐标的向量与该面的法向量是一致的，并且该面是solid中最下面的面 
        /// </summary> 
        /// <param name="errorFaces"></param> 
        /// <param name="elem"></param> 
        /// <param name="op"></param> 
        /// <param name="bDirToSolid"></param> 
        public static void GetElementFacesByDirToSolid(List<Face> errorFaces, Element elem, Options op, bool bDirToSolid = false)
        {
            List<Solid> tSo = new List<Solid>();
            List<Mesh> tMe = new List<Mesh>();
            List<GeometryElement> tElem = new List<GeometryElement>();
            // Collects every solid of the element, not just the first. Each solid is passed in
            // turn to GetSolidFacesByDirToSolid with the same errorFaces list, Options and flag.
            CollectSolidMeshGeometry(elem.get_Geometry(op), tSo, tMe, tElem, false, true);
            for (int i = 0; i < tSo.Count; i++)
            {
                GetSolidFacesByDirToSolid(errorFaces, tSo[i], op, bDirToSolid);
            }
        }
    }
}
