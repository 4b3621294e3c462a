// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Settings
    {
        internal Settings(Categories categories)
        {
            Categories = categories;
        }

        public Categories Categories { get; }
    }
}
