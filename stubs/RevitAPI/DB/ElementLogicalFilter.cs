// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementLogicalFilter : ElementFilter
    {
        internal readonly List<ElementFilter> filters;

        internal ElementLogicalFilter(IList<ElementFilter> filters)
        {
            this.filters = filters.ToList();
        }
    }
}
