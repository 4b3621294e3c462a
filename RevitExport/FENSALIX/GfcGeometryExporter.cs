/*
 * Converts Revit geometry (points, curves, faces, solids and section profiles) into GFC entities
 * written through a GfcWriter. Most Export methods write child entities first and then build the
 * parent from the integer ids the writer returns. Coordinates are mostly multiplied by
 * ExportUtils.MMSCALE and rounded to 8 decimals, while unit directions are written unscaled. Curve
 * exporters are reached through ExportCurve2d and ExportCurve3d, which dispatch on the runtime
 * type name, and the surface, body and section exporters build on them. A process-wide cache in
 * RelationshipCenter maps some written 2D vectors and sections to their ids, so a repeated value
 * reuses one entity. Brep export must write all faces of a solid before its edges, because face
 * export fills the edge lookup maps that edge export reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using braletor.objectbufnet;
using Revit2GFCWriter;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using GeometryUtil = RevitGeometryUtil.GeometryUtil;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCOperation;
using RevitAnalyzer.RevitConverter.Entity;

namespace RevitExport.FENSALIX
{
    public partial class GfcGeometryExporter
    {
        #region export of primary geometries

        /// <summary>
        /// Drops Z, then multiplies X and Y by MMSCALE and rounds them to 8 decimals before the
        /// cache lookup, so points that round to the same scaled values share one written entity
        /// and id. The cache lives in the RelationshipCenter singleton and is shared with
        /// ExportPointSection and ExportSumpHostSection, so it persists across calls. Whatever
        /// equality the cache uses for GfcVector2d decides what counts as a repeat.
        /// </summary>
        public static int ExportVector2d(GfcWriter pWriter, XYZ pSrc)
        {
            GfcVector2d vector2D = new GfcVector2d();

            vector2D.setX(Math.Round(pSrc.X * ExportUtils.MMSCALE, 8));
            vector2D.setY(Math.Round(pSrc.Y * ExportUtils.MMSCALE, 8));
            int cacheID = -1;
            // The lookup happens after rounding, so differences below 1e-8 in the scaled values
            // collapse into one key. The new id is added only after WriteEntity returns, so a
            // write that throws leaves no cache entry.
            if (RelationshipCenter.GetInstance().Caches.ContainsKey(vector2D))
            {
                return RelationshipCenter.GetInstance().Caches[vector2D];
            }
            cacheID = pWriter.WriteEntity(vector2D);
            RelationshipCenter.GetInstance().Caches.Add(vector2D, cacheID);
            return cacheID;
        }

        /// <summary>
        /// Works like the overload above, but first maps the point through transform with OfPoint,
        /// so the transform's translation applies. The cache key is the transformed, scaled and
        /// rounded result.
        /// </summary>
        public static int ExportVector2d(GfcWriter pWriter, XYZ pSrc, Transform transform)
        {
            pSrc = transform.OfPoint(pSrc);
            GfcVector2d vector2D = new GfcVector2d();

            vector2D.setX(Math.Round(pSrc.X * ExportUtils.MMSCALE, 8));
            vector2D.setY(Math.Round(pSrc.Y * ExportUtils.MMSCALE, 8));
            int cacheID = -1;
            if (RelationshipCenter.GetInstance().Caches.ContainsKey(vector2D))
            {
                return RelationshipCenter.GetInstance().Caches[vector2D];
            }
            cacheID = pWriter.WriteEntity(vector2D);
            RelationshipCenter.GetInstance().Caches.Add(vector2D, cacheID);
            return cacheID;
        }

        /// <summary>
        /// Writes X and Y unscaled and rounded to 8 decimals, with no cache and no normalising step
        /// of its own; ExportEllipse2d passes a direction it has already normalised. Z is ignored.
        /// </summary>
        public static int ExportVectorNormalize2d(GfcWriter pWriter, XYZ pSrc)
        {
            NGfc2Vector2d vector2D = new NGfc2Vector2d();
            vector2D.setX(Math.Round(pSrc.X, 8));
            vector2D.setY(Math.Round(pSrc.Y, 8));
            return pWriter.WriteEntity(vector2D);
        }

        /// <summary>
        /// Takes a point whose coordinates are already in scaled output units. Dividing by MMSCALE
        /// returns it to model units so that transform can be applied, and multiplying again
        /// restores the scale. With Transform.Identity, as ExportPointSection uses, a point (100,
        /// 50) comes back as (100, 50) up to rounding. Unlike the XYZ overloads, this one skips the
        /// cache, so every call writes a new entity.
        /// </summary>
        public static int ExportVector2d(GfcWriter pWriter, RevitGeometryUtil.Pt2D pt, Transform transform)
        {
            XYZ pSrc = new XYZ(pt.X / ExportUtils.MMSCALE, pt.Y / ExportUtils.MMSCALE, 0);
            pSrc = transform.OfPoint(pSrc);
            GfcVector2d vector2D = new GfcVector2d();
            vector2D.setX(Math.Round(pSrc.X * ExportUtils.MMSCALE, 8));
            vector2D.setY(Math.Round(pSrc.Y * ExportUtils.MMSCALE, 8));
            int cacheID = -1;
            cacheID = pWriter.WriteEntity(vector2D);
            return cacheID;
        }

        /// <summary>
        /// Multiplies all three coordinates by MMSCALE and rounds them to 8 decimals. No cache is
        /// consulted, so each call writes a fresh entity, even for a repeated point.
        /// </summary>
        public static int ExportVector3d(GfcWriter pWriter, XYZ pSrc)
        {
            GfcVector3d vector3D = new GfcVector3d();

            vector3D.setX(Math.Round(pSrc.X * ExportUtils.MMSCALE, 8));
            vector3D.setY(Math.Round(pSrc.Y * ExportUtils.MMSCALE, 8));
            vector3D.setZ(Math.Round(pSrc.Z * ExportUtils.MMSCALE, 8));

            int cacheID = -1;

            cacheID = pWriter.WriteEntity(vector3D);

            return cacheID;
        }

        /// <summary>
        /// Applies transform with OfPoint, translation included, before scaling and rounding. No
        /// cache is consulted.
        /// </summary>
        public static int ExportVector3d(GfcWriter pWriter, XYZ pSrc, Transform transform)
        {
            GfcVector3d vector3D = new GfcVector3d();
            pSrc = transform.OfPoint(pSrc);
            vector3D.setX(Math.Round(pSrc.X * ExportUtils.MMSCALE, 8));
            vector3D.setY(Math.Round(pSrc.Y * ExportUtils.MMSCALE, 8));
            vector3D.setZ(Math.Round(pSrc.Z * ExportUtils.MMSCALE, 8));

            int cacheID = -1;

            cacheID = pWriter.WriteEntity(vector3D);

            return cacheID;
        }

        /// <summary>
        /// Normalises the direction and writes it without MMSCALE, because a unit vector has no
        /// length to convert. The plane and curve-frame exporters use it for their axes.
        /// </summary>
        public static int ExportNormalVector3d(GfcWriter pWriter, XYZ pSrc)
        {
            GfcVector3d vector3D = new GfcVector3d();
            pSrc = pSrc.Normalize();
            vector3D.setX(Math.Round(pSrc.X, 8));
            vector3D.setY(Math.Round(pSrc.Y, 8));
            vector3D.setZ(Math.Round(pSrc.Z, 8));

            int cacheID = -1;

            cacheID = pWriter.WriteEntity(vector3D);

            return cacheID;
        }

        /// <summary>
        /// Writes the components unscaled and unnormalised, rounded to 8 decimals, into an
        /// NGfc2Vector3d instead of the GfcVector3d that the other 3D point exporters use.
        /// </summary>
        public static int ExportVectorNormalize3d(GfcWriter pWriter, XYZ pSrc)
        {
            NGfc2Vector3d vector3D = new NGfc2Vector3d();

            vector3D.setX(Math.Round(pSrc.X, 8));
            vector3D.setY(Math.Round(pSrc.Y, 8));
            vector3D.setZ(Math.Round(pSrc.Z, 8));

            return pWriter.WriteEntity(vector3D);
        }

        /// <summary>
        /// Multiplies both ends by MMSCALE, with no rounding and no reordering, so a min above max
        /// is written exactly as given. ExportCoedge passes −10000 and 10000, and these are scaled
        /// too.
        /// </summary>
        public static int ExportIntervald(GfcWriter pWriter, double min, double max)
        {
            NGfc2Intervald interval = new NGfc2Intervald();
            interval.setMin(min * ExportUtils.MMSCALE);
            interval.setMax(max * ExportUtils.MMSCALE);
            return pWriter.WriteEntity(interval);
        }

        /// <summary>
        /// Writes each axis and the origin exactly as given, with no scaling or rounding, then
        /// writes the frame that references the four ids. Callers that need the origin in output
        /// units scale it themselves; the spiral, bevel and cylinder exporters pass BasePoint or
        /// Origin multiplied by MMSCALE.
        /// </summary>
        public static int ExportCoordinates3d(GfcWriter pWriter, XYZ xAxis, XYZ yAxis, XYZ zAxis, XYZ origin)
        {
            NGfc2Coordinates3d coord = new NGfc2Coordinates3d();
            NGfc2Vector3d x_axis = new NGfc2Vector3d();
            x_axis.setX(xAxis.X);
            x_axis.setY(xAxis.Y);
            x_axis.setZ(xAxis.Z);
            coord.setX(pWriter.WriteEntity(x_axis));

            NGfc2Vector3d y_axis = new NGfc2Vector3d();
            y_axis.setX(yAxis.X);
            y_axis.setY(yAxis.Y);
            y_axis.setZ(yAxis.Z);
            coord.setY(pWriter.WriteEntity(y_axis));

            NGfc2Vector3d z_axis = new NGfc2Vector3d();
            z_axis.setX(zAxis.X);
            z_axis.setY(zAxis.Y);
            z_axis.setZ(zAxis.Z);
            coord.setZ(pWriter.WriteEntity(z_axis));

            NGfc2Vector3d ori = new NGfc2Vector3d();
            ori.setX(origin.X);
            ori.setY(origin.Y);
            ori.setZ(origin.Z);
            coord.setOrigin(pWriter.WriteEntity(ori));

            return pWriter.WriteEntity(coord);
        }

        /// <summary>
        /// 2D counterpart of ExportCoordinates3d: components are rounded to 8 decimals but not
        /// scaled, Z values are dropped, and nothing is cached.
        /// </summary>
        public static int ExportCoordinates2d(GfcWriter pWriter, XYZ xAxis, XYZ yAxis, XYZ origin)
        {
            NGfc2Coordinates2d coord = new NGfc2Coordinates2d();
            NGfc2Vector2d x_axis = new NGfc2Vector2d();
            x_axis.setX(Math.Round(xAxis.X, 8));
            x_axis.setY(Math.Round(xAxis.Y, 8));
            coord.setX(pWriter.WriteEntity(x_axis));

            NGfc2Vector2d y_axis = new NGfc2Vector2d();
            y_axis.setX(Math.Round(yAxis.X, 8));
            y_axis.setY(Math.Round(yAxis.Y, 8));
            coord.setY(pWriter.WriteEntity(y_axis));

            NGfc2Vector2d ori = new NGfc2Vector2d();
            ori.setX(Math.Round(origin.X, 8));
            ori.setY(Math.Round(origin.Y, 8));
            coord.setOrigin(pWriter.WriteEntity(ori));

            return pWriter.WriteEntity(coord);
        }

        /// <summary>
        /// Both corners go through ExportVector3d, so the box is scaled and rounded like any other
        /// point and is written as fresh entities.
        /// </summary>
        public static int ExportBox3d(GfcWriter pWriter, BoundingBoxXYZ pSrc)
        {
            NGfc2Box3d box = new NGfc2Box3d();
            box.setMin(ExportVector3d(pWriter, pSrc.Min));
            box.setMax(ExportVector3d(pWriter, pSrc.Max));

            return pWriter.WriteEntity(box);
        }

        /// <summary>
        /// Puts U and V into X and Y with Z = 0 and scales them by MMSCALE like model coordinates.
        /// exportFace uses this overload for a face's parameter-space bounds.
        /// </summary>
        public static int ExportBox3d(GfcWriter pWriter, BoundingBoxUV pSrc)
        {
            NGfc2Box3d box = new NGfc2Box3d();
            box.setMin(ExportVector3d(pWriter, new XYZ(pSrc.Min.U, pSrc.Min.V, 0)));
            box.setMax(ExportVector3d(pWriter, new XYZ(pSrc.Max.U, pSrc.Max.V, 0)));
            return pWriter.WriteEntity(box);
        }

        /// <summary>
        /// Only the two end points are passed on, so the line's Z values are discarded by the point
        /// overload below.
        /// </summary>
        public static int ExportLine2d(GfcWriter pWriter, Line pSrc)
        {
            return ExportLine2d(pWriter, pSrc.GetEndPoint(0), pSrc.GetEndPoint(1));
        }

        /// <summary>
        /// Builds the start and end vectors directly instead of through ExportVector2d, so they are
        /// scaled and rounded but never cached. Each line writes two new point entities before the
        /// line entity that refers to them.
        /// </summary>
        public static int ExportLine2d(GfcWriter pWriter, XYZ ptStart, XYZ ptEnd)
        {
            NGfc2Line2d line = new NGfc2Line2d();
            NGfc2Vector2d pt_start = new NGfc2Vector2d();
            pt_start.setX(Math.Round(ptStart.X * ExportUtils.MMSCALE, 8));
            pt_start.setY(Math.Round(ptStart.Y * ExportUtils.MMSCALE, 8));

            NGfc2Vector2d pt_end = new NGfc2Vector2d();
            pt_end.setX(Math.Round(ptEnd.X * ExportUtils.MMSCALE, 8));
            pt_end.setY(Math.Round(ptEnd.Y * ExportUtils.MMSCALE, 8));

            line.setStartPt(pWriter.WriteEntity(pt_start));
            line.setEndPt(pWriter.WriteEntity(pt_end));
            return pWriter.WriteEntity(line);
        }

        /// <summary>
        /// Same as the XYZ overload, for ZenbeZa Point2D inputs, whose coordinates are also
        /// multiplied by MMSCALE.
        /// </summary>
        public static int ExportLine2d(GfcWriter pWriter, ZenbeZa.GModel.Geometry.Point2D ptStart, ZenbeZa.GModel.Geometry.Point2D ptEnd)
        {
            NGfc2Line2d line = new NGfc2Line2d();
            NGfc2Vector2d pt_start = new NGfc2Vector2d();
            pt_start.setX(Math.Round(ptStart.X * ExportUtils.MMSCALE, 8));
            pt_start.setY(Math.Round(ptStart.Y * ExportUtils.MMSCALE, 8));

            NGfc2Vector2d pt_end = new NGfc2Vector2d();
            pt_end.setX(Math.Round(ptEnd.X * ExportUtils.MMSCALE, 8));
            pt_end.setY(Math.Round(ptEnd.Y * ExportUtils.MMSCALE, 8));

            line.setStartPt(pWriter.WriteEntity(pt_start));
            line.setEndPt(pWriter.WriteEntity(pt_end));
            return pWriter.WriteEntity(line);
        }

        /// <summary>
        /// Writes both ends scaled by MMSCALE and rounded to 8 decimals, then orders them by height
        /// before writing.
        /// </summary>
        public static int ExportLine3d(GfcWriter pWriter, Line pSrc)
        {
            NGfc2Line3d line = new NGfc2Line3d();

            XYZ ptStart = pSrc.GetEndPoint(0);
            XYZ ptEnd = pSrc.GetEndPoint(1);

            NGfc2Vector3d pt_start = new NGfc2Vector3d();
            pt_start.setX(Math.Round(ptStart.X * ExportUtils.MMSCALE, 8));
            pt_start.setY(Math.Round(ptStart.Y * ExportUtils.MMSCALE, 8));
            pt_start.setZ(Math.Round(ptStart.Z * ExportUtils.MMSCALE, 8));

            NGfc2Vector3d pt_end = new NGfc2Vector3d();
            pt_end.setX(Math.Round(ptEnd.X * ExportUtils.MMSCALE, 8));
            pt_end.setY(Math.Round(ptEnd.Y * ExportUtils.MMSCALE, 8));
            pt_end.setZ(Math.Round(ptEnd.Z * ExportUtils.MMSCALE, 8));

            // The end with the lower Z becomes the start. When the Z values are equal, the else
            // branch swaps the ends, so a horizontal line from A to B is written as B to A.
            if (ptStart.Z < ptEnd.Z)
            {
                line.setStartPt(pWriter.WriteEntity(pt_start));
                line.setEndPt(pWriter.WriteEntity(pt_end));
            }
            else
            {
                line.setStartPt(pWriter.WriteEntity(pt_end));
                line.setEndPt(pWriter.WriteEntity(pt_start));
            }
            return pWriter.WriteEntity(line);
        }

        /// <summary>
        /// Writes the arc as a centre, a radius, a clock sign and a range whose ends are arc
        /// lengths. Each range end is the polar angle of an end point, measured from global X,
        /// multiplied by the radius, MMSCALE and the clock sign. The centre's Z is dropped, and
        /// only X and Y positions take part in the angle test.
        /// </summary>
        public static int ExportArc2d(GfcWriter pWriter, Arc arc)
        {
            NGfc2Arc2d arc2d = new NGfc2Arc2d();
            arc2d.setCenterPt(ExportVector2d(pWriter, arc.Center));
            arc2d.setRadius(Math.Round(arc.Radius * ExportUtils.MMSCALE, 8));

            // Only the parity of GetArcType's result is used. An even code gives clockSign −1 and
            // an odd code gives +1, and the same sign later multiplies both range ends.
            int nArcType = GeometryUtil.GetArcType(arc);
            //全部转换为逆时针方向的圆弧
            double clockSign = (nArcType % 2 == 0 ? -1 : 1);
            arc2d.setClockSign((int)clockSign);

            NGfc2Intervald interval = new NGfc2Intervald();
            XYZ OCenter = arc.Center;
            double sAngle = 0;
            double eAngle = 0;

            //存在圆弧为全圆的情况
            if (arc.IsBound)
            {
                // AngleTo returns an unsigned angle between 0 and π, so it cannot tell a point
                // above the centre from one below it until the Y test that follows.
                XYZ sPt = arc.GetEndPoint(0);
                XYZ ePt = arc.GetEndPoint(1);
                XYZ sCenter = sPt - OCenter;
                XYZ eCenter = ePt - OCenter;
                XYZ refDirection = XYZ.BasisX;

                //参考方向与起点终点向量的夹角
                sAngle = Math.Round(sCenter.AngleTo(refDirection), 8);
                eAngle = Math.Round(eCenter.AngleTo(refDirection), 8);

                //简易的计算情况，Other方法中获取参考向量方向，然后与开始点向量做叉积，得到垂直于的向量Normal，与实际圆弧Normal比较方向，决定角度是否取反值
                sAngle = Math.Round(sPt.Y > OCenter.Y ? sAngle : 2 * Math.PI - sAngle, 8);
                // A point whose Y is not above the centre's Y maps to 2π − angle, which puts every
                // angle in (0, 2π]. Example: centre (0,0) and start (0,1) keeps π/2, while end
                // (0,−1) becomes 2π − π/2 = 3π/2. A point level with the centre also takes the 2π
                // − angle branch, so one on the +X side becomes 2π instead of 0.
                eAngle = Math.Round(ePt.Y > OCenter.Y ? eAngle : 2 * Math.PI - eAngle, 8);
                //统一调整为逆时针方向带下
                if (clockSign < 0)
                {
                    // With clockSign −1 the start must not lie below the end, so 2π is added to a
                    // smaller start. With +1, 2π is added to an end that lies below the start.
                    // Continuing the example: with +1, π/2 and 3π/2 stay as they are; with −1, the
                    // start becomes π/2 + 2π = 5π/2.
                    if (sAngle < eAngle)
                    {
                        sAngle += 2 * Math.PI;
                    }
                }
                else
                {
                    if (sAngle > eAngle)
                    {
                        eAngle += 2 * Math.PI;
                    }
                }
            }
            else
            {
                // An unbound arc is a full circle and is exported with angles 0 to 2π.
                sAngle = Math.Round(0.0, 8);
                eAngle = Math.Round(2 * Math.PI, 8);
            }


            // Multiplying by the radius turns angles into arc lengths. Example: radius 2, angles
            // π/2 and 3π/2, clockSign +1 give min π·MMSCALE and max 3π·MMSCALE. With clockSign −1,
            // both ends are negated.
            double dMin = sAngle * arc.Radius * ExportUtils.MMSCALE * clockSign;
            double dMax = eAngle * arc.Radius * ExportUtils.MMSCALE * clockSign;
            interval.setMin(dMin);
            interval.setMax(dMax);

            arc2d.setRange(pWriter.WriteEntity(interval));

            return pWriter.WriteEntity(arc2d);
        }

        /// <summary>
        /// Computes centre, radius and range exactly as ExportArc2d does, including the
        /// parity-based sign that multiplies the range ends.
        /// </summary>
        public static int ExportBeamArc2d(GfcWriter pWriter, Arc arc)
        {
            NGfc2Arc2d arc2d = new NGfc2Arc2d();
            arc2d.setCenterPt(ExportVector2d(pWriter, arc.Center));
            arc2d.setRadius(Math.Round(arc.Radius * ExportUtils.MMSCALE, 8));
            int nArcType = GeometryUtil.GetArcType(arc);
            //全部转换为逆时针方向的圆弧
            double clockSign = (nArcType % 2 == 0 ? -1 : 1);
            // The written clock sign is always 1, even when clockSign is −1 and the range below is
            // negated.
            arc2d.setClockSign(1);

            NGfc2Intervald interval = new NGfc2Intervald();
            XYZ OCenter = arc.Center;
            double sAngle = 0;
            double eAngle = 0;

            //存在圆弧为全圆的情况
            if (arc.IsBound)
            {
                XYZ sPt = arc.GetEndPoint(0);
                XYZ ePt = arc.GetEndPoint(1);
                XYZ sCenter = sPt - OCenter;
                XYZ eCenter = ePt - OCenter;
                XYZ refDirection = XYZ.BasisX;

                //参考方向与起点终点向量的夹角
                sAngle = Math.Round(sCenter.AngleTo(refDirection), 8);
                eAngle = Math.Round(eCenter.AngleTo(refDirection), 8);

                //简易的计算情况，Other方法中获取参考向量方向，然后与开始点向量做叉积，得到垂直于的向量Normal，与实际圆弧Normal比较方向，决定角度是否取反值
                sAngle = Math.Round(sPt.Y > OCenter.Y ? sAngle : 2 * Math.PI - sAngle, 8);
                eAngle = Math.Round(ePt.Y > OCenter.Y ? eAngle : 2 * Math.PI - eAngle, 8);
                //统一调整为逆时针方向带下
                if (clockSign < 0)
                {
                    if (sAngle < eAngle)
                    {
                        sAngle += 2 * Math.PI;
                    }
                }
                else
                {
                    if (sAngle > eAngle)
                    {
                        eAngle += 2 * Math.PI;
                    }
                }
            }
            else
            {
                sAngle = Math.Round(0.0, 8);
                eAngle = Math.Round(2 * Math.PI, 8);
            }


            double dMin = sAngle * arc.Radius * ExportUtils.MMSCALE * clockSign;
            double dMax = eAngle * arc.Radius * ExportUtils.MMSCALE * clockSign;
            interval.setMin(dMin);
            interval.setMax(dMax);

            arc2d.setRange(pWriter.WriteEntity(interval));
            return pWriter.WriteEntity(arc2d);
        }

        /// <summary>
        /// Moves an arc or ellipse into its own frame (X and Y directions, normal and centre), so
        /// the curve lies in the local XY plane around the origin. It then writes that frame as
        /// plane info and the flattened curve through ExportCurve2d. For any other curve type the
        /// plane info stays empty and the curve is written in model coordinates.
        /// </summary>
        public static int ExportPlaneCurve3d(GfcWriter pWriter, Curve curve)
        {
            NGfc2PlaneCurve3d curve3d = new NGfc2PlaneCurve3d();
            NGfc2PlaneInfo planeInfo = new NGfc2PlaneInfo();
            Transform transform = Transform.Identity;
            if (curve is Arc)
            {
                Arc arc = curve as Arc;
                transform.BasisX = arc.XDirection;
                transform.BasisY = arc.YDirection;
                transform.BasisZ = arc.Normal;
                transform.Origin = arc.Center;
                // CreateTransformed with the inverse frame maps the centre to the origin and the
                // normal to +Z. This is what lets ExportCurve2d drop Z without losing the curve's
                // shape.
                curve = curve.CreateTransformed(transform.Inverse);
                planeInfo.setDirX(ExportNormalVector3d(pWriter, arc.XDirection));
                planeInfo.setDirY(ExportNormalVector3d(pWriter, arc.YDirection));

                // The position goes through ExportVector3d, so the centre is scaled by MMSCALE
                // while the two directions stay unit vectors.
                planeInfo.setPos(ExportVector3d(pWriter, arc.Center));

            }


            if (curve is Ellipse)
            {
                Ellipse ellipse = curve as Ellipse;
                transform.BasisX = ellipse.XDirection;
                transform.BasisY = ellipse.YDirection;
                transform.BasisZ = ellipse.Normal;
                transform.Origin = ellipse.Center;
                curve = curve.CreateTransformed(transform.Inverse);

                planeInfo.setDirX(ExportNormalVector3d(pWriter, ellipse.XDirection));
                planeInfo.setDirY(ExportNormalVector3d(pWriter, ellipse.YDirection));

                planeInfo.setPos(ExportVector3d(pWriter, ellipse.Center));
            }
            curve3d.setPlane(pWriter.WriteEntity(planeInfo));
            curve3d.setPlaneCurve(ExportCurve2d(pWriter, curve));
            return pWriter.WriteEntity(curve3d);
        }

        /// <summary>
        /// Writes centre, radii, major axis, clock sign and range for an ellipse. End-point angles
        /// are measured from the ellipse's own X direction instead of the global X axis used for
        /// arcs.
        /// </summary>
        public static int ExportEllipse2d(GfcWriter pWriter, Autodesk.Revit.DB.Ellipse pSrc)
        {
            NGfc2Ellipse2d ellipse2d = new NGfc2Ellipse2d();
            ellipse2d.setCenterPt(ExportVector2d(pWriter, pSrc.Center));
            // Radii are converted to millimetres through UnitConverter instead of MMSCALE, and
            // they are not rounded.
            ellipse2d.setdMajorRad(UnitConverter.CovertFromAPI(pSrc.RadiusX, DisplayUnitType.DUT_MILLIMETERS));
            ellipse2d.setdMinorRad(UnitConverter.CovertFromAPI(pSrc.RadiusY, DisplayUnitType.DUT_MILLIMETERS));
            ellipse2d.setMajorAxis(ExportVectorNormalize2d(pWriter, pSrc.XDirection.Normalize()));

            NGfc2Intervald interval = new NGfc2Intervald();

            //存在圆弧不是全圆的情况，此处仅做完整ellipse的处理
            XYZ CCenter = pSrc.Center;
            XYZ sPt = pSrc.GetEndPoint(0);
            XYZ ePt = pSrc.GetEndPoint(1);
            XYZ sCenter = sPt - CCenter;
            XYZ eCenter = ePt - CCenter;
            XYZ mainDir = pSrc.XDirection.Normalize();

            // As for arcs, AngleTo gives 0 to π, and the next two lines extend it to (0, 2π] by
            // comparing each end point's global Y with the centre's Y.
            double sAngle = Math.Round(sCenter.AngleTo(mainDir), 8);
            double eAngle = Math.Round(eCenter.AngleTo(mainDir), 8);

            //如果起点大于中心点，X不变，如果起点小于中心点，2*pi-angle
            sAngle = Math.Round(sPt.Y > CCenter.Y ? sAngle : 2 * Math.PI - sAngle, 8);
            eAngle = Math.Round(ePt.Y > CCenter.Y ? eAngle : 2 * Math.PI - eAngle, 8);

            //计算椭圆的方向值
            double check = Math.Round(pSrc.YDirection.Y);
            //相等说明YDirection处为Y轴上方，不相等说明YDirection处为Y轴下方
            if (check.Equals(0))
            {
                // Math.Round to the nearest integer leaves −1, 0 or 1 for a unit direction
                // component. When YDirection's Y rounds to 0, the sign of XDirection's Y is used
                // instead. If both round to 0, check is 0 and both range ends below become 0.
                check = Math.Round(pSrc.XDirection.Y);
            }
            // The clock sign written to the entity comes from the parity of GetEllipseType, as for
            // arcs. The wrap step and the range sign below use check instead.
            int nArcType = GeometryUtil.GetEllipseType(pSrc);
            //全部转换为逆时针方向的圆弧
            double clockSign = (nArcType % 2 == 0 ? -1 : 1);
            ellipse2d.setClockSign((int)clockSign);
            // A negative check adds 2π to a start lying below the end; otherwise 2π is added to an
            // end lying below the start.
            if (check < 0)
            {
                if (sAngle < eAngle)
                {
                    sAngle += 2 * Math.PI;
                }
            }
            else
            {
                if (sAngle > eAngle)
                {
                    eAngle += 2 * Math.PI;
                }
            }

            // Both ends are angle × RadiusX × MMSCALE × check. Example: angles 0.5 and 2, RadiusX
            // 3 and check 1 give 1.5·MMSCALE and 6·MMSCALE.
            double dMin = sAngle * pSrc.RadiusX * ExportUtils.MMSCALE * check;
            double dMax = eAngle * pSrc.RadiusX * ExportUtils.MMSCALE * check;
            interval.setMin(dMin);
            interval.setMax(dMax);

            ellipse2d.setRange(pWriter.WriteEntity(interval));

            return pWriter.WriteEntity(ellipse2d);
        }

        /// <summary>
        /// Copies degree, weighted control points and knots in source order. Weights is indexed
        /// alongside CtrlPoints, so the two lists are read in step. Control points are projected to
        /// XY and go through the cached ExportVector2d, while knots are written as raw parameter
        /// values.
        /// </summary>
        public static int ExportNurbsCurve2d(GfcWriter pWriter, NurbSpline pSrc)
        {
            NGfc2NurbsCurve2d nurbsCurve2d = new NGfc2NurbsCurve2d();

            nurbsCurve2d.setDegree(pSrc.Degree);

            int nCrlPtSize = pSrc.CtrlPoints.Count;
            for (int i = 0; i < nCrlPtSize; i++)
            {
                nurbsCurve2d.addCtrlPts(ExportNurbsCtrlPt2d(
                    pWriter, pSrc.CtrlPoints[i], pSrc.Weights[i]));
            }

            int nKnotSize = pSrc.Knots.Size;
            for (int i = 0; i < nKnotSize; i++)
            {
                nurbsCurve2d.addKnots(pSrc.Knots[i]);
            }
            return pWriter.WriteEntity(nurbsCurve2d);
        }

        /// <summary>
        /// Each control point carries its point, tangent and parameter. Tangents also go through
        /// ExportVector2d, so they are scaled by MMSCALE, rounded and cached exactly like points.
        /// Tangents and Parameters are indexed alongside ControlPoints.
        /// </summary>
        public static int ExportHermiteCurve2d(GfcWriter pWriter, HermiteSpline pSrc)
        {
            NGfc2HermiteCurve2d hermiteSpline2d = new NGfc2HermiteCurve2d();

            int nCrlPtSize = pSrc.ControlPoints.Count;
            for (int i = 0; i < nCrlPtSize; i++)
            {
                NGfc2HermiteCtrlPt2d hermiteCtrlPt2d = new NGfc2HermiteCtrlPt2d();
                hermiteCtrlPt2d.setPoint(ExportVector2d(pWriter, pSrc.ControlPoints[i]));
                hermiteCtrlPt2d.setTangent(ExportVector2d(pWriter, pSrc.Tangents[i]));
                hermiteCtrlPt2d.setParameter(pSrc.Parameters[i]);
                hermiteSpline2d.addCtrlPts(pWriter.WriteEntity(hermiteCtrlPt2d));
            }

            return pWriter.WriteEntity(hermiteSpline2d);
        }

        /// <summary>
        /// Writes the edge as a curve preimage on the face with id faceId. The curve is the edge's
        /// 3D export, with a fixed tolerance of 0.1, the reversed flag set, and a range of −10000
        /// to 10000 that ExportIntervald scales by MMSCALE.
        /// </summary>
        public static int ExportCoedge(GfcWriter pWriter, int faceId, Edge edge)
        {
            NGfc2PreimageCurve2d preimageCurve2d = new NGfc2PreimageCurve2d();
            preimageCurve2d.setBase(faceId);
            preimageCurve2d.setCurve(ExportCurve3d(pWriter, edge.AsCurve()));
            preimageCurve2d.setTolerance(0.1);
            preimageCurve2d.setReversed(true);
            preimageCurve2d.setRange(ExportIntervald(pWriter, -10000, 10000));
            return pWriter.WriteEntity(preimageCurve2d);
        }

        /// <summary>
        /// Writes a cylindrical helix as a local frame, a radius in millimetres, a clock sign from
        /// its handedness (−1 when right-handed) and a range built from tangent angles. The frame's
        /// axes stay unit vectors, while BasePoint is pre-scaled by MMSCALE because
        /// ExportCoordinates3d does no scaling.
        /// </summary>
        public static int ExportSpiralLine2d(GfcWriter pWriter, CylindricalHelix pSrc)
        {
            NGfc2SpiralLine2d spiralLine2d = new NGfc2SpiralLine2d();
            spiralLine2d.setCoord(ExportCoordinates3d(pWriter, pSrc.XVector, pSrc.YVector, pSrc.ZVector, pSrc.BasePoint * ExportUtils.MMSCALE));
            spiralLine2d.setRadius(UnitConverter.CovertFromAPI(pSrc.Radius, DisplayUnitType.DUT_MILLIMETERS));
            bool rightClockWise = pSrc.IsRightHanded;
            //全部转换为逆时针方向的圆弧
            if (rightClockWise)
            {
                spiralLine2d.setClockSign(-1);
            }
            else
            {
                spiralLine2d.setClockSign(1);
            }

            // ComputeDerivatives(...).BasisX is the first derivative, i.e. the tangent at each
            // end. AngleOnPlaneTo measures from that tangent to global X about the Z axis and
            // returns an angle between 0 and 2π.
            XYZ dir_start = pSrc.ComputeDerivatives(pSrc.GetEndParameter(0), false).BasisX;
            XYZ dir_end = pSrc.ComputeDerivatives(pSrc.GetEndParameter(1), false).BasisX;

            double angle1 = dir_start.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ);
            double angle2 = dir_end.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ);

            // Each range end is its angle times the radius in millimetres. Example: angles 0.5 and
            // 1.5 with radius 10 mm give 5 and 15.
            double dmin = angle1 * UnitConverter.CovertFromAPI(pSrc.Radius, DisplayUnitType.DUT_MILLIMETERS);
            double dmax = angle2 * UnitConverter.CovertFromAPI(pSrc.Radius, DisplayUnitType.DUT_MILLIMETERS);
            NGfc2Intervald interval = new NGfc2Intervald();
            interval.setMin(dmin);
            interval.setMax(dmax);
            spiralLine2d.setRange(pWriter.WriteEntity(interval));

            // A span under 0.001 sets the coefficient to 0 instead of dividing by a near-zero
            // value. Otherwise the coefficient is radius / |span|; for the range above that is 10
            // / 10 = 1.
            if (Math.Abs(dmax - dmin) < 0.001)
            {
                spiralLine2d.setRadiusCoef(0);
            }
            else
            {
                // The radius and the span are both in millimetres here.
                spiralLine2d.setRadiusCoef(UnitConverter.CovertFromAPI(pSrc.Radius, DisplayUnitType.DUT_MILLIMETERS) / Math.Abs(dmax - dmin));
            }
            return pWriter.WriteEntity(spiralLine2d);
        }

        /// <summary>
        /// Dispatches on the runtime type's short name, so only these six curve classes are
        /// accepted and anything else throws NotSupportedException. The 2D exporters drop Z, so
        /// callers flatten curves into the XY plane first, as ExportPlaneCurve3d and the bevel and
        /// cylinder exporters do.
        /// </summary>
        public static int ExportCurve2d(GfcWriter pWriter, Curve pSrc)
        {
            switch (pSrc.GetType().Name)
            {
                case "Line":
                    return ExportLine2d(pWriter, pSrc as Line);
                case "Arc":
                    return ExportArc2d(pWriter, pSrc as Arc);
                case "NurbSpline":
                    return ExportNurbsCurve2d(pWriter, pSrc as NurbSpline);
                case "Ellipse":
                    return ExportEllipse2d(pWriter, pSrc as Ellipse);
                case "CylindricalHelix":
                    return ExportSpiralLine2d(pWriter, pSrc as CylindricalHelix);
                case "HermiteSpline":
                    return ExportHermiteCurve2d(pWriter, pSrc as HermiteSpline);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Applies transform to a copy of the curve with CreateTransformed, then runs the same
        /// dispatch, so the type switch sees the transformed curve.
        /// </summary>
        public static int ExportCurve2d(GfcWriter pWriter, Curve pSrc, Transform transform)
        {
            pSrc = pSrc.CreateTransformed(transform);
            switch (pSrc.GetType().Name)
            {
                case "Line":
                    return ExportLine2d(pWriter, pSrc as Line);
                case "Arc":
                    return ExportArc2d(pWriter, pSrc as Arc);
                case "NurbSpline":
                    return ExportNurbsCurve2d(pWriter, pSrc as NurbSpline);
                case "Ellipse":
                    return ExportEllipse2d(pWriter, pSrc as Ellipse);
                case "CylindricalHelix":
                    return ExportSpiralLine2d(pWriter, pSrc as CylindricalHelix);
                case "HermiteSpline":
                    return ExportHermiteCurve2d(pWriter, pSrc as HermiteSpline);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 3D form of ExportHermiteCurve2d. Points and tangents go through ExportVector3d, so both
        /// are scaled by MMSCALE and each is written as a new, uncached entity.
        /// </summary>
        public static int ExportHermiteCurve3d(GfcWriter pWriter, HermiteSpline pSrc)
        {
            NGfc2HermiteCurve3d hermiteSpline3d = new NGfc2HermiteCurve3d();

            int nCrlPtSize = pSrc.ControlPoints.Count;
            for (int i = 0; i < nCrlPtSize; i++)
            {
                NGfc2HermiteCtrlPt3d hermiteCtrlPt3d = new NGfc2HermiteCtrlPt3d();
                hermiteCtrlPt3d.setPoint(ExportVector3d(pWriter, pSrc.ControlPoints[i]));
                hermiteCtrlPt3d.setTangent(ExportVector3d(pWriter, pSrc.Tangents[i]));
                hermiteCtrlPt3d.setParameter(pSrc.Parameters[i]);
                hermiteSpline3d.addCtrlPts(pWriter.WriteEntity(hermiteCtrlPt3d));
            }

            return pWriter.WriteEntity(hermiteSpline3d);
        }

        /// <summary>
        /// 3D form of ExportNurbsCurve2d. Control points keep Z and are scaled through
        /// ExportVector3d, while weights and knots are copied unchanged.
        /// </summary>
        public static int ExportNurbsCurve3d(GfcWriter pWriter, NurbSpline pSrc)
        {
            NGfc2NurbsCurve3d nurbsCurve3d = new NGfc2NurbsCurve3d();

            nurbsCurve3d.setDegree(pSrc.Degree);

            int nCrlPtSize = pSrc.CtrlPoints.Count;
            for (int i = 0; i < nCrlPtSize; i++)
            {
                nurbsCurve3d.addCtrlPts(ExportNurbsCtrlPt3d(
                    pWriter, pSrc.CtrlPoints[i], pSrc.Weights[i]));
            }

            int nKnotSize = pSrc.Knots.Size;
            for (int i = 0; i < nKnotSize; i++)
            {
                nurbsCurve3d.addKnots(pSrc.Knots[i]);
            }
            return pWriter.WriteEntity(nurbsCurve3d);
        }

        /// <summary>
        /// Writes the same frame, radius, clock sign and range as ExportSpiralLine2d, plus a radius
        /// coefficient and a height coefficient.
        /// </summary>
        public static int ExportSpiralLine3d(GfcWriter pWriter, CylindricalHelix pSrc)
        {
            NGfc2SpiralLine3d spiralLine3d = new NGfc2SpiralLine3d();
            spiralLine3d.setCoord(ExportCoordinates3d(pWriter, pSrc.XVector, pSrc.YVector, pSrc.ZVector, pSrc.BasePoint * ExportUtils.MMSCALE));
            spiralLine3d.setRadius(UnitConverter.CovertFromAPI(pSrc.Radius, DisplayUnitType.DUT_MILLIMETERS));
            bool rightClockWise = pSrc.IsRightHanded;
            //全部转换为逆时针方向的圆弧
            if (rightClockWise)
            {
                spiralLine3d.setClockSign(-1);
            }
            else
            {
                spiralLine3d.setClockSign(1);
            }
            // Radius / Height is taken in model units, where the units cancel, so the ratio is the
            // same as it would be in millimetres. A zero Height makes the ratio non-finite.
            spiralLine3d.setRadiusCoef(pSrc.Radius / pSrc.Height);

            XYZ dir_start = pSrc.ComputeDerivatives(pSrc.GetEndParameter(0), false).BasisX;
            XYZ dir_end = pSrc.ComputeDerivatives(pSrc.GetEndParameter(1), false).BasisX;

            double angle1 = dir_start.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ);
            double angle2 = dir_end.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ);

            double dmin = angle1 * UnitConverter.CovertFromAPI(pSrc.Radius, DisplayUnitType.DUT_MILLIMETERS);
            double dmax = angle2 * UnitConverter.CovertFromAPI(pSrc.Radius, DisplayUnitType.DUT_MILLIMETERS);
            NGfc2Intervald interval = new NGfc2Intervald();
            interval.setMin(dmin);
            interval.setMax(dmax);
            spiralLine3d.setRange(pWriter.WriteEntity(interval));

            // heightCoef stays 0 when the range spans less than 0.001. Otherwise it is the height
            // in millimetres per unit of range; for example, height 300 mm over a span of 150
            // gives 2.
            double heightCoef = 0;
            if (Math.Abs(dmax - dmin) >= 0.001)
            {
                heightCoef = UnitConverter.CovertFromAPI(pSrc.Height, DisplayUnitType.DUT_MILLIMETERS) / Math.Abs(dmax - dmin);
            }
            spiralLine3d.setHeightCoef(heightCoef);

            return pWriter.WriteEntity(spiralLine3d);
        }

        /// <summary>
        /// 3D dispatch on the type's short name. Lines keep their 3D end points, arcs and ellipses
        /// are written as a plane plus a flattened 2D curve, and unlisted types throw
        /// NotSupportedException.
        /// </summary>
        public static int ExportCurve3d(GfcWriter pWriter, Curve pSrc)
        {
            switch (pSrc.GetType().Name)
            {
                case "Line":
                    return ExportLine3d(pWriter, pSrc as Line);
                case "Arc":
                case "Ellipse":
                    return ExportPlaneCurve3d(pWriter, pSrc);

                case "NurbSpline":
                    return ExportNurbsCurve3d(pWriter, pSrc as NurbSpline);
                case "CylindricalHelix":
                    return ExportSpiralLine3d(pWriter, pSrc as CylindricalHelix);
                case "HermiteSpline":
                    return ExportHermiteCurve3d(pWriter, pSrc as HermiteSpline);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Describes a conical face by three things: its height, the frame and flattened curve of a
        /// boundary arc, and half of its V parameter range.
        /// </summary>
        public static int ExportBevel(GfcWriter pWriter, ConicalFace pSrc)
        {
            NGfc2Bevel bevel = new NGfc2Bevel();


            double dRadius = 0, dEdgeLength = 0;

            //取圆台斜边长度与底面半径
            foreach (Edge edge in pSrc.EdgeLoops.Cast<EdgeArray>().SelectMany(edgeArray => edgeArray.Cast<Edge>(), (edgeArray, edge) => edge))
            {
                // Every edge of every loop is visited, so the last Line found supplies the slant
                // length and the last Arc found supplies the radius.
                if (edge.AsCurve() is Line)
                {
                    dEdgeLength = edge.AsCurve().Length;
                }
                if (edge.AsCurve() is Arc)
                {
                    var arc = edge.AsCurve() as Arc;
                    if (arc != null)
                        dRadius = arc.Radius;
                }
            }
            // Uses Pythagoras on the slant edge and the radius: slant 5 and radius 3 give height
            // 4, which is then multiplied by MMSCALE. With no Line edge the length stays 0, and
            // any positive radius then makes the square root NaN.
            double dHeight = Math.Sqrt(dEdgeLength * dEdgeLength - dRadius * dRadius);

            bevel.setHeight(dHeight * ExportUtils.MMSCALE);

            // The break leaves only the inner loop, so each edge loop that contains an arc
            // overwrites the frame and curve; the values written come from the last such loop. The
            // frame moves the arc to the origin in its own plane so ExportCurve2d can drop Z. The
            // origin is pre-scaled because ExportCoordinates3d does not scale.
            foreach (EdgeArray edgeArray in pSrc.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    Arc arc = edge.AsCurve() as Arc;
                    if (arc != null)
                    {
                        Transform transform = Transform.Identity;
                        transform.BasisX = arc.XDirection;
                        transform.BasisY = arc.YDirection;
                        transform.BasisZ = arc.Normal;
                        transform.Origin = arc.Center;
                        Curve curve = arc.CreateTransformed(transform.Inverse);
                        bevel.setCoord(ExportCoordinates3d(pWriter, transform.BasisX, transform.BasisY, transform.BasisZ, transform.Origin * ExportUtils.MMSCALE));
                        bevel.setCurve(ExportCurve2d(pWriter, curve));
                        break;
                    }
                }
            }
            // Both V bounds are halved before ExportIntervald multiplies them by MMSCALE.
            bevel.setRangeV(ExportIntervald(pWriter, pSrc.GetBoundingBox().Min.V / 2, pSrc.GetBoundingBox().Max.V / 2));
            return pWriter.WriteEntity(bevel);
        }

        /// <summary>
        /// Follows the ExportBevel approach for a cylindrical face: the frame and flattened curve
        /// come from the last edge loop containing an arc, and the V range is the face's full V
        /// bounds scaled by MMSCALE. If no edge is an arc, the coordinate and the curve are never
        /// set.
        /// </summary>
        public static int ExportCylinder(GfcWriter pWriter, CylindricalFace pSrc)
        {
            NGfc2Cylinder cylinder = new NGfc2Cylinder();
            Transform transform = Transform.Identity;
            foreach (EdgeArray edgeArray in pSrc.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    Arc arc = edge.AsCurve() as Arc;
                    if (arc != null)
                    {
                        transform.BasisX = arc.XDirection;
                        transform.BasisY = arc.YDirection;
                        transform.BasisZ = arc.Normal;
                        transform.Origin = arc.Center;
                        Curve curve = arc.CreateTransformed(transform.Inverse);
                        cylinder.setCoord(ExportCoordinates3d(pWriter, transform.BasisX, transform.BasisY, transform.BasisZ, transform.Origin * ExportUtils.MMSCALE));
                        cylinder.setCurve(ExportCurve2d(pWriter, curve));
                        break;
                    }
                }
            }
            double minV = pSrc.GetBoundingBox().Min.V;
            double maxV = pSrc.GetBoundingBox().Max.V;
            cylinder.setRangeV(ExportIntervald(pWriter, minV, maxV));
            return pWriter.WriteEntity(cylinder);
        }

        /// <summary>
        /// Writes the face's U and V directions as unit vectors taken from GetPlanarFaceVector, its
        /// origin scaled through ExportVector3d, and its UV bounds scaled by MMSCALE.
        /// </summary>
        public static int ExportPlane(GfcWriter pWriter, PlanarFace pSrc)
        {
            NGfc2Plane plane = new NGfc2Plane();
            plane.setDirU(ExportNormalVector3d(pWriter, GLDRevitAPI.MultiVersionFunctions.GetPlanarFaceVector(pSrc)[0]));
            plane.setDirV(ExportNormalVector3d(pWriter, GLDRevitAPI.MultiVersionFunctions.GetPlanarFaceVector(pSrc)[1]));
            plane.setPos(ExportVector3d(pWriter, pSrc.Origin));
            plane.setRangeU(ExportIntervald(pWriter, pSrc.GetBoundingBox().Min.U, pSrc.GetBoundingBox().Max.U));
            plane.setRangeV(ExportIntervald(pWriter, pSrc.GetBoundingBox().Min.V, pSrc.GetBoundingBox().Max.V));

            return pWriter.WriteEntity(plane);
        }

        /// <summary>
        /// The apex index is fixed at 0. The two directrices are the face's curves 0 and 1 exported
        /// in 3D, and the U and V ranges are its UV bounds scaled by MMSCALE.
        /// </summary>
        public static int ExportRuledSurface(GfcWriter pWriter, RuledFace pSrc)
        {
            NGfc2RuledSurface ruledSurface = new NGfc2RuledSurface();
            ruledSurface.setApexIndex(0);
            ruledSurface.setRangeV(ExportIntervald(pWriter, pSrc.GetBoundingBox().Min.V, pSrc.GetBoundingBox().Max.V));
            ruledSurface.setRangeU(ExportIntervald(pWriter, pSrc.GetBoundingBox().Min.U, pSrc.GetBoundingBox().Max.U));
            ruledSurface.setDirectrix1(ExportCurve3d(pWriter, pSrc.get_Curve(0)));
            ruledSurface.setDirectrix2(ExportCurve3d(pWriter, pSrc.get_Curve(1)));
            return pWriter.WriteEntity(ruledSurface);
        }

        #endregion

        #region organize geometries

        /// <summary>
        /// 导出边界表示数据体
        /// 对边界表示数据体中所有的BrepFace,BrepEdge，BrepLoop，BrepCoedge进行GFC数据导出
        /// </summary>
        /// <param name="pWriter">GFC写操作类</param>
        /// <param name="curTransform">当前转换矩阵</param>
        /// <param name="pSrcElements">几何体信息</param>
        /// <returns>返回3DBREP数据在数据缓存中的唯一索引</returns>
        public static int ExportBrepBody(GfcWriter pWriter, Transform curTransform, params Element[] pSrcElements)
        {
            NGfc2BrepBody brepBody = new NGfc2BrepBody();
            // The three maps take each Edge to the face indices, loop indices and in-loop
            // positions where it was met. exportFace fills them and exportEdge reads them, and
            // they are shared across every solid in the call.
            Dictionary<Edge, List<int>> dictFace = new Dictionary<Edge, List<int>>();
            Dictionary<Edge, List<int>> dictLoop = new Dictionary<Edge, List<int>>();
            Dictionary<Edge, List<int>> dictCoedge = new Dictionary<Edge, List<int>>();


            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            foreach (Element pSrcElement in pSrcElements)
            {
                // Meshes are collected here, but only solids are written as brep data.
                GeometryUtil.GetSolidsAndMeshs(pSrcElement, ref solids, ref meshs);
            }
            foreach (Solid item in solids)
            {
                // All faces of a solid are exported before its edges, because exportEdge reads the
                // first two entries per edge from the maps. Face indices restart at 0 for each
                // solid.
                for (int i = 0; i < item.Faces.Size; i++)
                {
                    brepBody.addFaces(exportFace(pWriter, item.Faces[i], i, dictFace, dictLoop, dictCoedge));
                }

                for (int i = 0; i < item.Edges.Size; i++)
                {
                    brepBody.addEdges(exportEdge(pWriter, item.Edges[i], dictFace, dictLoop, dictCoedge));
                }
            }
            return pWriter.WriteEntity(brepBody);
        }

        /// <summary>
        /// 导出拉伸体信息
        /// </summary>
        /// <param name="pWriter">GFC写类</param>
        /// <param name="coordinate">底面截线局部坐标系的索引</param>
        /// <param name="length">拉伸长度</param>
        /// <param name="section">底面截线的索引</param>
        /// <returns></returns>
        public static int ExportExtrudedBody(GfcWriter pWriter, int coordinate, double length, int section)
        {
            // The length is written as given, without MMSCALE. Coordinate and section are ids of
            // entities written earlier.
            NGfc2ExtrudedBody extrudedBody = new NGfc2ExtrudedBody();
            extrudedBody.setCoordinate(coordinate);
            extrudedBody.setLength(length);
            extrudedBody.setSection(section);
            return pWriter.WriteEntity(extrudedBody);
        }

        /// <summary>
        /// 导出多面体几何体信息
        /// </summary>
        /// <param name="pWriter">GFC输出类</param> 
        /// <returns></returns>
        public static int ExportPolyhedronBody(GfcWriter pWriter, Transform curTransform, bool isStair = false, params Element[] pSrcElements)
        {
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            foreach (Element pSrcElement in pSrcElements)
            {
                GeometryUtil.GetSolidsAndMeshs(pSrcElement, ref solids, ref meshs, isStair);
            }

            NGfc2PolyhedronBody polyhedronBody = new NGfc2PolyhedronBody();
            // verDict gives each distinct vertex, as XYZComparer judges equality, one index shared
            // by all faces of all solids and meshes, so coincident vertices are written once.
            Dictionary<XYZ, int> verDict = new Dictionary<XYZ, int>(XYZComparer.Comparer);
            foreach (Solid item in solids)
            {
                foreach (var f in item.Faces)
                {
                    Face face = f as Face;
                    // Each solid face is triangulated and split into facets by GetFacets. A facet
                    // is a list of indices into that face's own mesh, and ExportPolyhedralLoop
                    // turns them into shared vertex indices.
                    Mesh mesh = face.Triangulate();
                    List<LinkedList<int>> facets = GeometryUtil.GetFacets(mesh);
                    foreach (LinkedList<int> facet in facets)
                    {
                        polyhedronBody.addFaces(ExportPolyhedralFace(pWriter, mesh, facet, verDict));
                    }
                }
            }
            foreach (Mesh mesh in meshs)
            {
                List<LinkedList<int>> facets = GeometryUtil.GetFacets(mesh);
                foreach (LinkedList<int> facet in facets)
                {
                    polyhedronBody.addFaces(ExportPolyhedralFace(pWriter, mesh, facet, verDict));
                }
            }
            // Vertices are written last, in dictionary enumeration order. The index stored for
            // each key is its insertion order, so positions and indices line up only while
            // enumeration follows insertion. Positions are scaled by MMSCALE here, while the plane
            // coefficients are computed from unscaled coordinates.
            foreach (var item in verDict)
            {
                polyhedronBody.addVertexes(ExportVector3d(pWriter, item.Key));
            }
            return pWriter.WriteEntity(polyhedronBody);
        }

        /// <summary>
        /// 输出Element的几何体信息
        /// </summary>
        /// <param name="pWriter">GFC输出类</param>
        /// <param name="pSrc">待输出的REVIT信息</param>
        /// <returns>几何体信息索引</returns>
        public static int ExportBody(GfcWriter pWriter, Element pSrc, Transform curTransform, bool isStair = false)
        {
            int nRet = -1;

            // Always writes the polyhedron form; the brep form is never used by this path.
            nRet = ExportPolyhedronBody(pWriter, curTransform, isStair, pSrc);

            return nRet;
        }

        /// <summary>
        /// 导出通用多边形信息
        /// </summary>
        /// <param name="pWriter">GFC输出类</param>
        /// <param name="listLoops">多边形封闭曲线</param>
        /// <returns>通用多边形信息索引</returns>
        public static int ExportCommonPolygon(GfcWriter pWriter, List<CurveLoop> listLoops)
        {
            // Writes one coedge list per curve loop, holding the 2D export of each curve in loop
            // order. The 2D exporters project the curves onto XY.
            NGfc2CommonPolygon commonPolygon = new NGfc2CommonPolygon();
            NGfc2CoedgeList coedgeList;
            foreach (CurveLoop loop in listLoops)
            {
                coedgeList = new NGfc2CoedgeList();
                foreach (Curve curve in loop)
                {
                    coedgeList.addCoedges(ExportCurve2d(pWriter, curve));
                }
                commonPolygon.addLoops(pWriter.WriteEntity(coedgeList));
            }
            return pWriter.WriteEntity(commonPolygon);
        }

        /// <summary>
        /// Same as the overload above, with transform applied to each curve before it is exported.
        /// </summary>
        public static int ExportCommonPolygon(GfcWriter pWriter, List<CurveLoop> listLoops, Transform transform)
        {
            NGfc2CommonPolygon commonPolygon = new NGfc2CommonPolygon();
            NGfc2CoedgeList coedgeList;
            foreach (CurveLoop loop in listLoops)
            {
                coedgeList = new NGfc2CoedgeList();
                foreach (Curve curve in loop)
                {
                    coedgeList.addCoedges(ExportCurve2d(pWriter, curve, transform));
                }
                commonPolygon.addLoops(pWriter.WriteEntity(coedgeList));
            }
            return pWriter.WriteEntity(commonPolygon);
        }

        /// <summary>
        /// Triangulates the face and writes every mesh vertex into a single loop, in the mesh's
        /// vertex order. Each vertex is projected to XY and goes through the cached ExportVector2d.
        /// </summary>
        public static int ExportSimplePolygon(GfcWriter pWriter, Face face)
        {
            NGfc2SimplePolygon simplePolygon = new NGfc2SimplePolygon();
            NGfc2SimpleLoop simpleLoop = new NGfc2SimpleLoop();
            for (int i = 0; i < face.Triangulate().Vertices.Count; i++)
            {
                var pt = face.Triangulate().Vertices[i];
                NGfc2SimpleVertex simpleVertex = new NGfc2SimpleVertex();
                simpleVertex.setPoint(ExportVector2d(pWriter, pt));
                simpleLoop.addVertexes(pWriter.WriteEntity(simpleVertex));
            }
            simplePolygon.addLoops(pWriter.WriteEntity(simpleLoop));
            return pWriter.WriteEntity(simplePolygon);
        }
        #endregion
        #region private methods

        /// <summary>
        /// 导出一个NURBS曲线的一个NURBS控制点信息，它用于NGfc2NurbsCurve2D类等的导出
        /// </summary>
        /// <param name="pWriter">GFC输出类</param>
        /// <param name="pSrc">NURBS控制点坐标</param>
        /// <param name="weight">当前NURBS控制点权重</param>
        /// <returns>导出后的控制点索引</returns>
        private static int ExportNurbsCtrlPt2d(GfcWriter pWriter, XYZ pSrc, double weight)
        {
            NGfc2NurbsCtrlPt2d nurbCtrlPt2d = new NGfc2NurbsCtrlPt2d();
            nurbCtrlPt2d.setPoint(ExportVector2d(pWriter, pSrc));
            nurbCtrlPt2d.setWeight(weight);
            return pWriter.WriteEntity(nurbCtrlPt2d);
        }


        /// <summary>
        /// 3D counterpart of the helper above. The point keeps Z and goes through the uncached
        /// ExportVector3d, and the weight is copied as is.
        /// </summary>
        private static int ExportNurbsCtrlPt3d(GfcWriter pWriter, XYZ pSrc, double weight)
        {
            NGfc2NurbsCtrlPt3d nurbCtrlPt3d = new NGfc2NurbsCtrlPt3d();
            nurbCtrlPt3d.setPoint(ExportVector3d(pWriter, pSrc));
            nurbCtrlPt3d.setWeight(weight);
            return pWriter.WriteEntity(nurbCtrlPt3d);
        }

        /// <summary>
        /// 导出一个Brep数据的Face
        /// </summary>
        /// <param name="pWriter">GFC输出类</param>
        /// <param name="pSrc">Brep数据体的面</param>
        /// <param name="faceIndex">当前导出数据的面索引</param>
        /// <returns>返回一个索引，该对象通过3D BrepBody对象包含</returns>
        private static int exportFace(GfcWriter pWriter, Face pSrc, int faceIndex,
            Dictionary<Edge, List<int>> dictFace,
            Dictionary<Edge, List<int>> dictLoop,
            Dictionary<Edge, List<int>> dictCoedge)
        {
            NGfc2Face face = new NGfc2Face();
            // The surface id comes from ExportSurface. The box holds the face's UV bounds, and
            // sameDir is always set to true.
            face.setSurface(ExportSurface(pWriter, pSrc));
            face.setBox(ExportBox3d(pWriter, pSrc.GetBoundingBox()));
            face.setIndex(faceIndex);
            face.setSameDir(true);
            // exportPolygon must run before the face is written, because it adds the loop ids and
            // fills the edge maps that exportEdge needs later.
            exportPolygon(pWriter, pSrc, ref face, faceIndex, dictFace, dictLoop, dictCoedge);
            return pWriter.WriteEntity(face);
        }

        /// <summary>
        /// 导出一个Face中的所有Loop链表
        /// </summary>
        /// <param name="pWriter">GFC输出类</param>
        /// <param name="faceSrc">Revit导出数据Face对象</param>
        /// <param name="pDest">Face对应的Gfc数据对象</param>
        /// <param name="faceIndex">当前导出数据索引</param>
        private static void exportPolygon(GfcWriter pWriter, Face faceSrc,
            ref NGfc2Face pDest, int faceIndex,
            Dictionary<Edge, List<int>> dictFace,
            Dictionary<Edge, List<int>> dictLoop,
            Dictionary<Edge, List<int>> dictCoedge)
        {
            //最外层为N个coedgeLoop内层为M个coedge对象
            EdgeArrayArray loopSrc = faceSrc.EdgeLoops;
            // Loop i of the face gets loop index i, and exportCoedgeList records that index for
            // every edge in the loop.
            int nLoopSize = loopSrc.Size;
            for (int i = 0; i < nLoopSize; i++)
            {
                pDest.addLoopExs(exportCoedgeList(pWriter, faceSrc, loopSrc[i], i, faceIndex, dictFace, dictLoop, dictCoedge));
            }
        }

        /// <summary>
        /// 导出Face中的一个多边形数据
        /// </summary>
        /// <param name="pWriter">GFC输出类</param>
        /// <param name="pSrc">Revit导出Face对象</param>
        /// <param name="faceIndex">当前导出Face索引</param>
        /// <returns>返回一个索引，该对象通过3D BrepFace对象持有的多边体对象</returns>
        private static int exportCoedgeList(GfcWriter pWriter, Face faceSrc, EdgeArray pSrc, int loopIndex, int faceIndex,
             Dictionary<Edge, List<int>> dictFace,
            Dictionary<Edge, List<int>> dictLoop,
            Dictionary<Edge, List<int>> dictCoedge
            )
        {
            // For each edge, its position i in the loop, loopIndex and faceIndex are appended to
            // the three maps, so an edge's first sighting lands at [0] and its second at [1].
            // Example: an edge at position 2 of loop 0 on face 3 and at position 0 of loop 1 on
            // face 5 ends with coedge [2, 0], loop [0, 1] and face [3, 5].
            NGfc2CoedgeList coedgeList = new NGfc2CoedgeList();
            for (int i = 0; i < pSrc.Size; ++i)
            {
                Edge pEdge = pSrc[i];
                //构建Coedge to Edge Map
                if (!dictCoedge.ContainsKey(pEdge))
                {
                    List<int> indexs = new List<int>();
                    indexs.Add(i);
                    dictCoedge.Add(pEdge, indexs);
                }
                else
                {
                    dictCoedge[pEdge].Add(i);
                }

                //构建Loop to Edge Map
                if (!dictLoop.ContainsKey(pEdge))
                {
                    List<int> indexs = new List<int>();
                    indexs.Add(loopIndex);
                    dictLoop.Add(pEdge, indexs);
                }
                else
                {
                    dictLoop[pEdge].Add(loopIndex);
                }

                //构建Face to Edge Map
                if (!dictFace.ContainsKey(pEdge))
                {
                    List<int> indexs = new List<int>();
                    indexs.Add(faceIndex);
                    dictFace.Add(pEdge, indexs);
                }
                else
                {
                    dictFace[pEdge].Add(faceIndex);
                }
            }

            return pWriter.WriteEntity(coedgeList);
        }

        /// <summary>
        /// 导出Brep数据中的一个Edge
        /// </summary>
        /// <param name="pWriter">GFC输出类</param>
        /// <param name="pSrc">Revit中一条边的对象</param>
        /// <returns>返回一个索引，该对象通过3D BrepBody对象持有的边体对象</returns>
        private static int exportEdge(GfcWriter pWriter, Edge pSrc,
            Dictionary<Edge, List<int>> dictFace,
            Dictionary<Edge, List<int>> dictLoop,
            Dictionary<Edge, List<int>> dictCoedge)
        {
            // Reads entries [0] and [1] of each map, so every edge must have been met at least
            // twice during face export. An edge missing from the maps throws KeyNotFoundException,
            // and one met only once throws ArgumentOutOfRangeException. Entries past the second
            // are ignored.
            NGfc2Edge edge = new NGfc2Edge();
            edge.setCurve(ExportCurve3d(pWriter, pSrc.AsCurve()));
            edge.setFaceIndex1(dictFace[pSrc][0]);
            edge.setFaceIndex2(dictFace[pSrc][1]);
            edge.setLoopIndex1(dictLoop[pSrc][0]);
            edge.setLoopIndex2(dictLoop[pSrc][1]);
            edge.setCoedgeIndex1(dictCoedge[pSrc][0]);
            edge.setCoedgeIndex2(dictCoedge[pSrc][1]);
            return pWriter.WriteEntity(edge);
        }

        /// <summary>
        /// 导出一个多面体对象
        /// </summary>
        /// <param name="pWriter">GFC输出类</param>
        /// <param name="mesh">Revit的Mesh类</param>
        /// <param name="facet">Facet集合</param>
        /// <param name="verDict">顶点索引字典</param>
        /// <returns></returns>
        private static int ExportPolyhedralFace(GfcWriter pWriter, Mesh mesh, LinkedList<int> facet, Dictionary<XYZ, int> verDict)
        {
            // Writes one loop per facet, plus the plane through the facet's first three vertices.
            NGfc2PolyhedralFace gfcPolyhedralFace = new NGfc2PolyhedralFace();
            gfcPolyhedralFace.addLoops(ExportPolyhedralLoop(pWriter, mesh, facet, verDict));
            gfcPolyhedralFace.setPlane(ExportPlaneCoef(pWriter, mesh, facet));
            return pWriter.WriteEntity(gfcPolyhedralFace);
        }

        private static int ExportPlaneCoef(GfcWriter pWriter, Mesh mesh, LinkedList<int> facet)
        {
            // Fewer than three vertices cannot define a plane, so −1 is returned instead of an
            // entity id.
            if (facet.Count < 3)
            {
                return -1;
            }

            NGfc2PlaneCoef planeCoef = new NGfc2PlaneCoef();
            List<int> facetIndexs = facet.ToList();
            XYZ v0 = mesh.Vertices[facetIndexs[0]];
            XYZ v1 = mesh.Vertices[facetIndexs[1]];
            XYZ v2 = mesh.Vertices[facetIndexs[2]];
            // A, B and C are the components of (v1 − v0) × (v2 − v0), and D is −det(v0, v1, v2),
            // giving the plane Ax + By + Cz + D = 0 through the three points. Example: (0,0,2),
            // (1,0,2), (0,1,2) give A = 0, B = 0, C = 1 and D = −2, i.e. z = 2. The normal is not
            // normalised, coordinates are unscaled, and three collinear points give all zeros.
            double A = v0.Y * v1.Z - v0.Y * v2.Z - v1.Y * v0.Z + v1.Y * v2.Z + v2.Y * v0.Z - v2.Y * v1.Z;
            double B = -v0.X * v1.Z + v0.X * v2.Z + v1.X * v0.Z - v1.X * v2.Z - v2.X * v0.Z + v2.X * v1.Z;
            double C = v0.X * v1.Y - v0.X * v2.Y - v1.X * v0.Y + v1.X * v2.Y + v2.X * v0.Y - v2.X * v1.Y;
            double D = -v0.X * v1.Y * v2.Z + v0.X * v2.Y * v1.Z + v1.X * v0.Y * v2.Z - v1.X * v2.Y * v0.Z - v2.X * v0.Y * v1.Z + v2.X * v1.Y * v0.Z;
            planeCoef.setA(A);
            planeCoef.setB(B);
            planeCoef.setC(C);
            planeCoef.setD(D);
            return pWriter.WriteEntity(planeCoef);
        }

        /// <summary>
        /// 导出一个多面体
        /// </summary>
        /// <param name="pWriter">Gfc导出类</param>
        /// <param name="pSrc">Revit的Mesh类</param>
        /// <param name="facet">多面体</param>
        /// <param name="verDict">顶点索引字典</param>
        /// <returns></returns>
        private static int ExportPolyhedralLoop(GfcWriter pWriter, Mesh pSrc, LinkedList<int> facet, Dictionary<XYZ, int> verDict)
        {
            NGfc2PolyhedralLoop gfcPolyhedralLoop = new NGfc2PolyhedralLoop();
            List<int> facetIndexs = facet.ToList();
            for (int i = 0; i < facet.Count; i++)
            {
                int index0 = i % facet.Count;
                // The modulo wraps the last edge back to the first vertex, closing the loop. A
                // three-vertex facet gives edges 0→1, 1→2 and 2→0.
                int index1 = (i + 1) % facet.Count;
                int startVer = -1;
                int endVer = -1;

                XYZ start = pSrc.Vertices[facetIndexs[index0]];
                XYZ end = pSrc.Vertices[facetIndexs[index1]];

                if (verDict.ContainsKey(start))
                {
                    startVer = verDict[start];
                }
                else
                {
                    // A vertex seen for the first time gets the current count as its index, so
                    // indices run 0, 1, 2 in order of first appearance across every face sharing
                    // verDict.
                    startVer = verDict.Count;
                    verDict[start] = verDict.Count;
                }

                if (verDict.ContainsKey(end))
                {
                    endVer = verDict[end];
                }
                else
                {
                    endVer = verDict.Count;
                    verDict[end] = verDict.Count;
                }

                gfcPolyhedralLoop.addEdges(ExportPolyhedralEdge(pWriter, startVer, endVer));
            }
            return pWriter.WriteEntity(gfcPolyhedralLoop);
        }

        /// <summary>
        /// 导出多面体中的边
        /// </summary>
        /// <param name="pWriter">Gfc导出类</param>
        /// <param name="startVer">起点顶点索引</param>
        /// <param name="endVer">结束顶点索引</param>
        /// <returns></returns>
        private static int ExportPolyhedralEdge(GfcWriter pWriter, int startVer, int endVer)
        {
            NGfc2PolyhedralEdge gfcPolyhedralEdge = new NGfc2PolyhedralEdge();
            gfcPolyhedralEdge.setStartVertexIndex(startVer);
            gfcPolyhedralEdge.setEndVertexIndex(endVer);
            return pWriter.WriteEntity(gfcPolyhedralEdge);
        }

        #endregion

        #region 

        /// <summary>
        /// Tessellates each curve and writes every point except its last into one loop; in a
        /// connected profile, that last point is the next curve's start. A straight line therefore
        /// contributes only its start point. Points are converted to millimetres with
        /// UnitConverter, unrounded and uncached, and Z is dropped.
        /// </summary>
        public static int ExportPolygon(GfcWriter writer, IEnumerable<Curve> profile)
        {
            NGfc2SimplePolygon polygon = new NGfc2SimplePolygon();

            NGfc2SimpleLoop loop = new NGfc2SimpleLoop();


            foreach (var curve in profile)
            {
                //考虑曲线平滑
                var pts = curve.Tessellate();
                int count = pts.Count;
                for (int i = 0; i < pts.Count - 1; i++)
                {
                    var item = pts[i];
                    NGfc2Vector2d pt = new NGfc2Vector2d();
                    pt.setX(UnitConverter.CovertFromAPI(item.X, DisplayUnitType.DUT_MILLIMETERS));
                    pt.setY(UnitConverter.CovertFromAPI(item.Y, DisplayUnitType.DUT_MILLIMETERS));
                    NGfc2SimpleVertex vertex = new NGfc2SimpleVertex();
                    vertex.setPoint(writer.WriteEntity(pt));
                    loop.addVertexes(writer.WriteEntity(vertex));
                }
            }

            polygon.addLoops(writer.WriteEntity(loop));
            return writer.WriteEntity(polygon);
        }

        /// <summary>
        /// Picks a rectangle section carrying height and width in millimetres for a
        /// GRectSectionProfile, and an abnormity section otherwise. It then attaches a polygon
        /// built from the profile edges exactly as ExportPolygon builds one. The insert point goes
        /// through ExportVector2d, so it is scaled by MMSCALE and cached, unlike the
        /// UnitConverter-based vertices.
        /// </summary>
        public static int ExportSection(GfcWriter writer, GSectionProfile profile)
        {
            NGfc2Section section = null;

            if (profile is GRectSectionProfile)
            {
                var tempProfile = profile as GRectSectionProfile;
                GfcRectangleSection rectSection = new GfcRectangleSection();
                rectSection.setHeight(UnitConverter.CovertFromAPI(tempProfile.Height, DisplayUnitType.DUT_MILLIMETERS));
                rectSection.setWidth(UnitConverter.CovertFromAPI(tempProfile.Width, DisplayUnitType.DUT_MILLIMETERS)); ;
                section = rectSection;
            }
            else
            {
                section = new GfcAbnormitySection();
            }

            NGfc2SimplePolygon polygon = new NGfc2SimplePolygon();

            NGfc2SimpleLoop loop = new NGfc2SimpleLoop();


            foreach (var curve in profile.Edges)
            {
                //考虑曲线平滑
                var pts = curve.Tessellate();
                int count = pts.Count;
                for (int i = 0; i < pts.Count - 1; i++)
                {
                    var item = pts[i];
                    NGfc2Vector2d pt = new NGfc2Vector2d();
                    pt.setX(UnitConverter.CovertFromAPI(item.X, DisplayUnitType.DUT_MILLIMETERS));
                    pt.setY(UnitConverter.CovertFromAPI(item.Y, DisplayUnitType.DUT_MILLIMETERS));
                    NGfc2SimpleVertex vertex = new NGfc2SimpleVertex();
                    vertex.setPoint(writer.WriteEntity(pt));
                    loop.addVertexes(writer.WriteEntity(vertex));
                }
            }

            polygon.addLoops(writer.WriteEntity(loop));
            section.setPoly(writer.WriteEntity(polygon));
            section.setInsertPt(ExportVector2d(writer,profile.InsertPt));
            return writer.WriteEntity(section);
        }

        /// <summary>
        /// 导出必要的参数，作为截面
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="element"></param>
        /// <param name="isArcAbnormity"></param>
        /// <returns></returns>
        public static int ExportPointSection(GfcWriter writer, Autodesk.Revit.DB.Element element, ref XYZ insertPt, bool isArcAbnormity = false, XYZ normal = null, bool isIsolatedFD = false, bool bInclined = false)
        {
            // When no normal is given, the search below looks for a face parallel to the global Z
            // axis.
            if (null == normal)
            {
                normal = XYZ.BasisZ;
            }

            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs);
            // Only the first solid is used, and ElementAt(0) throws when the element yields none.
            Solid solid = solids.ElementAt(0);
            //获取正反面
            NGfc2Section section = new NGfc2Section();
            //获取所有平面
            var faces = solid.Faces.OfType<PlanarFace>().Select(pf => pf).ToList();
            //找所有顶面中法向量与参数中法向量一致的那个
            var surface = faces.FirstOrDefault(pFace => GeometryUtil.IsParallel(GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pFace).Normalize(), normal, 0.05235987755982988)
                                        || GeometryUtil.IsParallel(GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(pFace).Negate().Normalize(), normal, 0.05235987755982988));

            // surface is the first planar face whose normal, in either direction, is parallel to
            // normal within the given angle tolerance. Only its first edge loop becomes the
            // profile. If no such face or no curve is found, the method returns −1 instead of an
            // id.
            CurveArray curveArray = new CurveArray();
            if (null != surface)
            {
                //无论哪个轮廓，构建出截面参数并计算出轮廓区域
                foreach (Edge edge in surface.EdgeLoops[0])
                {
                    Curve curve = edge.AsCurve();
                    if (null != curve)
                    {
                        curveArray.Append(curve);
                    }
                }
            }

            if (curveArray.Size < 1)
            {
                return -1;
            }

            var profiles = GeometryUtil.CombainLoop(curveArray);

            Transform instanceTrans = Transform.Identity;

            CurveArray transProfiles = new CurveArray();
            //单独构建一个局部坐标系
            if (element is FamilyInstance)
            {
                #region 构建创建2.5维曲线的转换矩阵
                // For a family instance, the profile is moved into the instance's local frame with
                // the inverse total transform, so sizes are measured along the family's own axes.
                // Other elements keep model coordinates.
                instanceTrans = (element as FamilyInstance).GetTotalTransform();
                #endregion

                //平面视图坐标系中，存储的数据点都会少3方向上的深度
                //两坐标系的Z轴朝向是反的，无法对等移动曲线
                //所有轮廓曲线做反向的数据转换，也可以再外部设置好逆矩阵
                foreach (Curve curve in profiles)
                {
                    //做逆矩阵获取转换后的值
                    transProfiles.Append(curve.CreateTransformed(instanceTrans.Inverse));
                }
            }
            else
            {
                transProfiles = profiles;
            }

            // isArcAbnormity skips circle detection, so a circular profile falls through to the
            // abnormity branch, where it is written as arcs.
            double dRadius = 0;
            //判断是否是圆
            bool isCircle = !isArcAbnormity && GeometryUtil.IsCircle(transProfiles, ref dRadius);

            int dx = 0;
            int dy = 0;
            bool rectBool = false;
            //带路径扫略体 正方形和长方形在api 会生成导出
            //对管道附属件特殊处理(0.25m，0.1m回直接构成Surface的面)
            if (isIsolatedFD)
            {
                // In the isolated case dy and dx are passed in swapped order, so height and width
                // below swap roles compared with the default branch.
                rectBool = GeometryUtil.IsRect(transProfiles, ref dy, ref dx);
            }
            else if(bInclined)
            {
                Double ldx = 0;
                Double ldy=0;
                rectBool = GeometryUtil.IsStrictRect(transProfiles, ref ldx, ref ldy); //添加精确比较，长方形必须各个边精确等于整数(考虑斜墙的情况)
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // neighbour, so the strict test's sizes become whole numbers.
                dx = Convert.ToInt32(ldx);
                dy = Convert.ToInt32(ldy);
            }
            else
            {
                rectBool = GeometryUtil.IsRect(transProfiles, ref dx, ref dy);
            }


            // The rectangle test takes priority over the circle test. Both write their size as an
            // integer, put the insert point at the origin and leave insertPt untouched.
            if (rectBool)
            {
                GfcRectangleSection rectSection = new GfcRectangleSection();
                //先记录转换后的相关参数
                rectSection.setHeight(Convert.ToInt32(dx));
                rectSection.setWidth(Convert.ToInt32(dy));
                rectSection.setInsertPt(ExportVector2d(writer, XYZ.Zero));
                section = rectSection;
            }
            else if (isCircle)
            {
                GfcCircleSection circleSection = new GfcCircleSection();
                //先记录转换后的相关参数
                circleSection.setRadius(Convert.ToInt32(dRadius));
                circleSection.setInsertPt(ExportVector2d(writer, XYZ.Zero));
                section = circleSection;
            }
            else
            {
                // The abnormity branch works on the triangulated face's vertices, visited in
                // reverse order and projected into the frame that GetFaceProjectionTransform
                // returns.
                var lfface = surface as Face;
                GfcAbnormitySection abSection = new GfcAbnormitySection();

                List<UV> points = new List<UV>();

                Autodesk.Revit.DB.Transform trans = GetFaceProjectionTransform(surface, XYZ.BasisZ);

                for (int i = lfface.Triangulate().Vertices.Count - 1; i >= 0; i--)
                {
                    UV temp = null;
                    XYZ pt = lfface.Triangulate().Vertices[i];

                    // OfVector uses only the frame's basis and ignores its translation, so points
                    // are rotated but not shifted by the face origin. Non-inclined elements are
                    // then brought into the instance frame, matching the profile curves.
                    XYZ ptProj = trans.OfVector(pt);
                    if (!bInclined) //倾斜构件直接使用平面投影坐标，不做实例逆变换
                    {
                        ptProj = instanceTrans.Inverse.OfPoint(ptProj);
                    }
                    temp = new UV(ptProj.X, ptProj.Y);

                    points.Add(temp);
                }

                //如果是一个镜像的自定义族实例，需要把Y轴值设置为相反
                if (element is FamilyInstance)
                {
                    var instance = element as FamilyInstance;
                    if (instance.Mirrored)
                    {
                        List<UV> newPoints = new List<UV>();
                        foreach (var pt in points)
                        {
                            newPoints.Add(new UV(pt.U, -pt.V));
                        }
                        points = newPoints;
                    }
                }

                // GetOutPoints and ClockWise decide the winding; a result of 1 reverses the point
                // list so the loop is written in the other direction.
                var outPoints = GeometryUtil.GetOutPoints(points);
                int v = GeometryUtil.ClockWise(outPoints);

                if (1 == v)
                {
                    points.Reverse();
                }


                // A circular profile in arc mode is written as a common polygon of its arcs. The
                // last arc's centre becomes the insert point, both for the entity and for the
                // caller through insertPt.
                if (isArcAbnormity && GeometryUtil.IsCircle(transProfiles, ref dRadius))
                {
                    NGfc2CommonPolygon poly = new NGfc2CommonPolygon();
                    NGfc2CoedgeList coedgeList = new NGfc2CoedgeList();
                    XYZ tempOri = null;
                    foreach (var item in transProfiles)
                    {
                        tempOri = (item as Arc).Center;
                        var arc = item as Arc;
                        coedgeList.addCoedges(ExportCurve2d(writer, arc));
                    }
                    poly.addLoops(writer.WriteEntity(coedgeList));
                    abSection.setPoly(writer.WriteEntity(poly));
                    abSection.setInsertPt(ExportVector2d(writer, tempOri));
                    insertPt = tempOri;
                }
                else
                {
                    NGfc2SimplePolygon poly = new NGfc2SimplePolygon();

                    NGfc2SimpleLoop loop = new NGfc2SimpleLoop();
                    for (int i = 0; i < points.Count; i++)
                    {
                        UV pt = points[i];

                        // Each UV is converted to millimetres and written through the Pt2D
                        // overload with the identity transform, so it is written uncached at those
                        // values.
                        var lfPt =
                            new RevitGeometryUtil.Pt2D(UnitConverter.CovertFromAPI(pt.U, DisplayUnitType.DUT_MILLIMETERS),
                            UnitConverter.CovertFromAPI(pt.V, DisplayUnitType.DUT_MILLIMETERS)
                            );

                        NGfc2SimpleVertex vertex = new NGfc2SimpleVertex();
                        //不用考虑插入点
                        vertex.setPoint(ExportVector2d(writer, lfPt, Transform.Identity));
                        loop.addVertexes(writer.WriteEntity(vertex));
                    }

                    //获取包围盒插入点
                    List<double> Us = new List<double>();
                    // The insert point is the centre of the points' bounding box in model units;
                    // for example, U values 0 to 4 and V values 1 to 3 give (2, 2, 0). It is
                    // returned through insertPt unscaled and written through ExportVector2d, which
                    // scales it.
                    List<double> Vs = new List<double>();
                    foreach (var uv in points)
                    {
                        Us.Add(uv.U);
                        Vs.Add(uv.V);
                    }
                    Us.Sort();
                    Vs.Sort();
                    var min = new XYZ(Us.First(), Vs.First(), 0);
                    var max = new XYZ(Us.Last(), Vs.Last(), 0);
                    insertPt = (min + max) / 2;

                    poly.addLoops(writer.WriteEntity(loop));
                    abSection.setPoly(writer.WriteEntity(poly));
                    abSection.setInsertPt(ExportVector2d(writer, insertPt));
                }

                section = abSection;
            }


            {
                // The finished section is looked up in the shared cache: an equal section already
                // written returns its old id, and otherwise the section is written and remembered.
                // Entities already written for its polygon and points stay in the output either
                // way.
                int index = -1;
                if (RelationshipCenter.GetInstance().Caches.ContainsKey(section))
                {
                    index = RelationshipCenter.GetInstance().Caches[section];
                }
                else
                {
                    index = writer.WriteEntity(section);
                    RelationshipCenter.GetInstance().Caches.Add(section, index);
                }
                return index;
            }
        }

        /// <summary>
        /// 集水坑导出轮廓使用
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        public static int ExportSumpHostSection(GfcWriter writer, Autodesk.Revit.DB.Element element, SumpExtend sumpExtend)
        {
            // Builds a rectangle section when the first loop of the sump outline is a rectangle in
            // the element's local frame. Otherwise it builds an abnormity section with one polygon
            // loop per TopFacesXyz entry. In both cases the insert point is the middle of the
            // element's bounding box in XY.
            NGfc2Section section = new NGfc2Section();

            Transform instanceTrans = Transform.Identity;
            //单独构建一个局部坐标系
            if (element is Autodesk.Revit.DB.FamilyInstance)
            {
                // Unlike ExportPointSection, the inverse is taken here, so curves are transformed
                // directly by instanceTrans.
                instanceTrans = (element as Autodesk.Revit.DB.FamilyInstance).GetTotalTransform().Inverse;
            }
            //平面视图坐标系中，存储的数据点都会少3方向上的深度
            //两坐标系的Z轴朝向是反的，无法对等移动曲线
            //所有轮廓曲线做反向的数据转换，也可以再外部设置好逆矩阵
            CurveArray transProfiles = new CurveArray();
            // Only the first entry of Loops is flattened into the profile that is tested for a
            // rectangle.
            foreach (var curve in sumpExtend.Loops.First().SelectMany(loop => loop))
            {
                //做逆矩阵获取转换后的值
                transProfiles.Append(curve.CreateTransformed(instanceTrans));
            }

            //仅判断端头是否存在矩形，识别矩形，输出长宽

            var v = element.get_BoundingBox(null);
            // The box comes from get_BoundingBox(null), and its XY midpoint is later scaled
            // through ExportVector2d. Example: X from 0 to 10 and Y from 2 to 6 give (5, 4, 0).
            XYZ mid = new XYZ((v.Min.X + v.Max.X) / 2, (v.Min.Y + v.Max.Y) / 2, 0);
            int dx = 0;
            int dy = 0;


            if (RevitGeometryUtil.GeometryUtil.IsRect(transProfiles, ref dx, ref dy))
            {
                // dx and dy from IsRect are already integers, so they are written as height and
                // width without further rounding.
                GfcRectangleSection rectSection = new GfcRectangleSection();
                //先记录转换后的相关参数
                rectSection.setHeight(dx);
                rectSection.setWidth(dy);
                rectSection.setInsertPt(ExportVector2d(writer, mid));

                section = rectSection;
            }
            else
            {
                GfcAbnormitySection abSection = new GfcAbnormitySection();

                NGfc2SimplePolygon poly = new NGfc2SimplePolygon();

                foreach (var loops in sumpExtend.TopFacesXyz)
                {
                    NGfc2SimpleLoop loop = new NGfc2SimpleLoop();

                    List<UV> points = new List<UV>();

                    // Points are read in reverse and kept in model XY, without being moved into
                    // the instance frame. They are reversed again if ClockWise returns 1.
                    for (int i = loops.Count - 1; i >= 0; i--)
                    {
                        UV temp = null;
                        XYZ pt = loops[i];

                        temp = new UV(pt.X, pt.Y);

                        points.Add(temp);
                    }

                    var outPoints = GeometryUtil.GetOutPoints(points);
                    int v1 = GeometryUtil.ClockWise(outPoints);

                    if (1 == v1)
                    {
                        points.Reverse();
                    }
                    //仅构建一个多边形
                    for (int i = 0; i < points.Count; i++)
                    {

                        UV pt = points[i];

                        var lfPt =
                            new RevitGeometryUtil.Pt2D(UnitConverter.CovertFromAPI(pt.U, DisplayUnitType.DUT_MILLIMETERS),
                            UnitConverter.CovertFromAPI(pt.V, DisplayUnitType.DUT_MILLIMETERS)
                            );

                        NGfc2SimpleVertex vertex = new NGfc2SimpleVertex();
                        //不用考虑插入点
                        vertex.setPoint(ExportVector2d(writer, lfPt, Transform.Identity));
                        loop.addVertexes(writer.WriteEntity(vertex));
                    }
                    poly.addLoops(writer.WriteEntity(loop));
                }

                int index = writer.WriteEntity(poly);
                //由于合并所有轮廓点参数可能稍有出入孔洞点，所有最后用基础的基础点为插入点

                abSection.setPoly(index);
                abSection.setInsertPt(ExportVector2d(writer, mid));

                section = abSection;
            }
            {
                // Same cache step as ExportPointSection: reuse the id of an equal section, or
                // write the section and remember it.
                int index = -1;
                if (RelationshipCenter.GetInstance().Caches.ContainsKey(section))
                {
                    index = RelationshipCenter.GetInstance().Caches[section];
                }
                else
                {
                    index = writer.WriteEntity(section);
                    RelationshipCenter.GetInstance().Caches.Add(section, index);
                }
                return index;
            }
        }
        #endregion



        #region 其他处理几何提取方法

        /// <summary>
        /// 把指定的 Face 法向量相关信息生成相关平面转换矩阵，向其他平面拍平
        /// </summary>
        /// <param name="face"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static Transform GetFaceProjectionTransform(PlanarFace face, XYZ dir)
        {
            // The normal is flipped when it points along dir, leaving one whose dot product with
            // dir is not positive. The frame keeps global X, takes Y as X × normal and Z as the
            // normal, with the face origin as its origin. The inverse is returned, so it maps
            // model points into that frame. Example: dir = +Z with face normal +Z flips to −Z, and
            // Y = X × (−Z) = +Y, giving the frame X, Y, −Z.
            XYZ faceNormal = GLDRevitAPI.MultiVersionFunctions.GetPlanceFaceNormal(face).Normalize();

            //取同向又垂直的一组面法线向量
            if (dir.DotProduct(faceNormal) > dir.DotProduct(faceNormal.Negate()))
            {
                faceNormal = faceNormal.Negate();
            }

            Transform tf = Transform.Identity;
            tf.Origin = face.Origin;
            tf.BasisX = XYZ.BasisX;
            tf.BasisY = XYZ.BasisX.CrossProduct(faceNormal);
            tf.BasisZ = faceNormal;

            return tf.Inverse;
        }

        #endregion

        #region 获取圆弧类型

        /// <summary>
        /// Maps a bulge to an arc type. Above 1 is clockwise convex, above 0 up to 1 and exactly 0
        /// are counter-clockwise convex, −1 up to below 0 is clockwise concave, and below −1 is
        /// counter-clockwise concave. Example: 0.5 gives counter-clockwise convex, −0.5 clockwise
        /// concave and −2 counter-clockwise concave; NaN fails every test and falls to the last
        /// case.
        /// </summary>
        public static NGfc2ArcType getArcType(double dBulge)
        {
            if (dBulge > 1)
                return NGfc2ArcType.GFC_ARC_CLOCKWISE_CONVEX;
            else if (dBulge > 0)
                return NGfc2ArcType.GFC_ARC_COUNTERCLOCKWISE_CONVEX;
            else if (dBulge == 0)
                return NGfc2ArcType.GFC_ARC_COUNTERCLOCKWISE_CONVEX;
            else if (dBulge >= -1)
                return NGfc2ArcType.GFC_ARC_CLOCKWISE_CONCAVE;
            else
                return NGfc2ArcType.GFC_ARC_COUNTERCLOCKWISE_CONCAVE;
        }
        #endregion  
    }
}
