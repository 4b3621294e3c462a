// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : ElementType
    {
        internal ViewFamily viewFamily = ViewFamily.ThreeDimensional;

        public ViewFamily ViewFamily => viewFamily;
    }
}
