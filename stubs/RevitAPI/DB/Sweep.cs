namespace Autodesk.Revit.DB
{
    public class Sweep : GenericForm
    {
    }
}
