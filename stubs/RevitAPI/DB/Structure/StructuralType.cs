namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        Beam,
        Column
    }
}
