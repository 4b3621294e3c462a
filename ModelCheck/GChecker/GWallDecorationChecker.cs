/*
 * Adds a host check for wall decorations on top of the default checks. When the checker rule names
 * parent types and no object of those types lies within 0.05, one manual-repair result with no
 * relations is produced.
 */
using System.Collections.Generic;
using RevitAnalyzer;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.CommonEntity;

namespace ModelCheck.GChecker
{
    class GWallDecorationChecker : GDefaultChecker
    {
        protected override void registerCheckFun()
        {
            // The base registration runs first so that the default checks stay in place; this
            // entry is added under its own key.
            base.registerCheckFun();
            _checkFunTable[CheckKind.SurfaceAndStructureLayer] = new CheckFun(checkParent);
        }

        public List<CheckResult> checkParent(GDrawObject obj, GDatabase database)
        {
            var results = new List<CheckResult>();

            var converter = GElementTypeConvertor.Current();
            var type = converter.ToString(obj.ElementType);
            var relType = GCheckerRule.GetInstance().QueryParent(obj.ElementType);
            // A type with no parent rule gets no result at all, instead of being reported as
            // having no host.
            if (relType.Count < 1)
            {
                return results;
            }
            // Objects of any parent type within 0.05 count, and one is enough to pass; their
            // positions are not compared any further.
            var objs = database.QueryNearby(obj, 0.05, relType.ToArray());
            if (objs.Count < 1)
            {
                CheckResult result = new CheckResult();
                result.GLDType = type;
                result.State = RepairState.Manual;
                result.Perfect = false;
                result.CurElement = new CheckObject(obj.Origin.RvtEle.Id.IntegerValue, obj.Origin.DocId, type);
                result.CheckKind = CheckKind.SurfaceAndStructureLayer;
                result.Content = CheckKindUtil.ToString(result.CheckKind);
                result.Descript = ToDescript(obj, "无主体");
                results.Add(result);
            }

            return results;
        }
    }
}
