/*
 * Turns one cached Revit beam element into draw objects. It picks an analysis method, fills
 * section faces and path curves through the base-class helpers, and builds draw objects from them.
 * When the analysis fails, the element's raw geometry comes back as one draw object. The raw
 * geometry also comes back when a successful analysis finds more than one solid. Each line draw
 * object built is rewrapped as a GFDBeam that also carries the varying section height.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Point = Autodesk.Revit.DB.Point;

namespace RevitAnalyzer.RevitConverter.Converter
{
    public class GFDBeamAnalysiser : GLineDrawObjectAnalysiser
    {
        public GFDBeamAnalysiser(GCacheObject obj) : base(obj)
        {
        }

        public override List<GDrawObject> AnalysisLineElement()
        {
            List<GDrawObject> res = new List<GDrawObject>();
            AnalysisMethod method = getAnalysisMethod();
            List<PlanarFace> sectionFace = new List<PlanarFace>();
            List<Curve> curves = new List<Curve>();
            Curve offsetCurve = null;
            bool isAdvanced = false;
            // Stays 0 unless the big/small-head analysis sets it, so beams from the other paths
            // get a height of 0.
            double varyHeight = 0;
            switch (method)
            {
                case AnalysisMethod.eCommonMethod:
                    isAdvanced = getCommomElementInfo(ref sectionFace, ref offsetCurve, true);
                    break;
                case AnalysisMethod.eSolidMethod:
                    isAdvanced = getUnusualElementInfo(ref sectionFace,ref curves, true);
                    break;
                default:
                    break;
            }
            // False both when the chosen analysis fails and when the method matches neither case;
            // both go to the big/small-head path.
            if (isAdvanced)
            {
                if (null != offsetCurve)
                {
                    curves.Add(offsetCurve);
                }
                var geos = _curObj.GetGeometryObjects();
                var solids = geos.Where(e => e is Solid).Cast<Solid>().ToList();
                // A beam split into several solids can't be drawn from one section and path, so
                // its raw geometry is returned instead.
                if (solids.Count > 1)
                {
                    res.Clear();
                    res.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                    return res;
                }
            }
            else
            {
                // This analysis also fills varyHeight; if it fails too, the element is passed on
                // as raw geometry.
                if (!getBigSmallHeadElementInfo(ref sectionFace, ref offsetCurve, ref varyHeight, false))
                {
                    res.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                    return res;
                }
                curves.Add(offsetCurve);
            }

            res = createDrawObject(curves, sectionFace);
            // Only line draw objects become GFDBeam; all other items pass through unchanged, in
            // their original order.
            if (res.Any(e => e is GLineDrawObject))
            {
                List<GDrawObject> tmpres = new List<GDrawObject>();
                foreach (var item in res)
                {
                    if (item is GLineDrawObject)
                    {
                        GFDBeam tmpObj = new GFDBeam(item.Origin,item.Geometries);
                        tmpObj.Convert(item as GLineDrawObject);
                        tmpObj.VaryingSectionHeight = varyHeight;
                        tmpres.Add(tmpObj);
                    }
                    else
                    {
                        tmpres.Add(item);
                    }
                }
                return tmpres;
            }
            return res;
        }
    }
}
