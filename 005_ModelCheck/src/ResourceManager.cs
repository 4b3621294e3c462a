/*
 * Holds the enums for locate and repair states, and a class that hands out two shared check-result
 * models, each created on its first request.
 */
using Autodesk.Revit.UI;
using RevitAnalyzer.RevitConverter.Entity;
using ModelCheck.GOutCheckXml;
using ModelCheck.GConfig;
using ModelCheck.Views;
using ModelCheck.GChecker;
using CheckEngine;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using GLDLibxl;
using RevitAnalyzer.Windows;

namespace ModelCheck
{
    public enum ImageSourceCategory
    {
        eLocate = 0,
        eRefresh = 1,
        ePostRefresh = 2,
        eIgnore = 3,
        ePostIgnore = 4,
        eAutoCorrect = 5,
        ePostAutoCorrect = 6,
    }

    /// <summary>
    /// OK marks a result as repaired; the wall-material locate frames such results but skips the
    /// red highlighting.
    /// </summary>
    public enum RepairState
    {
        Auto = 0,
        Manual = 1,
        OK = 2,
    }


    public class ResourceManager
    {
        /// <summary>
        /// Both models are static, created by their accessors on first use and then reused; the
        /// check model and the export model never share an instance.
        /// </summary>
        static CheckResultModel mcModel;
        static CheckResultModel exportModel;
        public static CheckResultModel MCModel()
        {
            if (mcModel == null)
            {
                mcModel = new CheckResultModel();
            }
            return mcModel;
        }

        public static CheckResultModel ExportModel()
        {

            if (exportModel == null)
            {
                exportModel = new CheckResultModel();
            }
            return exportModel;
        }
    }

}
