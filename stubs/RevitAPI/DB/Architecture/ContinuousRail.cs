namespace Autodesk.Revit.DB.Architecture
{
    public class ContinuousRail : Autodesk.Revit.DB.Element
    {
    }
}
