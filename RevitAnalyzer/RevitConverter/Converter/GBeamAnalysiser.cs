/*
 * Turns a cached beam element into draw objects. It first tries the line analysis picked by the
 * analysis method, then falls back to the big/small-head analysis. If both fail, it wraps the
 * element's raw geometry. Line draw objects built from the collected profile curves and faces are
 * replaced by GBeam objects carrying the haunching sizes and the varying section height, while
 * other draw objects pass through unchanged.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// 梁分析器
    /// </summary>
    public class GBeamAnalysiser : GLineDrawObjectAnalysiser
    {
        public GBeamAnalysiser(GCacheObject obj)
            :base(obj)
        {

        }

        public override List<GDrawObject> AnalysisLineElement()
        {
            List<GDrawObject> objs = new List<GDrawObject>();
            AnalysisMethod method = getAnalysisMethod();
            List<PlanarFace> faces = new List<PlanarFace>();
            List<Curve> profilesCurves = new List<Curve>();
            Curve longestCurve = null;
            bool ok = false;
            // Only the two listed methods fill faces and curves; any other method leaves ok false
            // and goes straight to the fallback branch.
            switch(method)
            {
                case AnalysisMethod.eCommonMethod:
                    ok = getCommomElementInfo(ref faces, ref longestCurve, true);
                    break;
                case AnalysisMethod.eSolidMethod:
                    ok = getUnusualElementInfo(ref faces, ref profilesCurves, true);
                    break;
            }

            // Haunching sizes are only filled on the first-analysis path and the section height
            // only on the fallback path, so the other values stay at zero on each beam.
            int haunchingLength = 0, haunchingWidth = 0;
            double varySectionHeight = 0;
            if (ok)
            {
                if (null != longestCurve)
                {
                    profilesCurves.Add(longestCurve);
                }
                this.isBeamHaunching(ref haunchingLength, ref haunchingWidth);
            }
            else
            {
                // When the fallback also fails, the whole element's geometry becomes one plain
                // draw object and no beam is created.
                if (!this.getBigSmallHeadElementInfo(ref faces, ref longestCurve, ref varySectionHeight, true))
                {
                    objs.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                    return objs;
                }
                else
                {
                    profilesCurves.Add(longestCurve);
                }
            }

            objs = this.createDrawObject(profilesCurves, faces);
            // Without any line draw object the list is returned as built; otherwise only line
            // objects are swapped for beams, keeping the list order.
            if (objs.Any(e => e is GLineDrawObject))
            {
                List<GDrawObject> results = new List<GDrawObject>() ;
                foreach (GDrawObject obj in objs)
                {
                    if (obj is GLineDrawObject)
                    {
                        GBeam beam = new GBeam(obj.Origin, obj.Geometries);
                        beam.Convert(obj as GLineDrawObject);
                        beam.HaunchingLength = haunchingLength;
                        beam.HaunchingWidth = haunchingWidth;
                        beam.VaryingSectionHeight = varySectionHeight;
                        results.Add(beam);
                    }
                    else
                    {
                        results.Add(obj);
                    }
                }
                return results;
            }
            else
            {
                return objs;
            }
        }
    }
}
