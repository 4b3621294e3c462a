/*
 * Models a straight segment tied to a host MEP curve, given by Start and End points, for building
 * extended or trimmed pipe lines. The static builders project a reference point onto a line and
 * derive a segment that runs either from that projection outward or from the far end up to it. The
 * instance methods turn the stored points into bound or unbound Revit lines. Start and End stay
 * null until set, so every line-building call needs both set first.
 */
using System;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// mep延长线结构
    /// </summary>
    class MEPCurveExtend
    {
        /// <summary>
        /// A fresh GUID is assigned in the constructor, so it tells instances apart regardless of
        /// their geometry.
        /// </summary>
        public string GUID { get; set; }
        public int DN { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        /// <summary>
        /// Two extends match only when they have the same host element id and their Start/End
        /// points are equal within tolerance in the same order; a reversed segment does not match.
        /// </summary>
        public bool Equals(MEPCurveExtend obj)
        {
            if (Host.Id.IntegerValue == obj.Host.Id.IntegerValue && Start.IsAlmostEqualTo(obj.Start) && End.IsAlmostEqualTo(obj.End))
            {
                return true;
            }
            return false;
        }
        public static MEPCurveExtend CreateByOthers(Autodesk.Revit.DB.XYZ origin, Autodesk.Revit.DB.MEPCurve mepcurve, double length, ref Autodesk.Revit.DB.XYZ endPt)
        {

            // The host location is cast to a Line, and projecting origin onto it gives the point
            // the extension starts from.
            var curve = ((mepcurve.Location as Autodesk.Revit.DB.LocationCurve).Curve as Autodesk.Revit.DB.Line);
            var ptPjt = curve.Project(origin).XYZPoint;
            var ptEnd1 = curve.GetEndPoint(0);
            var ptEnd2 = curve.GetEndPoint(1);
            var direction = new Autodesk.Revit.DB.XYZ();
            // The direction points from the farther endpoint through the projection, so the
            // segment runs away from the curve past its nearer end. For example, curve
            // (0,0,0)-(10,0,0), origin (8,3,0) and length 5 give the segment (8,0,0)-(13,0,0).
            if (ptPjt.DistanceTo(ptEnd1) < ptPjt.DistanceTo(ptEnd2))
            {
                direction = (ptPjt - ptEnd2).Normalize();
            }
            else
            {
                direction = (ptPjt - ptEnd1).Normalize();
            }
            var ptEnd = ptPjt + direction * length;
            // The computed end is also returned through endPt.
            endPt = ptEnd;
            MEPCurveExtend extend = new MEPCurveExtend(mepcurve, ptPjt, ptEnd);
            return extend;
        }
        public static MEPCurveExtend CreateByOthers(Autodesk.Revit.DB.XYZ origin, Autodesk.Revit.DB.MEPCurve mepCurve,Autodesk.Revit.DB.Line line, double length, ref Autodesk.Revit.DB.XYZ endPt)
        {

            // Uses the same construction as the overload above, but measured along the given line;
            // mepCurve is only recorded as the host.
            var ptPjt = line.Project(origin).XYZPoint;
            var ptEnd1 = line.GetEndPoint(0);
            var ptEnd2 = line.GetEndPoint(1);
            var direction = new Autodesk.Revit.DB.XYZ();
            if (ptPjt.DistanceTo(ptEnd1) < ptPjt.DistanceTo(ptEnd2))
            {
                direction = (ptPjt - ptEnd2).Normalize();
            }
            else
            {
                direction = (ptPjt - ptEnd1).Normalize();
            }
            var ptEnd = ptPjt + direction * length;
            endPt = ptEnd;
            MEPCurveExtend extend = new MEPCurveExtend(mepCurve, ptPjt, ptEnd);
            return extend;
        }
        public MEPCurveExtend(Autodesk.Revit.DB.MEPCurve mepCurve, Autodesk.Revit.DB.XYZ start = null, Autodesk.Revit.DB.XYZ end = null)
        {
            this.Host = mepCurve;
            this.Start = start;
            this.End = end;
            this.GUID = Guid.NewGuid().ToString();
        }
        public Autodesk.Revit.DB.Line GetBoundLine()
        {
            // Line.CreateBound throws when either point is null or the two points are too close
            // together.
            return Autodesk.Revit.DB.Line.CreateBound(Start, End);
        }
        public Autodesk.Revit.DB.Line GetUnboundLine()
        {
            Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(Start, End);
            // The unbounded line passes through both points, which allows projections and
            // intersections beyond the segment's ends.
            line.MakeUnbound();
            return line;
        }
        /// <summary>
        /// 创建mep延长线
        /// </summary>
        /// <param name="mepCurve"></param>
        /// <param name="ptOther"></param>
        /// <param name="distance">管道距离湿器具距离。单位：mm</param>
        /// <returns></returns>
        public static MEPCurveExtend AsPointExtend(Autodesk.Revit.DB.MEPCurve mepCurve, Autodesk.Revit.DB.XYZ ptOther, double distance = 0)
        {
            // Starts with no points; if the computed segment turns out degenerate, this bare
            // instance is returned instead.
            MEPCurveExtend extend = new MEPCurveExtend(mepCurve);
            var locCurve = (mepCurve.Location as Autodesk.Revit.DB.LocationCurve).Curve;
            Autodesk.Revit.DB.XYZ ptEnd1 = locCurve.GetEndPoint(0), ptEnd2 = locCurve.GetEndPoint(1);
            Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(ptEnd1, ptEnd2);
            line.MakeUnbound();
            // Projection is onto the unbounded host line, so ptOther may lie beyond either end.
            var ptPjt = line.Project(ptOther).XYZPoint;
            // The end farther from the projection is kept, and the other end moves to a point
            // distance/LinearScale short of the projection. For example, host (0,0,0)-(10,0,0),
            // projection (14,0,0) and offset 1 give Start (0,0,0) and End (13,0,0).
            if (ptEnd1.DistanceTo(ptPjt) < ptEnd2.DistanceTo(ptPjt))
            {
                Autodesk.Revit.DB.XYZ ptDir = (ptPjt - ptEnd2).Normalize();
                double dLen = ptPjt.DistanceTo(ptEnd2) - distance / Revit2GFCModel.ProjectSetting.LinearScale;
                extend.Start = ptEnd2 + ptDir * dLen;
                extend.End = ptEnd2;
            }
            else
            {
                extend.Start = ptEnd1;
                Autodesk.Revit.DB.XYZ ptDir = (ptPjt - ptEnd1).Normalize();
                double dLen = ptPjt.DistanceTo(ptEnd1) - distance / Revit2GFCModel.ProjectSetting.LinearScale;
                Autodesk.Revit.DB.XYZ ptEnd = ptEnd1 + ptDir * dLen;
                extend.End = ptEnd;
            }
            // Validates the result by building a line; on failure, the extend with null Start and
            // End is returned, so callers must check for that.
            try
            {
                Autodesk.Revit.DB.Line.CreateBound(extend.Start, extend.End);
            }
            catch
            {
                extend = new MEPCurveExtend(mepCurve);
            }
            

            return extend;
        }
        public Autodesk.Revit.DB.XYZ Start { get; set; }
        public Autodesk.Revit.DB.XYZ End { get; set; }
        public Autodesk.Revit.DB.MEPCurve Host { get; set; }
    }
}
