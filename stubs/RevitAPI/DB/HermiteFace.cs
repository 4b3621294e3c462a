namespace Autodesk.Revit.DB
{
    public class HermiteFace : Face
    {
    }
}
