/*
 * Converts window elements into GWindow objects through GOpeningConverter's generic conversion,
 * passing the Normal_Window and Window element types.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using GLDRevitAPI;
using Revit2GFCOperation;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GWindowConverter : GOpeningConverter
    {
        override protected List<GDrawObject> convert(GCacheObject obj)
        {
            return convert<GWindow>(obj, GElementType.Normal_Window, GElementType.Window);
        } 
    }
}
