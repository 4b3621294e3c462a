namespace Autodesk.Revit.DB
{
    public class Extrusion : GenericForm
    {
    }
}
