namespace Autodesk.Revit.DB
{
    public class ProjectInfo : Element
    {
    }
}
