namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : ElementType
    {
    }
}
