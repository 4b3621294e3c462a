namespace Autodesk.Revit.DB.Architecture
{
    public class Railing : Autodesk.Revit.DB.Element
    {
    }
}
