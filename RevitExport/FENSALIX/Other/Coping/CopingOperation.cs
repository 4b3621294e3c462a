/*
 * Decides whether a coping is exported as an irregular solid. When the check below runs, it also
 * returns the curve and face that DORLETORBeamOperation.IsNonLinearEdoAbnormal finds, through the
 * ref arguments.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX.Other.Coping
{
    public class CopingOperation
    {
        /// <summary>
        /// 判断压顶是否按异形实体导出
        /// </summary>
        public static bool IsAbnormitySolid(Element element, ref Curve actualCurve, ref PlanarFace planarFace)
        {
            bool isAbnormity = true;
            bool isBeam = false;
            if (element is FamilyInstance)
            {
                FamilyInstance instance = element as FamilyInstance;
                if (instance.Symbol.Family.IsInPlace)
                {
                    return true;
                }
                if (instance.StructuralType == StructuralType.Beam)
                {
                    isBeam = true;
                }
            }
            // In-place families and structural-beam instances return true without this call, so
            // actualCurve and planarFace stay unchanged for them.
            if (!isBeam)
            {
                isAbnormity = DORLETORBeamOperation.IsNonLinearEdoAbnormal(element, ref actualCurve, ref planarFace, false);
            }
            return isAbnormity;
        }
    }
}
