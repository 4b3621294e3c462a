// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>A linked model: the model file gives its file (relative to the host model) and its transform.</summary>
    public class RevitLinkInstance : Instance
    {
        internal string linkPath;
        internal Document linkDocument;

        public Document GetLinkDocument()
        {
            if (linkDocument == null && linkPath != null && System.IO.File.Exists(linkPath))
            {
                linkDocument = ModelFile.Load(linkPath);
                linkDocument.isLinked = true;
            }
            return linkDocument;
        }

        public Transform GetTransform()
        {
            return GetTotalTransform();
        }
    }
}
