/*
 * Converts geometry values between Revit API types and AutoCAD geometry types through extension
 * methods, covering points, vectors, planes, transforms and bounding boxes, and also parses a text
 * triple into a Revit XYZ. Each conversion copies coordinates component by component into a new
 * value. The plane, collection and bounding-box converters reuse the point and vector converters.
 * No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using Plane = Autodesk.AutoCAD.Geometry.Plane;

namespace RevitGeometryUtil
{
	public static class GeometryConverter
	{
        #region Point to CAD.Point
        public static Point2d ToCadPoint2d(this Autodesk.Revit.DB.UV rvtPoint)
        {
            return new Point2d(rvtPoint.U, rvtPoint.V);
        }
        public static Autodesk.Revit.DB.UV ToRvtPoint2d(this Point2d cadPoint) 
        {
            return new Autodesk.Revit.DB.UV(cadPoint.X, cadPoint.Y);
        }
        public static Point3d ToCadPoint3d(this Autodesk.Revit.DB.XYZ rvtPoint)
        {
            return new Point3d(rvtPoint.X, rvtPoint.Y, rvtPoint.Z);
        }
        public static Autodesk.Revit.DB.XYZ ToRvtPoint3d(this Point3d cadPoint)
        {
            return new Autodesk.Revit.DB.XYZ(cadPoint.X, cadPoint.Y,cadPoint.Z);
        }
        public static Point3dCollection ToCadPoint3dCollection(this IList<Autodesk.Revit.DB.XYZ> rvtPoints)
        {
            Point3dCollection point3DCollection = null;
            // A null or empty list yields null rather than an empty collection, so callers must
            // check the result before using it.
            if (rvtPoints == null || rvtPoints.Count == 0)
                return point3DCollection = null;

            point3DCollection = new Point3dCollection();
            foreach(var pnt in rvtPoints)
            {
                point3DCollection.Add(pnt.ToCadPoint3d());
            }
            return point3DCollection;
        }
        #endregion

        #region Vector to CAD Vector
        public static Vector2d ToCadVector2d(this Autodesk.Revit.DB.UV rvtVec2d)
        {
            return new Vector2d(rvtVec2d.U, rvtVec2d.V);
        }
        public static Autodesk.Revit.DB.UV ToRvtVector2d(this Vector2d cadVec2d)
        {
            return new Autodesk.Revit.DB.UV (cadVec2d.X, cadVec2d.Y);
        }
        public static Vector3d ToCadVector3d(this Autodesk.Revit.DB.XYZ rvtVec3d)
        {
            return new Vector3d(rvtVec3d.X, rvtVec3d.Y, rvtVec3d.Z);
        }
        public static Autodesk.Revit.DB.XYZ ToRvtVector3d(this Vector3d cadVec3d)
        {
            return new Autodesk.Revit.DB.XYZ(cadVec3d.X, cadVec3d.Y, cadVec3d.Z);
        }
        #endregion

        #region Plane
        public static Plane ToCadPlane(this Autodesk.Revit.DB.Plane rvtPlane)
        {
            return new Plane(rvtPlane.Origin.ToCadPoint3d(), rvtPlane.Normal.ToCadVector3d());
        }
        #endregion

        #region Matrix
        public static Matrix3d ToCadMatrix3d(this Autodesk.Revit.DB.Transform rvtMat3d)
        {
            // A null transform maps to the identity matrix instead of throwing.
            if (rvtMat3d == null)
                return Matrix3d.Identity;

            var axisX = rvtMat3d.BasisX;
            var axisY = rvtMat3d.BasisY;
            var axisZ = rvtMat3d.BasisZ;
            var origin = rvtMat3d.Origin;

            // Row-major 4x4 layout: each Revit basis vector becomes a column, the origin becomes
            // the fourth column, and the bottom row is fixed at 0 0 0 1. For example, an identity
            // basis translated by (5,0,0) gives 1,0,0,5 / 0,1,0,0 / 0,0,1,0 / 0,0,0,1.
            double[] values = new double[]{
                    axisX[0], axisY[0], axisZ[0], origin[0],
                    axisX[1], axisY[1], axisZ[1], origin[1],
                    axisX[2], axisY[2], axisZ[2], origin[2],
                    0, 0, 0, 1
                };
            return new Matrix3d(values);
        }
        public static Autodesk.Revit.DB.Transform ToRvtMatrix3d(this Matrix3d cadMat3d)
        {
            // This reverses ToCadMatrix3d. Column j of the matrix becomes basis j and the fourth
            // column becomes the origin. The matrix's bottom row is not read, so any non-affine
            // part of it is dropped.
            var transform = Autodesk.Revit.DB.Transform.Identity;
            transform.BasisX = new Autodesk.Revit.DB.XYZ(cadMat3d[0, 0], cadMat3d[1, 0], cadMat3d[2, 0]);
            transform.BasisY = new Autodesk.Revit.DB.XYZ(cadMat3d[0, 1], cadMat3d[1, 1], cadMat3d[2, 1]);
            transform.BasisZ = new Autodesk.Revit.DB.XYZ(cadMat3d[0, 2], cadMat3d[1, 2], cadMat3d[2, 2]);
            transform.Origin = new Autodesk.Revit.DB.XYZ(cadMat3d[0, 3], cadMat3d[1, 3], cadMat3d[2, 3]);
            return transform;
        }


        #endregion

        #region Extents
        public static Extents3d ToCadBoundingBox(this Autodesk.Revit.DB.BoundingBoxXYZ rvtExtent)
        {
            Extents3d extent3D = new Extents3d();
            // A null box returns a default-constructed Extents3d to which no points have been
            // added.
            if (rvtExtent == null)
                return extent3D;

            // AddPoint grows the extents to contain each point, so both corners end up inside the
            // result even if Min and Max are swapped.
            extent3D.AddPoint(rvtExtent.Min.ToCadPoint3d());
            extent3D.AddPoint(rvtExtent.Max.ToCadPoint3d());
            return extent3D;
        }
        #endregion

        public static Autodesk.Revit.DB.XYZ ToRvtPoint3d(this string str)
        {
            Autodesk.Revit.DB.XYZ rvtPoint3d = null;
            try
            {
                // The last two characters and the first character are trimmed before splitting on
                // commas. For example, "(1,2,3);" becomes "(1,2,3", then "1,2,3", then the parts
                // 1, 2 and 3. double.Parse uses the current culture.
                str = str.Remove(str.Length - 2);
                str = str.Remove(0, 1);
                var strValues = str.Split(new char[] { ',' });

               rvtPoint3d = new Autodesk.Revit.DB.XYZ(double.Parse(strValues[0]), double.Parse(strValues[1]), double.Parse(strValues[2]));

            }
            catch (Exception)
            {
            }
            // If any step throws, for example on null or short input, fewer than three parts, or a
            // part that cannot be parsed, the exception is swallowed and null is returned.
            return rvtPoint3d;
        }
    }
}
