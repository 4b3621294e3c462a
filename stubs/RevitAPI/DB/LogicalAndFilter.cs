// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LogicalAndFilter : ElementLogicalFilter
    {
        public LogicalAndFilter(IList<ElementFilter> filters)
            : base(filters)
        {
        }

        internal override bool Passes(Element element)
        {
            return filters.All(f => f.Passes(element));
        }
    }
}
