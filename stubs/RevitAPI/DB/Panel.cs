// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Panel : FamilyInstance
    {
        /// <summary>The panel's own id: the model file's panels are not split.</summary>
        public ElementId FindHostPanel()
        {
            return Id;
        }
    }
}
