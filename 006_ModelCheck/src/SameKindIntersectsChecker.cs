/*
 * Reports elements of the same GLD type that partly overlap the checked element, and leaves the
 * fix to the user. EdoCommonOperation decides for each GLD type whether the check runs and which
 * IntersectCheckType applies. GetRelationElement keeps intersecting elements whose outline
 * comparison returns -2 and that pass that type's rule, and Check then filters them once more
 * through FilterRealIntersectElements. Update repeats only GetRelationElement on the stored
 * related ids. It treats an empty outcome, a deleted element or a type that no longer needs the
 * check as resolved.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCModel;
using Revit2GFCCore;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelCheck
{
    /// <summary>
    /// C4检查:【检查同类型构件】检查与同类型构件相交的构件及其范围，并将结果存入CheckClass.CheckResult
    /// </summary>
    class SameKindIntersectsChecker : ElementChecker
    {
  
		public SameKindIntersectsChecker(RevitData data) : base(data) //C4检查
		{
        }

        /// <summary>
        /// 筛选有效范围内的元素
        /// </summary>
        /// <param name="designatedElement">指定元素</param>
        /// <param name="elementIds">该模型里对应构件列表</param>
        /// <param name="intersectType">相交判断类型</param>
        /// <returns>有效范围内的构件</returns>
        private IList<ElementId> GetRelationElement(Element designatedElement, IList<ElementId> elementIds, IntersectCheckType intersectType)
        {
            // A null list from the helper is passed on as null, which Check and Update both treat
            // as no remaining issue.
            IList<Element> allIntersected = EdoCommonOperation.GetIntersectedElement(curDoc, designatedElement, elementIds, false);
            if (null == allIntersected)
                return null;

            IList<ElementId> list = new List<ElementId>();
            foreach (Element ie in allIntersected)
            {
                // The designated element is skipped so it never counts as intersecting itself.
                if (ie.Id.IntegerValue == designatedElement.Id.IntegerValue)
                    continue;
                // Only the -2 case adds anything; any other outline result drops the candidate.
                int compareOutlineResult = EdoCommonOperation.CompareOutline(designatedElement, ie);
                switch (compareOutlineResult)
                {
                    case -2://相交
                        // Both location curves are fetched for every candidate, even under the
                        // bounding-box rule, which ignores them.
                        Curve ieCurve = EdoCommonOperation.GetLocationCurve(ie);
                        Curve deCurve = EdoCommonOperation.GetLocationCurve(designatedElement);
                        switch (intersectType)
                        {
                            case IntersectCheckType.useBoundingBoxIntersect:
                                list.Add(ie.Id);
                                break;
                            // The parallel rule needs a location curve on both elements, so a
                            // candidate without one is never kept under this rule.
                            case IntersectCheckType.parallelPrinciple:
                                if (null != ieCurve && null != deCurve && GeometryUtil.IsParallel(ieCurve, deCurve, null, null))
                                    list.Add(ie.Id);
                                break;
                            // When both curves exist, both must be straight lines at right angles
                            // to each other, so arcs never qualify. When either curve is missing,
                            // the candidate is kept only if the designated element is a structural
                            // column family instance.
                            case IntersectCheckType.perpendicularPrinciple:
                                if (null != ieCurve && null != deCurve)
                                {
                                    Line ieLine = ieCurve as Line;
                                    Line deLine = deCurve as Line;
                                    if (null != ieLine && null != deLine && GeometryUtil.IsPerpendicular(ieLine, deLine))
                                        list.Add(ie.Id);
                                }
                                else
                                { 
                                    if (designatedElement is FamilyInstance && (designatedElement as FamilyInstance).StructuralType == Autodesk.Revit.DB.Structure.StructuralType.Column)
                                         list.Add(ie.Id);
                                }
                                break;
                            // When both curves exist, this rule keeps only parallel pairs; when
                            // either curve is missing, it keeps the candidate with no further
                            // test.
                            case IntersectCheckType.parallelAndPerpendicular:
                                if (null != ieCurve && null != deCurve)
                                {
                                    if (GeometryUtil.IsParallel(ieCurve, deCurve, null, null))
                                        list.Add(ie.Id);
                                }
                                else
                                    list.Add(ie.Id);
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
            return list;
        }

        /// <summary>
        /// C4检查:检查该构件的相交元素是否误伤第三方构件
        /// </summary>
        /// <param name="element">领导构件</param>
        /// <returns>检查结果</returns>
        public override CheckResult Check(Element element)
        {
            string glodType = RevitController.GetGLDType(element, curData);
            if (string.IsNullOrEmpty(glodType))
                return null;

			// checkType starts as the bounding-box rule and may be replaced through the ref
			// argument. A false return means this GLD type is not checked at all.
			IntersectCheckType checkType = IntersectCheckType.useBoundingBoxIntersect;
			if(!EdoCommonOperation.IsIntersectCheckNeeded(glodType, ref checkType))
				return null;

            // Unlike the inside checker, only the element's own GLD type supplies candidates here.
            List<Element> nativeElements = RevitController.FilterElementByGLDType(glodType, curData);
            List<ElementId> elementIds = new List<ElementId>();
            foreach (Element nativeElement in nativeElements)
            {
                elementIds.Add(nativeElement.Id);
            }

            var isIntersectElement = GetRelationElement(element, elementIds, checkType);
            // Check reports only what FilterRealIntersectElements keeps, which can be fewer than
            // GetRelationElement found. Update does not apply this extra step.
            var realIntersectElement = EdoCommonOperation.FilterRealIntersectElements(curDoc, element, isIntersectElement);
            if (null == realIntersectElement || 1 > realIntersectElement.Count)
                return null;

            CheckResult result = new CheckResult();
            result.CheckKind = CheckKind;
            result.AddRange(realIntersectElement);
            result.Content = CheckKindUtil.ToString(CheckKind);
            result.CurElement = element.Id.IntegerValue;
            result.GLDType = glodType;
            // The state is Manual because this checker defines no Repair.
            result.State = RepairState.Manual;
            result.Perfect = false;
            result.Descript = ErrInfo(result, "部分重叠");
            return result;
        }

        public override bool Update(CheckResult result)
        {
            if (result.Perfect)
                return true;

			IntersectCheckType checkType = IntersectCheckType.useBoundingBoxIntersect;
			// If the type no longer needs the check, the result is reported as resolved.
			if(!EdoCommonOperation.IsIntersectCheckNeeded(result.GLDType, ref checkType))
				return true;

            bool isFinished = false;
            Element curElement = curDoc.GetElement(new ElementId(result.CurElement));
            if (null != curElement)
            {
				// Only the related ids stored on the result are tested again, not every element of
				// the type.
				var isIntersectElement = GetRelationElement(curElement , result.RelationIDs() , checkType);
                if (null == isIntersectElement || 1 > isIntersectElement.Count)
                    isFinished = true;
            }
            else
            {
                result.CanLocation = false;
                isFinished = true;
            }
            return isFinished;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.SameKindIntersects; }
        }
    }
}
