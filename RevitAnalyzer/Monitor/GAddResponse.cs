/*
 * Handles elements added to the Revit document. Floor assignment runs on all new ids first, then
 * the relation step runs on each id. After that the current RevitModel's DocumentChanged flag is
 * decided: any element returned by the filter on the first data collection sets it at once, and
 * otherwise only an added Level or RevitLinkInstance sets it.
 */
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using System.Collections.Generic;

namespace RevitAnalyzer.Monitor
{
    class GAddResponse : GResponse
    {
        #region Override
        protected override void databaseResponse(IList<ElementId> ids)
        {
            bool found = false;
            // 楼层归属
            setFloorBelong(ids);
            foreach (var id in ids)
            {
                processRelation(id);
            }

            var eles = Revit2GFCModel.RevitModel.Current().RevitDataCollection[0].FilterElementByGLDType_All(new string[] { "" });
            if (eles.Count > 0)
            {
                Revit2GFCModel.RevitModel.Current().DocumentChanged = true;
                return;
            }

            Document doc = Revit2GFCModel.RevitModel.Current().CurDocument;
            // 检查是否加入了新标高或IFC链接
            foreach (var id in ids)
            {
                Element ele = doc.GetElement(id);
                // Ids that no longer resolve to an element are skipped, and the first Level or
                // link found ends the scan.
                if (ele != null)
                {
                    if (ele is Level || ele is RevitLinkInstance)
                    {
                        found = true;
                        break;
                    }
                }
            }
            if (found)
            {
                // 添加了新监测物体,数据发生变化
                Revit2GFCModel.RevitModel.Current().DocumentChanged = true;
            }
        }
        #endregion
    }
}
