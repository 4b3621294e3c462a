// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>An element that only holds ExtensibleStorage entities.</summary>
    public class DataStorage : Element
    {
        internal DataStorage()
        {
        }

        public static DataStorage Create(Document document)
        {
            return document.AddElement(new DataStorage());
        }
    }
}
