/*
 * Turns a wall's side faces into WallExtend sections, and compares or splits such sections.
 * SideCanBeNomal wraps every edge loop of the chosen side faces in an OutlineEx with a bounding
 * box. It sorts these by box diagonal, largest first, and links each box to the larger boxes that
 * contain it. Only loops with no parent become WallExtend objects, and each of them must pass
 * CalVertextInfo. BeNomal picks the route by element kind, and for walls it tries the interior
 * side before the exterior side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Node of a containment tree. Parent ends up as the smallest-diagonal outline that contains
    /// this one. Children gathers every smaller outline this one contains, so a nested outline can
    /// appear under several ancestors.
    /// </summary>
    class OutlineEx
    {
        public OutlineEx Parent { get; set; }
        public Outline Outline { get; set; }

        public CurveArray Edges { get; set; }

        IList<OutlineEx> _children = new List<OutlineEx>();
        public IList<OutlineEx> Children
        {
            get
            {
                return _children;
            }
        }
    }

    public class WallExtendUtils
    {
        /// <summary>
        /// Returns true only when at least one outer loop became a WallExtend. extends is created
        /// when it is null and is appended to, not reset. If any loop fails CalVertextInfo, the
        /// whole list is cleared and the method fails.
        /// </summary>
        public static bool SideCanBeNomal(Element element, ref IList<WallExtend> extends, ShellLayerType shellType = ShellLayerType.Exterior)
        {
            if (element.GetType() != typeof(Wall)) return false;
            if (extends == null)
            {
                extends = new List<WallExtend>();
            }
            var wall = element as Wall;
            var ll = wall.Location;
            if (ll.GetType() != typeof(LocationCurve)) return false;//墙体定位环境里没有曲线的情况

            var locationCurve = ll as LocationCurve;
            //墙在模型里的定位曲线
            Curve wallLocCurve = locationCurve.Curve;
            //拆开的子轮廓列表
            var outlineExes = new List<OutlineEx>();

            var refs = HostObjectUtils.GetSideFaces(wall, shellType);
            foreach (var reference in refs)
            {
                var geo = wall.GetGeometryObjectFromReference(reference);
                var face = geo as Face;
                if (face == null) continue;
                var loops = face.EdgeLoops;
                // For a straight location line, a side face with holes (more than one loop) fails
                // the whole wall at once. Curved walls go on to the nesting step.
                if (wallLocCurve is Line && loops.Size > 1) return false;//直墙的多于一个loop的外边面则直接切割失败
                foreach (EdgeArray loop in loops)
                {
                    var ex = new OutlineEx();
                    var edges = new CurveArray();
                    foreach (Edge edge in loop)
                    {
                        var curve = edge.AsCurve();
                        edges.Append(curve);
                    }
                    ex.Edges = edges;
                    //重新创建 Outline
                    var box = CurveUtils.CalCurvesBoundingBox(edges);
                    ex.Outline = new Outline(box.Min, box.Max);
                    outlineExes.Add(ex);
                }
            }

            // With no loops there is nothing to build. Sorting largest first places every possible
            // container before the outlines it could hold, so the pair loop only needs to check i
            // < j.
            if (outlineExes.Count < 1) return false;
            //外包体积从大到小排序
            outlineExes.Sort(compareOutline);
            //先从大到小依次与剩下的进行比较
            for (var i = 0; i < outlineExes.Count; i++)
            {
                var left = outlineExes[i];
                for (var j = i + 1; j < outlineExes.Count; j++)
                {
                    var right = outlineExes[j];
                    // The test uses a tolerance of 0.01. Each container found overwrites Parent,
                    // so the last and smallest container wins.
                    if (left.Outline.ContainsOtherOutline(right.Outline, 0.01))
                    {
                        right.Parent = left;
                        left.Children.Add(right);
                    }
                }
            }

            // Only outermost loops become sections, so inner loops are left out. The result of
            // CombainLoop on the outer edges becomes the Loop that CalVertextInfo reads.
            var parentOutline = outlineExes.Where(e => e.Parent == null);
            foreach (var parent in parentOutline)
            {
                var extend = new WallExtend();
                extend.Wall = wall;
                extend.Loop = GeometryUtil.CombainLoop(parent.Edges);
                if (!extend.CalVertextInfo())
                {
                    extends.Clear();
                    return false;
                }
                extends.Add(extend);
            }
    
            return extends.Count != 0;
        }

        /// <summary>
        /// For family instances and face walls, the result is the negation of
        /// IsAbnormitySectionWall, which receives the same extends list. Other elements try the
        /// interior side first and then the exterior side, and both calls share extends.
        /// </summary>
        public static bool BeNomal(Element element, ref IList<WallExtend> extends)
        {
            if (element is FamilyInstance || element is FaceWall)
            {
                if (WallOperation.IsAbnormitySectionWall(element, ref extends))
                {
                    return false;
                }
                return true;
            }
            if (SideCanBeNomal(element, ref extends, ShellLayerType.Interior))
            {
                return true;
            }
            if (SideCanBeNomal(element, ref extends))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The section with the lower minimum bottom Z counts as lower. They overlap when its
        /// highest top point rises above the other section's lowest bottom point. Example: a lower
        /// top of 3 and a higher bottom of 2.5 give true. A higher bottom of exactly 3 gives false,
        /// so sections that only touch do not overlap.
        /// </summary>
        public static bool IsOverLayVertical(WallExtend left, WallExtend right)
        {
            if (left == null || right == null)
            {
                return false;
            }
            WallExtend lower = null;
            WallExtend higher = null;
            if (Math.Min(left.PtStBottom.Z, left.PtEndBottom.Z) <
                Math.Min(right.PtStBottom.Z, right.PtEndBottom.Z))
            {
                lower = left;
                higher = right;
            }
            else
            {
                lower = right;
                higher = left;
            }
            var higherPoint = Math.Max(lower.PtEndTop.Z, lower.PtStTop.Z);
            var lowerPoint = Math.Min(higher.PtStBottom.Z, higher.PtEndBottom.Z);

            if (higherPoint > lowerPoint)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a section between the end points of curve by projecting each end point onto the
        /// source's top and bottom curves. Wherever a projection returns null, the source's
        /// matching corner is kept. Only Wall and the four corners are set on the result.
        /// </summary>
        public static WallExtend SplitByHorizonCurve(WallExtend extend, Curve curve)
        {
            var left = new WallExtend();
            left.Wall = extend.Wall;

            var topCurve = extend.TopCurve;
            var bottomCurve = extend.BottomCurve;

            //起点重新计算
            XYZ pStart = curve.GetEndPoint(0);
            left.PtStTop = CurveUtils.GetProjectIntersectPt(pStart, topCurve, false);
            if (left.PtStTop == null)
            {
                left.PtStTop = extend.PtStTop;
            }
            left.PtStBottom = CurveUtils.GetProjectIntersectPt(pStart, bottomCurve, false);
            if (left.PtStBottom == null)
            {
                left.PtStBottom = extend.PtStBottom;
            }
            //终点点重新计算
            XYZ pEnd = curve.GetEndPoint(1);
            left.PtEndTop = CurveUtils.GetProjectIntersectPt(pEnd, topCurve, false);
            if (left.PtEndTop == null)
            {
                left.PtEndTop = extend.PtEndTop;
            }
            left.PtEndBottom = CurveUtils.GetProjectIntersectPt(pEnd, bottomCurve, false);
            if (left.PtEndBottom == null)
            {
                left.PtEndBottom = extend.PtEndBottom;
            }
            return left;
        }
  

        /// <summary>
        /// Sort comparer that orders outlines by bounding-box diagonal, longest first. Equal
        /// diagonals compare as 0, and because List.Sort is unstable, those outlines may end up in
        /// any order.
        /// </summary>
        private static int compareOutline(OutlineEx left, OutlineEx right)
        {
            var ldis = left.Outline.MaximumPoint.DistanceTo(left.Outline.MinimumPoint);
            var rdis = right.Outline.MaximumPoint.DistanceTo(right.Outline.MinimumPoint);
            if (ldis > rdis)
            {
                return -1;
            }
            if (ldis < rdis)
            {
                return 1;
            }
            return 0;
        }
    }
}
