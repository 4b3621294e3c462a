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
        /// <summary>
        /// Only the size and host checks run; the base table is not called, so no overlap check is
        /// registered for openings.
        /// </summary>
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
            bool limit = false;
            double width = 0;
            var fi = ele as FamilyInstance;
            if (fi != null)
            {
                // The width is read from the instance first and then from its type; if neither has
                // the parameter, the width stays 0 and nothing is reported.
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
                // Revit stores lengths in feet. For example, 3.28084 ft converts to about 1000 mm.
                width = UnitConverter.CovertFromAPI(width, DisplayUnitType.DUT_MILLIMETERS);
                // Only widths above 100000 mm are flagged; there is no lower bound.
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
    }
}
