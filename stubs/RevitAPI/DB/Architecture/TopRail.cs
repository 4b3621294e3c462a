namespace Autodesk.Revit.DB.Architecture
{
    public class TopRail : Autodesk.Revit.DB.Element
    {
    }
}
