using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitGeometryUtil
{
    public static class BoundingBoxUtils
    {
        /// <summary>
        /// 返回变化后的包围盒
        /// </summary>
        /// <param name="box"></param>
        /// <param name="transfom"></param>
        /// <returns></returns>
        public static BoundingBoxXYZ CreateTransfom(BoundingBoxXYZ box, Transform transfom)
        {
            if (box == null)
            {
                return null;
            }

            // All eight corners are transformed and the per-axis minimum and maximum are taken, so
            // the box encloses the rotated or mirrored one.
            List<XYZ> pts = Vertexes(box).Select(p => transfom.OfPoint(p)).ToList();
            XYZ minPt = new XYZ(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Min(p => p.Z));
            XYZ maxPt = new XYZ(pts.Max(p => p.X), pts.Max(p => p.Y), pts.Max(p => p.Z));

            return new BoundingBoxXYZ()
            {
                Min = minPt,
                Max = maxPt
            };
        }


        /// <summary>
        /// 求右包围盒与左包围盒的交集（主要用来求梁与墙的交集）
        /// 最简单的不需求交点，直接按大小求
        /// </summary>
        public static BoundingBoxXYZ Intersect(BoundingBoxXYZ left, BoundingBoxXYZ right, double tolerance = 0.0)
        {
            // With no overlap, this default box is returned, not
            // null, so callers cannot tell no overlap from an overlap by null.
            BoundingBoxXYZ result = new BoundingBoxXYZ();
            Outline leftOutline = new Outline(left.Min, left.Max);
            Outline rightOutline = new Outline(right.Min, right.Max);
            if (leftOutline.Intersects(rightOutline, tolerance))
            {
                List<XYZ> interctPts = new List<XYZ>(); // 相交得到的点
                // The overlap box is taken as the span of corners of each box lying inside the
                // other. Boxes that cross without either holding a corner of the other, such as a
                // plus-shaped crossing, yield fewer than two points; then the per-axis overlap is used.
                foreach (XYZ vertex in Vertexes(rightOutline))
                {
                    if (leftOutline.Contains(vertex, tolerance))
                    {
                        interctPts.Add(vertex);
                    }
                }
                foreach (XYZ vertex in Vertexes(leftOutline))
                {
                    if (rightOutline.Contains(vertex, tolerance))
                    {
                        interctPts.Add(vertex);
                    }
                }
                if (interctPts.Count < 2)
                {
                    result.Min = new XYZ(Math.Max(left.Min.X, right.Min.X), Math.Max(left.Min.Y, right.Min.Y), Math.Max(left.Min.Z, right.Min.Z));
                    result.Max = new XYZ(Math.Min(left.Max.X, right.Max.X), Math.Min(left.Max.Y, right.Max.Y), Math.Min(left.Max.Z, right.Max.Z));
                    return result;
                }

                // Sorting each axis separately and taking first and last gives per-axis minimum
                // and maximum, e.g. X values 2, 5, 3 give Min.X = 2 and Max.X = 5.
                List<double> xs = new List<double>();
                List<double> ys = new List<double>();
                List<double> zs = new List<double>();
                foreach (XYZ pt in interctPts)
                {
                    xs.Add(pt.X);
                    ys.Add(pt.Y);
                    zs.Add(pt.Z);
                }
                xs.Sort();
                ys.Sort();
                zs.Sort();
                result.Min = new XYZ(xs.First(), ys.First(), zs.First());
                result.Max = new XYZ(xs.Last(), ys.Last(), zs.Last());
            }
            return result;
        }

        /// <summary>
        /// 返回包围盒的顶点
        /// </summary>
        public static List<XYZ> Vertexes(Outline outline)
        {
            XYZ min = outline.MinimumPoint;
            XYZ max = outline.MaximumPoint;
            // List order is min, max, then the six mixed corners, not the corner numbering of the
            // inline comments.
            return new List<XYZ>()
            {
                outline.MinimumPoint, //第1个顶点
				outline.MaximumPoint, //第8个顶点
				new XYZ(min.X, max.Y, min.Z), //第2个顶点
				new XYZ(max.X, min.Y, min.Z), //第3个顶点
				new XYZ(max.X, max.Y, min.Z), //第4个顶点
				new XYZ(min.X, min.Y, max.Z), //第5个顶点
				new XYZ(min.X, max.Y, max.Z), //第6个顶点
				new XYZ(max.X, min.Y, max.Z), //第7个顶点
            };
        }

        /// <summary>
        /// 返回包围盒的顶点
        /// </summary>
        public static List<XYZ> Vertexes(BoundingBoxXYZ box)
        {
            XYZ min = box.Min;
            XYZ max = box.Max;
            return new List<XYZ>()
            {
                box.Min, //第1个顶点
				box.Max, //第8个顶点
				new XYZ(min.X, max.Y, min.Z), //第2个顶点
				new XYZ(max.X, min.Y, min.Z), //第3个顶点
				new XYZ(max.X, max.Y, min.Z), //第4个顶点
				new XYZ(min.X, min.Y, max.Z), //第5个顶点
				new XYZ(min.X, max.Y, max.Z), //第6个顶点
				new XYZ(max.X, min.Y, max.Z), //第7个顶点
            };
        }


        /// <summary>
        /// 检查两个包围盒是否相交
        /// </summary>
        public static bool BoxIntersect(BoundingBoxXYZ left, BoundingBoxXYZ right, double tolerance = 0.0)
        {
            Outline leftOutline = new Outline(left.Min, left.Max);
            Outline rightOutline = new Outline(right.Min, right.Max);
            bool result = leftOutline.Intersects(rightOutline, tolerance);
            // The outlines are disposed by hand here, while PointInside uses a using block for the
            // same purpose.
            leftOutline.Dispose();
            rightOutline.Dispose();
            return result;
        }

        /// <summary>
        /// 检查左包围盒是否包含右包围盒(是否包含)
        /// </summary>
        public static bool BoxInside(BoundingBoxXYZ left, BoundingBoxXYZ right, double tolerance = 0.0)
        {
            Outline leftOutline = new Outline(left.Min, left.Max);
            Outline rightOutline = new Outline(right.Min, right.Max);
            bool result = leftOutline.ContainsOtherOutline(rightOutline, tolerance);
            leftOutline.Dispose();
            rightOutline.Dispose();
            return result;
        }

        /// <summary>
        /// 检查点是否在包围盒内（是否包含）
        /// </summary>
        public static bool PointInside(BoundingBoxXYZ box, XYZ point, double tolerance = 0.0)
        {
            // A point on a face counts as inside when tolerance covers it, per the outline's own
            // test.
            using (Outline outline = new Outline(box.Min, box.Max))
            {
                return outline.Contains(point, tolerance);
            }
        }
    }
}
