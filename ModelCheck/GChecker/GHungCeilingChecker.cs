/*
 * Adds a host check to the default checks, so that a hung ceiling with no object of its
 * rule-defined parent types within 0.05 is reported for manual repair.
 */
using RevitAnalyzer;
using RevitAnalyzer.RevitConverter.Entity;
using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;

namespace ModelCheck.GChecker
{
    class GHungCeilingChecker : GDefaultChecker
    {
        protected override void registerCheckFun()
        {
            // The base registration runs first so that the default checks stay in place; this
            // entry is then added under its own key.
            base.registerCheckFun();
            _checkFunTable[CheckKind.SurfaceAndStructureLayer] = new CheckFun(checkParent);
        }

        public List<CheckResult> checkParent(GDrawObject obj, GDatabase database)
        {
            var results = new List<CheckResult>();

            var converter = GElementTypeConvertor.Current();
            var type = converter.ToString(obj.ElementType);
            var relType = GCheckerRule.GetInstance().QueryParent(obj.ElementType);
            // Any object of a parent type within 0.05 counts as a host; when none is found,
            // exactly one result is produced, and it lists no related element.
            var objs = database.QueryNearby(obj, 0.05, relType.ToArray());
            if (objs.Count < 1)
            {
                CheckResult result = new CheckResult();
                result.GLDType = type;
                result.State = RepairState.Manual;
                result.Perfect = false;
                result.CurElement = new CheckObject(obj.Origin.RvtEle.Id.IntegerValue, obj.Origin.DocId, result.GLDType);
                result.CheckKind = CheckKind.SurfaceAndStructureLayer;
                result.Content = CheckKindUtil.ToString(result.CheckKind);
                result.Descript = ToDescript(obj, "无主体");
                results.Add(result);
            }

            return results;
        }
    }
}
