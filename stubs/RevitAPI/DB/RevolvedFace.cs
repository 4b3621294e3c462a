namespace Autodesk.Revit.DB
{
    public class RevolvedFace : Face
    {
    }
}
