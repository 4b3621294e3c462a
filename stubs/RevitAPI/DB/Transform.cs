namespace Autodesk.Revit.DB
{
    public class Transform
    {
    }
}
