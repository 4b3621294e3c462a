namespace Autodesk.Revit.DB
{
    public class DataStorage : Element
    {
    }
}
