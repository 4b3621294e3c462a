/*
 * Breaks one wall into a WallExtend piece per outline loop and shares the wall's openings among
 * those pieces. Each loop with at least three curves whose vertex info computes becomes a piece,
 * and takes the openings whose insertion point, flattened to plan, projects within its flattened
 * bottom line. Openings left over go to the first piece whose bounding box overlaps theirs in both
 * plan and height, as measured by calBoundingBoxOverlay; any still unmatched appear in no piece.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 带轮廓的墙
    /// </summary>
    public class SplitParaWallExtend : SplitWallExtend
    {
        /// <summary>
        /// Hands out the backing list itself, so outline loops are added through it before
        /// GenerateWallExtend runs.
        /// </summary>
        public IList<CurveArray> OutLines
        {
            get
            {
                return _outLines;
            }
        }

        IList<CurveArray> _outLines = new List<CurveArray>();

        public IList<SplitOpening> Openings { get; set; }

        /// <summary>
        /// 获取两个区域的重叠区域
        /// </summary>
        private void calBoundingBoxOverlay(BoundingBoxXYZ left, BoundingBoxXYZ right, ref double hor,ref double ver)
        {
            //计算横向重叠区域
            var pt = new XYZ(left.Min.X, left.Min.Y, 0);
            var pt2 = new XYZ(left.Max.X, left.Max.Y, 0);
            var line = Line.CreateBound(pt, pt2);

            // Rises from Min by the box height, so the overlap of the two such segments gives the
            // shared Z range; Line.CreateBound needs a nonzero height here.
            var pt3 = left.Min;
            var pt4 = left.Min + XYZ.BasisZ * (left.Max.Z - left.Min.Z);
            var line2 = Line.CreateBound(pt3, pt4);

            var pt5 = new XYZ(right.Min.X, right.Min.Y, 0);
            var pt6 = new XYZ(right.Max.X, right.Max.Y, 0);
            var line3 = Line.CreateBound(pt5,pt6);

            var pt7 = right.Min;
            var pt8 = right.Min + XYZ.BasisZ * (right.Max.Z - right.Min.Z);
            var line4 = Line.CreateBound(pt7, pt8);

            hor = CurveUtils.CalCurveOverlayLength(line, line3);
            ver = CurveUtils.CalCurveOverlayLength(line2, line4);
        }

        public IList<WallExtend> GenerateWallExtend()
        {
            IList<WallExtend> wallExtends = new List<WallExtend>();
            List<SplitOpening> openings = new List<SplitOpening>();
            // Works on a copy so that assigned openings can be removed without altering Openings.
            if (Openings != null)
            {
                openings.AddRange(Openings);
            }
            foreach (var outLine in _outLines)
            {
                if (outLine.Size < 3)
                {
                    continue;
                }
                WallExtend wallExtend = new WallExtend();
                wallExtend.Loop = outLine;
                wallExtend.Wall = Wall;
                if (!wallExtend.CalVertextInfo())
                {
                    continue;
                }
                Line line = wallExtend.BottomCurve as Line;
                var startPt = line.GetEndPoint(0);
                var endPt = line.GetEndPoint(1);

                // The bottom line is dropped to Z=0 so that only plan position decides a match.
                line = Line.CreateBound(new XYZ(startPt.X, startPt.Y, 0), new XYZ(endPt.X, endPt.Y, 0));
                Line unboundLine = line.Clone() as Line;
                // The unbound copy projects any point, and IsInside on the bound line then checks
                // the segment, so with a bottom line from (0,0) to (5,0) an opening at (7,1) is
                // not taken.
                unboundLine.MakeUnbound();
                for (int m = 0; m < openings.Count; ++m)
                {
                    XYZ intsectPt = openings[m].InsertPt;
                    intsectPt = new XYZ(intsectPt.X, intsectPt.Y, 0);
                    var intsectRlt = unboundLine.Project(intsectPt);
                    if (line.IsInside(intsectRlt.Parameter))
                    {
                        wallExtend.Openings.Add(openings[m]);
                        // Removing and stepping back keeps the loop on the next opening, and gives
                        // each opening to at most one piece.
                        openings.RemoveAt(m);
                        --m;
                    }
                }
                wallExtends.Add(wallExtend);
            }

            //针对剩下的开洞，计算和那块墙包围盒最近
            for (int i = 0; i < openings.Count; ++i)
            {
                List<XYZ> pts = new List<XYZ>();
                foreach (Curve curve in openings[i].VerOutLine)
                {
                    pts.AddRange(curve.Tessellate());
                }

                var openBox = CurveUtils.CalCurvesBoundingBox(pts);

                foreach (var wallExtend in wallExtends)
                {
                    List<XYZ> wallPts = new List<XYZ>();
                    foreach (Curve curve in wallExtend.Loop)
                    {
                        wallPts.AddRange(curve.Tessellate());
                    }
                    var wallBox = CurveUtils.CalCurvesBoundingBox(wallPts);

                    var hor = double.MinValue;
                    var ver = double.MinValue;
                    calBoundingBoxOverlay(openBox, wallBox, ref hor, ref ver);
                    // Both overlaps must be positive, so boxes that only touch do not match.
                    if (hor > 0 && ver > 0)//多计算一点打开，圆弧墙会出问题，如果重叠
                    {
                        //计算能否放在墙里面
                        wallExtend.Openings.Add(openings[i]);

                        openings.RemoveAt(i);
                        // Steps back and stops scanning pieces, since this opening is now placed.
                        --i;
                        break;
                    }
                }
            }
            return wallExtends;
        }
    }
}
