// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(IList<ElementFilter> filters)
            : base(filters)
        {
        }

        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2)
            : base(new List<ElementFilter> { filter1, filter2 })
        {
        }

        internal override bool Passes(Element element)
        {
            return filters.Any(f => f.Passes(element));
        }
    }
}
