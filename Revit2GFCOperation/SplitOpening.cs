using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCModel;

namespace Revit2GFCOperation
{
    public class SplitOpening
    {
        public XYZ InsertPt { get; set; }
        public XYZ SecInsertPt { get; set; }
        public CurveArray VerOutLine { get; set; }
        public CurveArray OutLine { get; set; }
        /// <summary>
        /// Insertion point is the bounding-box centre in X and Y, resting on the lowest Z of the
        /// tessellated outline after transforming it. A null transform means identity.
        /// </summary>
        public static XYZ GetInsertPt(CurveArray cvArray, Transform trForm)
        {
            if (trForm == null)
            {
                trForm = Transform.Identity;
            }
            List<double> xVals = new List<double>();
            List<double> yVals = new List<double>();
            List<double> zVals = new List<double>();
            foreach (Curve cv in cvArray)
            {
                foreach (var item in cv.Tessellate())
                {
                    var itemxyz = trForm.OfPoint(item);
                    xVals.Add(itemxyz.X);
                    yVals.Add(itemxyz.Y);
                    zVals.Add(itemxyz.Z);
                }
            }
            xVals.Sort();
            yVals.Sort();
            zVals.Sort();

            // An empty outline leaves the lists empty, and First() then throws.
            XYZ minPt = new XYZ(xVals.First(), yVals.First(), zVals.First());
            XYZ maxPt = new XYZ(xVals.Last(), yVals.Last(), zVals.Last());
            XYZ midPt = (maxPt + minPt) / 2;
            return new XYZ(midPt.X,midPt.Y,minPt.Z);
        }
    }
}
