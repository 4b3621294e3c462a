/*
 * Registers two checks for openings, a width limit and a host check, without calling the base
 * registration. checkSize reads the width parameter from the instance or, failing that, from its
 * type, converts it to millimetres and flags widths over 100000. checkParent looks up nearby
 * objects of the rule's parent types and reports the opening when there are none or when none of
 * them contains its outline.
 */
using System.Collections.Generic;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using GLDRevitAPI;
using RevitAnalyzer.CommonEntity;

namespace ModelCheck.GChecker
{
    partial class GOpeningChecker : GDefaultChecker
    {
        protected override void registerCheckFun()
        {
            _checkFunTable[CheckKind.BoundaryRange] = new CheckFun(checkSize);
            _checkFunTable[CheckKind.OpenningAndHost] = new CheckFun(checkParent);
        }

        private List<CheckResult> checkSize(GDrawObject obj, GDatabase database)
        {
            var results = new List<CheckResult>();
            var converter = GElementTypeConvertor.Current();
            var type = converter.ToString(obj.ElementType);
            var ele = obj.Origin.RvtEle;
            // limit stays false for elements that are not family instances, so such elements never
            // produce a size result.
            bool limit = false;
            double width = 0;
            var fi = ele as FamilyInstance;
            if (fi != null)
            {
                // The instance parameter takes precedence, and the type's (Symbol) parameter is
                // read only when the instance has none; if neither exists, width stays 0 and
                // cannot exceed the limit.
                var sillPara = MultiVersionFunctions.GetElementParameter(fi, "宽度");
                if (sillPara == null)
                {
                    sillPara = MultiVersionFunctions.GetElementParameter(fi.Symbol, "宽度");
                    if (sillPara != null)
                    {
                        width = sillPara.AsDouble();
                    }
                }
                else
                {
                    width = sillPara.AsDouble();
                }
                // The width is converted from internal units to millimetres before the comparison,
                // so the limit of 100000 is in mm; for example, an internal width of 400 ft
                // becomes 121920 mm and is flagged.
                width = UnitConverter.CovertFromAPI(width, DisplayUnitType.DUT_MILLIMETERS);
                if (width > 100000)
                    limit = true;
            }
            if (limit)
            {
                CheckResult result = new CheckResult();
                result.GLDType = type;
                result.CurElement = new CheckObject(ele.Id.IntegerValue, obj.Origin.DocId, type);
                result.CheckKind = CheckKind.BoundaryRange;
                result.Content = CheckKindUtil.ToString(result.CheckKind);
                result.Descript = ToDescript(obj, "宽度超出限值100000mm，请修改尺寸");
                result.State = RepairState.Manual;
                result.Perfect = false;
                results.Add(result);
            }

            return results;
        }

        /// <summary>
        /// A door, window or wall opening must lie within a wall-like parent found within 0.05 ft,
        /// about 15 mm. With no such parent it is reported as having no host; when none of them
        /// holds its outline, as going beyond its host. Both are fixed by hand.
        /// </summary>
        private List<CheckResult> checkParent(GDrawObject obj, GDatabase database)
        {
            var results = new List<CheckResult>();
            var converter = GElementTypeConvertor.Current();
            var relType = GCheckerRule.GetInstance().QueryParent(obj.ElementType);
            // An element type with no parent rule is not checked at all and yields an empty list.
            if (relType.Count < 1)
            {
                return results;
            }
            var parents = database.QueryNearby(obj, 0.05, relType.ToArray());
            var outline = obj.GetOutline();
            string descript = null;
            if (parents.Count < 1)
            {
                descript = "无主体";
            }
            else if (!parents.Exists(p => p.GetOutline().ContainsOtherOutline(outline, 0.05)))
            {
                descript = "超出主体";
            }
            if (descript == null)
            {
                return results;
            }

            CheckResult result = new CheckResult();
            result.GLDType = converter.ToString(obj.ElementType);
            result.CurElement = new CheckObject(obj.Origin.RvtEle.Id.IntegerValue, obj.Origin.DocId, result.GLDType);
            // Every nearby parent is listed as a relation, including in the beyond-host case; in
            // the no-host case the relation list stays empty.
            foreach (var p in parents)
            {
                result.Relations.Add(new CheckObject(p.Origin.RvtEle.Id.IntegerValue, p.Origin.DocId, converter.ToString(p.ElementType)));
            }
            result.CheckKind = CheckKind.OpenningAndHost;
            result.Content = CheckKindUtil.ToString(result.CheckKind);
            result.Descript = ToDescript(obj, descript, parents.ToArray());
            result.State = RepairState.Manual;
            result.Perfect = false;
            results.Add(result);
            return results;
        }
    }
}
