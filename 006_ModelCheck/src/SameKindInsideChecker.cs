/*
 * Finds elements of the same GLD type, or of a type that EdoCommonOperation lists as identical,
 * that lie inside the checked element and whose outline CompareOutline rates 0. It reports them as
 * a full overlap that can be repaired automatically. Check collects the candidate ids, and
 * GetRelationElement narrows them in three steps: a bounding-box-inside filter, an element
 * intersection filter when one can be built, and the outline comparison. Repair deletes the
 * related elements. Update reruns the same narrowing on those related elements that still exist,
 * to see whether the overlap is gone.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCModel;
using Revit2GFCCore;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ModelCheck
{
    /// <summary>
    /// C5检查:以同类型构件为依据，检查有同类型构件在内部的构件及其范围,并将结果存入CheckClass.CheckResult
    /// </summary>
    class SameKindInsideChecker : ElementChecker
    {

        public SameKindInsideChecker(RevitData data) : base(data) //C5检查
		{
        }

        private ICollection<ElementId> GetRelationElement(Element designatedElement, IList<ElementId> elementIds)
        {
            // The model bounding box is used, so the element must have geometry; a null box would
            // make the Min access throw.
            BoundingBoxXYZ originalBoundingBoxXYZ = designatedElement.get_BoundingBox(null);
            BoundingBoxIsInsideFilter insideFilter = new BoundingBoxIsInsideFilter(new Outline(originalBoundingBoxXYZ.Min, originalBoundingBoxXYZ.Max));
            ElementIntersectsElementFilter intersectFilter = null;
            // The intersection filter constructor throws for elements it cannot handle. The
            // exception is swallowed, and the search then falls back to the inside test alone.
            try
            { 
                 intersectFilter = new ElementIntersectsElementFilter(designatedElement);
            }
            catch (Exception)
            { 
            }
            List<ElementFilter> filters = new List<ElementFilter>();
            if (null != intersectFilter)
            {
                filters.Add(insideFilter);
                filters.Add(intersectFilter);
            }
            else
                filters.Add(insideFilter);

            // When both filters are present, an id must pass both: its box must lie inside the
            // designated box, and its solid must intersect the element.
            LogicalAndFilter andFilter = new LogicalAndFilter(filters);

            // The collector is limited to the ids passed in, so only same-kind candidates are
            // tested rather than the whole document.
            FilteredElementCollector outlineFilter = new FilteredElementCollector(curDoc, elementIds).WherePasses(andFilter);

            ICollection<ElementId> temp = new List<ElementId>();
            if (null != outlineFilter.ToElementIds())
            {
                foreach (ElementId tempId in outlineFilter.ToElementIds())
                {
                    // The designated element lies inside its own box, so it is removed here to
                    // keep it from reporting itself.
                    if (tempId.IntegerValue != designatedElement.Id.IntegerValue)
                        temp.Add(tempId);
                }
            }

            ICollection<ElementId> result = new List<ElementId>();
            if (temp.Count > 0)
            {
                foreach (ElementId tempId in temp)
                {
                    if (tempId.IntegerValue != designatedElement.Id.IntegerValue)
                    {
                        Element tempElement = curDoc.GetElement(tempId);
                        if (null != tempElement)
                        {
                            // Only candidates for which CompareOutline returns 0 are kept; Check
                            // labels such results as full overlap.
                            int compareOutlineResult = EdoCommonOperation.CompareOutline(designatedElement, tempElement);
                            if (0 == compareOutlineResult)
                               result.Add(tempId);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// C5检查:检查该构件内是否含有其他同类构件
        /// </summary>
        /// <param name="element">领导构件</param>
        /// <returns>检查结果</returns>
        public override CheckResult Check(Element element)
        {
            // Elements with no GLD type are not checked.
            string glodType = RevitController.GetGLDType(element, curData);
            if (string.IsNullOrEmpty(glodType))
                return null;

            List<Element> nativeElements = RevitController.FilterElementByGLDType(glodType, curData);
            List<ElementId> elementIds = new List<ElementId>();
            foreach (Element nativeElement in nativeElements)
            {
                elementIds.Add(nativeElement.Id);
            }

            // Ids from the identical types are added after the element's own type's ids. A null
            // list simply adds nothing.
            List<string> gldTypes = EdoCommonOperation.GetIdenticalGldTypes(glodType);
            if (null != gldTypes)
            {
                foreach (string type in gldTypes)
                {
                    List<Element> identicals = RevitController.FilterElementByGLDType(type, curData);
                    foreach (Element ele in identicals)
                    {
                        elementIds.Add(ele.Id);
                    }

                }
            }

            var isIntersectElement = GetRelationElement(element, elementIds);
            // A null return means no issue was found for this element.
            if (null == isIntersectElement || 1 > isIntersectElement.Count)
                return null;

            CheckResult result = new CheckResult();
            result.CheckKind = CheckKind;
            result.CurElement = element.Id.IntegerValue;
            result.AddRange(isIntersectElement);
            result.Perfect = false;
            result.Content = CheckKindUtil.ToString(CheckKind);
            result.GLDType = glodType;
            // The Auto state fits the Repair below, which can clear the result by deleting
            // elements.
            result.State = RepairState.Auto;
            result.Descript = ErrInfo(result, "完全重叠");
            return result;
        }

        public override bool Repair(CheckResult result)
        {
            // With no related elements there is nothing to delete, and returning false leaves the
            // result unchanged.
            if (1 > result.Relations.Count)
                return false;

            // The deletions run inside whatever transaction the caller has open. Any exception
            // stops the loop and returns false, possibly after some elements have already been
            // deleted.
            try
            {
                foreach (ElementId eId in result.RelationIDs())
                {
                    if (eId != ElementId.InvalidElementId)
                        curDoc.Delete(eId);
                }
            }
            catch (Exception)
            {
                return false;
            }

            result.Perfect = true;
            return true;
        }

        public override bool Update(CheckResult result)
        {
            // A result already marked resolved skips the geometry query.
            if (result.Perfect)
                return true;
            bool isFinished = false;
            Element curElement = curDoc.GetElement(new ElementId(result.CurElement));
            if (null != curElement)
            {
                // Related ids whose elements are gone are dropped first. If none remain, the
                // overlap counts as resolved without any query.
                List<ElementId> relationIds = result.RelationIDs().Where(id => null != curDoc.GetElement(id)).ToList();
                var isIntersectElement = 0 == relationIds.Count ? null : GetRelationElement(curElement, relationIds);
                if (null == isIntersectElement || 0 == isIntersectElement.Count)
                    isFinished = true;
            }
            else
            {
                // The checked element itself has been deleted, so the result is closed and can no
                // longer be located.
                result.CanLocation = false;
                isFinished = true;
            }

            return isFinished;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.SameKindInside; }
        }
    }
}
