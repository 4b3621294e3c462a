/*
 * Runs the base line analysis on a cached element and turns each resulting GLineDrawObject into a
 * GLinkBeam. getAnalysisMethod selects the method: getCommomElementInfo fills one curve and
 * getUnusualElementInfo fills a curve list, and both also fill the split faces. A failed split, or
 * a successful split of an element holding more than one solid, falls back to a single GDrawObject
 * carrying all of the element's geometry. Otherwise createDrawObject builds objects from the
 * curves and faces, and any non-line objects among them pass through unchanged.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RevitAnalyzer.RevitConverter.Converter
{
    public class GLinkBeamAnalysiser : GLineDrawObjectAnalysiser
    {
        public GLinkBeamAnalysiser(GCacheObject obj) : base(obj)
        {

        }
        public override List<GDrawObject> AnalysisLineElement()
        {

            List<GDrawObject> results = new List<GDrawObject>();
            AnalysisMethod m = getAnalysisMethod();

            List<Autodesk.Revit.DB.PlanarFace> pFaces = new List<Autodesk.Revit.DB.PlanarFace>(); //Faces after devision
            List<Curve> gCurves = new List<Curve>(); //Revit曲线
            Curve testCurve = null;
            bool SplitSuccess = false;
            // Nothing below changes these, so every GLinkBeam made here gets zero haunch length
            // and width.
            int haunchingLength = 0;
            int haunchingWidth = 0;
            // Only the common and solid methods are handled; any other method leaves SplitSuccess
            // false and takes the whole-geometry fallback.
            switch (m)
            {
                case AnalysisMethod.eCommonMethod:
                    SplitSuccess = getCommomElementInfo(ref pFaces, ref testCurve, true);
                    break;
                case AnalysisMethod.eSolidMethod:
                    SplitSuccess = getUnusualElementInfo(ref pFaces, ref gCurves, true);
                    break;
            }
            if (SplitSuccess)
            {
                // The common method yields a single curve rather than a list, so it is added to
                // gCurves to give both paths the same input for createDrawObject.
                if (testCurve != null)
                {
                    gCurves.Add(testCurve);
                }
                var geos = _curObj.GetGeometryObjects().ToList().Where(e => e is Solid).Select(e => e as Solid);
                if (geos.Count() > 1)
                {
                    results.Clear();
                    results.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                    return results;
                }
            }
            else
            {
                results.Clear();
                results.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                return results;
            }
            results = this.createDrawObject(gCurves, pFaces);
            // When no line object was produced, the list is returned as is; otherwise a new list
            // keeps the original order, with each line object replaced by a GLinkBeam built from
            // its origin and geometries.
            if (results.Any(e=>e is GLineDrawObject))
            {
                List<GDrawObject> newResults = new List<GDrawObject>();
                foreach (GDrawObject result in results)
                {
                    if(result is GLineDrawObject)
                    {
                        GLinkBeam beam = new GLinkBeam(result.Origin, result.Geometries);
                        beam.Convert(result as GLineDrawObject);
                        beam.HaunchingLength = haunchingLength;
                        beam.HaunchingWidth = haunchingWidth;
                        newResults.Add(beam);
                    }else
                    {
                        newResults.Add(result);
                    }
                }
                return newResults;
            }else
            {
                return results;
            }
        }
    }
}
