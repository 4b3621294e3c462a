// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class ElementCategoryFilter : ElementQuickFilter
    {
        private readonly int categoryId;

        public ElementCategoryFilter(BuiltInCategory category)
        {
            categoryId = (int)category;
        }

        internal override bool Passes(Element element)
        {
            return element.categoryId == categoryId;
        }
    }
}
