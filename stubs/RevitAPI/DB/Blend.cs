// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Blend : GenericForm
    {
    }
}
