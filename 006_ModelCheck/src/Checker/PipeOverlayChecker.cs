/*
 * Finds host elements that lie on top of other elements of the same NORMERIX type, and can remove
 * the extras. Check collects every element of that type as candidates. GetRelationElement narrows
 * them to ones that intersect the element, pass the outline comparison and run parallel to it, and
 * the ids found become the result's relations. Update reruns that narrowing over the stored
 * relation ids to see whether the overlap is gone. Repair deletes the elements that
 * EdoCommonOperation.GetDelElements picks.
 */
using Autodesk.Revit.DB.Mechanical;
using Revit2GFCCore;
using Revit2GFCModel;
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace ModelCheck.Checker
{
    public class PipeOverlayChecker : ElementChecker
    {
        #region Constructors
        public PipeOverlayChecker(RevitData data)
            : base(data)
        {

        }
        #endregion
        /// <summary>
        /// Returns null when the intersection query returns null, and otherwise a list that may be
        /// empty. A candidate is dropped when CompareOutline gives -1, when either location curve
        /// is null, or when the two curves are not parallel.
        /// </summary>
        private ICollection<ElementId> GetRelationElement(Element designatedElement, IList<ElementId> elementIds)
        {
            IList<Element> needCheckElements = EdoCommonOperation.GetIntersectedElement(curDoc, designatedElement, elementIds, true);
            if (null == needCheckElements)
            {
                return null;
            }
            IList<ElementId> result = new List<ElementId>();
            foreach (Element element in needCheckElements)
            {
                // In Check the candidate list holds every element of the type, including this one,
                // so the element is skipped by id.
                if (element.Id.IntegerValue == designatedElement.Id.IntegerValue)
                {
                    continue;
                }
                int compareOutlineResult = EdoCommonOperation.CompareOutline(designatedElement, element);
                if (-1 != compareOutlineResult)
                {
                    Curve iCurve = EdoCommonOperation.GetLocationCurve(element);
                    Curve curCurve = EdoCommonOperation.GetLocationCurve(designatedElement);
                    if ((null != iCurve) && (null != curCurve))
                    {
                        if (GeometryUtil.IsParallel(iCurve, curCurve))
                        {
                            result.Add(element.Id);
                        }
                    }
                }
            }
            return result;
        }

        #region Override Members
        public override CheckResult Check(Autodesk.Revit.DB.Element element)
        {
            CheckResult result = null;

            string normerixType = RevitController.GetNORMERIXType(element, curData);
            if (string.IsNullOrEmpty(normerixType))
            {
                return result;
            }

            bool res = EdoCommonOperation.HostNames.Exists(e => { return 0 == string.Compare(e, normerixType, StringComparison.OrdinalIgnoreCase); });
            if (res)
            {
                List<Element> es = RevitController.FilterElementByNORMERIXType(normerixType, curData);
                List<ElementId> lstId = new List<ElementId>();
                foreach (Element element1 in es)
                {
                    lstId.Add(element1.Id);
                }
                ICollection<ElementId> relations = GetRelationElement(element, lstId);
                if (null != relations && relations.Count > 0)
                {
                    // Overlaps are marked for automatic repair, unlike the connector checks, which
                    // need manual work.
                    result = new CheckResult();
                    result.CheckKind = CheckKind;
                    result.AddRange(relations);
                    result.Content = CheckKindUtil.ToString(CheckKind);
                    result.CurElement = element.Id.IntegerValue;
                    result.NORMERIXType = normerixType;
                    result.State = RepairState.Auto;
                    result.Perfect = false;
                    result.Descript = ErrInfo(result, "重叠");
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true once the finding no longer applies: it is already perfect, the element is
        /// gone, or none of the stored relations still overlaps it. Update leaves Perfect unchanged
        /// and only clears CanLocation when the element is gone.
        /// </summary>
        public override bool Update(CheckResult result)
        {
            if (result.Perfect)
            {
                return true;
            }
            bool updated = false;
            Element element = curDoc.GetElement(new ElementId(result.CurElement));
            if (null != element)
            {
                ICollection<ElementId> relations = GetRelationElement(element, result.RelationIDs());

                if (null == relations || 0 == relations.Count)
                {
                    updated = true;
                }
            }
            else
            {
                result.CanLocation = false;
                updated = true;
            }
            return updated;
        }
        /// <summary>
        /// Deleting elements edits the document, so Revit needs an open transaction around this
        /// call. A result with no relations is left as it is and returns false.
        /// </summary>
        public override bool Repair(CheckResult result)
        {
            bool updated = false;

            if (result.Relations.Count < 1)
            {
                return false;
            }
            // remove duplicated element
            Element curEle = curDoc.GetElement(new ElementId(result.CurElement));
            if (null != curEle)
            {
                List<Element> iEles = new List<Element>();
                foreach (ElementId elementId in result.RelationIDs())
                {
                    Element element = curDoc.GetElement(elementId);
                    iEles.Add(element);
                }
                List<Element> delEls = null;
                // GetDelElements decides, from the element and its overlapping elements, which
                // ones to delete and whether the repair counts as done. The elements it hands back
                // through delEls are deleted from the document.
                updated = EdoCommonOperation.GetDelElements(curEle, iEles, ref delEls);

                if (delEls.Count > 0)
                {
                    foreach (Element element in delEls)
                    {
                        curDoc.Delete(element.Id);
                    }
                }
            }
            else
            {
                result.CanLocation = false;
                updated = true;
            }
            // A done repair, or a vanished element, marks the finding perfect, so a later Update
            // returns true at once.
            if (updated)
            {
                result.Perfect = true;
            }
            return updated;
        }
        public override CheckKind CheckKind
        {
            get { return CheckKind.PipeOverlay; }
        }
        #endregion
    }
}
