/*
 * Holds a sump's parameters: two lists of numbers, slab top elevation, bottom slab thickness,
 * section curves and an insertion point.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace Revit2GFCOperation
{
    public class SumpParam
    {
        public List<double> BottomWide { get; set; }
        public List<double> Outside { get; set; }
        public double SlabTopElev { get; set; }
        public double BottomSlabThick { get; set; }

        public CurveArray SumpSection { get; set; }
        public XYZ InsertPt { get; set; }

    }
}
