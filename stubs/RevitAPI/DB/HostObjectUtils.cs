// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The faces of a host element's shape, picked by the way their normals point.</summary>
    public static class HostObjectUtils
    {
        public static IList<Reference> GetTopFaces(HostObject hostObject)
        {
            return Faces(hostObject, n => n.Z > 1e-6);
        }

        public static IList<Reference> GetBottomFaces(HostObject hostObject)
        {
            return Faces(hostObject, n => n.Z < -1e-6);
        }

        /// <summary>The vertical faces on the wall's exterior (along its Orientation) or interior side.</summary>
        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType shellLayerType)
        {
            XYZ outward = ((Wall)hostObject).Orientation;
            double sign = shellLayerType == ShellLayerType.Exterior ? 1.0 : -1.0;
            return Faces(hostObject, n => System.Math.Abs(n.Z) < 1e-6 && sign * n.DotProduct(outward) > 1e-6);
        }

        private static IList<Reference> Faces(HostObject hostObject, System.Func<XYZ, bool> pick)
        {
            Solid solid = hostObject.CreateSolid(Transform.Identity);
            if (solid == null) return new List<Reference>();
            return solid.Faces.Cast<Face>().OfType<PlanarFace>().Where(f => pick(f.FaceNormal)).Select(f => f.Reference).ToList();
        }
    }
}
