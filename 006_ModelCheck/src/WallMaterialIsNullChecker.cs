/*
 * Reports walls whose first core layer has no material assigned, leaving the fix to the user.
 * Elements that are not walls, and wall types without a compound structure, return null. The
 * material id of the layer at GetFirstCoreLayerIndex is compared with InvalidElementId by integer
 * value, and only an invalid id produces a result.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;
using Revit2GFCModel;

namespace ModelCheck
{
    /// <summary>
    /// C1检查:墙体结构层材质检查
    /// </summary>
    class WallMaterialIsNullChecker : ElementChecker
    {
        public WallMaterialIsNullChecker(RevitData data) : base(data) //C1检查
        {
        }

        /// <summary>
        /// C1检查:墙体结构层材质检查
        /// </summary>
        /// <param name="element">领导构件</param>
        /// <returns>检查结果</returns>
        public override CheckResult Check(Element element)
        {
            // The GLD type is read before the wall test and is used only to fill the result's
            // GLDType.
            string glodType = RevitController.GetGLDType(element, curData);
            Wall wall = element as Wall;
            if (null == wall)
                return null;
            // Wall types without a compound structure are not checked.
            CompoundStructure compoundStructure = wall.WallType.GetCompoundStructure();
            if (null == compoundStructure)
                return null;
            // For example, a type whose layers are finish, core, finish gives index 1, and only
            // that layer's material is tested; any further core layers are not checked.
            int coreLevelIndex = compoundStructure.GetFirstCoreLayerIndex();
            if (compoundStructure.GetMaterialId(coreLevelIndex).IntegerValue != ElementId.InvalidElementId.IntegerValue)
                return null;

            CheckResult result = new CheckResult();
            result.CheckKind = CheckKind;
            result.CurElement = element.Id.IntegerValue;
            result.State = RepairState.Manual;
            result.GLDType = glodType;
            result.Perfect = false;
            result.Content = CheckKindUtil.ToString(CheckKind);
            result.Descript = ErrInfo(result, "无结构材质信息");
            return result;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.WallMaterialIsNull; }
        }
    }
}
