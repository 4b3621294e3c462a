/*
 * Describes 2D cross-sections. PolySection holds a section as a Revit CurveArray, as UV point
 * segments and as a curve list. It builds a width-by-height rectangle centred on the X axis with
 * its base on Y = 0, and it measures extents from the curves. RectSection and CircleSection add
 * their dimensions and override SectionType. LineEdoProperty is a plain holder of per-element
 * flags, a face and curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class PolySection
    {
        private CurveArray edges = new CurveArray();
        /// <summary>
        /// Each inner list is one segment given by its two end points, not a closed loop of
        /// vertices.
        /// </summary>
        private List<List<UV>> boundaryUV = new List<List<UV>>();
        private List<Curve> profile = new List<Curve>();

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

        public Autodesk.Revit.DB.CurveArray Edges
        {
            get { return edges; }
            set { edges = value; }
        }

        public virtual SectionType SectionType
        {
            get
            {
                return SectionType.ePoly;
            }
        }

        /// <summary>
        /// Rotates every boundary point about the Z axis by angle in radians and returns new lists.
        /// boundaryUV itself is left unchanged. For example, (1,0) rotated by π/2 becomes (0,1).
        /// </summary>
        public List<List<UV>> Rotate(double angle)
        {
            Transform xform = Transform.CreateRotation(XYZ.BasisZ, angle);

            List<List<UV>> outerLoop = new List<List<UV>>();

            foreach (List<UV> pointList in boundaryUV)
            {
                List<UV> uvList = new List<UV>();
                foreach (UV point in pointList)
                {
                    XYZ p = new XYZ(point.U, point.V, 0);
                    XYZ rp = xform.OfPoint(p);
                    uvList.Add(new UV(rp.X, rp.Y));
                }
                outerLoop.Add(uvList);
            }
            return outerLoop;
        }


        /// <summary>
        /// Builds four bound lines counter-clockwise. For width 2 and height 3, the corners are
        /// (-1,0), (1,0), (1,3) and (-1,3), all at Z = 0.
        /// </summary>
        public static CurveArray CreateEdges(double width, double height)
        {
            XYZ pt00 = new XYZ(-width / 2, 0, 0);
            XYZ pt10 = new XYZ(width / 2, 0, 0);
            XYZ pt11 = new XYZ(width / 2, height, 0);
            XYZ pt01 = new XYZ(-width / 2, height, 0);

            CurveArray profile = new CurveArray();
            profile.Append(Line.CreateBound(pt00, pt10));
            profile.Append(Line.CreateBound(pt10, pt11));
            profile.Append(Line.CreateBound(pt11, pt01));
            profile.Append(Line.CreateBound(pt01, pt00));
            return profile;
        }

        /// <summary>
        /// Holds the same rectangle as CreateEdges, stored as four two-point UV segments in the
        /// same order.
        /// </summary>
        public static List<List<UV>> CreateProfile(double width, double height)
        {
            UV pt00 = new UV(-width / 2, 0);
            UV pt10 = new UV(width / 2, 0);
            UV pt11 = new UV(width / 2, height);
            UV pt01 = new UV(-width / 2, height);
            List<List<UV>> uvl = new List<List<UV>>();

            List<UV> list0 = new List<UV>();
            list0.Add(pt00);
            list0.Add(pt10);
            uvl.Add(list0);
            List<UV> list1 = new List<UV>();
            list1.Add(pt10);
            list1.Add(pt11);
            uvl.Add(list1);
            List<UV> list2 = new List<UV>();
            list2.Add(pt11);
            list2.Add(pt01);
            uvl.Add(list2);
            List<UV> list3= new List<UV>();
            list3.Add(pt01);
            list3.Add(pt00);
            uvl.Add(list3);
            return uvl;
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
        /// Returns 0 for a null or empty array. Either value of horizon gives the X span of all
        /// tessellated points. For CreateEdges(2,3), this is 1 - (-1) = 2.
        /// </summary>
        public static double GetPolyWidth(CurveArray edges,bool horizon = false)
        {
            if (edges == null || edges.Size < 1)
                return 0;

            if (horizon)
            {
                List<double> list = new List<double>();
                foreach (Curve curve in edges)
                {                    
                    foreach (XYZ point in curve.Tessellate())
                    {
                        list.Add(point.X);
                    }
                }
                list.Sort();
                return Math.Abs(list.Last() - list.First());
            }
            else
            {
                List<double> list = new List<double>();
                foreach (Curve curve in edges)
                {
                    foreach (XYZ point in curve.Tessellate())
                    {
                        list.Add(point.X);
                    }
                }
                list.Sort();
                return Math.Abs(list.Last() - list.First());
            }
        }

        /// <summary>
        /// Uses curve end points only, so an arc's bulge does not count. With horizon set, it
        /// returns the Y span. Otherwise it returns the Z span. For CreateEdges(2,3), that is 3
        /// with horizon and 0 without, since every point lies at Z = 0.
        /// </summary>
        public static double GetPolyHeight(CurveArray edges, bool horizon = false)
        {
            if (edges == null || edges.Size<1)
                return 0;

            if (horizon)
            {
                List<double> list = new List<double>();
                foreach (Curve curve in edges)
                {                    
                    list.Add(curve.GetEndPoint(0).Y);
                    list.Add(curve.GetEndPoint(1).Y);

                }

                list.Sort();
                return Math.Abs(list.Last() - list.First());
            }
            else
            {
                List<double> list = new List<double>();
                foreach (Curve curve in edges)
                {                   
                    list.Add(curve.GetEndPoint(0).Z);
                    list.Add(curve.GetEndPoint(1).Z);
                }

                list.Sort();
                return Math.Abs(list.Last() - list.First());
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
            get
            {
                return SectionType.eRect;
            }
        }
      

        /// <summary>
        /// Fills Width, Height, Edges and BoundaryUV from the same two numbers. Profile stays an
        /// empty list.
        /// </summary>
        public static RectSection CreateSection(double width, double height)
        {
            return new RectSection()
            {
                Width = width,
                Height = height,
                Edges = CreateEdges(width, height),
                BoundaryUV = CreateProfile(width, height)
            };
        }
    }

    /// <summary>
    /// Stores only a radius. Edges keeps its empty default, so PolyWidth and PolyHeight return 0
    /// unless edges are assigned.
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
            get
            {
                return SectionType.eCircle;
            }
        }
    }

    public class LineEdoProperty
    {
        /// <summary>
        /// bTop and bHermiteSpline start true, and bBeamHaunching starts false.
        /// </summary>
        public bool bTop = true;
        public bool bHermiteSpline = true;
        public bool bBeamHaunching;

        public PlanarFace SectionFace { get; set; }

        public Curve ActualCurve { get; set; }
        public List<Curve> ActualCurves { get; set; }

        public int VaryingSectionHeight { get; set; }
    }
}
