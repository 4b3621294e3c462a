// Part of the stand-in for the host's API (Autodesk Revit): the geometry of an element, a list of geometry objects.
// Hooks for the stand-in's own model loader (Document and elements, another part of the stand-in):
//   internal GeometryElement(IEnumerable<GeometryObject> objects)   - an element's geometry;
//   internal GeometryInstance(GeometryElement symbolGeometry, Transform transform) - a family instance's geometry;
//   Face.Reference and Edge.Reference have internal setters, for references to faces and edges;
//   GeometryCreationUtilities.CreateExtrusionGeometry builds the solids (faces and edges come in a fixed order:
//   per outer profile loop the bottom face, the top face, then one side face per profile curve).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            this.objects = objects.ToList();
        }

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => objects.GetEnumerator();

        /// <summary>A copy of the geometry moved by <paramref name="transform"/>; an instance keeps its symbol geometry and
        /// gets the combined transform.</summary>
        public GeometryElement GetTransformed(Transform transform)
        {
            return new GeometryElement(objects.Select(o => Transformed(o, transform)));
        }

        /// <summary>The box around all the objects, in the coordinates of this geometry.</summary>
        public BoundingBoxXYZ GetBoundingBox()
        {
            var points = new List<XYZ>();
            foreach (GeometryObject o in objects)
            {
                switch (o)
                {
                    case Solid s when s.Volume > 0:
                        BoundingBoxXYZ b = s.GetBoundingBox();
                        points.Add(b.Transform.OfPoint(b.Min));
                        points.Add(b.Transform.OfPoint(b.Max));
                        break;
                    case Curve c: points.AddRange(c.Tessellate()); break;
                    case Mesh m: points.AddRange(m.Vertices); break;
                    case GeometryInstance g: AddBox(points, g.GetInstanceGeometry().GetBoundingBox()); break;
                    case GeometryElement e: AddBox(points, e.GetBoundingBox()); break;
                }
            }
            if (points.Count == 0)
                return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
        }

        private static void AddBox(List<XYZ> points, BoundingBoxXYZ box)
        {
            if (box == null)
                return;
            points.Add(box.Min);
            points.Add(box.Max);
        }

        private static GeometryObject Transformed(GeometryObject o, Transform transform)
        {
            switch (o)
            {
                case Solid s: return s.TransformedBy(transform);
                case Curve c: return c.CreateTransformed(transform);
                case GeometryInstance g: return new GeometryInstance(g.GetSymbolGeometry(), transform.Multiply(g.Transform));
                case GeometryElement e: return e.GetTransformed(transform);
                case Mesh m: return m.TransformedBy(transform);
                default: throw new NotSupportedException("The stand-in cannot transform " + o.GetType().Name);
            }
        }
    }
}
