/*
 * Stores a 2D polygon as an ordered vertex list and offers text output, rotation, mirroring and
 * two kinds of equality. Each transform copies the vertices into an array, has Matrix2D transform
 * that array, and wraps the result in a new Polygon2D. Equals needs the same vertices in the same
 * order. IsAlmostEquals accepts any order and a relative tolerance taken from IsAlmostEqual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeZa.GModel;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.Shape
{
    /// <summary>
    /// 2D 多边形类
    /// </summary>
    public class Polygon2D : GProperty
    {
        public List<Point2D> Vertexs = new List<Point2D>();

        /// <summary>
        /// 覆盖
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string strTmp = "";
            // Vertices become x,y pairs joined by semicolons with no trailing separator. For
            // example, (0,0), (5,0), (5,5) gives 0,0;5,0;5,5, and an empty polygon gives an empty
            // string.
            for (int i = 0; i < Vertexs.Count; i++)
            {
                if (i < Vertexs.Count - 1)
                    strTmp = strTmp + string.Format("{0},{1}", Vertexs[i].X, Vertexs[i].Y) + ";";
                else
                {
                    strTmp += string.Format("{0},{1}", Vertexs[i].X, Vertexs[i].Y);
                }
            }
            return strTmp;
        }

        /// <summary>
        /// 旋转指定角度
        /// </summary>
        /// <param name="angel">弧度</param>
        /// <returns></returns>
        public Polygon2D Rotate(double angel)
        {
            Matrix2D martrix = Matrix2D.CreateRotationRadians(angel);

            Point2D[] pts = Vertexs.ToArray();
            martrix.Transform(pts);

            List< Point2D> newPts = pts.ToList();

            Polygon2D poly = new Polygon2D() {Vertexs = newPts};
            return poly;
        }

        /// <summary>
        /// 垂直镜像
        /// </summary>
        /// <returns></returns>
        public Polygon2D PerpendicularMirror()
        {
            Matrix2D martrix = new Matrix2D();
            martrix.Scale(1, -1);

            Point2D[] pts = Vertexs.ToArray();
            martrix.Transform(pts);

            List<Point2D> newPts = pts.ToList();

            Polygon2D poly = new Polygon2D() { Vertexs = newPts };
            return poly;
        }

        /// <summary>
        /// 水平镜像
        /// </summary>
        /// <returns></returns>
        public Polygon2D HorizontalMirror()
        {
            Matrix2D martrix = new Matrix2D();
            martrix.Scale(-1, 1);

            Point2D[] pts = Vertexs.ToArray();
            martrix.Transform(pts);

            List<Point2D> newPts = pts.ToList();

            Polygon2D poly = new Polygon2D() { Vertexs = newPts };
            return poly;
        }

        public static bool IsAlmostEqual(double d1, double d2)
        {
            // Uses a relative test. Values whose absolute sum is under 0.01 always match;
            // otherwise the gap may be at most 1% of that sum. 100 and 101 have a sum of 201 and a
            // gap of 1, within 2.01, so they match; 1 and 1.1 have a gap of 0.1 against 0.021, so
            // they do not.
            double a = Math.Abs(d1) + Math.Abs(d2);
            if (a < 0.01) return true; //小于这个误差认为相等
            double b = Math.Abs(d1 - d2);
            if (b <= a * 0.01)
            {
                return true;
            }
            return false;
        }


        public bool IsAlmostEquals(Polygon2D poly)
        {
            if (poly == null)
            {
                return false;
            }

            //先看2D中节点个数
            if (poly.Vertexs.Count != Vertexs.Count)
            {
                return false;
            }

            // Each vertex here only needs some near match in the other polygon, found by linear
            // search, and one vertex there may match several here. So, with equal counts, [A, A,
            // B] and [A, B, B] count as equal.
            foreach (Point2D pt in Vertexs)
            {
                bool exist = false;
                //查找相同坐标值的点
                foreach (Point2D point2D in poly.Vertexs)
                {
                    if (IsAlmostEqual(pt.X, point2D.X) && IsAlmostEqual(pt.Y, point2D.Y))
                    {
                        exist = true;
                        break;
                    }
                }

                if (!exist)
                {
                    return false;
                }

            }

            return true;
        }
        /// <summary>
        /// 覆盖
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A null argument fails the is test and returns false. Vertices are compared pairwise
            // by index with Point2D.Equals, so the same points in another order differ.
            if (!(obj is Polygon2D))
            {
                return false;
            }

            Polygon2D poly = obj as Polygon2D;
            //先看2D中节点个数
            if(poly.Vertexs.Count != Vertexs.Count)
               return false;

            for(int i = 0; i < poly.Vertexs.Count; i++)
            {
                if(!poly.Vertexs[i].Equals(Vertexs[i]))
                   return false;
            }

            return true;
        }

    }

}
