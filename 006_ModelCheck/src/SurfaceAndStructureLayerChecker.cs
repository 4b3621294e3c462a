/*
 * Reports finish elements, such as insulation, wall finishes, skirting, dado and ceiling, that
 * have no structural element behind them. Check picks the wall path or the floor path by comparing
 * the element's GLD type case-insensitively against two fixed lists; any other type returns null.
 * filterHost gathers walls or cast-in-place slabs whose boxes lie inside or intersect the finish's
 * box. WallCheck then needs a parallel wall whose centerline distance fits within the two half
 * widths, while FloorCheck hands the slabs to FaceUtils. Each failure builds its result through
 * errInfoWithoutHost, and a found host returns null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCModel;
using Revit2GFCCore;
using Revit2GFCOperation;
using System;
using System.Collections.Generic;
using System.Linq;
using RevitGeometryUtil;

namespace ModelCheck
{
    /// <summary>
    /// C0检查:该构件及往内部偏移一定距离，查询第一层构件，判断该构件是否已包含在这个构件体之内
    /// </summary>
    class SurfaceAndStructureLayerChecker : ElementChecker
    {
        /// <summary>
        /// 墙
        /// </summary>
        private const string WALL = "墙";

        /// <summary>
        /// 楼板
        /// </summary>
        private const string FLOOR = "现浇板";

        /// <summary>
        /// 墙上的装饰层
        /// </summary>
        private string[] WALLSURFACE = new string[]
        { "保温层" , "墙面" , "踢脚" , "墙裙"};

        /// <summary>
        /// 楼板上的装饰层
        /// </summary>
        private string[] FLOORSURFACE = new string[]
        {
          "天棚"
        };

        public SurfaceAndStructureLayerChecker(RevitData data) : base(data) //C0检查
        {
        }

        /// <summary>
        /// C0检查:检查装饰层有无下层结构层
        /// </summary>
        /// <param name="element">领导构件</param>
        /// <returns>检查结果</returns>
        public override CheckResult Check(Element element)
        {
            // A null GLD type matches neither list, because string.Compare against null never
            // returns 0, so it falls through to the final null.
            string gldType = RevitController.GetGLDType(element, curData);
            //天花板,保温层,墙面,踢脚,墙裙
            if (WALLSURFACE.ToList().Exists(e => string.Compare(e, gldType, true) == 0))
            {
                return WallCheck(element);
            }
            else if (FLOORSURFACE.ToList().Exists(e => string.Compare(e, gldType, true) == 0))
            {
                return FloorCheck(element);
            }
            return null;
        }

        private IList<Element> filterHost(Element element, string gldType)
        {
            // The finish must have a model bounding box, because its Min and Max build the search
            // outline.
            BoundingBoxXYZ originalBoundingBoxXYZ = element.get_BoundingBox(null);
            Outline outline = new Outline(originalBoundingBoxXYZ.Min, originalBoundingBoxXYZ.Max);
            List<Element> nativeElements = RevitController.FilterElementByGLDType(gldType, curData);
            List<ElementId> elementIds = new List<ElementId>();
            foreach (Element nativeElement in nativeElements)
            {
                elementIds.Add(nativeElement.Id);
            }
            // When no element of the host type exists, an empty list is returned before any filter
            // is built, and WallCheck then reports it as having no host.
            if (elementIds.Count == 0)
            {
                return new List<Element>();
            }
            // Both filters use a tolerance of 0.1 in Revit's internal length unit.
            BoundingBoxIsInsideFilter insideFilter = new BoundingBoxIsInsideFilter(outline, 0.1);
            FilteredElementCollector firstFilter = new FilteredElementCollector(curDoc, elementIds);
            firstFilter.WherePasses(insideFilter);

            BoundingBoxIntersectsFilter intersectFilter = new BoundingBoxIntersectsFilter(outline, 0.1);
            FilteredElementCollector secondFilter = new FilteredElementCollector(curDoc, elementIds);
            secondFilter.WherePasses(intersectFilter);

            // The result is the union of the inside and intersecting candidates, so an element
            // matching both filters appears only once.
            return secondFilter.UnionWith(firstFilter).ToElements();
        }

        private CheckResult errInfoWithoutHost(Element element)
        {
            // Both WallCheck and FloorCheck build their no-host results here, so every failure
            // carries the same description and the Manual state.
            CheckResult result = new CheckResult();
            result.State = RepairState.Manual;
            result.CurElement = element.Id.IntegerValue;
            result.GLDType = RevitController.GetGLDType(element, curData);

            result.Perfect = false;
            result.Content = CheckKindUtil.ToString(CheckKind);
            result.Descript = ErrInfo(result, "无主体,或者算量模型关键字匹配错误");
            return result;
        }

        private CheckResult WallCheck(Element element)
        {
            // The host search runs before the location check, so it runs even for a finish that
            // has no location curve.
            IList<Element> elements = filterHost(element,WALL);
            LocationCurve lc = element.Location as LocationCurve;
            if (null == lc)
            {
                return errInfoWithoutHost(element);
            }
            Curve surfaceCurve = lc.Curve;
            IList<Wall> potentialWalls = new List<Wall>();
            foreach (var ele in elements)
            {
                Wall wall = ele as Wall;
                // Each candidate is expected to be a Wall with a LocationCurve, because both the
                // cast and the Curve access depend on that.
                Curve wallCurve = (wall.Location as LocationCurve).Curve;
                //如果都不是直线或弧线
                if (surfaceCurve.GetType() != wallCurve.GetType())
                    continue;
                //直线间检查
                Line a = Line.CreateBound(surfaceCurve.GetEndPoint(0), surfaceCurve.GetEndPoint(1));
                // Arcs are compared through the chord between their end points, so two arcs count
                // as parallel whenever their chords are parallel.
                Line b = Line.CreateBound(wallCurve.GetEndPoint(0), wallCurve.GetEndPoint(1));
                //中心线平行的墙
                if (!GeometryUtil.IsParallel(a, b))
                    continue;

                potentialWalls.Add(wall);
            }
            if (potentialWalls.Count < 1)
            {
                return errInfoWithoutHost(element);
            }
            bool hasHost = false;
            if (potentialWalls.Count > 0)
            {
                foreach (Wall hostCandidate in potentialWalls)
                {
                    // A finish that is not a Wall arrives as null, which canBeHost rejects, so
                    // it can never find a host.
                    if (canBeHost(element as Wall, hostCandidate))
                    {
                        hasHost = true;
                        break;
                    }
                }
            }
            if (!hasHost)
            {
                return errInfoWithoutHost(element);
            }
            return null;
        }

        /// <summary>
        /// 两墙之间的中线距离应小于等于两墙宽度的一半之和
        /// </summary>
        /// <param name="surface"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        private bool canBeHost(Wall surface, Wall host)
        {
            // For example, with centerlines 0.5 apart and widths of 0.4 and 0.6, 0.5 - 0.5 = 0 is
            // within 0.01, so the host is accepted. A distance of 0.52 leaves 0.02 and is
            // rejected.
            if (null == surface || GetDistanceBetweenWall(surface, host) - (surface.Width + host.Width) / 2 > 0.01)
            {
                return false;
            }
            return true;
        }

        private double GetDistanceBetweenWall(Wall left, Wall right)
        {
            if (null == left || null == right)
            {
                // Returning MaxValue for a missing wall makes the width test in canBeHost fail.
                return double.MaxValue;
            }
            Curve l = (left.Location as LocationCurve).Curve;
            Curve r = (right.Location as LocationCurve).Curve;
            // The distance comes from CurveUtils and is measured between the two location curves,
            // then compared against the half-width sum in canBeHost.
            return CurveUtils.CalParallerCurveXYDistance(l, r);
        }

        private CheckResult FloorCheck(Element element)
        {
            IList<Element> elements = filterHost(element, FLOOR);
            if (elements == null)
            {
                return errInfoWithoutHost(element);
            }
            // The slab list, even when empty, is passed to FaceUtils, and its answer alone decides
            // whether the finish is reported.
            if (!FaceUtils.JudgeSurfaceAndFloorIntersect(element, elements))
            {
                return errInfoWithoutHost(element);
            }
            return null;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.SurfaceAndStructureLayer; }
        }
    }
}
