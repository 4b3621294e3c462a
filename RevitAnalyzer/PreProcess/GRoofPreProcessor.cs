/*
 * Defers to the base handle, so this roof preprocessor changes nothing and returns an empty list.
 */
using System.Collections.Generic;

namespace RevitAnalyzer.PreProcess
{
    class GRoofPreProcessor : GPreProssor
    {
        protected override IList<Autodesk.Revit.DB.Element> handle(Revit2GFCModel.RevitData data, IEnumerable<Autodesk.Revit.DB.Element> ranges)
        {
            return base.handle(data, ranges);
        }
    }
}
