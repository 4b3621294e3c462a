/*
 * Revit command that collects the floor instances of the active document, reads outline curve
 * loops stored on each floor as model-analysis data, and extrudes each loop set into a solid.
 * Execute builds the floor list, GetLoopDatas fills a dictionary keyed by a running counter, and
 * CreateSolid turns each entry into an extrusion appended to a static list. Any exception along
 * this path is caught, shown in a dialog, and turned into a Failed result.
 */
using System;
using System.Management;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows.Threading;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI.Events;
using System.Runtime;
using System.Windows;

namespace Revit2GFCControls
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class MCDockablePane : IExternalCommand
    {
        /// <summary>
        /// Static, so solids accumulate across runs of the command for as long as the class is
        /// loaded, and nothing in this class clears the list.
        /// </summary>
        static List<Solid> solids = new List<Solid>();

        private void CreateSolid(Dictionary<int,IList<CurveLoop>> loopDatas)
        {
            foreach (KeyValuePair<int, IList<CurveLoop>> loopData in loopDatas)
            {
                // Extrudes the loops along +Z by 500 in Revit internal units; the loops must form
                // a valid profile or the call throws, which the catch in Execute reports.
                Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(loopData.Value, XYZ.BasisZ, 500.0);
                solids.Add(solid);
            }
        }

        private void GetLoopDatas(List<Element> filterElements, ref Dictionary<int, IList<CurveLoop>> loopDatas)
        {
            // Keys start at 1 because index is pre-incremented and keep counting across all floors
            // and categories, so a floor with one outline followed by a floor with two yields keys
            // 1, 2 and 3.
            int index = 0;
            foreach (Element ele in filterElements)
            {
                Revit2GFCModel.DataStorager.ElementStoragerManager esManager
                    = new Revit2GFCModel.DataStorager.ElementStoragerManager(Revit2GFCModel.RevitModel.Current().CurDocument,
                    ele, Revit2GFCModel.DataStorager.StoreDataType.ModelAnalysisData);
                Dictionary<string, Dictionary<string, string>> category2Pros = esManager.ReadModelAnalysisData();
                // Floors without stored analysis data are skipped and take no key.
                if (null == category2Pros)
                {
                    continue;
                }

                foreach (KeyValuePair<string, Dictionary<string, string>> category2Pro in category2Pros)
                {
                    // Only categories carrying the 轮廓 entry contribute, and each one holds a
                    // serialized curve loop list.
                    if (category2Pro.Value.ContainsKey("轮廓"))
                    {
                        string curveLoopListString = category2Pro.Value["轮廓"];
                        IList<CurveLoop> curveLps = RevitAnalyzer.Utility.GeometrySerializer.DeserializeCurveLoopList(curveLoopListString);
                        loopDatas[++index] = curveLps;
                    }
                }
            }
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                FilteredElementCollector coll
                   = new FilteredElementCollector(commandData.Application.ActiveUIDocument.Document);
                IList<ElementFilter> filters = new List<ElementFilter>();
                //筛选出模型构件实例
                filters.Add(new ElementCategoryFilter(BuiltInCategory.OST_Floors));
                // An OR over a single category filter matches just floors.
                LogicalOrFilter filter = new LogicalOrFilter(filters);
                List<Element> filterElements = new List<Element>();
                // WhereElementIsNotElementType drops floor types, leaving placed floors only.
                filterElements.AddRange(coll.WherePasses(filter).WhereElementIsNotElementType().ToElements());
                Dictionary<int, IList<CurveLoop>> loopDatas = new Dictionary<int, IList<CurveLoop>>();
                GetLoopDatas(filterElements, ref loopDatas);

                CreateSolid(loopDatas);

            
            }
            catch (Exception ex)
            {
                // The exception message is appended to the dialog text.
                TaskDialog.Show("错误", "获取可停靠对话框失败!" + ex.Message);
                return Result.Failed;
            }
            return Result.Succeeded;
        }
    }
}
