/*
 * Describes one planar side section of a wall as a closed loop of curves plus four corners: start
 * bottom, start top, end bottom and end top. CalVertextInfo must run after Loop and Wall are set.
 * It treats the loop either as an inclined section with one vertical-plane arc or as a regular
 * one, fills the corners, and then calls CorrectPoints to order start and end against the wall's
 * location curve. TopCurve and BottomCurve derive the extreme non-vertical edges from Loop on
 * every read. CreateTransformed copies the loop, corners and openings into another coordinate
 * system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public class WallExtend
    {

        /// <summary>
        /// CalVertextInfo sets this to 1 for inclined sections that have a vertical-plane arc;
        /// otherwise it is left unchanged.
        /// </summary>
        public int SectionType { get; set; }

        public Curve ActualCurve { get; set; }
        public SectionFace SeFace { get; set; }
        public Arc ArcInfo { get; set; }
        public double Tilt { get; set; }
        public double Thickness { get; set; }

        public XYZ Orientation { get; set; }

        /// <summary>
        /// Recomputed from Loop on every read. Lines parallel to Z are dropped and arcs and other
        /// curves are kept. The curve whose higher end point has the greatest Z wins, ties keep the
        /// first such curve, and the result is null when no curve qualifies.
        /// </summary>
        public Curve TopCurve
        {
            get
            {

                IList<Curve> curves = new List<Curve>();
                foreach (Curve curve in Loop)
                {
                    if (curve is Line)
                    {
                        Line li = curve as Line;
                        // A zero cross product with Z means the line is vertical.
                        if (!li.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                        {
                            curves.Add(curve);
                        }
                    }
                    else
                    {
                        curves.Add(curve);
                    }
                }
                Curve topCurve = null;
                var temp = Double.MinValue;
                foreach (var curve in curves)
                {
                    var pt = curve.GetEndPoint(0);
                    var pt1 = curve.GetEndPoint(1);
                    var max = Math.Max(pt.Z, pt1.Z);
                    if (temp < max)
                    {
                        topCurve = curve;
                        temp = max;
                    }
                }
                return topCurve;
            }
        }

        /// <summary>
        /// Mirror of TopCurve that keeps the curve whose higher end point has the smallest Z.
        /// Example: for a loop with edges at Z 0 and Z 3 plus two vertical sides, this returns the
        /// Z 0 edge and TopCurve returns the Z 3 edge.
        /// </summary>
        public Curve BottomCurve
        {
            get
            {
                IList<Curve> curves = new List<Curve>();
                foreach (Curve curve in Loop)
                {
                    if (curve is Line)
                    {
                        Line li = curve as Line;
                        if (!li.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                        {
                            curves.Add(curve);
                        }
                    }
                    else
                    {
                        curves.Add(curve);
                    }
                }
                Curve topCurve = null;
                var temp = Double.MaxValue;
                foreach (var curve in curves)
                {
                    var pt = curve.GetEndPoint(0);
                    var pt1 = curve.GetEndPoint(1);
                    var max = Math.Max(pt.Z, pt1.Z);
                    if (max < temp)
                    {
                        topCurve = curve;
                        temp = max;
                    }
                }
                return topCurve;
            }
        }

        public CurveArray Loop { get; set; }

        public XYZ PtStBottom { get; set; }
        public XYZ PtEndBottom { get; set; }
        public XYZ PtStTop { get; set; }
        public XYZ PtEndTop { get; set; }

        public Element Wall { get; set; }

        IList<SplitOpening> _openings = new List<SplitOpening>();
        public IList<SplitOpening> Openings
        {
            get
            {
                return _openings;
            }
        }


        /// <summary>
        /// Orders the corners along the wall. Each bottom point's horizontal distance from the
        /// start of the location curve is measured against a vertical line through that start. If
        /// the start corners lie farther away than the end corners, the start and end pairs swap.
        /// Walls without a location curve are left as they are.
        /// </summary>
        public void CorrectPoints()
        {
            var location = Wall.Location;
            if (location.GetType() != typeof(LocationCurve))return;
            var curve = (location as LocationCurve).Curve;
            var pline = Line.CreateUnbound(curve.GetEndPoint(0),XYZ.BasisZ);
            var t = pline.Project(PtStBottom);
            var t1 = pline.Project(PtEndBottom);
            if (t.Distance > t1.Distance)
            {
                var pt1 = PtEndBottom;
                var pt2 = PtEndTop;
                PtEndBottom = PtStBottom;
                PtEndTop = PtStTop;
                PtStBottom = pt1;
                PtStTop = pt2; 
            }
        }

        /// <summary>
        /// True for four edges whose chords split into two parallel to Z (counted in horizonNum)
        /// and two perpendicular to it (counted in verticalNum). Curved edges are judged by their
        /// chords only.
        /// </summary>
        public bool IsRect()
        {
            if (Loop.Size != 4) return false;
            var horizonNum = 0;
            var verticalNum = 0;
            foreach (Curve curve in Loop)
            {
                var l = Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
                if (l.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                {
                    horizonNum++;
                }
                if (Math.Abs(l.Direction.DotProduct(XYZ.BasisZ))<0.001)
                {
                    verticalNum++;
                }
            }
            if (horizonNum == 2&&verticalNum==2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops the bottom corners to the line's start height and projects them onto the line's
        /// unbounded extension. The bound line between the two projections spans the section along
        /// that line.
        /// </summary>
        public Curve GenerateLocation(Line line)
        {
            var ori = line.GetEndPoint(0).Z;
            var st = new XYZ(PtStBottom.X, PtStBottom.Y, ori);
            var end = new XYZ(PtEndBottom.X, PtEndBottom.Y, ori);
            var pline = Line.CreateUnbound(line.GetEndPoint(0), line.Direction);
            var stPt = pline.Project(st).XYZPoint;
            var endPt = pline.Project(end).XYZPoint;
            return Line.CreateBound(stPt, endPt);
        }

        /// <summary>
        /// Opening InsertPt is transformed, while OutLine and SecInsertPt are shared unchanged.
        /// Wall, SectionType and the other properties stay at their defaults.
        /// </summary>
        public WallExtend CreateTransformed(Transform tr)
        {
            var extend = new WallExtend();
            var loop = new CurveArray();
            foreach (Curve curve in Loop)
            {
                loop.Append(curve.CreateTransformed(tr));
            }
            extend.Loop = loop;
            extend.PtEndBottom = tr.OfPoint(PtEndBottom);
            extend.PtEndTop = tr.OfPoint(PtEndTop);
            extend.PtStBottom = tr.OfPoint(PtStBottom);
            extend.PtStTop = tr.OfPoint(PtStTop);
            foreach (var splitOpening in Openings)
            {
                var splitOp = new SplitOpening();
                splitOp.OutLine = splitOpening.OutLine;
                splitOp.SecInsertPt = splitOpening.SecInsertPt;
                splitOp.InsertPt = tr.OfPoint(splitOpening.InsertPt);
                extend._openings.Add(splitOp);
            }
            return extend;

        }

        /// <summary>
        /// Needs Loop to be set and to hold at least three curves. Returns false when the shape
        /// fits neither the inclined case nor the regular case, or when any corner stays null. On
        /// success, CorrectPoints has already ordered the corners.
        /// </summary>
        public bool CalVertextInfo()
        {
            if (Loop.Size<3)
            {
                return false;
            }
            bool isInclined = false;
            List<Curve> curves = Loop.Cast<Curve>().ToList();
            var arcs =
                curves.Where(curve => curve is Arc).Cast<Arc>().ToList();
            // Exactly one arc lying in a vertical plane marks the section as inclined.
            if (arcs.Count==1&&GeometryUtil.IsPerpendicular(arcs[0].Normal, XYZ.BasisZ))
            {
                isInclined = true;
            }

            
            if (isInclined)
            {
                //计算倾斜类型的墙体最顶部和最底部点 
                var arc = arcs[0];
                var lines =
                    curves.Where(curve => curve is Line).Cast<Line>().ToList();
                // An inclined shape must be exactly one arc and three lines.
                if (curves.Count!=4||arcs.Count!=1||curves.Count!=arcs.Count+lines.Count)
                {
                    return false;
                }
                // Of those three lines, exactly two must be near-parallel to Z within the given
                // angular tolerance; these become the two vertical sides.
                lines = lines.Where(line => GeometryUtil.IsParallel(line.Direction, XYZ.BasisZ,0.05235987755982988)).ToList();
                if (lines.Count!=2)
                {
                    return false;
                }
                var line0 = lines[0].Clone();
                line0.MakeUnbound();
                IntersectionResultArray lref0;
                arc.Intersect(line0, out lref0);
                var line1 = lines[1].Clone();
                line1.MakeUnbound();
                IntersectionResultArray lref1;
                arc.Intersect(line1, out lref1);
                // Each vertical side, extended without bounds, may cross the arc at most once.
                if (lref0.Size>1||lref1.Size>1)
                {
                    return false;
                }
                var leftLine = lines[0];
                var rightLine = lines[1];
                // The first vertical side gives the start corners and the second gives the end
                // corners. In each pair, the lower end point is the bottom.
                PtStBottom = leftLine.GetEndPoint(0).Z>leftLine.GetEndPoint(1).Z? leftLine.GetEndPoint(1): leftLine.GetEndPoint(0);
                PtStTop = leftLine.GetEndPoint(0).Z>leftLine.GetEndPoint(1).Z? leftLine.GetEndPoint(0): leftLine.GetEndPoint(1);
                PtEndBottom = rightLine.GetEndPoint(0).Z > rightLine.GetEndPoint(1).Z ? rightLine.GetEndPoint(1) : rightLine.GetEndPoint(0);
                PtEndTop = rightLine.GetEndPoint(0).Z > rightLine.GetEndPoint(1).Z ? rightLine.GetEndPoint(0) : rightLine.GetEndPoint(1);
                ArcInfo = arc;
                SectionType = 1;
            }
            else
            {
                // A regular section accepts only horizontal arcs; any other arc rejects it.
                if (Loop.Cast<Curve>()
                    .Where(curve => curve.GetType()==typeof(Arc))
                    .Any(curve => !GeometryUtil.IsHorizontalArc(curve as Arc)))
                {
                    return false;
                }

                // Triangle case: the first vertical line gives the end corners, and the one vertex
                // on neither of them serves as both start bottom and start top.
                if (Loop.Size==3)
                {
                    foreach (Curve loopCurve in Loop)
                    {
                        if (loopCurve.GetType()==typeof(Line))
                        {
                            var line = loopCurve as Line;
                            if (line.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                            {
                                PtEndBottom = line.GetEndPoint(0).Z>line.GetEndPoint(1).Z? line.GetEndPoint(1): line.GetEndPoint(0);
                                PtEndTop = line.GetEndPoint(0).Z>line.GetEndPoint(1).Z? line.GetEndPoint(0): line.GetEndPoint(1);
                                break;
                            }
                        }
                    }
                    if (PtEndBottom==null||PtEndTop==null)return false;
                    // Finds the first end point that matches neither end corner; in a triangle
                    // this is the third vertex.
                    foreach (Curve loopCurve in Loop)
                    {
                        bool b = false;
                        for (int i = 0; i < 2; i++)
                        {
                            if (!loopCurve.GetEndPoint(i).IsAlmostEqualTo(PtEndBottom)
                                && !loopCurve.GetEndPoint(i).IsAlmostEqualTo(PtEndTop))
                            {
                                PtStBottom = loopCurve.GetEndPoint(i);
                                PtStTop = loopCurve.GetEndPoint(i);
                                b = true;
                                break;
                            }
                        }
                        if (b) break;
                    }
                }
                else if (Loop.Size==4)
                {
                    // Quadrilateral case: the first vertical line fills the start corners, and
                    // each later vertical line overwrites the end corners. Other loop sizes set no
                    // corners here.
                    int validSize = 0; 
                    foreach (Curve loopCurve in Loop)
                    {
                        if (loopCurve.GetType()==typeof(Line))
                        {
                            var line = loopCurve as Line;
                            if (line.Direction.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(XYZ.Zero))
                            {
                                if (PtStBottom==null)
                                {
                                    PtStBottom = line.GetEndPoint(0).Z>line.GetEndPoint(1).Z
                                        ? line.GetEndPoint(1)
                                        : line.GetEndPoint(0);
                                    PtStTop = line.GetEndPoint(0).Z>line.GetEndPoint(1).Z? line.GetEndPoint(0): line.GetEndPoint(1);
                                }
                                else
                                {
                                    PtEndBottom = line.GetEndPoint(0).Z > line.GetEndPoint(1).Z ? line.GetEndPoint(1) : line.GetEndPoint(0);
                                    PtEndTop = line.GetEndPoint(0).Z > line.GetEndPoint(1).Z ? line.GetEndPoint(0) : line.GetEndPoint(1);
                                }
                                validSize++;
                            }
                        }
                    }
                }
            }
            // Any corner left unset fails here, for example in a quadrilateral with fewer than two
            // vertical lines.
            if (PtEndBottom==null||PtEndTop==null||PtStTop==null||PtStBottom==null)
            {
                return false;
            }
            CorrectPoints();
            return true;
        }
    }
}
