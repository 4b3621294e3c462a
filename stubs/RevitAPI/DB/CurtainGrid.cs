namespace Autodesk.Revit.DB
{
    public class CurtainGrid : APIObject
    {
    }
}
