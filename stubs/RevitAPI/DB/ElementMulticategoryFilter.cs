// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        private readonly List<int> categoryIds;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories)
        {
            categoryIds = categories.Select(c => (int)c).ToList();
        }

        internal override bool Passes(Element element)
        {
            return categoryIds.Contains(element.categoryId);
        }
    }
}
