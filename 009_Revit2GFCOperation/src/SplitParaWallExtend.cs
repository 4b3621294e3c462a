/*
 * Turns a split wall's outline loops into WallExtend objects for the same Wall and distributes
 * openings among them. Openings whose plan insertion point projects onto an extend's bottom line
 * are assigned first. Leftover openings are then matched by bounding box overlap in plan and in
 * height. Each opening entry ends up in at most one extend. OutLines and Openings must be filled
 * before GenerateWallExtend is called.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
namespace Revit2GFCOperation
{
    public class SplitParaWallExtend : Revit2GFCOperation.SplitWallExtend
    {
        /// <summary>
        /// Filled by callers through OutLines, since the property has only a getter.
        /// </summary>
        private IList<CurveArray> _outLines = new List<CurveArray>();
        public IList<CurveArray> OutLines { get { return _outLines; } }
        public IList<SplitOpening> Openings { get; set; }

        /// <summary>
        /// Both boxes are reduced to their plan diagonal at z = 0 and a vertical segment of their
        /// height; the overlap lengths go into hor and ver. Each box needs a non-zero diagonal and
        /// height, because Line.CreateBound needs distinct endpoints.
        /// </summary>
        void calBoundingBoxOverlay(BoundingBoxXYZ left,BoundingBoxXYZ right,ref double hor,ref double ver)
        {
            XYZ min = new XYZ(left.Min.X,left.Min.Y,0);
            XYZ max = new XYZ(left.Max.X, left.Max.Y, 0);
            Line leftHor = Line.CreateBound(min,max);
            Line leftVer = Line.CreateBound(left.Min,left.Min+XYZ.BasisZ*(left.Max.Z-left.Min.Z));
            min = new XYZ(right.Min.X, right.Min.Y, 0);
            max = new XYZ(right.Max.X, right.Max.Y, 0);
            Line rightHor = Line.CreateBound(min, max);
            Line rightVer = Line.CreateBound(right.Min, right.Min + XYZ.BasisZ * (right.Max.Z - right.Min.Z));
            hor = leftHor.CalCurveOverlayLength(rightHor);
            ver = leftVer.CalCurveOverlayLength(rightVer);
        }
      
        /// <summary>
        /// Openings that match no extend in either pass are not attached to any returned extend.
        /// </summary>
        public IList<WallExtend> GenerateWallExtend()
        {
            IList<WallExtend> retExtends = new List<WallExtend>();
            List<SplitOpening> tmpOpening = new List<SplitOpening>();
            if (Openings != null)
            {
                tmpOpening.AddRange(Openings);
            }
            foreach (var outline in _outLines)
            {
                // A loop with fewer than three curves cannot enclose an area, so it is skipped.
                if(outline.Size>=3)
                {
                    WallExtend extend = new WallExtend();
                    extend.Loop = outline;
                    extend.Wall = this.Wall;
                    // Extends whose vertex info cannot be computed are neither returned nor given
                    // openings.
                    if (extend.CalVertextInfo())
                    {
                        var line = extend.BottomCurve as Line;
                        var pt1 =line.GetEndPoint(0);
                        var pt2 = line.GetEndPoint(1);
                        // The bottom line is flattened so that only plan position decides the
                        // match, whatever the opening's elevation.
                        line = Line.CreateBound(new XYZ(pt1.X, pt1.Y, 0), new XYZ(pt2.X, pt2.Y, 0));
                       // An unbound copy lets Project report a parameter even beyond the segment's
                       // ends. IsInside on the bound line then tests whether that parameter falls
                       // within the segment.
                       var unboundLine = line.Clone() as Line;
                        unboundLine.MakeUnbound();
                        for (int i = 0; i < tmpOpening.Count; i++)
                        {
                           var insertPt = tmpOpening[i].InsertPt;
                            insertPt = new XYZ(insertPt.X, insertPt.Y, 0);
                            var result = unboundLine.Project(insertPt);
                            // An insertion point past either end of the bottom line projects
                            // outside the segment and is left for the second pass.
                            if(line.IsInside(result.Parameter))
                            {
                                extend.Openings.Add(tmpOpening[i]);
                                tmpOpening.RemoveAt(i);
                                // After RemoveAt, the next opening moves down to index i, so i is
                                // decremented to avoid skipping it.
                                i--;
                                continue;
                            }
                        }
                        retExtends.Add(extend);
                    }      
                }
            }
            // This pass runs only over openings that the projection test left unassigned.
            for (int i=0;i<tmpOpening.Count;i++)
            {
                List<XYZ> tmpPts = new List<XYZ>();
                foreach(var curve in tmpOpening[i].VerOutLine)
                {
                    tmpPts.AddRange(curve.Tessellate());
                }
               var boundingBox = tmpPts.CalCurvesBoundingBox();
               foreach(var extend in retExtends)
               {
                   List<XYZ> tmpPts1 = new List<XYZ>();
                   foreach (var curve in extend.Loop)
                   {
                       tmpPts1.AddRange(curve.Tessellate());
                   }
                   var boundingBox1 = tmpPts1.CalCurvesBoundingBox();
                   double hor = double.MinValue,ver=double.MinValue;
                   calBoundingBoxOverlay(boundingBox,boundingBox1,ref hor,ref ver);
                   // Only positive overlap in both plan and height counts as containment.
                   if(hor>0&&ver>0)
                   {
                       extend.Openings.Add(tmpOpening[i]);
                       tmpOpening.RemoveAt(i);
                       i--;
                       // Once an opening is placed, no further extends are checked for it. The i--
                       // together with the loop's i++ makes the next opening start at the same
                       // index.
                       break;
                   }

               }
            }
            return retExtends;
        }
    }
}
