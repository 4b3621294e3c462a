namespace Autodesk.Revit.DB
{
    public class Ceiling : CeilingAndFloor
    {
    }
}
