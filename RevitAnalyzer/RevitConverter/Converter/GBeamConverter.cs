/*
 * Converts a cached beam into draw objects by handing it to GBeamAnalysiser's line-element
 * analysis. It returns an empty list when the object or its Revit element is null.
 */
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GBeamConverter : GConverter
    {
        protected override List<Entity.GDrawObject> convert(CommonEntity.GCacheObject obj)
        {
            List<Entity.GDrawObject> _results = new List<Entity.GDrawObject>();
            if (null == obj || null == obj.RvtEle)
                return _results;

            GBeamAnalysiser _analyser = new GBeamAnalysiser(obj);
            return _analyser.AnalysisLineElement();
        }
    }
}
