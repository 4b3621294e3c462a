namespace Autodesk.Revit.DB
{
    public class SweptBlend : GenericForm
    {
    }
}
