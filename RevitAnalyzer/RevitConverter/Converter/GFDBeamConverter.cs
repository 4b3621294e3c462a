/*
 * Sends a cached element to GFDBeamAnalysiser; a null object, or one with no Revit element, gives
 * an empty list instead.
 */
using Revit2GFCCore;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GFDBeamConverter : GConverter
    {
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            List<GDrawObject> res = new List<GDrawObject>();
            if (obj == null || obj.RvtEle == null)
            {
                return res;
            }
            GFDBeamAnalysiser analysis = new GFDBeamAnalysiser(obj);
            return analysis.AnalysisLineElement();
        }
    }
}
