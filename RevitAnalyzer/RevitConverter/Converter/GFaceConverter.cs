/*
 * Converts a cached Revit object into draw objects by handing it to GFaceAnalysiser. A null
 * object, or one without a Revit element, gives an empty list.
 */
using System;
using System.Collections.Generic;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.CommonEntity;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GFaceConverter:GConverter
    {
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            var result = new List<GDrawObject>();
            if (obj == null || obj.RvtEle == null)
            {
                return result;
            }
            var faceAnalysiser = new GFaceAnalysiser(obj);
            return faceAnalysiser.AnalysisFaceElement();
        }
    }
}
