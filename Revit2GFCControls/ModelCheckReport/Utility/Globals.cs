/*
 * Holds fixed identifiers and paths shared by the report UI. Each product name maps to its own
 * Revit dockable pane id, and any unknown name maps to the DEF id, so each product's pane uses a
 * distinct id. GetAssemblyPath returns the folder containing the first module of the running
 * assembly and recomputes it on every read.
 */
using System;
using Autodesk.Revit.UI;
using System.Reflection;
using System.IO;

namespace Revit2GFCControls.ModelCheckReport.Utility
{
    public class Globals
    {
        /// <summary>
        /// 自定义窗口Id_主窗体
        /// </summary>
        public static DockablePaneId GQIUserDockablePaneId = new DockablePaneId(new Guid("6DF9E0BC-E8A6-4CFE-8C58-424F1FB32E49"));
        public static DockablePaneId DORLETORUserDockablePaneId = new DockablePaneId(new Guid("2A571E35-8C9C-4238-A0AF-2C61504537D7"));
        public static DockablePaneId GGJUserDockablePaneId = new DockablePaneId(new Guid("31B7266D-FDB3-48A8-8931-F498610863B1"));
        public static DockablePaneId GMPUserDockablePaneId = new DockablePaneId(new Guid("61E0BA78-97DA-4D27-9B89-7F31B89A2301"));
        public static DockablePaneId DEFUserDockablePaneId = new DockablePaneId(new Guid("5F0A3552-0A88-47A9-8DEA-EAC2955D75C4"));

        /// <summary>
        /// Matching is exact and case-sensitive: "GQI" returns the GQI pane, while "gqi", null or
        /// an empty string fall to the default pane.
        /// </summary>
        public static DockablePaneId GetCurrentPaneId(string productName)
        {
            switch (productName)
            {
                case "GQI":
                    return GQIUserDockablePaneId;
                case "DORLETOR":
                    return DORLETORUserDockablePaneId;
                case "GGJ":
                    return GGJUserDockablePaneId;
                case "GMP":
                    return GMPUserDockablePaneId;
                default:
                    return DEFUserDockablePaneId;
            }
        }

        internal static String GetAssemblyPath
        {
            get
            {
                // 得到可执行文件全路径名
                String AssemblyPath = string.Empty;
                if (string.IsNullOrEmpty(AssemblyPath))
                {
                    Module[] modules = Assembly.GetExecutingAssembly().GetModules();
                    Module thisModule = modules[0];
                    // Directory.GetParent of the module's full file path gives its containing
                    // folder; for example, C:\App\bin\X.dll gives C:\App\bin.
                    DirectoryInfo directoryName = Directory.GetParent(thisModule.FullyQualifiedName);
                    AssemblyPath = directoryName.FullName;
                }
                return AssemblyPath;
            }
        }

        /// <summary>
        /// Signature for callbacks that are handed the report view model to update.
        /// </summary>
        public delegate void UpdateDelegate(ViewModels.ModelCheckReportViewModel viewModel);
    }
}
