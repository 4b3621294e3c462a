namespace Autodesk.Revit.DB
{
    public enum MaterialFunctionAssignment
    {
        Insulation,
        Membrane,
        Structure
    }
}
