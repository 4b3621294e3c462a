// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class DocumentVersion
    {
        internal DocumentVersion(System.Guid versionGuid)
        {
            VersionGUID = versionGuid;
        }

        public System.Guid VersionGUID { get; }

        public bool IsEqual(DocumentVersion other)
        {
            return other != null && other.VersionGUID == VersionGUID;
        }
    }
}
