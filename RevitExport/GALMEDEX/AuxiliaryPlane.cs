/*
 * Represents a plane by the coefficients of A·x + B·y + C·z + D = 0 and answers two queries about
 * a point: its signed distance from the plane, which is positive on the side the normal (A, B, C)
 * points to, and the foot of its perpendicular on the plane.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 辅助面
    /// </summary>
    class AuxiliaryPlane
    {
        /// <summary>
        /// (_A, _B, _C) is the plane normal and need not be unit length, because both methods
        /// divide by its magnitude.
        /// </summary>
        double _A;

        double _B;

        double _C;

        double _D;

        public AuxiliaryPlane(double A, double B, double C, double D)
        {
            _A = A;
            _B = B;
            _C = C;
            _D = D;
        }

        /* 求点到平面的距离
         * 如果该距离为负，说明点在平面的下方
         * 如果该距离为正，说明点在平面的上方
         */
        public double getDis(Autodesk.Revit.DB.XYZ pt)
        {
            return (_A * pt.X + _B * pt.Y + _C * pt.Z + _D) / Math.Sqrt(_A * _A + _B * _B + _C * _C);
        }

        // 求点到平面的垂点
        public Autodesk.Revit.DB.XYZ getPtPjt(Autodesk.Revit.DB.XYZ pt)
        {
            // Moving the point by t times the unnormalized normal covers exactly the signed
            // distance. For example, with plane 2z = 0 and point (1,1,3), the distance is 3 and t
            // = -1.5, so z = 3 - 1.5·2 = 0.
            double t = -1.0 * getDis(pt) / Math.Sqrt(_A * _A + _B * _B + _C * _C);
            double x1 = pt.X + t * _A;
            double y1 = pt.Y + t * _B;
            double z1 = pt.Z + t * _C;
            return new Autodesk.Revit.DB.XYZ(x1, y1, z1);
        }
    }
}
