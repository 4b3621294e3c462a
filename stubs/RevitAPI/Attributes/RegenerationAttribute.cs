// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class RegenerationAttribute : System.Attribute
    {
        public RegenerationAttribute(RegenerationOption option)
        {
            Option = option;
        }

        public RegenerationOption Option { get; }
    }
}
