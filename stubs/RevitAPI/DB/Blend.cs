namespace Autodesk.Revit.DB
{
    public class Blend : GenericForm
    {
    }
}
