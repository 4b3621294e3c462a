namespace Autodesk.Revit.DB
{
    public class MEPModel : APIObject
    {
    }
}
