/*
 * Runs a whole export to a GFC file. GfcExporter.Export opens RevitWriter, loads the saved floors
 * and fills missing project settings with defaults. It then writes the project, building and floor
 * entities and links them with aggregation entities. For each Revit document it reports elements
 * with no mapped type, sets the offset used by floor lookups, writes grids, prepares the connector
 * container and runs the plumbing, electrical, fire-fighting and HVAC exporters. A finally block
 * closes the writer and moves the type counts into the report even on failure, and a timing line
 * is written last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

using Revit2GFCControls;
using Revit2GFCControls.NavigationPage;
using Revit2GFCModel;
using Revit2GFCModel.Floor;

using Revit2GFCCore;

using ModelCheck;
using RevitExport;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 管道及阀件管理类，用于处理管件前期问题
    /// </summary>
    class PlumbingHostAndChildrenManager : PipeHostAndChildrenManager<GfcPipeExporter, GfcValveExporter, GfcPipeAttachmentExporter, GfcWaterOtherEntsExporter>
    {
        /// <summary>
        /// Only forwards its arguments to the generic base, fixing the four exporter types the base
        /// works with.
        /// </summary>
        public PlumbingHostAndChildrenManager(List<Element> othersArgu, HashSet<MEPCurve> mepCurvesArgu,
            Dictionary<MEPCurve, MEPCurveExtend> dicMepCurvesArgu, Document doc)
            : base(othersArgu, mepCurvesArgu, dicMepCurvesArgu, doc)
        {
        }
    }

    /// <summary>
    /// 工程
    /// </summary>
    public class ProjectExporter
    {
        public ProjectExporter()
        {
        }

        public int Export(Document doc)
        {
            // Stored project settings are used when present. That branch reads four keys without
            // checking for them, which GfcExporter.Export guarantees before exportFloor runs.
            // Otherwise the name comes from the document title without extension and the other
            // fields from ProjectSetting. Returns the written entity id.
            NGfc2Project gfc_project = new NGfc2Project();
            IDictionary<string, string> infos = new Dictionary<string, string>();

            //没有找到的时候也不需要处理
            IDictionary<string, string> tmpInfo =
                RevitModel.Current().DocStorager.GetProjectSetInfo();
            if (tmpInfo != null)
                infos = tmpInfo;

            
            if (infos != null && infos.Count != 0 )
            {
                gfc_project.setName(RevitWriter.WriteString(infos["ProjectName"]));
                gfc_project.setEavesHeight(Convert.ToDouble(infos["EavesHeight"]));
                NGfc2StructureType nst = (NGfc2StructureType)Convert.ToInt32(infos["StructureType"]);
                gfc_project.setStructureType(nst);

            int code = Convert.ToInt32(infos["ProjectType"]);
            gfc_project.setProjectType(code);
            }
            else
            {
                gfc_project.setName(RevitWriter.WriteString(System.IO.Path.GetFileNameWithoutExtension(doc.Title)));
                gfc_project.setEavesHeight(ProjectSetting.EavesHeight);
                NGfc2StructureType nst = (NGfc2StructureType)Convert.ToInt32(ProjectSetting.StructureType);
                gfc_project.setStructureType(nst);

                gfc_project.setProjectType(ProjectSetting.ProjectType);  
            }
            return RevitWriter.WriteEntity(gfc_project);
        }
    }

    public class GfcExporter
    {
        Document m_doc;
        List<RevitData> m_exportDataList = new List<RevitData>();

        public GfcExporter()
        {
            // The data list and document are captured from RevitModel.Current() when the exporter
            // is constructed, not when Export runs.
            m_exportDataList = RevitModel.Current().RevitDataCollection;
            m_doc = RevitModel.Current().CurDocument;
        }

        /// <summary>
        /// Set to each RevitData just before that data is processed, so other code can read which
        /// document is being exported.
        /// </summary>
        public static RevitData CurData{get; set;}
        public void Export(string sFileName, bool bIsBinary)
        {
            DateTime start = DateTime.Now;

            //export easy ao
            RevitWriter.Open(sFileName, bIsBinary, "GFC2X0", "GQI");

            //export progress bar
            ExportProgressBar.instanceSingle().Show(new Revit2GFCControls.RevitWindow(Autodesk.Windows.ComponentManager.ApplicationWindow));

            //initialize NORMERIXType counting table
            GfcEntityExporter.normerixTypeCountTable.Clear();

            try
            {
                // The report is reset and the per-type counts are cleared for each export;
                // finalizeEntityExporter copies the counts into the report at the end.
                ExportReportUtil.Reset();

                // Both floor models receive the same saved floor list, and exportFloor reads
                // FloorModel's copy.
                List<GFloor> floors = Utility.GetSavedFloors();
                FENSALIX.GFloorManager.Instance().GFloors.Clear();
                FENSALIX.GFloorManager.Instance().GFloors.AddRange(floors);
                FloorModel.Current().GFloors.Clear();
                FloorModel.Current().GFloors.AddRange(floors);

                // Missing project keys are filled with defaults and stored back so that
                // ProjectExporter can read all four keys; a missing name becomes the string 1.
                IDictionary<string, string> projectSetInfo = RevitModel.Current().DocStorager.GetProjectSetInfo();
                if (!projectSetInfo.ContainsKey("ProjectName"))
                {
                    projectSetInfo.Add("ProjectName", "1");
                }
                if (!projectSetInfo.ContainsKey("EavesHeight"))
                {
                    projectSetInfo.Add("EavesHeight", Convert.ToString(ProjectSetting.EavesHeight));
                }
                if (!projectSetInfo.ContainsKey("StructureType"))
                {
                    projectSetInfo.Add("StructureType", Convert.ToString(ProjectSetting.StructureType));
                }
                if (!projectSetInfo.ContainsKey("ProjectType"))
                {
                    projectSetInfo.Add("ProjectType", Convert.ToString(ProjectSetting.ProjectType));
                }
                RevitModel.Current().DocStorager.SetProjectSetInfo(projectSetInfo);
                // Floors must be registered before the element loop, because the exporters below
                // depend on CanExport and FindFloor.
                exportFloor();



                foreach (RevitData data in m_exportDataList)
                {
                    CurData = data;

                    if (data.Document != null)
                    {
                        // An empty type string selects elements that map to no type. Each one is
                        // reported and counted under one shared key.
                        List<Element> elementList = data.FilterElementByGLDType(string.Empty);
                        foreach (Element elem in elementList)
                        {
                            CheckResult result = new CheckResult();
                            result.Content = "Unmapped element";
                            result.GLDType = "Unmapped element";
                            // CanLocation is false for elements that come from linked documents.
                            result.CanLocation = !elem.Document.IsLinked;
                            result.Descript = "RevitID:" + elem.Id + "(" + elem.Name + ")" + "Export failed due to not matching the correct TME element.";
                            result.CurElement = new CheckObject(elem.Id.IntegerValue, -1, result.GLDType);
                            ExportReportUtil.AddResult(result);
                            if (GfcEntityExporter.normerixTypeCountTable.ContainsKey("Unmapped element"))
                            {
                                GfcEntityExporter.normerixTypeCountTable["Unmapped element"]++;
                            }
                            else
                            {
                                GfcEntityExporter.normerixTypeCountTable["Unmapped element"] = 1;
                            }
                        }

                        //设置xyz偏移量
                        RevitWriter.xyz = data.Transform.Origin;

                        //export AO_xxx
                        exportAxis2(data.Document);


                        //初始化ConnContainer
                        initializeEntityExporter(data);

                        // At this point the document offset for floor lookups is set, grids are
                        // written and the connector container has been initialized. The four
                        // discipline exporters then run in this fixed order.
                        new PlumbingExporter(data).Export();
                        new ElectricalExporter(data).Export();
                        new FireFightingExporter(data).Export();
                        new HVACExporter(data).Export();

                        HostAndChildrenManager.ExportPipeAccessoryWithoutHost();
                    }
                }

            }
            catch (Exception)
            {
                // The progress bar is released before rethrowing, and the finally block still
                // closes the writer.
                ExportProgressBar.releaseSingle();
                throw;
            }
            finally
            {
                finalizeEntityExporter();
            }

            //release window
            ExportProgressBar.releaseSingle();

            //record log
            DateTime end = DateTime.Now;
            TimeSpan span = end.Subtract(start);
            // Elapsed wall-clock time in milliseconds; an elapsed 1500 ms is written as Export
            // takes:1500ms.
            string time = "Export takes:"+span.TotalMilliseconds.ToString() + "ms\n";

            // A timing log that cannot be written does not stop the export.
            try
            {
                // The file is named after the project, and FileMode.Create replaces any earlier
                // file with the same name.
                string path = "D:\\ExportInfo\\";
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);
                string name = Revit2GFCControls.NavigationPage.Utility.GetProjectName(m_doc);
                System.IO.FileStream fs = new System.IO.FileStream(string.Format("{0}\\{1}.txt", path, name), System.IO.FileMode.Create);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                sw.Write(time);
                sw.Flush();
                sw.Close();
                fs.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 导出楼层信息
        /// </summary>
        protected void exportFloor()
        {
            // Floors are written first so that their ids exist. Then come the project and a single
            // building, linked project to building and building to every floor through two
            // aggregation entities.
            NGFCFloorManager.Init(Revit2GFCModel.Floor.FloorModel.Current().GFloors);

            //Project
            ProjectExporter projectExporter = new ProjectExporter();
            int project = projectExporter.Export(m_doc);

            //Building
            int building = exportBuilding();
            NGfc2RelAggregates relAggregates1 = new NGfc2RelAggregates();
            relAggregates1.setRelatingObject(project);
            relAggregates1.addRelatedObjects(building);
            RevitWriter.WriteEntity(relAggregates1);

            //Floor Collection
            NGfc2RelAggregates relAggregates2 = new NGfc2RelAggregates();
            foreach (int floorID in NGFCFloorManager.GetFloorIds())
            {
                relAggregates2.addRelatedObjects(floorID);
            }
            relAggregates2.setRelatingObject(building);

            RevitWriter.WriteEntity(relAggregates2);
        }

        

        /// <summary>
        /// 比较若干个RBlock，找出最高的层
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        static int FloorHighComparison(RFloor left, RFloor right)
        {
            // Orders floors by ascending elevation and never returns 0.
            if (left.Elevation < right.Elevation)
                return -1;
            else
                return 1;
        }

        /// <summary>
        /// 导出辅助线网 
        /// </summary>
        /// <param name="doc"></param>
        protected void exportAxis2(Document doc)
        {
            // Any exception silently ends grid export for this document, and the export continues
            // with the remaining steps.
            try
            {
                // Collects every Grid plus the member grids of each multi-segment grid, then
                // passes each one to the axis exporter factory in turn.
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                collector.WherePasses(new ElementClassFilter(typeof(Grid)));
                List<Element> list = new List<Element>(collector.ToElements());

                FilteredElementCollector collectorTmp = new FilteredElementCollector(doc);
                
                foreach (Element e in collectorTmp.OfClass(typeof(MultiSegmentGrid)).ToElements())
                {
                    if (e is MultiSegmentGrid)
                    {
                        foreach (ElementId id in (e as MultiSegmentGrid).GetGridIds())
                        {
                            Element g = e.Document.GetElement(id);
                            list.Add(g);
                        }
                    }
                }


                foreach (Element ele in list)
                {
                    GfcAssitAxisExporterFactory axis = new GfcAssitAxisExporterFactory(ele);
                    axis.Run();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 导出项目相关设置 
        /// </summary>
        protected virtual void exportProject()
        {

        }

        /// <summary>
        /// 导出建筑物（目前为固定值) 
        /// </summary>
        protected virtual int exportBuilding()
        {
            // Writes one building with a fixed name and returns its id for the aggregation links
            // built in exportFloor.
            NGfc2Building building = new NGfc2Building();
            building.setName(RevitWriter.WriteString("Project1"));
            return RevitWriter.WriteEntity(building);
        }

        /// <summary>
        /// 初始化ConnContainer
        /// </summary>
        private void initializeEntityExporter(RevitData curData)
        {
            // Each list keeps only elements whose floor is marked for export, so the connector
            // container does not receive elements on skipped floors. If an exception occurs, the
            // container is left as it is and the export continues.
            try
            {
                List<Element> pipeFitList = curData.FilterElementByGLDType("Pipe Fittings(generated by TME)");
                pipeFitList.AddRange(curData.FilterElementByGLDType("水管通头(GQI生成)"));
                pipeFitList.AddRange(curData.FilterElementByGLDType("Pipe Fittings(ACMV)"));
                pipeFitList = pipeFitList.Where(e => NGFCFloorManager.CanExport(e, false)).ToList();
                List<Element> valveList = curData.FilterElementByGLDType("Valve_Flange").Where(e => NGFCFloorManager.CanExport(e, false)).ToList();
                List<Element> pipeAccList = curData.FilterElementByGLDType("Pipe Ancillaries").Where(e => NGFCFloorManager.CanExport(e, false)).ToList();

                List<Element> ahuFitList = RevitController.FilterElementByNORMERIXType("Air Duct Fittings(generated by TME)", curData);
                ahuFitList = ahuFitList.Where(e => NGFCFloorManager.CanExport(e, false)).ToList(); ;
                List<Element> ahuCompList = RevitController.FilterElementByNORMERIXType("Duct Component(ACMV)", curData);
                ahuCompList = ahuCompList.Where(e => NGFCFloorManager.CanExport(e, false)).ToList(); ;
                List<Element> ahuFeComp = GetElementList(BuiltInCategory.OST_ConduitFitting, curData).Where(e => NGFCFloorManager.CanExport(e, false)).ToList();
                List<Element> ahuFiComp = GetElementList(BuiltInCategory.OST_CableTrayFitting, curData).Where(e => NGFCFloorManager.CanExport(e, false)).ToList();

                // Cable tray fittings are passed before conduit fittings in this argument list.
                ConnectorContainer .Initialize(pipeFitList, ahuFiComp, ahuFeComp, ahuFitList,
                                                            valveList, pipeAccList, ahuCompList);
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// 结束ConnContainer
        /// </summary>
        private void finalizeEntityExporter()
        {
            // Called from the finally block in Export, so the writer is closed and the counts
            // reach the report even when an exception is thrown.
            RevitWriter.Close();

            foreach (KeyValuePair<string, int> keyVal in GfcEntityExporter.normerixTypeCountTable)
            {
                ExportReportUtil.AddGLDType(keyVal.Key, keyVal.Value);
            }
        }


        public IList<Element> GetElementList(BuiltInCategory builtInCategory, RevitData data)
        {
            // Null without a document; otherwise every non-type element of the category in that
            // document.
            if (data.Document == null)
            {
                return null;
            }

            FilteredElementCollector col = new FilteredElementCollector(data.Document);
            col.OfCategory(builtInCategory).WhereElementIsNotElementType();
            return col.ToElements();
        }
    }
}
