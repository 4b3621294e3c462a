/*
 * Describes member cross-sections as edge curves in the XY plane plus UV boundary segments.
 * PolySection holds the edge, boundary and profile lists and reports ePoly; RectSection and
 * CircleSection override SectionType and add their own dimensions. Static helpers build a
 * rectangle whose bottom edge is centred on the origin and measure a set of edges by the spread of
 * their coordinates. PolyWidth and PolyHeight apply those measures to the instance's own edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class PolySection
    {
        /// <summary>
        /// Starts empty, so PolyWidth and PolyHeight return 0 until edges are assigned.
        /// </summary>
        private CurveArray edges = new CurveArray();
        
        
        
        /// <summary>
        /// Each inner list is one run of UV points; CreateProfile fills it with two-point lists,
        /// one per rectangle side.
        /// </summary>
        private List<List<UV>> boundaryUV = new List<List<UV>>();

        

        List<Curve> profile = new List<Curve>();

        public List<Curve> Profile
        {
            get { return profile; }
            set { profile = value; }
        }


        public List<List<UV>> BoundaryUV
        {
            get { return boundaryUV; }
            set { boundaryUV = value; }
        }

        public CurveArray Edges
        {
            get { return edges; }
            set { edges = value; }
        }

        public virtual SectionType SectionType
        {
            get { return SectionType.ePoly;  }
        }

        /// <summary>
        /// Returns a rotated copy of BoundaryUV, turning each point about the origin by angle in
        /// radians; the stored boundary is unchanged. Example: an angle of π/2 maps (1, 0) to (0,
        /// 1).
        /// </summary>
        public List<List<UV>> Rotate(double angle)
        {
            Transform trans = Transform.CreateRotation(XYZ.BasisZ, angle);
            List<List<UV>> boundaryUV = new List<List<UV>>();
            foreach (List<UV> uvList in this.boundaryUV)
            {
                List<UV> rotatedUV = new List<UV>();
                foreach (UV uv in uvList)
                {
                    XYZ xyz = new XYZ(uv.U, uv.V, 0);
                    XYZ rotated = trans.OfPoint(xyz);
                    rotatedUV.Add(new UV(rotated.X, rotated.Y));
                }
                boundaryUV.Add(rotatedUV);
            }
            return boundaryUV;
        }

        /// <summary>
        /// Returns four lines forming a closed rectangle, each starting where the previous one
        /// ends, running counterclockwise from the bottom-left corner. Example: width 2 and height
        /// 3 give corners (-1,0), (1,0), (1,3), (-1,3), all at Z = 0.
        /// </summary>
        public static CurveArray CreateEdges(double width, double height)
        {
            XYZ p1 = new XYZ(-width / 2, 0, 0);
            XYZ p2 = new XYZ(width / 2, 0, 0);
            XYZ p3 = new XYZ(width / 2, height, 0);
            XYZ p4 = new XYZ(-width / 2, height, 0);

            CurveArray curves = new CurveArray();
            curves.Append(Line.CreateBound(p1, p2));
            curves.Append(Line.CreateBound(p2, p3));
            curves.Append(Line.CreateBound(p3, p4));
            curves.Append(Line.CreateBound(p4, p1));
            return curves;
        }

        /// <summary>
        /// Uses the same corners and order as CreateEdges, stored as one two-point UV list per
        /// side, so a RectSection's edges and boundary match.
        /// </summary>
        public static List<List<UV>> CreateProfile(double width, double height)
        {
            UV p1 = new UV(-width/2, 0);
            UV p2 = new UV(width/2, 0);
            UV p3 = new UV(width/2,height);
            UV p4 = new UV(-width/2,height);

            List<List<UV>> lines = new List<List<UV>>();
 

            List<UV> line1 = new List<UV>();
            line1.Add(p1);
            line1.Add(p2);
            lines.Add(line1);

            List<UV> line2 = new List<UV>();
            line2.Add(p2);
            line2.Add(p3);
            lines.Add(line2);

            List<UV> line3 = new List<UV>();
            line3.Add(p3);
            line3.Add(p4);
            lines.Add(line3);

            List<UV> line4 = new List<UV>();
            line4.Add(p4);
            line4.Add(p1);
            lines.Add(line4);

            return lines;
        }

        public double PolyWidth(bool horizon = false)
        {
            return GetPolyWidth(edges, horizon);
        }

        public double PolyHeight(bool horizon = false)
        {
            return GetPolyHeight(edges, horizon);
        }

        /// <summary>
        /// Returns 0 for null or empty edges. Otherwise both branches return the spread of X over
        /// the tessellated points of every edge, so a bulging arc counts at its full extent; for
        /// CreateEdges(2, 3) the result is 2.
        /// </summary>
        public static double GetPolyWidth(CurveArray edges, bool horizon = false)
        {
            if (edges == null || edges.Size < 1)
            {
                return 0;
            }
            if (horizon)
            {
                List<double> listX = new List<double>();
                foreach(Curve curve in edges)
                {
                    IList<XYZ> points = curve.Tessellate();
                    foreach(XYZ point in points)
                    {
                        listX.Add(point.X);
                    }
                }
                listX.Sort();
                return Math.Abs(listX.Last() - listX.First());
            }
            else
            {
                List<double> listX = new List<double>();
                List<double> listY = new List<double>();
                foreach(Curve curve in edges)
                {
                    IList<XYZ> points = curve.Tessellate();
                    foreach (XYZ point in points)
                    {
                        listX.Add(point.X);
                        listY.Add(point.Y);
                    }

                }
                listX.Sort();
                listY.Sort();
                return Math.Abs(listX.Last() - listX.First());
            }
        }

        /// <summary>
        /// Uses only edge end points, not tessellation. With horizon set it returns the spread of
        /// Y, otherwise the spread of Z; for CreateEdges(2, 3) these are 3 and 0, since those edges
        /// all lie at Z = 0.
        /// </summary>
        public static double GetPolyHeight(CurveArray edges, bool horizon = false)
        {
            if (edges == null || edges.Size < 1)
            {
                return 0;
            }
            if (horizon)
            {
                List<double> listY = new List<double>();
                foreach (Curve curve in edges)
                {
                    listY.Add(curve.GetEndPoint(0).Y);
                    listY.Add(curve.GetEndPoint(1).Y);
                }
                listY.Sort();
                return Math.Abs(listY.Last() - listY.First());
            }
            else
            {
                List<double> listZ = new List<double>();
                foreach (Curve curve in edges)
                {
                    listZ.Add(curve.GetEndPoint(0).Z);
                    listZ.Add(curve.GetEndPoint(1).Z);
                }
                listZ.Sort();
                return Math.Abs(listZ.Last() - listZ.First());
            }
        }
    }

    public class RectSection : PolySection
    {
        public double _Width;
        public double _Height;

        public double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }
        public double Height
        {
            get { return _Height; }
            set { _Height = value; }
        }
        public override SectionType SectionType
        {
            get { return SectionType.eRect;  }
        }

        /// <summary>
        /// Builds a rectangle section whose stored Width and Height match its generated edges and
        /// boundary; Profile stays an empty list.
        /// </summary>
        public static RectSection CreateSection(double width, double height)
        {
           return new RectSection
           {
               Width = width,
               Height = height,
               Edges = PolySection.CreateEdges(width, height),
               BoundaryUV = PolySection.CreateProfile(width,height)
           };
        }

    }

    /// <summary>
    /// Adds only Radius and the circle type. Edges and boundary start empty, so the width and
    /// height measures return 0 unless edges are set.
    /// </summary>
    public class CircleSection : PolySection
    {
        public double _Radius;
        public double Radius
        {
            get { return _Radius; }
            set { _Radius = value; }
        }
        public override SectionType SectionType
        {
            get { return SectionType.eCircle;  }
        }
    }
}
