/*
 * Holds sump input measured from the bottom slab: section widths, outside values, slab top
 * elevation, bottom slab thickness, hole outline and insertion point.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 集水坑参考点，从底板起始
    /// </summary>
    public class SumpParam
    {
        public List<double> BottomWide { get; set; }//截面，宽度
        public List<double> Outside { get; set; }
        public double SlabTopElev { get; set; }//顶部的标高
        public double BottomSlabThick { get; set; }//底板厚度
        public CurveArray SumpSection { get; set; }//底板洞口轮廓
        public XYZ InsertPt { get; set; }
    }
}
