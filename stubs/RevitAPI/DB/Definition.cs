// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Definition
    {
        internal Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
