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

        public ElementCategoryFilter(ElementId categoryId)
        {
            this.categoryId = categoryId.IntegerValue;
        }

        internal override bool Passes(Element element)
        {
            return element.categoryId == categoryId;
        }
    }
}
