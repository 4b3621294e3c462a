/*
 * Handles modified elements. Each id has its GMonitorDatabase records removed and goes through the
 * relation step, and then floor assignment runs on all ids. As in the add handler, any element
 * returned by the filter on the first data collection sets DocumentChanged at once. Otherwise the
 * flag is set by the first link whose current transform differs from the one read back from its
 * stored monitor object. It is also set by the first level that no longer matches the stored
 * RFloor with the same id.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using RevitAnalyzer.RevitMonitor.Entity;
using RevitAnalyzer.RevitMonitor;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.Monitor
{
    class GModifyResponse : GResponse
    {
        #region Private
        /// <summary>
        /// Returns false only when the name, the elevation (MathUtil.CompareValue gives 0) and both
        /// level flags all match the stored floor. For example, a level moved from 3000 to 3200
        /// with an unchanged name fails the elevation test and returns true.
        /// </summary>
        private bool isLevelChanged(Level level, RFloor floor)
        {
            // Each of the building-story and structural parameters counts as set only when its
            // display string equals the fixed literal; any other value reads as false.
            bool isBuildLevel = level.get_Parameter(BuiltInParameter.LEVEL_IS_BUILDING_STORY).AsValueString() == "是" ?
                true : false;
            bool isStructureLevel = level.get_Parameter(BuiltInParameter.LEVEL_IS_STRUCTURAL).AsValueString() == "是" ?
                true : false;
            if (level.Name.CompareTo(floor.Name) == 0 &&
                MathUtil.CompareValue(level.Elevation, floor.Elevation) == 0 &&
                isBuildLevel == floor.IsBuildLevel &&
                isStructureLevel == floor.IsStructureLevel)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Override
        protected override void databaseResponse(IList<ElementId> ids)
        {
            // 清除数据库中对应的记录
            var db = GMonitorDatabase.Instance();
            foreach (var id in ids)
            {
                processRelation(id);
                db.Delete(id.IntegerValue, -1);
            }

            // Assumes at least one data collection exists, since First() throws on an empty
            // sequence. The [0] indexer below reads the same entry.
            var revitData = Revit2GFCModel.RevitModel.Current().RevitDataCollection.First();
            Document doc = Revit2GFCModel.RevitModel.Current().CurDocument;
            var levels = revitData.Levels;
            // 楼层归属
            setFloorBelong(ids);

            // 判断是否修改了IFC链接或标高
            bool dataChange = false;
            var eles = Revit2GFCModel.RevitModel.Current().RevitDataCollection[0].FilterElementByGLDType_All(new string[] { "" });
            if (eles.Count > 0)
            {
                Revit2GFCModel.RevitModel.Current().DocumentChanged = true;
                return;
            }

            foreach (var modifyEleId in ids)
            {
                Element ele = doc.GetElement(modifyEleId);
                if (ele != null)
                {
                    if (ele is RevitLinkInstance)
                    {
                        RevitLinkInstance link = ele as RevitLinkInstance;
                        GMonitorObject monitorObject = SharedDataOperator.ReadLinkMonitorObject(ele);
                        // Only a difference between the stored link transform and the instance's
                        // current transform counts as a change for a link.
                        if (!monitorObject.linkMat.AlmostEqual(link.GetTransform()))
                        {
                            dataChange = true;
                            break;
                        }
                    }
                    if (ele is Level)
                    {
                        Level level = ele as Level;
                        // A level with no stored floor is not treated as a change.
                        RFloor floor = levels.Find(x => x.Id == level.Id.IntegerValue);
                        if (floor != null && isLevelChanged(level, floor))
                        {
                            dataChange = true;
                            break;
                        }
                    }
                }
            }
            if (dataChange)
            {
                // 监测物体变化
                Revit2GFCModel.RevitModel.Current().DocumentChanged = true;
            }
        }
        #endregion
    }
}
