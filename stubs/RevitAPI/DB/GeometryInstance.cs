// Part of the stand-in for the host's API (Autodesk Revit): an instance of a family symbol's geometry, placed by a
// transform (made by the model loader through the internal constructor, see GeometryElement.cs).
namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement symbolGeometry;
        private readonly Transform transform;

        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            this.symbolGeometry = symbolGeometry;
            this.transform = transform;
        }

        /// <summary>The transform from the symbol's coordinates to the model's.</summary>
        public Transform Transform => new Transform(transform);

        /// <summary>The geometry in the symbol's own coordinates.</summary>
        public GeometryElement GetSymbolGeometry() => symbolGeometry;

        /// <summary>The symbol's geometry moved by <paramref name="transform"/>.</summary>
        public GeometryElement GetSymbolGeometry(Transform transform) => symbolGeometry.GetTransformed(transform);

        /// <summary>The geometry placed in the model.</summary>
        public GeometryElement GetInstanceGeometry() => symbolGeometry.GetTransformed(transform);
    }
}
