// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : ElementType
    {
        internal ViewFamily viewFamily = ViewFamily.ThreeDimensional;

        internal ViewFamilyType()
        {
        }

        public ViewFamily ViewFamily => viewFamily;
    }
}
