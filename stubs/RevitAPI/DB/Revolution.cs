namespace Autodesk.Revit.DB
{
    public class Revolution : GenericForm
    {
    }
}
