namespace Autodesk.Revit.DB
{
    public class CurtainSystem : Element
    {
    }
}
