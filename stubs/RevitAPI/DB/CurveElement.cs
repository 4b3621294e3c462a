namespace Autodesk.Revit.DB
{
    public class CurveElement : Element
    {
    }
}
