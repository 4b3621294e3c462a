/*
 * Holds the insertion points and outlines of an opening, and finds an insertion point from the
 * bounding box of a transformed outline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class SplitOpening
    {
        public XYZ InsertPt { get; set; }
        public XYZ SecInsertPt { get; set; }
        public CurveArray VerOutLine { get; set; }
        public CurveArray OutLine { get; set; }
        public static XYZ GetInsertPt(CurveArray cvArray, Transform trForm)
        {
            // A null transform is treated as the identity.
            if (trForm == null)
            {
                trForm = Transform.Identity;
            }

            List<double> x_s = new List<double>();
            List<double> y_s = new List<double>();
            List<double> z_s = new List<double>();
            foreach (Curve cv in cvArray)
            {
                foreach (XYZ pt in cv.Tessellate())
                {
                    var rel = trForm.OfPoint(pt);
                    x_s.Add(rel.X);
                    y_s.Add(rel.Y);
                    z_s.Add(rel.Z);
                }
            }

            x_s.Sort();
            y_s.Sort();
            z_s.Sort();

            // Bounding box of the transformed tessellated points. An empty curve array makes First
            // throw.
            XYZ min = new XYZ(x_s.First(), y_s.First(), z_s.First());
            XYZ max = new XYZ(x_s.Last(), y_s.Last(), z_s.Last());

            var mid = (min + max) / 2;
            // Returns the box centre in plan at the bottom height, so a box from (0,0,0) to
            // (4,2,3) gives (2,1,0).
            return new XYZ(mid.X, mid.Y, min.Z);
        }
}
}
