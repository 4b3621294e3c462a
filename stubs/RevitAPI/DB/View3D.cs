namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
    }
}
