/*
 * Runs overlap checks between drawn model objects and turns each overlapping pair into a
 * CheckResult. Check looks up each requested kind in a table of check functions that
 * registerCheckFun fills, and subclasses extend it by overriding registerCheckFun, filterOverlap
 * and Overlap. The overlap check asks the GDatabase for nearby objects of the element types that
 * GCheckerRule relates to the object. It then measures the shared volume of their solids with
 * Revit boolean intersection, falling back to an edge-curve test when the boolean operation
 * throws. ToDescript formats element ids, converted type names and Revit names into result text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.RevitConverter;
using RevitGeometryUtil;
using RevitAnalyzer;
using RevitAnalyzer.CommonEntity;
namespace ModelCheck.GChecker
{
    public class GObjectChecker
    {
        public delegate IList<CheckResult> CheckFun(GDrawObject obj, GDatabase database);


        /// <summary>
        /// Kind-to-function table. Check skips kinds that have no entry, and a later assignment for
        /// the same kind overwrites an earlier one.
        /// </summary>
        protected IDictionary<CheckKind, CheckFun> _checkFunTable = new Dictionary<CheckKind, CheckFun>();

        public GObjectChecker()
        {
            registerCheckFun();
        }

        /// <summary>
        /// Called from the base constructor, so an override runs before a derived constructor's
        /// body. It can rely only on derived fields that are set by field initializers.
        /// </summary>
        protected virtual void registerCheckFun()
        {
            // Both kinds share one function because Overlap decides for each pair whether it is
            // containment or partial intersection.
            _checkFunTable[CheckKind.SameKindInside] = checkOverlap;
            _checkFunTable[CheckKind.SameKindIntersects] = checkOverlap;
        }

        /// <summary>
        /// Hook that lets subclasses drop candidates; the base version keeps every object the query
        /// returned.
        /// </summary>
        protected virtual List<GDrawObject> filterOverlap(List<GDrawObject> objects, GDrawObject obj)
        {
            return objects;
        }

        protected virtual List<CheckResult> checkOverlap(GDrawObject obj, GDatabase database)
        {
            List<CheckResult> results = new List<CheckResult>();
            List<GDrawObject> objects = database.QueryNearby(obj,GCheckerRule.GetInstance().QueryOverlapRelation(obj.ElementType).ToArray());
            objects = filterOverlap(objects, obj);
            CheckResult result;
            foreach (GDrawObject comp in objects)
            {
                result = Overlap(obj, comp);
                if (result != null)
                {
                    results.Add(result);
                }
            }

            return results;
        }

        /// <summary>
        /// Runs the function for each requested kind in order and concatenates the results. The
        /// overlap function runs at most once per call, even if both overlap kinds are requested,
        /// and its output can hold results of both kinds whichever one was asked for. Other kinds
        /// listed twice run twice.
        /// </summary>
        public IList<CheckResult> Check(GDrawObject obj, GDatabase database, params CheckKind[] kinds)
        {
            bool checkIntersect = false;
            List<CheckResult> result = new List<CheckResult>();
            foreach (var kind in kinds)
            {
                if (kind == CheckKind.SameKindInside || kind == CheckKind.SameKindIntersects)
                {
                    if (checkIntersect)
                    {
                        continue;
                    }
                    checkIntersect = true;
                }
                if (_checkFunTable.ContainsKey(kind))
                {
                    CheckFun fun = _checkFunTable[kind];
                    result.AddRange(fun(obj, database));
                }
            }
            return result;
        }



        /// <summary>
        /// Returns null when either object has no geometry or the shared volume is below 0.001. The
        /// pair counts as containment when the shared volume matches either total solid volume
        /// within 0.000001; totals 2.0 and 0.5 with shared volume 0.5 give SameKindInside. The
        /// object with the larger total becomes CurElement (the left one on a tie), so here the 2.0
        /// object is reported with the 0.5 object as its relation. Containment gets automatic
        /// repair state, and partial intersection gets manual.
        /// </summary>
        protected virtual CheckResult Overlap(GDrawObject left, GDrawObject right)
        {

            if (left.Geometries.Count < 1 || right.Geometries.Count < 1)
            {
                return null;
            }
            // Non-solid geometry is ignored. An object that has geometry but no solids yields a
            // shared volume of 0, so no result is made.
            List<Solid> solids0 = left.Geometries.Where(e => e is Solid).Cast<Solid>().ToList();
            List<Solid> solids1 = right.Geometries.Where(e => e is Solid).Cast<Solid>().ToList();

            double volume = IntersectVolume(solids0, solids1);

            if (volume < 0.001)
            {
                return null;
            }
            CheckKind kind = CheckKind.SameKindIntersects;
            double value1 = solids1.Sum((solid) => { return solid.Volume; });
            double value0 = solids0.Sum((solid) => { return solid.Volume; });

            if (MathUtil.IsAlmostEqual(volume, value1, 0.000001) || MathUtil.IsAlmostEqual(volume, value0, 0.000001))
            {
                kind = CheckKind.SameKindInside;
            }
            CheckResult result = new CheckResult();
            result.CheckKind = kind;

            GElementTypeConvertor converter = GElementTypeConvertor.Current();


            GDrawObject current = left;
            GDrawObject related = right;
            if (value1 > value0)
            {
                current = right;
                related = left;
            }

            result.Descript = ToDescript(current, result.Content, related);
            
            result.GLDType = converter.ToString(current.ElementType);
            result.CurElement = new CheckObject(current.Origin.RvtEle.Id.IntegerValue, current.Origin.DocId, result.GLDType);
            result.Relations.Add(new CheckObject(related.Origin.RvtEle.Id.IntegerValue, related.Origin.DocId, converter.ToString(related.ElementType)));
            result.State = result.CheckKind == CheckKind.SameKindInside ? RepairState.Auto : RepairState.Manual;
            result.Content = CheckKindUtil.ToString(result.CheckKind);
            result.Perfect = false;
            return result;
        }


        /// <summary>
        /// Overload for whole objects. It returns 0 when either object has no geometry; otherwise
        /// it sums over their solids only.
        /// </summary>
        public static double IntersectVolume(GDrawObject left, GDrawObject right)
        {
            if (left.Geometries.Count < 1 || right.Geometries.Count < 1)
            {
                return 0;
            }
            List<Solid> solids0 = left.Geometries.Where(e => e is Solid).Cast<Solid>().ToList();
            List<Solid> solids1 = right.Geometries.Where(e => e is Solid).Cast<Solid>().ToList();

            return GObjectChecker.IntersectVolume(solids0, solids1);
           
        }

        /// <summary>
        /// Sums the volumes of every pairwise boolean intersection, disposing each intersection
        /// solid after its volume is read. When the boolean operation throws for a pair, that pair
        /// adds a fixed 0.1 if BodyIntersect finds contact and 0 otherwise. That 0.1 alone exceeds
        /// Overlap's 0.001 threshold.
        /// </summary>
        public static double IntersectVolume(IEnumerable<Solid> solids0, IEnumerable<Solid> solids1)
        {
            if (solids0.Count() < 1 || solids1.Count() < 1)
            {
                return 0;
            }
            double Volume = 0.0;
            Solid curVolume;

            foreach (Solid solid0 in solids0)
            {
                foreach (Solid solid1 in solids1)
                {

                    try
                    {
                        curVolume = BooleanOperationsUtils.ExecuteBooleanOperation(solid0, solid1, BooleanOperationsType.Intersect);
                        if (null != curVolume)
                        {
                            Volume = Volume + curVolume.Volume;
                            curVolume.Dispose();
                        }

                    }
                    catch
                    {
                        if (BodyIntersect(solid0, solid1))
                        {
                            Volume += 0.1;
                        }
                    }
                }
            }
            return Volume;
        }
        /// <summary>
        /// 判断两实体相关性
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool BodyIntersect(Solid left, Solid right)
        {
            // Gathers every edge curve from the loops of the left solid's faces, so an edge
            // bounding two faces is collected once per face.
            List<Curve> curves = new List<Curve>();

            foreach (Face face in left.Faces)
            {
                foreach (EdgeArray edgeloop in face.EdgeLoops)
                {
                    curves.AddRange(CurveUtils.ToCurves(edgeloop));
                }
            }

            // Tests each curve against the right solid for segments lying inside it, and the first
            // hit returns true. Only the left solid's edges are tested, so a right solid lying
            // wholly inside the left one, crossed by none of its edges, gives false. The options
            // and each intersection result are disposed by using.
            using (SolidCurveIntersectionOptions intersectionOption = new SolidCurveIntersectionOptions())
            {
                intersectionOption.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;
                foreach (var curve in curves)
                {
                    using (SolidCurveIntersection intersection = right.IntersectWithCurve(curve, intersectionOption))
                    {
                        if (null != intersection && intersection.SegmentCount > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns empty text for a null obj. Each element is written as id(type/name), relations
        /// are joined with "/", and "与" links the main part to them before descript is appended.
        /// For example, obj 101 named W1 with relation 202 named B1 gives "101(T1/W1)与202(T2/B1)"
        /// followed by descript, where T1 and T2 are the converted type names. Without relations,
        /// descript follows the main part directly.
        /// </summary>
        public static string ToDescript(GDrawObject obj, string descript, params GDrawObject[] relations)
        {
            if (null == obj)
            {
                return String.Empty;
            }
            GElementTypeConvertor converter = GElementTypeConvertor.Current();
            string objGDesp = converter.ToString(obj.ElementType);
            string gDesp = string.Empty;

            string desp = string.Format("{0}({1}/{2})", obj.Origin.RvtEle.Id.IntegerValue,objGDesp, obj.Origin.RvtEle.Name);
            for (int i = 0, icount = relations.Count(); i < icount; i++)
            {
                GDrawObject item = relations[i];
                gDesp += string.Format("{0}({1}/{2})", item.Origin.RvtEle.Id.IntegerValue, converter.ToString(item.ElementType), item.Origin.RvtEle.Name);
                if (i < icount - 1)
                {
                    gDesp += "/";
                }
            }
            if (string.IsNullOrEmpty(gDesp))
            {
                return desp + descript;
            }
            return string.Format("{0}与{1}{2}", desp, gDesp, descript);
        }
    }
}
