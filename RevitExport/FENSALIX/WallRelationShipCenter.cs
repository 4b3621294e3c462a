/*
 * Keeps, in one lazily created shared instance, two tables loaded from the current RevitModel's
 * document storage. One maps each wall to the elements attached to it; the other maps each
 * document to its elements that have no host. BuildRelationShip has to run before HasSurface,
 * which reads the wall table to tell whether a wall carries an element of GLD type 保温层 or 墙面.
 * AddNoParentElemInfo turns unhosted elements that lie on exported floors into report exceptions
 * and per-type counts in ExportReportUtil.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Web.Script.Serialization;
using System;
using Revit2GFCControls;
using System.Linq;
using Revit2GFCModel.Floor;

namespace RevitExport.FENSALIX
{
    public class WallRelationShipCenter
    {
        /// <summary>
        /// Keyed by wall UniqueId; each value lists the ids of elements attached to that wall.
        /// BuildRelationShip replaces the whole table.
        /// </summary>
        private Dictionary<string, IList<string>> wallAttchElementTable = new Dictionary<string, IList<string>>();
        public Dictionary<string, IList<string>> WallAttchElementTable
        {
            get { return wallAttchElementTable; }
        }
        /// <summary>
        /// Keyed by a document's UniqueID as text, with "-1" producing the main-model message
        /// below. Each list holds the integer element ids of that document's elements without a
        /// host.
        /// </summary>
        public Dictionary<string, List<int>> NoParentElemTable = new Dictionary<string, List<int>>();
        /// <summary>
        /// 收集无主体的图元
        /// </summary>
        /// <param name="listData"></param>
        /// <param name="modelExporter"></param>
        public void AddNoParentElemInfo(List<Revit2GFCModel.RevitData> listData, GfcModelExporter modelExporter)
        {
            try
            {
                JavaScriptSerializer jSearializer = new JavaScriptSerializer();
                string strDate = string.Empty;

                // Stored data replaces the model's table when present; otherwise the table already
                // on RevitModel is kept, and in both cases it is adopted here.
                Dictionary<string, List<int>> datatable = Revit2GFCModel.RevitModel.Current().DocStorager.GetNoParentElement() ;

                if (datatable != null)
                {
                    Revit2GFCModel.RevitModel.Current().NoParentElemTable = datatable;
                }
                NoParentElemTable = Revit2GFCModel.RevitModel.Current().NoParentElemTable;
                 
                foreach ( var table in NoParentElemTable)
                {
                    // int.Parse throws on a non-numeric key. The outer catch then ends processing
                    // of every remaining entry.
                    Revit2GFCModel.RevitData curData = listData.FirstOrDefault(data => {
                         return data.UniqueID == int.Parse(table.Key);
                     });
                    if (curData != null)
                    {
                        foreach (var e in table.Value)
                        {
                            Element element = curData.Document.GetElement(new ElementId(e));

                                // Counts the exported floors whose FloorBelongTable entry contains
                                // the element. A count of zero means the element sits on no
                                // exported floor, and it is not reported.
                                int shabiErr = GFloorManager.Instance().GFloors.Where(floor => floor.ExportElement).Where(floor =>
                                
                                  curData.FloorBelongTable[floor].Contains(element.Id.IntegerValue)
                                ).Count();
                            if (shabiErr > 0)
                            {
                                string gldType = curData.GetGLDType(element);
                                // Elements whose GLD type is 天棚 are never reported as unhosted.
                                if (gldType.CompareTo("天棚")!= 0)
                                {
                                       string s = "";
                                    if (table.Key != "-1")
                                    {
                                        s = "链接模型:" + Revit2GFCControls.NavigationPage.Utility.GetProjectName(element.Document) + ":RevitID:" + element.Id.IntegerValue  + "图元无主体";

                                    }
                                    else
                                    {
                                        s = "主模型:RevitID:" + element.Id.IntegerValue + "图元无主体";
                                    }

                                    GfcExportException newException = new GfcExportException("图元无主体",
                                            gldType, element.Document.IsLinked,
                                            s, element.Id.IntegerValue);
                                        // The exception is added only when no matching one exists,
                                        // but the type count below grows for every element that
                                        // reaches this point.
                                        if (!ExportReportUtil.Exceptions.Any(x => x.Compare(newException)))
                                            ExportReportUtil.Exceptions.Add(newException);

                                        if (ExportReportUtil.GLDElementStatistics.ContainsKey(gldType))
                                            ExportReportUtil.GLDElementStatistics[gldType] += 1;
                                        else
                                            ExportReportUtil.AddGLDType(gldType, 1);
                                    
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception er)
            {
                string s = er.Message;
            }
        }
        
        private static WallRelationShipCenter g_Center;
        /// <summary>
        /// Created on the first call and shared afterward, so the tables persist between calls
        /// until they are replaced.
        /// </summary>
        public static WallRelationShipCenter Instance()
        {
            if (g_Center == null)
            {
                g_Center = new WallRelationShipCenter();
            }

            return g_Center;
        }

        public void BuildRelationShip(List<Revit2GFCModel.RevitData> listData, GfcModelExporter modelExporter)
        {
            try
            {
                JavaScriptSerializer jSearializer = new JavaScriptSerializer();
                string strDate = string.Empty;
                    // Same precedence as in AddNoParentElemInfo: stored data wins when present,
                    // otherwise the model's existing table is used.
                    Dictionary<string, IList<string>> datatable = Revit2GFCModel.RevitModel.Current().DocStorager.GetWallAttchElement();

                    if (datatable != null)
                    {
                        Revit2GFCModel.RevitModel.Current().WallAttchElementTable= datatable;
                    }
                    wallAttchElementTable = Revit2GFCModel.RevitModel.Current().WallAttchElementTable;
            }
            catch (Exception er)
            {
                string s = er.Message;
            }
        }

        /// <summary>
        /// Returns true at the first attached element of GLD type 保温层 or 墙面. It returns false when
        /// the wall has no entry, when no attached id yields a RevitData, or when none has those
        /// types.
        /// </summary>
        public bool HasSurface(Element wall,List<Revit2GFCModel.RevitData> listData)
        {
            if (wallAttchElementTable.ContainsKey(wall.UniqueId))
            {
                foreach (string eleID in wallAttchElementTable[wall.UniqueId])
                {
                    Revit2GFCModel.RevitData tmpData = Revit2GFCCore.RevitController.GetRevitData(listData, eleID);
                    // Ids for which no RevitData is found are skipped rather than ending the
                    // search.
                    if (tmpData != null)
                    {
                        Element element_foucs = tmpData.Document.GetElement(eleID);
                        string strGLDType_foucs = tmpData.GetGLDType(element_foucs);
                        if (string.Compare(strGLDType_foucs, "保温层") == 0 ||
                            string.Compare(strGLDType_foucs, "墙面") == 0)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
