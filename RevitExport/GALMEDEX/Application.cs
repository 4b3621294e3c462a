/*
 * Adds a Revit ribbon tab with one panel and a single push button that runs the
 * RevitExport.GALMEDEX.ExportTest command class from this same assembly. Startup only builds this
 * UI, and shutdown does no work.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure;
using ModelCheck;
using System.Reflection;

namespace RevitExport.GALMEDEX
{
    class Application : IExternalApplication
    {
        #region IExternalApplication Members

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            CreateUI(application);
            return Result.Succeeded;
        }

        private void CreateUI(UIControlledApplication application)
        {
            // Revit needs the assembly path to load the button's command class, so the button is
            // tied to this assembly's own location.
            string executingAssemblyPathName = Assembly.GetExecutingAssembly().Location;

            string tabName = "Revit For GALMEDEX(内部测试)";
            string panelName = "导出GFC2文件";

            // The tab must be created before CreateRibbonPanel can refer to it by name.
            application.CreateRibbonTab(tabName);

            RibbonPanel panel = application.CreateRibbonPanel(tabName, panelName);

            PushButtonData exportGFCButton = new PushButtonData("ExportGFC", "导出", executingAssemblyPathName, "RevitExport.GALMEDEX.ExportTest");
            panel.AddItem(exportGFCButton);

        }
        #endregion
    }
}
