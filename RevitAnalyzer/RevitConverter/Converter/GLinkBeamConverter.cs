/*
 * Turns a cached element into link-beam draw objects: a null object, or one without a Revit
 * element, gives an empty list, and anything else goes to a GLinkBeamAnalysiser whose line
 * analysis supplies the result.
 */
using System;
using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;

namespace RevitAnalyzer.RevitConverter.Converter
{
    internal class GLinkBeamConverter : GConverter
    {
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            List<GDrawObject> tresults = new List<GDrawObject>();
            if (obj == null || obj.RvtEle == null)
            {
                return tresults;
            }
            GLinkBeamAnalysiser analysiser = new GLinkBeamAnalysiser(obj);
            return analysiser.AnalysisLineElement();
        }
    }
}
