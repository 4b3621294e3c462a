// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType
    {
        Round = 0,
        Rectangular = 1
    }
}
