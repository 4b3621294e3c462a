// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
        public bool PassesFilter(Element element)
        {
            return Passes(element);
        }

        internal abstract bool Passes(Element element);
    }
}
