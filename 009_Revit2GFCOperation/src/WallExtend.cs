/*
 * Describes one side profile of a wall as a closed curve loop plus four corner points: start/end
 * and bottom/top. CalVertextInfo reads Loop and fills the corners. For a loop with one arc in a
 * vertical plane it also stores ArcInfo and sets SectionType to 1. It then calls CorrectPoints, so
 * the start corners are the pair nearer the wall's location start. TopCurve, BottomCurve and
 * IsRect are computed from Loop each time they are read. GenerateLocation and CreateTransformed
 * build new geometry from the corners, so Loop must be set before any of these members are used.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class WallExtend
    {
        #region Class Member
        /// <summary>
        /// CalVertextInfo sets 1 for the vertical-arc profile; otherwise it keeps its default of 0.
        /// </summary>
        public int SectionType { set; get; }
        /// <summary>
        /// 外皮所在的曲线
        /// </summary>
        public Curve ActualCurve { set; get; }
        public SectionFace SeFace { set; get; }
        /// <summary>
        /// 椭圆弧信息
        /// </summary>
        public Arc ArcInfo { set; get; }
        public double Tilt { set; get; }
        public double Thickness { set; get; }
        public XYZ Orientation { set; get; }
        /// <summary>
        /// Skips vertical lines and keeps every other curve, including arcs. It returns the curve
        /// with the highest endpoint Z, and the first one wins a tie. Example: for a rectangle with
        /// edges at Z 0 and 3, the top edge is returned. Returns null when Loop holds only vertical
        /// lines.
        /// </summary>
        public Curve TopCurve
        {
            get
            {
                IList<Curve> curves = new List<Curve>();
                Curve topCurve = null;
                foreach (Curve curve in Loop)
                {
                    if (curve is Line)
                    {
                        // A zero cross product with the Z axis means the line is vertical.
                        if (!(curve as Line).Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                        {
                            curves.Add(curve);
                        }
                    }
                    else
                    {
                        curves.Add(curve);
                    }
                }

                double maxZ = double.MinValue;
                foreach (Curve curve in curves)
                {
                    XYZ start = curve.GetEndPoint(0);
                    XYZ end = curve.GetEndPoint(1);
                    double curMaxZ = System.Math.Max(start.Z, end.Z);
                    if (maxZ < curMaxZ)
                    {
                        topCurve = curve;
                        maxZ = curMaxZ;
                    }
                }

                return topCurve;
            }
        }
        /// <summary>
        /// Uses the same filter as TopCurve, then returns the kept curve whose larger endpoint Z is
        /// smallest, with the first one winning a tie.
        /// </summary>
        public Curve BottomCurve
        {
            get
            {
                IList<Curve> curves = new List<Curve>();
                Curve topCurve = null;
                foreach (Curve curve in Loop)
                {
                    if(curve is Line)
                    {
                        if (!(curve as Line).Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                        {
                            curves.Add(curve);
                        }
                    }
                    else
                    {
                        curves.Add(curve);
                    }
                }

                double minZ = double.MaxValue;
                foreach (Curve curve in curves)
                {
                    XYZ start = curve.GetEndPoint(0);
                    XYZ end = curve.GetEndPoint(1);
                    double curMinZ = System.Math.Max(start.Z, end.Z);
                    if (curMinZ < minZ)
                    {
                        topCurve = curve;
                        minZ = curMinZ;
                    }
                }

                return topCurve;
            }
        }
        /// <summary>
        /// The closed profile that all the geometric members read; it must be set before they are
        /// called.
        /// </summary>
        public CurveArray Loop { set; get; }
        public XYZ PtStBottom { set; get; }
        public XYZ PtEndBottom { set; get; }
        public XYZ PtStTop { set; get; }
        public XYZ PtEndTop { set; get; }
        public Element Wall { set; get; }
        /// <summary>
        /// Read-only reference to the list; callers add openings to it directly.
        /// </summary>
        public IList<SplitOpening> Openings
        {
            get { return _openings; }
        }
        #endregion

        #region Func Member

        /// <summary>
        /// Does nothing unless the wall has a LocationCurve.
        /// </summary>
        public void CorrectPoints()
        {
            var lc = Wall.Location;
            if (lc.GetType() != typeof(LocationCurve))
            {
                return;
            }

            // Projecting onto a vertical unbound line through the location start gives each bottom
            // point's horizontal distance from that start.
            Line axis = Line.CreateUnbound((lc as LocationCurve).Curve.GetEndPoint(0), XYZ.BasisZ);
            var spr = axis.Project(PtStBottom);
            var epr = axis.Project(PtEndBottom);
            // If the start bottom point is farther away than the end bottom point, both start/end
            // pairs are swapped. Example: distances 5 and 1 swap the pairs, so the start pair ends
            // up 1 away.
            if (spr.Distance > epr.Distance)
            {
                XYZ ptEndBottom = PtEndBottom;
                XYZ ptEndTop = PtEndTop;

                PtEndBottom = PtStBottom;
                PtEndTop = PtStTop;
                PtStBottom = ptEndBottom;
                PtStTop = ptEndTop;
            }
        }

        /// <summary>
        /// Each curve is reduced to the chord between its endpoints, so an arc counts by its chord
        /// direction. The loop is a rectangle only if it has exactly two vertical chords and two
        /// chords within 1e-3 of horizontal.
        /// </summary>
        public bool IsRect()
        {
            if (Loop.Size != 4)
            {
                return false;
            }

            int count1 = 0;
            int count2 = 0;
            foreach (Curve curve in Loop)
            {
                Line base1 = Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
                if (base1.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                {
                    count1++;
                }

                if (System.Math.Abs(base1.Direction.DotProduct(XYZ.BasisZ)) < 1.0E-3)
                {
                    count2++;
                }
            }

            if (count1 == 2 && count2 == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the two bottom corners to the height of the given line's start and projects them
        /// onto the unbounded line. Example: a line from (0,0,3) along X with PtStBottom (2,5,0)
        /// gives a start of (2,0,3).
        /// </summary>
        public Curve GenerateLocation(Line line)
        {
            double z = line.GetEndPoint(0).Z;
            XYZ start = new XYZ(PtStBottom.X, PtStBottom.Y, z);
            XYZ end = new XYZ(PtEndBottom.X, PtEndBottom.Y, z);
            Line line2 = Line.CreateUnbound(line.GetEndPoint(0), line.Direction);
            var start2 = line2.Project(start).XYZPoint;
            var end2 = line2.Project(end).XYZPoint;

            return Line.CreateBound(start2, end2);
        }

        /// <summary>
        /// Only Loop, the four corners and the openings are carried over. Wall, SectionType,
        /// ArcInfo and the other properties keep their defaults.
        /// </summary>
        public WallExtend CreateTransformed(Transform tr)
        {
            WallExtend newExtend = new WallExtend();

            CurveArray newLoop = new CurveArray();
            foreach (Curve curve in Loop)
            {
                newLoop.Append(curve.CreateTransformed(tr));
            }

            newExtend.Loop = newLoop;
            newExtend.PtEndBottom = tr.OfPoint(PtEndBottom);
            newExtend.PtEndTop = tr.OfPoint(PtEndTop);
            newExtend.PtStBottom = tr.OfPoint(PtStBottom);
            newExtend.PtStTop = tr.OfPoint(PtStTop);
            foreach (var item in Openings)
            {
                SplitOpening splitOpening = new SplitOpening();
                // OutLine and SecInsertPt are copied without the transform; only InsertPt is
                // transformed.
                splitOpening.OutLine = item.OutLine;
                splitOpening.SecInsertPt = item.SecInsertPt;
                splitOpening.InsertPt = tr.OfPoint(item.InsertPt);
                newExtend._openings.Add(splitOpening);
            }

            return newExtend;
        }

        /// <summary>
        /// Returns false for loops with fewer than three curves. It also returns false when any
        /// corner is still unset at the end.
        /// </summary>
        public bool CalVertextInfo()
        {
            if (Loop.Size < 3)
            {
                return false;
            }

            bool hasArc = false;
            List<Curve> curves = Loop.Cast<Curve>().ToList();

            var arcs = from curve in curves where curve is Arc select curve as Arc;
            List<Arc> arcList = arcs.ToList();
            // A normal perpendicular to Z means the single arc lies in a vertical plane.
            if (arcList.Count == 1 && arcList[0].Normal.IsPerpendicular(XYZ.BasisZ))
            {
                hasArc = true;
            }

            if (hasArc)
            {
                Arc arc = arcList[0];
                var lines = (from curve in curves where curve is Line select curve as Line).ToList();

                // The arc profile must be exactly one arc plus three lines.
                if (curves.Count != 4 || arcList.Count != 1 ||
                    curves.Count != arcList.Count + lines.Count)
                {
                    return false;
                }
                // Of those lines, exactly two must be parallel to Z within the given tolerance;
                // they become the start and end sides.
                lines = (from line in lines where line.Direction.IsParallel(XYZ.BasisZ, 0.05235987755982988) select line).ToList();
                if (lines.Count != 2)
                {
                    return false;
                }

                // Each side is extended to an unbound line and must meet the arc at most once.
                var l1 = lines[0].Clone();
                l1.MakeUnbound();
                IntersectionResultArray resultArray1, resultArray2;
                arc.Intersect(l1, out resultArray1);

                var l2 = lines[1].Clone();
                l2.MakeUnbound();
                arc.Intersect(l2, out resultArray2);
                if (resultArray1.Size > 1 || resultArray2.Size > 1)
                {
                    return false;
                }

                var line1 = lines[0];
                var line2 = lines[1];

                // In each side line, the lower endpoint is the bottom corner and the higher one
                // the top; the first side found is the start.
                PtStBottom = line1.GetEndPoint(0).Z > line1.GetEndPoint(1).Z ? line1.GetEndPoint(1) : line1.GetEndPoint(0);
                PtStTop = line1.GetEndPoint(0).Z > line1.GetEndPoint(1).Z ? line1.GetEndPoint(0) : line1.GetEndPoint(1);
                PtEndBottom = line2.GetEndPoint(0).Z > line2.GetEndPoint(1).Z ? line2.GetEndPoint(1) : line2.GetEndPoint(0);
                PtEndTop = line2.GetEndPoint(0).Z > line2.GetEndPoint(1).Z ? line2.GetEndPoint(0) : line2.GetEndPoint(1);

                ArcInfo = arc;
                this.SectionType = 1;
            }
            else
            {
                // Outside the vertical-arc case, any arc that is not horizontal rejects the loop.
                if (Loop.Cast<Curve>().Where(curve => curve.GetType() == typeof(Arc)).Any(curve => !((curve as Arc)).IsHorizontalArc()))
                {
                    return false;
                }

                // Triangle: the first vertical line gives the end corners. The vertex off that
                // line becomes both the start bottom and the start top.
                if (Loop.Size == 3)
                {
                    foreach (Curve curve in Loop)
                    {
                        if (curve.GetType() == typeof(Line))
                        {
                            Line line = curve as Line;
                            if (line.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                            {
                                PtEndBottom = line.GetEndPoint(0).Z > line.GetEndPoint(1).Z ? line.GetEndPoint(1) : line.GetEndPoint(0);
                                PtEndTop = line.GetEndPoint(0).Z > line.GetEndPoint(1).Z ? line.GetEndPoint(0) : line.GetEndPoint(1);
                                break;
                            }
                        }
                    }

                    if (PtEndBottom == null || PtEndTop == null)
                    {
                        return false;
                    }

                    foreach (Curve curve in Loop)
                    {
                        bool find = false;
                        for (int i = 0; i < 2; i++)
                        {
                            // An endpoint that matches neither end corner is the apex opposite the
                            // vertical side.
                            if (!curve.GetEndPoint(i).IsAlmostEqualTo(PtEndBottom) && !curve.GetEndPoint(i).IsAlmostEqualTo(PtEndTop))
                            {
                                PtStBottom = curve.GetEndPoint(i);
                                PtStTop = curve.GetEndPoint(i);
                                find = true;
                                break;
                            }
                        }

                        if (find)
                        {
                            break;
                        }
                    }
                }
                else if (Loop.Size == 4)
                {
                    int count = 0;
                    foreach (Curve curve in Loop)
                    {
                        // Four curves: the first vertical line fills the start corners and any
                        // later one fills the end corners. Loops of other sizes set no corners
                        // here.
                        if (curve.GetType() == typeof(Line))
                        {
                            Line line = curve as Line;
                            if (line.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                            {
                                if (PtStBottom == null)
                                {
                                    PtStBottom = line.GetEndPoint(0).Z > line.GetEndPoint(1).Z ? line.GetEndPoint(1) : line.GetEndPoint(0);
                                    PtStTop = line.GetEndPoint(0).Z > line.GetEndPoint(1).Z ? line.GetEndPoint(0) : line.GetEndPoint(1);
                                }
                                else
                                {
                                    PtEndBottom = line.GetEndPoint(0).Z > line.GetEndPoint(1).Z ? line.GetEndPoint(1) : line.GetEndPoint(0);
                                    PtEndTop = line.GetEndPoint(0).Z > line.GetEndPoint(1).Z ? line.GetEndPoint(0) : line.GetEndPoint(1);
                                }

                                count++;
                            }
                        }
                    }
                }
            }

            if (PtEndBottom == null || PtEndTop == null || PtStTop == null || PtStBottom == null)
            {
                return false;
            }

            // Orders the start and end pairs relative to the wall's location start.
            CorrectPoints();
            return true;
        }
        #endregion

        /// <summary>
        /// Filled through Openings and copied by CreateTransformed.
        /// </summary>
        private IList<SplitOpening> _openings = new List<SplitOpening>();
    }
}
