// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class FamilyType
    {
        internal FamilyType(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
