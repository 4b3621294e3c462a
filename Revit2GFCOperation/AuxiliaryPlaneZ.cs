using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Plane through the first two edges of an outline, held as A·x + B·y + C·z + D = 0 after
    /// applying the given transform to those edges.
    /// </summary>
    public class AuxiliaryPlaneZ
    {
        private CurveArray _edges;
        private double _A, _B, _C, _D;
        private XYZ _normal;
        private Transform _trForm = Transform.Identity;

        public AuxiliaryPlaneZ(CurveArray edges, Transform trForm)
        {
            // At least two edges are needed because the plane normal is the cross product of the
            // first two edge directions.
            if (edges.Size < 2)
            {
                throw new InvalidOperationException();
            }
            _edges = edges;
           
            _trForm = trForm;

            Curve cv1 = edges.get_Item(0).CreateTransformed(_trForm);
            Curve cv2 = edges.get_Item(1).CreateTransformed(_trForm);

            XYZ ptS1 = cv1.GetEndPoint(0);
            XYZ ptE1 = cv1.GetEndPoint(1);
            XYZ ptS2 = cv2.GetEndPoint(0);
            XYZ ptE2 = cv2.GetEndPoint(1);
            XYZ vec1 = (ptE1 - ptS1).Normalize();
            XYZ vec2 = (ptE2 - ptS2).Normalize();
            // If the first two edges are parallel this cross product is zero, and the plane
            // coefficients are all zero.
            XYZ norm = vec1.CrossProduct(vec2);

            _normal = norm.Normalize();
            double xVal = norm.X;
            double yVal = norm.Y;
            double zVal = norm.Z;
            // D is chosen so that the start point of the second transformed edge lies on the
            // plane.
            double dVal = -norm.X * ptS2.X - norm.Y * ptS2.Y - norm.Z * ptS2.Z;

            _A = xVal;
            _B = yVal;
            _C = zVal;
            _D = dVal;
        }

        /// <summary>
        /// 获取目标点在平面前，后，上。
        /// 在平面后边是正。否则为负。
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public double getDis(XYZ pt)
        {
            // Signed distance: dividing by the length of (A, B, C) keeps the result in model units
            // even though the normal was not normalized. For example, with (A, B, C) = (0, 0, 2)
            // and D = -2, a point at z = 3 gives (6 - 2) / 2 = 2.
            double dis = (_A * pt.X + _B * pt.Y + _C * pt.Z + _D) / Math.Sqrt(_A * _A + _B * _B + _C * _C);
            return dis;
        }

        public XYZ getPtPjt(XYZ pt)
        {
            // Scaling the signed distance by the normal length again lets the raw (A, B, C) step
            // the point back onto the plane.
            double dis = -1 * getDis(pt) / Math.Sqrt(_A * _A + _B * _B + _C * _C);

            double x = pt.X + dis * _A;
            double y = pt.Y + dis * _B;
            double z = pt.Z + dis * _C;
            return new XYZ(x,y,z);
        }

        /// <summary>
        /// Builds a local frame with its origin on the outline and its X axis along the outline's
        /// horizontal extent, maps the edges and the point into that frame, and then runs the 2D
        /// inside test there.
        /// </summary>
        public bool IsInside(XYZ pt)
        {
            Transform trBasic = Transform.Identity;
            HashSet<XYZ> xyzSet = new HashSet<XYZ>(SplitXYZComparer.Comparer);
            foreach (Curve cv in _edges)
            {
                Curve tmpCv = cv.CreateTransformed(_trForm);
                XYZ ptS = tmpCv.GetEndPoint(0);
                XYZ ptE = tmpCv.GetEndPoint(1);
                // Z is dropped so that outline points matching in plan collapse together in the
                // set.
                ptS = new XYZ(ptS.X, ptS.Y, 0);
                ptE = new XYZ(ptE.X, ptE.Y, 0);
                xyzSet.Add(ptS);
                xyzSet.Add(ptE);
            }
            // The first and last distinct plan points set the in-plane X direction; if they
            // coincide, this vector cannot be normalized.
            XYZ vecBasisX = (xyzSet.First() - xyzSet.Last()).Normalize();

            trBasic.BasisX = vecBasisX;
            trBasic.BasisY = XYZ.BasisZ;
            trBasic.BasisZ = _normal;
            trBasic.Origin = xyzSet.First();

            CurveArray newCvArray = new CurveArray();
            foreach (Curve cv in _edges)
            {
                newCvArray.Append(cv.CreateTransformed(_trForm).CreateTransformed(trBasic.Inverse));
            }

            XYZ pt2 = trBasic.Inverse.OfPoint(pt);

            return PolygonUtils.IsInside(pt2, newCvArray);
        }
    }
}
