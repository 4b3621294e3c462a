/*
 * Turns a cached element into draw objects by handing it to a GLineDrawObjectAnalysiser and
 * returning whatever its line analysis yields.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCOperation;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Converter
{
    internal class GLineDrawObjectConverter : GConverter
    {
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            List<GDrawObject> tresults = new List<GDrawObject>();
            // A null cache object, or one without a Revit element, gives an empty list and no
            // analysis is attempted.
            if (obj == null || obj.RvtEle == null)
            {
                return tresults;
            }
            GLineDrawObjectAnalysiser analysiser = new GLineDrawObjectAnalysiser(obj);
            return analysiser.AnalysisLineElement();
        }
    }
}
