namespace Autodesk.Revit.DB
{
    public class RuledFace : Face
    {
    }
}
