/*
 * Compares slab-like drawn objects in pairs for overlapping volume. filterOverlap narrows a
 * candidate list to slabs that IsNeedJudge finds comparable with the checked slab. Overlap then
 * measures the intersection volume of one pair's solids and produces a manual-repair intersects
 * result when that volume is at least 1e-6. Both methods override GObjectChecker members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using RevitAnalyzer;
using RevitAnalyzer.CommonEntity;

namespace ModelCheck.GChecker
{
    public class GFaceChecker : GObjectChecker
    {
        private List<string> _elementTypes = new List<string>() { "有梁板", "无梁板", "平板", "拱板", "悬挑板", "空调板", "筏板基础", "垫层"};

        #region override
        /// <summary>
        /// Two slabs are only compared when they share a geometry type; flat slabs and raft
        /// foundations must also share the element type. Flat and oblique slabs need parallel top
        /// faces within 1e-6, and arc or cone slabs need equal extra info, where null on either side
        /// means no comparison.
        /// </summary>
        private bool IsNeedJudge(GSlab curObj, GSlab compareObj)
        {
            if (curObj.GeoType != compareObj.GeoType)
            {
                return false;
            } 

            // Only curObj's type triggers this stricter rule: a flat slab or raft foundation needs
            // a partner of the same element type, while any other type accepts a partner of any
            // element type at this step.
            if (curObj.ElementType == GElementType.Normal_FlatSlab || curObj.ElementType == GElementType.Normal_RaftFD)
            {
                if (curObj.ElementType != compareObj.ElementType)
                {
                    return false;
                }
            }

            // Geometry types not listed in the switch need no further test and count as
            // comparable.
            switch (curObj.GeoType)
            {
                case SlabGeoType.eFlatSlab:
                case SlabGeoType.eObliqueSlab:
                    if (!GeometryUtil.IsVecParallel(curObj.TopfaceNormal, compareObj.TopfaceNormal, 1e-6))
                    {
                        return false;
                    }
                    break;
                case SlabGeoType.eArcSlab:
                case SlabGeoType.eConeSlab:
                    if (curObj.ExtraInfo == null || compareObj.ExtraInfo == null)
                    {
                        return false;
                    }

                    if (!curObj.ExtraInfo.IsEqual(compareObj.ExtraInfo))
                    {
                        return false;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns an empty list when the checked object is not a GSlab; otherwise it keeps, in
        /// input order, only the GSlab candidates that pass IsNeedJudge with the checked slab as
        /// the first argument.
        /// </summary>
        protected override List<GDrawObject> filterOverlap(List<GDrawObject> objects, GDrawObject obj)
        {
            List<GDrawObject> result = new List<GDrawObject>();
            GSlab slab = obj as GSlab;
            if (slab == null)
                return result;

            foreach (var o in objects)
            {
                var slabO = o as GSlab;
                if (slabO != null && IsNeedJudge(slab, slabO))
                    result.Add(o);
            }
            return result;
        }

        protected override CheckResult Overlap(GDrawObject left, GDrawObject right)
        {
            // If either side has no geometry there is nothing to intersect, so no result is
            // produced.
            if (left.Geometries.Count < 1 || right.Geometries.Count < 1)
            {
                return null;
            }

            // Only solids take part; curves and other non-solid geometry are dropped from both
            // sides.
            List<Solid> lsolids = left.Geometries.Where(e => e is Solid).Cast<Solid>().ToList();
            List<Solid> rsolids = right.Geometries.Where(e => e is Solid).Cast<Solid>().ToList();
            double volume = GObjectChecker.IntersectVolume(lsolids, rsolids);
            // Volumes below 1e-6 count as no overlap, so slabs that only share a face produce no
            // result.
            if (volume < 1e-6)
            {
                return null;
            }

            CheckResult ret = new CheckResult();
            ret.CheckKind = CheckKind.SameKindIntersects;
            var converter = GElementTypeConvertor.Current();
            // Left is the checked element and right becomes its only relation; each is identified
            // by its Revit integer id paired with its document id.
            ret.Descript = ToDescript(left, CheckKindUtil.ToString(ret.CheckKind), right);
            ret.GLDType = converter.ToString(left.ElementType);
            ret.CurElement = new CheckObject(left.Origin.RvtEle.Id.IntegerValue, left.Origin.DocId, ret.GLDType);
            ret.Relations.Add(new CheckObject(right.Origin.RvtEle.Id.IntegerValue, right.Origin.DocId, converter.ToString(right.ElementType)));
            ret.State = RepairState.Manual;
            ret.Content = CheckKindUtil.ToString(ret.CheckKind);
            ret.Perfect = false;
            return ret;
        }

        #endregion
    }
}
