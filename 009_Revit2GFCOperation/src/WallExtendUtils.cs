/*
 * Turns walls into WallExtend profiles and compares or splits those profiles. SideCanBeNomal reads
 * the edge loops of a wall's side faces. It nests each loop under the larger loops whose boxes
 * contain it, and builds a WallExtend only for each outermost loop. BeNomal tries the exterior
 * side first and then the interior side. Family instances and face walls are handed to
 * WallOperation instead. IsOverLayVertical and SplitByHorizonCurve work on finished WallExtend
 * corner points.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using System.Linq;

namespace Revit2GFCOperation
{
    public class WallExtendUtils
    {
        #region Public Func
        /// <summary>
        /// Only elements of exactly type Wall with a LocationCurve are handled. A null list is
        /// created, but an existing list is appended to, not reset.
        /// </summary>
        public static bool SideCanBeNomal(Element element, ref IList<WallExtend> extends, ShellLayerType shellType = ShellLayerType.Interior)
        {
            if (element.GetType() != typeof(Wall))
            {
                return false;
            }

            if (extends == null)
            {
                extends = new List<WallExtend>();
            }

            Wall wall = element as Wall;
            Location lc = wall.Location;
            if (lc.GetType() != typeof(LocationCurve))
            {
                return false;
            }
            Curve locationCurve = (lc as LocationCurve).Curve;

            List<OutlineEx> outlininieList = new List<OutlineEx>();
            IList<Reference> surfaceList = HostObjectUtils.GetSideFaces(wall, shellType);
            foreach (Reference re in surfaceList)
            {
                Face face = wall.GetGeometryObjectFromReference(re) as Face;
                if (face == null)
                {
                    continue;
                }

                EdgeArrayArray loopArray = face.EdgeLoops;
                // For a straight wall, a side face with more than one edge loop rejects the whole
                // wall.
                if (locationCurve is Line)
                {
                    if (loopArray.Size > 1)
                    {
                        return false;
                    }
                }

                // 至少有一个外轮廓
                foreach (EdgeArray loop in loopArray)
                {
                    OutlineEx outlineEx = new OutlineEx();
                    CurveArray edges = new CurveArray();
                    foreach (Edge edge in loop)
                    {
                        Curve curve = edge.AsCurve();

                        edges.Append(curve);
                    }

                    outlineEx.Edges = edges;
                    // Each loop's bounding box is the basis for both the sort order and the
                    // nesting test.
                    var bbx = CurveUtils.CalCurvesBoundingBox(edges);
                    outlineEx.Outline = new Outline(bbx.Min, bbx.Max);
                    outlininieList.Add(outlineEx);
                }
            }

            if (outlininieList.Count < 1)
            {
                return false;
            }

            // Sorting largest first means a container always comes before the loops it holds, so
            // only later items are tested as children.
            outlininieList.Sort(compareOutline);
            for (int j = 0; j < outlininieList.Count; j++)
            {
                var left = outlininieList[j];
                for (int k = j + 1; k < outlininieList.Count; k++)
                {
                    var right = outlininieList[k];
                    // A loop inside a larger box, within 0.01, becomes its child. If several boxes
                    // contain it, the last one tested becomes its Parent.
                    if (left.Outline.ContainsOtherOutline(right.Outline, 0.01))
                    {
                        right.Parent = left;
                        left.Children.Add(right);
                    }
                }
            }

            // Only outermost loops become profiles; nested loops are not processed further here.
            foreach (var outlineEx in outlininieList.Where(e => e.Parent == null))
            {
                var item = new WallExtend();
                item.Wall = wall;
                item.Loop = outlineEx.Edges.CombainLoop();
                if (!item.CalVertextInfo())
                {
                    // One profile that CalVertextInfo rejects clears the whole list, including
                    // entries the caller had passed in.
                    extends.Clear();
                    return false;
                }

                extends.Add(item);
            }

            return extends.Count != 0;
        }

        public static bool BeNomal(Element element, ref IList<WallExtend> extends)
        {
            // For these elements the result is the negation of IsAbnormitySectionWall, which may
            // also fill extends.
            if (element is FamilyInstance || element is FaceWall)
            {
                if (WallOperation.IsAbnormitySectionWall(element, ref extends))
                {
                    return false;
                }

                return true;
            }

            // The interior attempt runs only if the exterior attempt fails, and it uses the same
            // list.
            if (SideCanBeNomal(element, ref extends, ShellLayerType.Exterior))
            {
                return true;
            }

            if (SideCanBeNomal(element, ref extends, ShellLayerType.Interior))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The lower profile is the one with the smaller minimum bottom Z; on a tie, right is taken
        /// as lower.
        /// </summary>
        public static bool IsOverLayVertical(WallExtend left, WallExtend right)
        {
            if (left == null || right == null)
            {
                return false;
            }

            WallExtend lowWallExtend = null;
            WallExtend highWallExtend = null;
            if (Math.Min(left.PtStBottom.Z, left.PtEndBottom.Z) <
                Math.Min(right.PtStBottom.Z, right.PtEndBottom.Z))
            {
                lowWallExtend = left;
                highWallExtend = right;
            }
            else
            {
                lowWallExtend = right;
                highWallExtend = left;
            }

            double startZ = Math.Max(lowWallExtend.PtEndTop.Z, lowWallExtend.PtStTop.Z);
            double endZ = Math.Min(highWallExtend.PtStBottom.Z, highWallExtend.PtEndBottom.Z);
            // True when the lower profile's highest top is above the higher profile's lowest
            // bottom. Example: top 3 and bottom 2.5 gives true, while a bottom of exactly 3 gives
            // false.
            if (startZ > endZ)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each end of the curve is projected onto the top and bottom curves. When a projection
        /// returns null, the matching corner of the source profile is used. Only Wall and the four
        /// corners are set; Loop stays unset.
        /// </summary>
        public static WallExtend SplitByHorizonCurve(WallExtend extend, Curve curve)
        {
            WallExtend result = new WallExtend();
            result.Wall = extend.Wall;
            Curve tc = extend.TopCurve;
            Curve bc = extend.BottomCurve;

            var spt = curve.GetEndPoint(0);
            result.PtStTop = spt.GetProjectIntersectPt(tc);
            if (result.PtStTop == null)
            {
                result.PtStTop = extend.PtStTop;
            }

            result.PtStBottom = spt.GetProjectIntersectPt(bc);
            if (result.PtStBottom == null)
            {
                result.PtStBottom = extend.PtStBottom;
            }

            var ept = curve.GetEndPoint(1);
            result.PtEndTop = ept.GetProjectIntersectPt(tc);
            if (result.PtEndTop == null)
            {
                result.PtEndTop = extend.PtEndTop;
            }

            result.PtEndBottom = ept.GetProjectIntersectPt(bc);
            if (result.PtEndBottom == null)
            {
                result.PtEndBottom = extend.PtEndBottom;
            }

            return result;
        }
        #endregion

        #region Private Func
        /// <summary>
        /// Orders by bounding-box diagonal length, largest first; it never returns 0. Example: a
        /// (0,0,0)-(3,4,0) box with diagonal 5 sorts before one with diagonal 2.
        /// </summary>
        private static int compareOutline(OutlineEx left, OutlineEx right)
        {
            double area1 = left.Outline.MaximumPoint.DistanceTo(left.Outline.MinimumPoint);
            double area2 = right.Outline.MaximumPoint.DistanceTo(right.Outline.MinimumPoint);
            if (area1 > area2)
            {
                return -1;
            }

            return 1;
        }

        #endregion
    }
}
