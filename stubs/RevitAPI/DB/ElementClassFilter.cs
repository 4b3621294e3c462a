// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class ElementClassFilter : ElementQuickFilter
    {
        private readonly System.Type type;

        public ElementClassFilter(System.Type type)
        {
            this.type = type;
        }

        internal override bool Passes(Element element)
        {
            return type.IsInstanceOfType(element);
        }
    }
}
