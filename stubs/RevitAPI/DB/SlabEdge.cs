namespace Autodesk.Revit.DB
{
    public class SlabEdge : Element
    {
    }
}
