/*
 * Plain data holder for a line-shaped member during conversion: haunch flags, the section face,
 * the curve or curves left once the haunch is removed, and an integer section-height value. bTop
 * and bHermiteSpline start true.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    public class LineEdoProperty
    {
        
        /// <summary>
        /// 指明梁加腋是否带在顶部;
        /// </summary>
        public bool bTop = true;

        public bool bHermiteSpline = true;
        /// <summary>
        /// 指明梁加腋是否存在
        /// </summary>
        public bool bBeamHaunching = false;

        //line的截面;
        public PlanarFace SectionFace { get; set; }


        /// <summary>
        /// 剔除梁加腋之后的实际梁(需要投影到截面上以及外包络面相交得到对应加腋参数)
        /// </summary>
        public Curve ActualCurve { get; set; }

        public List<Curve> ActualCurves { get; set; }

        public int VaryingSectionHeight { get; set; }

    }
}
