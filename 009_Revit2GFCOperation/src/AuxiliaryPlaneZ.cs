/*
 * Builds a plane through the first two edges of a curve array after applying a transform. It keeps
 * the plane as Ax + By + Cz + D = 0 plus a unit normal, and uses it to give signed distances, to
 * project points onto the plane and to test whether a point lies inside the edge polygon.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 构建一个所依赖边边上的平面 平面z轴就是根据依赖边构建出来的平面的法向量
    /// </summary>
    public class AuxiliaryPlaneZ
    {
        Autodesk.Revit.DB.CurveArray _edges;
        Transform _trForm = Transform.Identity;
        XYZ _normal;
        double _A;
        double _B;
        double _C;
        double _D;
        public AuxiliaryPlaneZ(CurveArray edges, Transform trForm)
        {
            // Two edges are needed to get two directions for the normal, so fewer than two throws
            // an InvalidOperationException.
            if (edges.Size < 2)
            {
                throw new InvalidOperationException();
            }
            _edges = edges;
            _trForm = trForm;

            var cv_1 = edges[0].CreateTransformed(_trForm);
            var cv_2 = edges[1].CreateTransformed(_trForm);

            var pt_0 = cv_1.GetEndPoint(0);
            var pt_1 = cv_1.GetEndPoint(1);
            var pt_2 = cv_2.GetEndPoint(0);
            var pt_3 = cv_2.GetEndPoint(1);

            var dir1 = (pt_1 - pt_0).Normalize();
            var dir2 = (pt_3 - pt_2).Normalize();
            // The cross product of the two edge directions is the normal, and parallel edges give
            // a zero vector. Example: edges along X and Y give (0,0,1), and if the second edge
            // starts at z = 3 then D = -3.
            var result = dir1.CrossProduct(dir2);
            _normal = result.Normalize();

            var A = result.X;
            var B = result.Y;
            var C = result.Z;
            var D = -result.X * pt_2.X - result.Y * pt_2.Y - result.Z * pt_2.Z;

            _A = A;
            _B = B;
            _C = C;
            _D = D;

        }

        public double getDis(XYZ pt)
        {
            // Signed distance, positive on the side the normal points to. With the example plane z
            // = 3, the point (1,1,5) gives 2.
            return (_A * pt.X + _B * pt.Y + _C * pt.Z + _D) / Math.Sqrt(_A * _A + _B * _B + _C * _C);
        }

        public XYZ getPtPjt(XYZ pt)
        {
            // k scales the raw normal so that adding k·(A,B,C) moves the point back by its signed
            // distance, so the example point (1,1,5) lands on (1,1,3).
            double k = -1 * getDis(pt) / Math.Sqrt(_A * _A + _B * _B + _C * _C);
            double x = pt.X + k * _A;
            double y = pt.Y + k * _B;
            double z = pt.Z + k * _C;
            return new XYZ(x, y, z);
        }

        public bool IsInside(XYZ pt)
        {
            var trInverse = Transform.Identity;
            HashSet<XYZ> vts = new HashSet<XYZ>(SplitXYZComparer.Comparer);
            foreach (Curve cv in _edges)
            {
                var curve = cv.CreateTransformed(_trForm);
                var pt1 = curve.GetEndPoint(0);
                var pt2 = curve.GetEndPoint(1);

                // Heights are dropped, so the set keeps vertices that are distinct in plan.
                pt1 = new XYZ(pt1.X, pt1.Y, 0);
                pt2 = new XYZ(pt2.X, pt2.Y, 0);

                vts.Add(pt1);
                vts.Add(pt2);
            }

            // The frame's X axis runs between the first and last plan vertices, its Y axis is
            // world Z and its Z axis is the plane normal. Its inverse maps the edges and the point
            // into a frame where PolygonUtils.IsInside, which casts rays in XY, can test them.
            var axis = (vts.First() - vts.Last()).Normalize();
            trInverse.BasisX = axis;
            trInverse.BasisY = XYZ.BasisZ;
            trInverse.BasisZ = _normal;
            trInverse.Origin = vts.First();

            CurveArray cvArray = new CurveArray();

            foreach (Curve cv in _edges)
            {
                cvArray.Append(cv.CreateTransformed(_trForm).CreateTransformed(trInverse.Inverse));
            }
            return PolygonUtils.IsInside(trInverse.Inverse.OfPoint(pt), cvArray);
        }
    }

}
