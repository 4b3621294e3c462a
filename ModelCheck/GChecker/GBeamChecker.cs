/*
 * Decides which line-based draw objects count as overlap candidates for a given object.
 * filterOverlap walks the candidate list, skips anything that is not a GLineDrawObject, and keeps
 * the objects that IsNeedJudge accepts. IsNeedJudge compares the actual Revit curves of the two
 * objects. Straight lines must be parallel, and arcs must lie at an equal distance from the full
 * circle through the current arc.
 */
using System;
using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;

namespace ModelCheck.GChecker
{
    public class GBeamChecker : GObjectChecker
    {
        /// <summary>
        /// 过滤两线是否重合
        /// </summary>
        private bool IsNeedJudge(GLineDrawObject curObj, GLineDrawObject compareObj)
        {
            Curve curCurve = curObj.ActualCurve;
            Curve compareCurve = compareObj.ActualCurve;
            
            //具体类型不一致,直接过滤
            if (curCurve.GetType().Equals(compareCurve.GetType()) == false)
            {
                return false;
            }
            // The runtime type name is matched exactly. Curves that share some other type fall
            // through both branches and are accepted without any geometric test.
            string curveTypeName = curCurve.GetType().Name;
            if (curveTypeName.CompareTo("Line") == 0)
            {
                Line curLine = curCurve as Line;
                Line compareLine = compareCurve as Line;
                if (GeometryUtil.IsParallel(curLine, compareLine) == false)
                {
                    return false;
                }
            }
            else if (curveTypeName.CompareTo("Arc") == 0)
            {
                Arc curArc = curCurve as Arc;
                // An arc whose normal is perpendicular to Z lies in a vertical plane, and such an
                // arc is rejected outright.
                if (GeometryUtil.IsPerpendicular(curArc.Normal,XYZ.BasisZ))
                {
                    return false;
                }

                double s = 0;
                double e = 2 * Math.PI;
                // The current arc is widened to a full circle in its own plane, so projections are
                // measured against the whole circle and not only the arc's bounded span.
                Plane plane = new Plane(curArc.Normal, curArc.Center);
                Arc rArc = Arc.Create(plane,curArc.Radius,s,e);

                Arc compareArc = compareCurve as Arc;
                XYZ headPoint = compareCurve.GetEndPoint(0);
                XYZ tailPoint = compareCurve.GetEndPoint(1);
                XYZ midPoint = compareArc.Evaluate((compareArc.GetEndParameter(0) + compareArc.GetEndParameter(1)) / 2, false);
                // A null projection counts as distance 0. Example: a current circle of radius 10
                // at the origin and a concentric, coplanar compare arc of radius 12 give 2 for
                // head, tail and midpoint, so the arc is kept. The same arc moved off-centre gives
                // unequal distances and is dropped.
                double headProject = rArc.Project(headPoint) != null ? rArc.Project(headPoint).Distance : 0;
                double tailProject = rArc.Project(tailPoint) != null ? rArc.Project(tailPoint).Distance : 0;
                double midProject = rArc.Project(midPoint) != null ? rArc.Project(midPoint).Distance : 0;

                //头点、尾点、中点到拉伸的圆方向的POJECT平面距离要相等
                if (MathUtil.CompareValue(headProject,tailProject) != 0 ||
                    MathUtil.CompareValue(headProject,midProject) != 0 ||
                    MathUtil.CompareValue(tailProject,midProject) != 0)
                {
                    return false;
                }
            }
            return true;
        }
        protected override List<GDrawObject> filterOverlap(List<GDrawObject> objects, GDrawObject obj)
        {
            List<GDrawObject> retObjs = new List<GDrawObject>();

            // A current object that is not line-based yields an empty list, so nothing is compared
            // with it.
            GLineDrawObject curObj = obj as GLineDrawObject;
            if (curObj == null)
            {
                return retObjs;
            }
            

            foreach (GDrawObject cObj in objects)
            {
                GLineDrawObject compareObj = cObj as GLineDrawObject;
                if (compareObj == null)
                {
                    continue;
                }
                if (IsNeedJudge(curObj, compareObj))
                {
                    retObjs.Add(cObj);
                }
            }
            
            return retObjs;
        }
    }
}
