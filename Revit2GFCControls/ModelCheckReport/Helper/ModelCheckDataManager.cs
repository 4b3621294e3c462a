/*
 * Loads and saves model-check results through the single model returned by
 * ResourceManager.MCModel(). ReadData resets that model, attaches the current Revit data, fills it
 * from the document and builds it. WriteData first pushes the open report view's edits into the
 * model and writes the model back. It then resets the model and clears the view, so the next
 * project starts empty.
 */
using Autodesk.Revit.DB;
using ModelCheck;
using Revit2GFCControls.ModelCheckReport.Views;
using Revit2GFCModel;

namespace Revit2GFCControls.ModelCheckReport.Helper
{
    /// <summary>
    /// 本组主Model监聚类
    /// </summary>
    public class ModelCheckDataManager
    {
        /// <summary>
        /// 检查接口读取重新装载CheckResultModel
        /// </summary>
        public static void ReadData()
        {
            /// 先清除MCMainModelClass里面的资料
            ResourceManager.MCModel().Resert();
            // The current Revit data is attached before the read and build steps, which both
            // receive this same model instance.
            ResourceManager.MCModel().CurRevitData = RevitModel.Current().CurRevitData;
            CheckResultController.ReadDataFromDocument(ResourceManager.MCModel());
            ResourceManager.MCModel().BuildModel();
        }

        /// <summary>
        /// 阅览视窗储存按钮点击时写数据;
        /// 阅览视窗关闭时调用方法(执行弹窗时);
        /// 切换project时调用执行;
        /// </summary>
        public static void WriteData(Document document)
        {
            // 保存数据前先Update
            if (null != ModelCheckReportView.MCReportMainViewModel)
            {
                // Runs only when the report view model exists; without it, whatever the model
                // already holds is written unchanged.
                ModelCheckReportView.MCReportMainViewModel.UpdateResultModel();
            }

            // Results are written even when document is null; only the extended-data flush below
            // depends on a document being given.
            CheckResultController.WriteData2Document(
                    ResourceManager.MCModel());
            if (null != document)
            {
                RevitModel.Current().DocStorager.WriteUniversalExtendData();
            }

            // 保存数据后将Model重置
            ResourceManager.MCModel().Resert();

            // 如果检查结果窗体已打开则先清空
            if (null != ModelCheckReportView.MCReportMainViewModel)
            {
                ModelCheckReportView.MCReportMainViewModel.Clear();
            }
        }
    }
}
