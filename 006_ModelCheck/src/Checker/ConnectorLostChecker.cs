/*
 * Flags elements whose attached MEP curves do not join up. Check keeps only elements whose
 * NORMERIX type is listed. It then gathers the MEP curves, fittings and family instances touching
 * the element, both through connectors and through body intersection. Pairs of the gathered curves
 * are tested with IsHostIntersect, which compares their location curves and can fall back to the
 * enlarged outlines that GetExtendOutline builds. A finding is a manual-repair CheckResult, and a
 * null return means the element passed.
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
    public class ConnectorLostChecker : ElementChecker
    {
        #region Constructors
        public ConnectorLostChecker(RevitData data)
            : base(data)
        {

        }
        #endregion
        /// <summary>
        /// Starts from the curve's bounding box. When the location curve is a Line, the outline is
        /// stretched 1000 units both ways along the line direction from each box corner. For
        /// example, box (0,0,0)-(10,2,2) along direction (1,0,0) grows to span x from -1000 to
        /// 1010. With no bounding box this returns null, and for a non-line curve it returns the
        /// plain box outline.
        /// </summary>
        private Outline GetExtendOutline(MEPCurve mepCurve)
        {
            Outline result = null;
            BoundingBoxXYZ curBoundBox = mepCurve.get_BoundingBox(null);

            if (null != curBoundBox)
            {
                XYZ curLowerPos = curBoundBox.Min;
                XYZ curUpperPos = curBoundBox.Max;
                result = new Outline(curLowerPos, curUpperPos);

                Curve curve = EdoCommonOperation.GetLocationCurve(mepCurve);
                if (curve is Line)
                {
                    XYZ curNormalDirection = (curve as Line).Direction;
                    curNormalDirection = curNormalDirection.Normalize();

                    XYZ extendLowerPos = curLowerPos + curNormalDirection * 1000;
                    result.AddPoint(extendLowerPos);
                    extendLowerPos = curLowerPos - curNormalDirection * 1000;
                    result.AddPoint(extendLowerPos);

                    XYZ extendUpperPos = curUpperPos + curNormalDirection * 1000;
                    result.AddPoint(extendUpperPos);
                    extendUpperPos = curUpperPos - curNormalDirection * 1000;
                    result.AddPoint(extendUpperPos);
                }
            }

            return result;
        }
        /// <summary>
        /// 两个pipe，取得的locationCurve相交，且两者类别相同
        /// </summary>
        private bool IsHostIntersect(MEPCurve lhsMepCurve, MEPCurve rhsMepCurve)
        {
            // Curves of different categories are never treated as joined, whatever their geometry.
            if (lhsMepCurve.Category.Id.IntegerValue != rhsMepCurve.Category.Id.IntegerValue)
            {
                return false;
            }

            bool result = false;

            Curve leftCurve = EdoCommonOperation.GetLocationCurve(lhsMepCurve);
            Curve rightCurve = EdoCommonOperation.GetLocationCurve(rhsMepCurve);

            // If either location curve is null, the pair stays not joined.
            if (null != leftCurve && null != rightCurve)
            {
                IntersectionResultArray interSectionPts = null;
                SetComparisonResult interSectionRes = leftCurve.Intersect(rightCurve, out interSectionPts);

                // Only an Overlap result enters this branch. Any other comparison result goes to
                // the else branch and counts the pair as joined.
                if (SetComparisonResult.Overlap == interSectionRes)
                {
                    // For non-parallel curves, the intersection is repeated on the unbounded
                    // curves, and a non-Overlap result there counts as joined.
                    if (!GeometryUtil.IsParallel(leftCurve, rightCurve))
                    {
                        leftCurve.MakeUnbound();
                        rightCurve.MakeUnbound();
                        interSectionRes = leftCurve.Intersect(rightCurve, out interSectionPts);
                        if (SetComparisonResult.Overlap != interSectionRes)
                        {
                            result = true;
                        }
                    }

                    // The outline test uses a tolerance of 1e-06, and a null outline on either
                    // side leaves the pair not joined.
                    if (!result)
                    {//继续校验包围盒外插是否有交点
                        Outline leftExtendOutLine = GetExtendOutline(lhsMepCurve);
                        Outline rightExtendOutLine = GetExtendOutline(rhsMepCurve);
                        if (null != leftExtendOutLine && null != rightExtendOutLine)
                        {
                            result = leftExtendOutLine.Intersects(rightExtendOutLine, 1e-06);
                        }
                    }
                }
                else
                {
                    result = true;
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

            // Only types in GALMEDEXGenerateAttachmentNames are checked, matched ignoring case.
            bool res = EdoCommonOperation.GALMEDEXGenerateAttachmentNames.Exists(e => { return 0 == string.Compare(e, normerixType, StringComparison.OrdinalIgnoreCase); });
            if (!res)
            {
                return result;
            }

            // All three sets use ElementComparer.Comparer for equality, and both gathering calls
            // below add into the same sets.
            HashSet<MEPCurve> pipes = new HashSet<MEPCurve>(ElementComparer.Comparer);
            HashSet<FamilyInstance> fittings = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            HashSet<FamilyInstance> symbol = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            // 获取与当前构件连接的连接件
            EdoCommonOperation.GetConnectedEdoByConnector(curData, element, ref pipes, ref fittings, ref symbol);
            //获取与当前构件相交的桥架
            EdoCommonOperation.GetConnectedEdoByBodyIntersect(curData, element, ref pipes, ref symbol);
            // Drops the checked element from the family-instance set if the gathering put it
            // there.
            if (symbol.Contains(element))
            {
                symbol.Remove(element as FamilyInstance);
            }

            int pipeCount = pipes.Count;
            bool connected = false;
            // With two or more curves, pairs (i, j) with j > i are tried in set order, and the
            // search stops at the first joined pair. For three curves the order is (0,1), (0,2),
            // then (1,2). break_out carries the stop out of the inner loop, and ElementAt walks
            // the set on each call.
            if (pipeCount >= 2)
            {//至少为2时满足
                bool break_out = false;
                for (int i = 0; i < pipes.Count; i++)
                {
                    if (break_out)
                    {
                        break;
                    }
                    for (int j = i + 1; j < pipes.Count; j++)
                    {
                        connected = IsHostIntersect(pipes.ElementAt(i), pipes.ElementAt(j));
                        if (connected)
                        {//find one
                            break_out = true;
                            break;
                        }
                    }
                }
            }
            else if (pipeCount == 1)
            {
                // With exactly one curve the element counts as connected. With zero curves,
                // connected stays false and the element is reported below.
                if (symbol.Count > 0 || fittings.Count > 0)
                {
                    connected = true;
                }
                else
                {
                    connected = true;
                }
            }

            if (!connected)
            {
                // The finding needs manual repair. ErrInfo builds Descript from the filled-in
                // result plus the text 丢失 (lost).
                result = new CheckResult();
                result.NORMERIXType = normerixType;
                result.State = RepairState.Manual;
                result.Perfect = false;
                result.CurElement = element.Id.IntegerValue;
                result.CheckKind = CheckKind;
                result.Content = CheckKindUtil.ToString(CheckKind);
                result.Descript = ErrInfo(result, "丢失");
            }

            return result;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.ConnectorLost; }
        }
        #endregion
    }
}
