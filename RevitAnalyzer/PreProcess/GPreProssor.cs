/*
 * Runs an overridable preprocessing step through the public Handle and returns the elements it
 * yields, or an empty list when the step throws.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel;

namespace RevitAnalyzer.PreProcess
{
    public class GPreProssor
    {
        public IList<Element> Handle(RevitData data, IEnumerable<Element> ranges)
        {
            List<Element> origins = new List<Element>();
            try
            {
                origins.AddRange(this.handle(data, ranges));
            }
            catch { }
            return origins;
        }
        protected virtual IList<Element> handle(RevitData data, IEnumerable<Element> ranges)
        {
            return new List<Element>();
        }
    }
}
