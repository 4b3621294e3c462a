// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.UI
{
    /// <summary>A button that runs an external command: the class ClassName in the assembly AssemblyName.</summary>
    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data)
            : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }
    }
}
