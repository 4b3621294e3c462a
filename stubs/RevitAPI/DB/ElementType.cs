// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        /// <summary>The family's name for a family symbol, else the type's class name (the system family).</summary>
        public string FamilyName => (this as FamilySymbol)?.Family?.Name ?? GetType().Name;

        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size)
        {
            return new System.Drawing.Bitmap(size.Width, size.Height);
        }

        /// <summary>A copy of the type under a new name and id.</summary>
        public virtual ElementType Duplicate(string name)
        {
            ElementType copy = (ElementType)Snapshot();
            copy.name = name;
            copy.entities.Clear();
            return doc.AddElement(copy);
        }
    }
}
