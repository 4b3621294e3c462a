/*
 * A tree of outline loops in which each loop's children are loops lying inside it. CanSplit
 * reports whether the tree is shallow enough and straight-edged enough to split. GetSolidOuterLoop
 * walks the tree and collects the loops at every other depth, starting with this one.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace Revit2GFCOperation
{
    public class SplitLoop
    {
        CurveArray _edges = new CurveArray();
        List<SplitLoop> _children = new List<SplitLoop>();
        /// <summary>
        /// 轮廓
        /// </summary>
        public CurveArray Edges { get => _edges; set => _edges = value; }

        /// <summary>
        /// 父轮廓
        /// </summary>
        public SplitLoop Parent { get; set; }

        /// <summary>
        /// 子轮廓
        /// </summary>
        public List<SplitLoop> Children => _children;

        /// <summary>
        /// 面积
        /// </summary>
        public double Area { get; set; }

        /// <summary>
        /// 是否能够切分为最简多边形
        /// 线段全为直线且自身 + 孔不大于二 即可切分为最简多边形
        /// </summary>
        /// <returns></returns>
        public bool CanSplit()
        {
            // Any curve that is not a Line, such as an arc, rules out splitting.
            foreach (Curve cv in Edges)
            {
                if (cv.GetType() != typeof(Line))
                {
                    return false;
                }
            }
            // totClus counts depth: 1 for this loop, one more if it has children, and one more if
            // any child has children. Splitting is therefore allowed only when there are no
            // grandchildren.
            int totClus = 1;
            if (Children.Count > 0)
            {
                totClus++;
            }

            if (totClus > 1)
            {
                foreach (SplitLoop ysc in Children)
                {
                    if (ysc.Children.Count > 0)
                    {
                        totClus++;
                        break;
                    }
                }
            }

            if (totClus <= 2)
            {
                return true;
            }
            return false;
        }

        public IList<CurveArray> GetSolidOuterLoop()
        {
            List<CurveArray> edges = new List<CurveArray>();
            bool bInit = true;
            iterateSolidOuterLoop(this, ref edges, ref bInit);
            return edges;
        }

        public static void iterateSolidOuterLoop(SplitLoop loop, ref List<CurveArray> outEdges, ref bool bOut)
        {
            // The flag flips at each loop that has children, and every child gets its own copy. As
            // a result, loops at depths 0, 2, 4 are collected and those at depths 1 and 3 are
            // skipped.
            if (bOut)
            {
                outEdges.Add(loop.Edges);
            }
            if (loop.Children.Count > 0)
            {
                bOut = !bOut;
            }

            foreach (SplitLoop child in loop.Children)
            {
                bool bInit = bOut;
                iterateSolidOuterLoop(child, ref outEdges, ref bInit);
            }
        }

    }
}
