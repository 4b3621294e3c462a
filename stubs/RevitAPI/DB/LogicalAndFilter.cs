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

        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2)
            : base(new List<ElementFilter> { filter1, filter2 })
        {
        }

        internal override bool Passes(Element element)
        {
            return filters.All(f => f.Passes(element));
        }
    }
}
