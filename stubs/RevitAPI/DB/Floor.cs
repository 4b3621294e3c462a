namespace Autodesk.Revit.DB
{
    public class Floor : CeilingAndFloor
    {
    }
}
