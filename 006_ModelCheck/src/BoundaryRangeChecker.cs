/*
 * Flags door and window elements whose type size is out of range. Check maps the element to its
 * GLD type through RevitController and leaves anything that is not a door or window unreported.
 * For a FamilyInstance it reads the symbol's width, and reads the height only if the width did not
 * trigger. It converts each value to millimetres and compares it with 100000. A hit produces one
 * manual, non-perfect CheckResult that carries the element id and a description built by ErrInfo.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCOperation;
using RevitGeometryUtil;
using System.Linq;

namespace ModelCheck
{
    /// <summary>
    /// 范围检查器
    /// </summary>
    class BoundaryRangeChecker : ElementChecker
    {
        /// <summary>
        /// GLD type names that count as openings here. The match is exact and case-insensitive, so
        /// a type such as 飘窗 does not match 窗.
        /// </summary>
        private string[] OPENNING = new string[] { "门", "窗" };

        /// <summary>
        /// 检查相关内容类型
        /// </summary>
        public override CheckKind CheckKind
        {
            get
            {
                return CheckKind.BoundaryRange;
            }
        }

        public BoundaryRangeChecker(RevitData data) : base(data) { }

        /// <summary>
        /// 检查过程
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public override CheckResult Check(Element element)
        {
            // The GLD type both filters the element and is stored in the result, so the reported
            // type is the one that passed this filter.
            string gldType = RevitController.GetGLDType(element, curData);
            if (!OPENNING.ToList().Exists(delegate (string e) {
                return string.Compare(e, gldType, true) == 0;
            }))
            {
                return null;
            }
            bool b = false;
            if (element is FamilyInstance)
            {
                FamilyInstance instance = element as FamilyInstance;
                Parameter p1 = instance.Symbol.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM);
                // A missing width parameter is skipped rather than failing. The element is flagged
                // only when CompareValue returns 1 for the converted value against 100000.
                if (p1 != null && MathUtil.CompareValue(UnitConverter.CovertFromAPI(p1.AsDouble(), "Millimeters"), 100000) == 1)
                {
                    b = true;
                }
                if (!b)
                {
                    // The height is read only when the width has not already set b, so at most one
                    // reason decides the result.
                    Parameter p2 = instance.Symbol.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM);
                    if (p2 != null && MathUtil.CompareValue(UnitConverter.CovertFromAPI(p2.AsDouble(), "Millimeters"), 100000) == 1)
                    {
                        b = true;
                    }
                }
            }
            // Elements that are not a FamilyInstance, or whose symbol lacks both parameters, fall
            // through with b still false and give null.
            if (b)
            {
                CheckResult result = new CheckResult();
                result.GLDType = gldType;
                result.CurElement = element.Id.IntegerValue;
                result.CheckKind = CheckKind;
                result.Content = CheckKindUtil.ToString(CheckKind);
                result.Descript = ErrInfo(result, "宽度超出限值100000mm，请修改尺寸");
                result.State = RepairState.Manual;
                result.Perfect = false;
                return result;
            }
            return null;
        }
    }
}
