// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        internal bool isInPlace;
        internal System.Collections.Generic.Dictionary<string, object> familyDocument;

        public bool IsInPlace => isInPlace;
    }
}
