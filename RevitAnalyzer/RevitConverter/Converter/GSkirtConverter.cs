/*
 * Converts skirting elements into GSkirt objects through the generic conversion inherited from
 * GDadoConverter.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Revit2GFCModel;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Converter
{
    class GSkirtConverter : GDadoConverter
    {
        override protected List<GDrawObject> convert(GCacheObject obj)
        {
            return convert<GSkirt>(obj);
        }   
    }
}
