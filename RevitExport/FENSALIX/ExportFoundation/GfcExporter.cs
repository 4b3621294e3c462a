/*
 * Drives the writing of a GFC file from a GDatabase of draw objects. Export first runs
 * initExporter, which clears the shared ExportCacheManager and copies the writer, coordinate id
 * and first-floor id from PassValueClass, so PassValueClass must be set beforehand. It then sorts
 * the draw objects and hands each one to the exporter that GfcExporterFactory registers for its
 * element type, giving that exporter this instance, whose properties expose the writer and ids.
 * Helpers write the project, building and floor entities and link them with aggregation relations.
 * Recorded exceptions become report entries, and the finally block closes the writer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using braletor.objectbufnet;
using Revit2GFCControls;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitAnalyzer;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using System.IO;
using System.Reflection;
using ModelCheck;

namespace RevitExport.FENSALIX.ExportFoundation
{
    public class GfcExporter
    {
        GDatabase _database;
        /// <summary>
        /// Both ids stay -1 until initExporter copies them in or exportFloor records the first
        /// floor.
        /// </summary>
        int _coordinateGfcId = -1;
        GfcWriter _gfcFileWriter;
        int _firstFloorGfcId = -1;
        TempPassValueClass _passValueClass;
        private string _filePath = string.Empty;
        private string _productName = string.Empty;
        private bool _isBinary = false;

        public GDatabase Database
        {
            get { return _database; }
            set { _database = value; }
        }

        public int CoordinateGfcId
        {
            get { return _coordinateGfcId; }
            set { _coordinateGfcId = value; }
        }

        public GfcWriter GfcFileWriter
        {
            get { return _gfcFileWriter; }
            set { _gfcFileWriter = value; }
        }

        public int FirstFloorGfcId
        {
            get { return _firstFloorGfcId; }
            set { _firstFloorGfcId = value; }
        }

        public TempPassValueClass PassValueClass
        {
            get { return _passValueClass; }
            set { _passValueClass = value; }
        }

        /// <summary>
        /// Only stores the arguments; no file is opened here, and the writer comes from
        /// PassValueClass in initExporter.
        /// </summary>
        public GfcExporter(string filePath, string productName, bool isBinary = false)
        {
            this._filePath = filePath;
            this._productName = productName;
            this._isBinary = isBinary;
        }

        private void initExporter()
        {
            // PassValueClass is read right after this without a check, so it must be assigned
            // before Export is called.
            ExportCacheManager.GetInstance().Reset();
            _coordinateGfcId = _passValueClass.CoordinateId;
            _gfcFileWriter = _passValueClass.GfcFileWriter;
            _firstFloorGfcId = _passValueClass.FirstFloorId;
        }

        private int exportProject()
        {
            NGfc2Project project = new NGfc2Project();
            IDictionary<String, String> info = new Dictionary<string, string>();
            // Stored project settings win when present. An empty or missing dictionary falls back
            // to the document title and the ProjectSetting defaults.
            IDictionary<String, String> infoTemp = RevitModel.Current().DocStorager.GetProjectSetInfo();

            if (infoTemp != null) info = infoTemp;
            if (info != null && info.Count != 0)
            {
                // In a non-empty dictionary, all six keys must exist or the indexer throws
                // KeyNotFoundException. Numbers are parsed with the current culture, and the
                // integer codes are cast to the GFC enum types.
                project.setName(GfcCommonExporter.ExportString(_gfcFileWriter, info["ProjectName"]));
                project.setEavesHeight(Convert.ToDouble(info["EavesHeight"]));
                project.setGroundElev(Convert.ToDouble(info["GroundElev"]));
                NGfc2StructureType structureType = (NGfc2StructureType)(Convert.ToInt32(info["StructureType"]));
                project.setStructureType(structureType);
                project.setAseismicGrade((NGfc2AseismicGrade)(Convert.ToInt32(info["AseismicGrade"])));
                project.setProtectedIntensity((NGfc2ProtectedIntensity)(Convert.ToInt32(info["ProtectedIntensity"])));
            }
            else
            {
                // The document title without its extension is used, so a title of "Tower.rvt"
                // gives "Tower".
                project.setName(GfcCommonExporter.ExportString(_gfcFileWriter, System.IO.Path.GetFileNameWithoutExtension(RevitModel.Current().CurDocument.Title)));
                project.setEavesHeight(ProjectSetting.EavesHeight);
                project.setGroundElev(ProjectSetting.GroundElev);
                NGfc2StructureType structureType = (NGfc2StructureType)(Convert.ToInt32(ProjectSetting.StructureType));
                project.setStructureType(structureType);
                project.setAseismicGrade((NGfc2AseismicGrade)(ProjectSetting.AseismicGrade));
                project.setProtectedIntensity((NGfc2ProtectedIntensity)(ProjectSetting.ProtectedIntensity));
            }
            GFloor firstFloor = GFloorManager.Instance().FirstGFloor;
            // Returns the id assigned by the writer, which exportBuilding takes as the relating
            // object.
            return _gfcFileWriter.WriteEntity(project);
        }

        private int exportBuilding(int projectId)
        {
            NGfc2Building building = new NGfc2Building();
            building.setName(GfcCommonExporter.ExportString(_gfcFileWriter, "单项工程"));
            // The building is written first so that its id exists for the aggregation placing it
            // under the project.
            int buildingId = _gfcFileWriter.WriteEntity(building);
            NGfc2RelAggregates relAggregates = new NGfc2RelAggregates();
            relAggregates.setRelatingObject(projectId);
            relAggregates.addRelatedObjects(buildingId);
            _gfcFileWriter.WriteEntity(relAggregates);
            return buildingId;
        }

        /// <summary>
        /// 获取构件保护厚度和混凝土强度
        /// </summary>
        /// <param name="elementType">构件类型（柱，一般梁...）</param>
        /// <param name="floorRvtId">楼层ID</param>
        /// <param name="protectThickness">保护厚度</param>
        /// <param name="concreteGrade">混凝土强度</param>
        private void getCurFloorElementSetting(string elementType, int floorRvtId, ref string protectThickness, ref string concreteGrade)
        {
            // Reads the floor's protection layer thickness and its Sfrc code, then maps the code
            // through ProjectSetting.ConcGradeDict. A code missing from that dictionary throws
            // KeyNotFoundException.
            ElementSetNode elementSettingInfo = FloorModel.Current().GetFloorSettingInfo(elementType, floorRvtId);
            protectThickness = elementSettingInfo.GetProperty("ProLayerThickne").ToString(); ;
            string value = elementSettingInfo.GetProperty("Sfrc").ToString();
            concreteGrade = ProjectSetting.ConcGradeDict[value].ToString();
        }


        private void exportFloor(int buildingId)
        {
            NGfc2RelAggregates relAggregates = new NGfc2RelAggregates();
            relAggregates.setRelatingObject(buildingId);

            // index stays -1 when no floor is flagged FirstFloor, and then every floor except the
            // last counts as above ground.
            int index = -1;
            List<GFloor> gFloorArr = GFloorManager.Instance().GFloors;
            int count = gFloorArr.Count;
            for (int i = 0; i < count; ++i)
            {
                var floor = gFloorArr[i];
                if (floor.FirstFloor)
                {
                    index = i;
                    break;
                }
            }

            // Example with five floors and the first floor at index 2: j=0 gives 2-0+1=3, j=1
            // gives 2, j=2 gives 1, j=3 gives -(3-2)=-1, and j=4, the last, gives 0. The
            // last-floor test comes first, so it wins even when the last floor is the flagged one.
            for (int j = 0; j < count; ++j)
            {
                int startId = 0;

                if (j == gFloorArr.Count - 1)  //屋面层的起始楼层号为0
                {
                    startId = 0;
                }
                else if (j < index)   //地下层从地框架楼层开始计算，i为地下层，index为首层
                {
                    startId = index - j + 1;
                }
                else if (j > index)   //地上层为地上层，i为地上层，index为首层 
                {
                    startId = -(j - index);
                }
                else  //首层
                {
                    startId = 1;
                }

                var floor = gFloorArr[j];

                string protectThickness = string.Empty;
                string concreteGrade = string.Empty;
                getCurFloorElementSetting("柱", floor.RevitId, ref protectThickness, ref concreteGrade);

                string beamThickness = string.Empty;
                string beamConcGrade = string.Empty;
                getCurFloorElementSetting("框架梁", floor.RevitId, ref beamThickness, ref beamConcGrade);

                string wallBeamThickness = string.Empty;
                string wallBeamConcGrade = string.Empty;
                getCurFloorElementSetting("墙梁", floor.RevitId, ref wallBeamThickness, ref wallBeamConcGrade);

                string slabThickness = string.Empty;
                string slabConcGrade = string.Empty;
                getCurFloorElementSetting("现浇板", floor.RevitId, ref slabThickness, ref slabConcGrade);

                string wallThickness = string.Empty;
                string wallConcGrade = string.Empty;
                getCurFloorElementSetting("剪力墙", floor.RevitId, ref wallThickness, ref wallConcGrade);

                // Values are packed as code,value pairs joined by '|', in the order shear wall,
                // frame beam, wall beam, slab, column. For example, thicknesses 15, 20, 20, 15 and
                // 25 give "0,15|15,20|17,20|19,15|25,25".
                floor.ProtectiveThickness = string.Format("0,{0}|15,{1}|17,{2}|19,{3}|25,{4}", wallThickness, beamThickness, wallBeamThickness, slabThickness, protectThickness);
                floor.ConcreteGrade = string.Format("0,{0}|15,{1}|17,{2}|19,{3}|25,{4}", wallConcGrade, beamConcGrade, wallBeamConcGrade, slabConcGrade, concreteGrade);

                NGfc2Floor gfcFloor = new NGfc2Floor();
                gfcFloor.setName(GfcCommonExporter.ExportString(_gfcFileWriter, floor.Description));
                gfcFloor.setHeight(floor.Height);
                gfcFloor.setStructuralElevation(floor.Elevation);
                gfcFloor.setStdFloorCount(floor.StdFloorCount);
                // Floor area, remark and slab thickness are written as fixed values (0, empty,
                // 150) rather than being taken from the floor.
                gfcFloor.setFloorArea(0);
                gfcFloor.setRemark(GfcCommonExporter.ExportString(_gfcFileWriter, ""));
                gfcFloor.setSlabThickness(150);

                gfcFloor.setFirstFloorFlag(floor.FirstFloor);
                gfcFloor.setStartFloorNo(startId);
                // The writer's id is stored back on the GFloor, and the relations below use it.
                floor.Id = _gfcFileWriter.WriteEntity(gfcFloor);

                if (floor.FirstFloor)
                {
                    _firstFloorGfcId = floor.Id;
                }

                // Keys in each RevitData's FloorBelongTable that compare equal to this floor,
                // possibly as other instances, receive the same GFC id.
                foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
                {
                    foreach (KeyValuePair<GFloor, HashSet<int>> floorBelogIds in revitData.FloorBelongTable)
                    {
                        if (!floorBelogIds.Key.Equals(floor))
                        {
                            continue;
                        }
                        floorBelogIds.Key.Id = floor.Id;
                    }
                }
                // The relation gathers every floor id and is written once, after the loop, when
                // all floors have ids.
                relAggregates.addRelatedObjects(floor.Id);
            }
            _gfcFileWriter.WriteEntity(relAggregates);
        }

        private void organizeReport()
        {
            foreach (GfcExportException ex in ExportReportUtil.Exceptions)
            {
                // Each recorded exception becomes a check result located by its element id, with
                // -1 as the second CheckObject argument.
                ExportReportUtil.AddResult(new CheckResult() { Content = ex.Content, GLDType = ex.NORMERIXType, CanLocation=ex.IsCanLocation,Descript=ex.Descript, CurElement = new CheckObject(ex.ElementId, -1, ex.NORMERIXType) });
            }
        }

        public bool Export(GDatabase database)
        {
            bool result = true;
            try
            {
                // Order matters: the cache is cleared and the writer taken before any draw object
                // is exported.
                initExporter();
                _database = database;
                // Sorting happens before DrawObjects is read, so exporters receive the objects in
                // sorted order.
                Database.SortDrawObject();
                List<GDrawObject> drawObjects = Database.DrawObjects;

                ExportProgressBar progressBar = ExportProgressBar.instanceSingle();
                progressBar.SetMin(0);
                // The bar advances one step per draw object, including the ones that are skipped.
                progressBar.SetMax(drawObjects.Count);
                GfcExporterFactory factory = new GfcExporterFactory(this);
                int i = 0;
                GElementTypeConvertor typeConvertor = GElementTypeConvertor.Current();
                foreach (GDrawObject drawObj in drawObjects)
                {
                    string type = typeConvertor.ToString(drawObj.ElementType);
                    progressBar.UpdateProgressBar(++i, string.Format("正在导出{0}...", type));
                    try
                    {
                        // Draw objects whose Revit element is no longer valid, and types with no
                        // registered exporter, are skipped. An exception from a single object is
                        // swallowed, so the remaining objects still export.
                        if (!drawObj.Origin.RvtEle.IsValidObject)continue;
                        IBaseExporter exporter = factory.CreateExporter(drawObj.ElementType);

                        if (exporter == null) continue;
                        // The factory returns one shared instance per type, so DrawObj has to be
                        // set before every Export call.
                        exporter.DrawObj = drawObj;
                        exporter.Export();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
                organizeReport();
            }
            catch (Exception e)
            {
                // A failure outside the per-object loop shows a message box and makes Export
                // return false.
                MessageBox.Show(e.Message);
                result = false;
            }
            finally
            {
                // Runs on success and failure alike. Because the writer is closed here, a later
                // Export needs a new writer supplied through PassValueClass.
                ExportCacheManager.GetInstance().Reset();
                ExportProgressBar.releaseSingle();
                RelationshipCenter.GetInstance().ReleaseCaches();
                _gfcFileWriter.Close();
            }
            return result;
        }
    }
}
