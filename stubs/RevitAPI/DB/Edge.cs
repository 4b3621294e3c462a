// Part of the stand-in for the host's API (Autodesk Revit): an edge of a solid, shared by the two faces it bounds.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        /// <summary>The edge's curve, running as the first face walks it.</summary>
        internal readonly Curve curve;
        private Face face0;
        private Face face1;

        internal Edge(Curve curve)
        {
            this.curve = curve;
        }

        /// <summary>Records a face of the edge: the face that walks it along its curve is face 0, the other face 1.</summary>
        internal void AddFace(Face face, bool reversed)
        {
            if (reversed)
                face1 = face;
            else
                face0 = face;
        }

        public Reference Reference { get; internal set; }

        public Curve AsCurve() => curve.Clone();

        /// <summary>The curve running the way <paramref name="faceForDir"/>'s loop walks the edge.</summary>
        public Curve AsCurveFollowingFace(Face faceForDir)
        {
            bool reversed = faceForDir.loops.SelectMany(l => l).Where(u => u.Key == this).Select(u => u.Value).FirstOrDefault();
            return reversed ? curve.CreateReversed() : curve.Clone();
        }

        public Face GetFace(int index) => index == 0 ? face0 : face1;

        public IList<XYZ> Tessellate() => curve.Tessellate();

        public double ApproximateLength => curve.Length;
    }
}
