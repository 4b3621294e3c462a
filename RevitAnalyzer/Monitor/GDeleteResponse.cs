/*
 * Handles deleted elements. Every id goes through the inherited relation step and has its
 * GMonitorDatabase records removed through Delete(id, -1). The ids are then matched against the
 * first data collection's stored levels and against every data collection's UniqueID. A match on
 * either sets the current RevitModel's DocumentChanged flag.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitMonitor;
using System.Collections.Generic;
using System.Linq;

namespace RevitAnalyzer.Monitor
{
    class GDeleteResponse : GResponse
    {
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

            // 遍历被删除的构建,检查是否是原来记录的构件
            bool dataChange = false;
            var levels = Revit2GFCModel.RevitModel.Current().RevitDataCollection[0].Levels;
            // This loop does not stop at the first match, so every id that matches a collection's
            // UniqueID reaches the Delete call below.
            foreach (var deleteElementId in ids)
            {
                // 检查是否删除了标高
                if (levels.Any(x => x.Id == deleteElementId.IntegerValue))
                {
                    dataChange = true;
                }

                // 检查是否删除了IFC链接
                if (Revit2GFCModel.RevitModel.Current().RevitDataCollection.Any(x => x.UniqueID == deleteElementId.IntegerValue))
                {
                    dataChange = true;

                    // A link id also goes through the single-argument Delete overload after the
                    // earlier two-argument call.
                    db.Delete(deleteElementId.IntegerValue);
                }
            }
            if (dataChange)
            {
                // 数据发生变化
                Revit2GFCModel.RevitModel.Current().DocumentChanged = true;
            }
        }
        #endregion
    }
}
