/*
 * Writes the export model through one static objectbufnet Writer and keeps the session state
 * around it: the open status, the next object ID, a cache of written strings and the index of the
 * coordinate system. Open must succeed before WriteEntity is used; it resets the ID counter and
 * string cache and writes the identity coordinate system first. Close shuts the file and clears
 * NGfcEdoElementManager. The point and line helpers add the xyz offset and scale by
 * ProjectSetting.LinearScale, so xyz must be set before any geometry or elevation is written.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Selection = Autodesk.Revit.UI.Selection;
using braletor.objectbufnet;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// RevitWriter writing methods.
    /// </summary>
    internal static class RevitWriter
    {
        /// <summary>
        /// Offset in feet that is added to every written point and, converted with 0.3048, to each
        /// elevation.
        /// </summary>
        public static Autodesk.Revit.DB.XYZ xyz = null;

        /// <summary>
        /// Guarantees unique Strings
        /// </summary>
        private static Dictionary<string, int> dicString2Index = new Dictionary<string, int>();

        /// <summary>
        /// Next ID that WriteEntity hands to an NGfc2Object; it restarts at 0 on each Open.
        /// </summary>
        private static int IdConunter = 0;

        private enum WriterStatus
        {
            Open,
            Close,
            Unknown
        }

        public static braletor.objectbufnet.Writer g_Writer = new braletor.objectbufnet.Writer(); //MEP model

        private static int g_Coordinate = -1;

        private static WriterStatus writerStatus = WriterStatus.Unknown;

        public static int WriteString(string strValue)
        {
            // Each distinct text is written once per session, and later calls get the first index
            // back. A null strValue throws ArgumentNullException from the dictionary. Writing goes
            // straight to g_Writer, bypassing WriteEntity's open check and ID numbering.
            if (dicString2Index.ContainsKey(strValue))
            {
                return dicString2Index[strValue];
            }

            NGfc2String nGfc2String = new NGfc2String();
            nGfc2String.setValue(strValue);
            int nIndex = g_Writer.writeEntity(nGfc2String);
            dicString2Index.Add(strValue, nIndex);
            return nIndex;
        }

        public static int WriteElev(double offset)
        {
            // offset is in metres here and xyz.Z is in feet. With xyz.Z = 0, 1.2 gives
            // "Floor_Bottom_Elevation+1.200" and -0.5 gives "Floor_Bottom_Elevation-0.500".
            // Anything within 1e-6 of zero gives the bare label. Equal elevations share one string
            // through WriteString.
            offset += (xyz.Z * 0.3048);
            string strValue = offset > 0 ? "+" : "";
            string strOffset = RevitPublicFun.IsAlmostEqual(offset, 0) ? "" : (strValue + offset.ToString("f3"));
            return WriteString("Floor_Bottom_Elevation" + strOffset);
        }
        /// <summary>
        /// Coordinate system written when the writer was opened
        /// </summary>
        /// <returns></returns>
        public static int GetCoordinate3d()
        {
            // Returns -1 until the first successful Open.
            return g_Coordinate;
        }

        /// <summary>
        /// Module origin
        /// </summary>
        /// <returns></returns>
        private static int WriteCoordinate3d()
        {
            // Writes unit X, Y and Z axes at a zero origin. Each vector is written before the
            // coordinate object, which stores their indices.
            NGfc2Coordinates3d coordinates = new NGfc2Coordinates3d();

            //x-axis
            NGfc2Vector3d x = new NGfc2Vector3d();
            x.setX(1);
            x.setY(0);
            x.setZ(0);
            coordinates.setX(g_Writer.writeEntity(x));

            //y-axis
            NGfc2Vector3d y = new NGfc2Vector3d();
            y.setX(0);
            y.setY(1);
            y.setZ(0);
            coordinates.setY(g_Writer.writeEntity(y));

            //z-axis
            NGfc2Vector3d z = new NGfc2Vector3d();
            z.setX(0);
            z.setY(0);
            z.setZ(1);
            coordinates.setZ(g_Writer.writeEntity(z));

            //Origin
            NGfc2Vector3d origin = new NGfc2Vector3d();
            origin.setX(0);
            origin.setY(0);
            origin.setZ(0);
            coordinates.setOrigin(g_Writer.writeEntity(origin));

            return g_Writer.writeEntity(coordinates);
        }

        public static int WriteArc2d(Arc arc)
        {
            NGfc2Arc2d gArc = new NGfc2Arc2d();
            gArc.setCenterPt(WritePoint2d(arc.Center));
            gArc.setRadius(arc.Radius * ProjectSetting.LinearScale);

            NGfc2Intervald interval = new NGfc2Intervald();

            //Assuming elevate has been satisfied
            XYZ ptOrigion = arc.Center + xyz;
            XYZ pt1 = arc.GetEndPoint(0) + xyz;
            XYZ pt2 = arc.GetEndPoint(1) + xyz;
            XYZ vect1 = pt1 - ptOrigion;
            XYZ vect2 = pt2 - ptOrigion;
            XYZ vectOrigin = XYZ.BasisX;
            // AngleTo gives 0 to π, so ends below the centre are mapped to 2π minus that angle to
            // cover a full turn from +X. An end level with the centre on the +X side therefore
            // comes out as 2π, not 0.
            double dbAngle1 = vect1.AngleTo(vectOrigin);
            double dbAngle2 = vect2.AngleTo(vectOrigin);
            dbAngle1 = pt1.Y > ptOrigion.Y ? dbAngle1 : (2 * Math.PI - dbAngle1);
            dbAngle2 = pt2.Y > ptOrigion.Y ? dbAngle2 : (2 * Math.PI - dbAngle2);

            int nArcType = RevitGeometryUtil.GeometryUtil.GetArcType(arc);
            // The parity of GetArcType picks the sense. Even gives clock sign -1 and raises the
            // start angle by 2π if it is below the end; odd gives +1 and raises the end angle if
            // it is below the start.
            double dir = (nArcType % 2 == 0 ? -1.0 : 1.0);
            gArc.setClockSign(nArcType % 2 == 0 ? -1 : 1);
            if (dir < 0)
            {
                if (dbAngle1 < dbAngle2) dbAngle1 += 2 * Math.PI;
            }
            else
            {
                if (dbAngle1 > dbAngle2) dbAngle2 += 2 * Math.PI;
            }

            // The range is arc length along the circle, angle × radius × LinearScale, negated for
            // the -1 sense. For example, a +1 arc from 3π/2 to π/2 first becomes 3π/2 to 5π/2.
            interval.setMin(dbAngle1 * arc.Radius * ProjectSetting.LinearScale * dir);
            interval.setMax(dbAngle2 * arc.Radius * ProjectSetting.LinearScale * dir);
            gArc.setRange(WriteEntity(interval));
            return g_Writer.writeEntity(gArc);
        }

        public static int WriteLine2d(XYZ ptStart, XYZ ptEnd)
        {
            ptStart += xyz;
            ptEnd += xyz;
            NGfc2Line2d nGfc2Line2d = new NGfc2Line2d();
            NGfc2Vector2d pStartPt = new NGfc2Vector2d();
            pStartPt.setX(ptStart.X * ProjectSetting.LinearScale);
            pStartPt.setY(ptStart.Y * ProjectSetting.LinearScale);
            NGfc2Vector2d pEndPt = new NGfc2Vector2d();
            pEndPt.setX(ptEnd.X * ProjectSetting.LinearScale);
            pEndPt.setY(ptEnd.Y * ProjectSetting.LinearScale);
            // The lower end is written as the start point. When both ends have the same height,
            // the end point is written first.
            if (ptStart.Z < ptEnd.Z)
            {
                nGfc2Line2d.setStartPt(g_Writer.writeEntity(pStartPt));
                nGfc2Line2d.setEndPt(g_Writer.writeEntity(pEndPt));
            }
            else
            {
                nGfc2Line2d.setStartPt(g_Writer.writeEntity(pEndPt));
                nGfc2Line2d.setEndPt(g_Writer.writeEntity(pStartPt));
            }

            return g_Writer.writeEntity(nGfc2Line2d);
        }

        public static int WritePoint2d(Autodesk.Revit.DB.XYZ pt)
        {
            pt += xyz;
            NGfc2Vector2d nGfc2Vector2d = new NGfc2Vector2d();
            nGfc2Vector2d.setX(pt.X * ProjectSetting.LinearScale);
            nGfc2Vector2d.setY(pt.Y * ProjectSetting.LinearScale);

            return g_Writer.writeEntity(nGfc2Vector2d);
        }

        public static int WritePoint2d(RevitGeometryUtil.Pt2D pt)
        {
            NGfc2Vector2d nGfc2Vector2d = new NGfc2Vector2d();
            nGfc2Vector2d.setX(pt.X + xyz.X * ProjectSetting.LinearScale);
            // These coordinates are already in millimetres; the offset is in feet and is scaled
            // before it is added.
            nGfc2Vector2d.setY(pt.Y + xyz.Y * ProjectSetting.LinearScale);

            return g_Writer.writeEntity(nGfc2Vector2d);
        }

        public static int WriteEntity(Entity entity)
        {
            // This check comes before the null test, so even a null entity throws when the writer
            // is not open.
            if (writerStatus != WriterStatus.Open)
            {
                throw new InvalidOperationException("Writer is not turned on, writing is forbidden.");
            }

            if (entity == null)
            {

                return -1;
            }

            // NGfc2Object entities get sequential IDs starting from 0; other entities are written
            // without one.
            if (typeof(NGfc2Object).IsAssignableFrom(entity.GetType()))
            {
                NGfc2Object gfcEntity = entity as NGfc2Object;
                gfcEntity.setID(IdConunter);
                IdConunter++;

                return g_Writer.writeEntity(gfcEntity);
            }

            return g_Writer.writeEntity(entity);
        }

        public static bool Open(string sFileName, bool bIsBinary, string sFileSchema, string sProductCode)
        {
            // Opening twice without Close throws. A failed open leaves the status Unknown, so Open
            // can be tried again.
            if (writerStatus == WriterStatus.Open)
            {
                throw new InvalidOperationException("Writer is on!");
            }

            if (g_Writer.open(sFileName, bIsBinary, sFileSchema, sProductCode))
            {
                writerStatus = WriterStatus.Open;
                // Reset runs only after a successful open and clears the IDs and cached strings
                // that belonged to the previous file.
                Reset();
                //Notes: coordinate must be at the end of this method, or the model output will be wrong
                g_Coordinate = WriteCoordinate3d();
                return true;
            }

            writerStatus = WriterStatus.Unknown;
            return false;
        }

        public static void Close()
        {
            // Only a closed status is rejected, so Close after a failed Open, or before any Open,
            // still calls g_Writer.close(). The string cache is kept until the next Open resets
            // it.
            if (writerStatus == WriterStatus.Close)
            {
                throw new InvalidOperationException("Writer is off!");
            }

            g_Writer.close();
            writerStatus = WriterStatus.Close;
            NGfcEdoElementManager.Clear();
        }

        private static void Reset()
        {
            IdConunter = 0;
            dicString2Index.Clear();
            //NGfc2Object Need Clear
            NGfcEdoElementManager.Clear();
        }
    }
}
