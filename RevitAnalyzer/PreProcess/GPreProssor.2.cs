/*
 * Serves as the base for the preprocessors: the public Handle forwards to the overridable handle.
 * The default handle returns an empty list, so a subclass that does not override it contributes no
 * elements.
 */
using System.Collections.Generic;

namespace RevitAnalyzer.PreProcess
{
    abstract class GPreProssor
    {
        public IList<Autodesk.Revit.DB.Element> Handle(Revit2GFCModel.RevitData data, IEnumerable< Autodesk.Revit.DB.Element> ranges)
        {
            return this.handle(data, ranges);
        }

        protected virtual IList<Autodesk.Revit.DB.Element> handle(Revit2GFCModel.RevitData data, IEnumerable<Autodesk.Revit.DB.Element> ranges)
        {
            return new List<Autodesk.Revit.DB.Element>();
        }
    }
}
