namespace Autodesk.Revit.DB
{
    public class MEPSystem : Element
    {
    }
}
