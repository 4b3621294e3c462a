/*
 * Writes the building level of a GFC model: one building entity, its link under the given project,
 * the storeys, and then the components of each loaded Revit document. Export drives the whole
 * flow. For each RevitData it clears the shared static state, makes that data the exporter's
 * CurData, and runs a fixed list of category exporters obtained from CommonExporterFactory. The
 * two static section dictionaries are shared with those exporters and are emptied before each
 * document.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCControls;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
namespace RevitExport.FENSALIX
{
    /// <summary>
    /// GMP建筑导出
    /// </summary>
    public class BuildingExporter
    {

        /// <summary>
        /// Shared writer, document list and current-document slot; every exporter created below
        /// receives this same instance.
        /// </summary>
        protected GfcModelExporter m_ModelExporter;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="exporter"></param>
        public BuildingExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        /// <summary>
        /// 输出GMP的上层模块
        /// </summary>
        /// <param name="projectId">GFC的Revit模块下的项目id</param>
        /// <returns>GFC的building模块id</returns>
        public int Export(int projectId)
        {
            
            NGfc2Building gfcBuilding = new NGfc2Building();
            gfcBuilding.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, "单项工程"));
            // WriteEntity returns the id of the written entity; that id becomes the parent in the
            // aggregation below and is also the return value.
            int buildingID = m_ModelExporter.Writer.WriteEntity(gfcBuilding);

            #region 导出建筑的仔节点关系
            // The aggregation makes the building a child of the project id passed in, so it can
            // only be written after the building id above is known.
            NGfc2RelAggregates relation = new NGfc2RelAggregates();
            relation.setRelatingObject(projectId);
            relation.addRelatedObjects(buildingID);
            m_ModelExporter.Writer.WriteEntity(relation);
            #endregion
            // 导出层信息，只有第一次可以这么导出
            // Storeys are exported before any model data, since later exporters link to the first
            // storey.
            new FloorExporter(m_ModelExporter).Export(buildingID);
          

            //先导出轴网,暂时先将轴网的导出与其他几个分开导出，
            //规则有些不一致，如轴网是在导出floor之后导出，堆导出类，如果使用同一导出接口可能需要
            //对流程的技术进行调整

            // 导出GfcModelExporter中所有RevitData包含的构建图元
            foreach (RevitData revit in m_ModelExporter.ListData)
            {
                // Per-document state is reset first so that global data and section info collected
                // from one RevitData do not carry over into the next.
                GlobalDocumentVar.ClearDatas();
                BuildingExporter.LineEleSectionInfos.Clear();
                BuildingExporter.PointEleSectionInfos.Clear();
                // Exporters read CurData while they run; for example, the assist-axis exporters
                // copy its Transform when they are constructed.
                m_ModelExporter.CurData = revit;
                //导出顺序保证是这样的，主要是因为开间信息是在CreateExporter时创建中间存放体，导出柱子时需要利用开间信息提供层
                string[] Categories = { "轴网", 
                    "柱",
                    "板", 
                    "基础","其他",
                    "楼梯","自定义",
                    };//Architecture_DoorWindow支持度太差，先不导出
                // A new factory per document means each category exporter is built afresh for
                // every RevitData.
                CommonExporterFactory commonExporterFact = new CommonExporterFactory(m_ModelExporter);
                foreach (string gldCategory in Categories)
                {
                    // Every name in Categories is registered in the factory, so the null check
                    // only matters if the list gains a name such as 墙 that has no exporter.
                    ICommonExporter exporter = commonExporterFact.CreateExporter(gldCategory);
                    if (exporter != null)
                    {
                        exporter.Export(revit);
                    }
                }
            }
            return buildingID;
        }
        //定制化族导出为墙，但在GMP关联中实际是按照梁关联
        public static Dictionary<FamilyTag, int> LineEleSectionInfos = new Dictionary<FamilyTag, int>(FamilyTagComparer.Comparer);
        /// <summary>
        /// Same lifetime as LineEleSectionInfos; each value pairs an int with an XYZ.
        /// </summary>
        public static Dictionary<FamilyTag, KeyValuePair<int, XYZ>> PointEleSectionInfos = new Dictionary<FamilyTag, KeyValuePair<int, XYZ>>(FamilyTagComparer.Comparer);
    }

    /// <summary>
    /// 一个常用导出工厂，提供构建类导出的构建服务
    /// </summary>
    class CommonExporterFactory
    {
        private const string BEAM = "梁";
        private const string WALL = "墙";
        private const string COLUMN = "柱";
        private const string DECORATE = "装修";
        private const string OPENNING = "门窗洞";
        private const string FOUNDATION = "基础";
        private const string OTHER = "其他";
        private const string SLAB = "板";
        private const string STAIR = "楼梯";
        private const string CUSTOM = "自定义";
        private const string AXISGRID = "轴网";
        private GfcModelExporter m_ModelExporter;
        /// <summary>
        /// Maps category name to exporter. It is filled lazily on the first CreateExporter call and
        /// then reused, so one exporter instance serves every request for its category.
        /// </summary>
        private Dictionary<string, ICommonExporter> exporterTable = new Dictionary<string, ICommonExporter>();
        public CommonExporterFactory(GfcModelExporter modelExporter)
        {
            m_ModelExporter = modelExporter;
        }

        /// <summary>
        /// 根据构件类别取得对应的导出器，没有对应导出器时返回null
        /// </summary>
        /// <param name="gldCategory"></param>
        /// <returns></returns>
        public ICommonExporter CreateExporter(string gldCategory)
        {
            // An empty table means nothing is registered yet, so registration happens only once
            // per factory.
            if (exporterTable.Count < 1)
            {
                this.registerExporter();
            }
            // Names without a registered exporter, such as BEAM, WALL, DECORATE and OPENNING, fall
            // through to null.
            if (exporterTable.ContainsKey(gldCategory))
            {
                return exporterTable[gldCategory];
            }
            return null;
        }
        /// <summary>
        /// Seven categories get exporters, and all of them share m_ModelExporter.
        /// </summary>
        private void registerExporter()
        {
            exporterTable[COLUMN] = new ColumnExporter(m_ModelExporter);
            exporterTable[FOUNDATION] = new FoundationExporter(m_ModelExporter);
            exporterTable[OTHER] = new OtherExporter(m_ModelExporter);
            exporterTable[SLAB] = new SlabExporter(m_ModelExporter);
            exporterTable[STAIR] = new StairExporter(m_ModelExporter);
            exporterTable[CUSTOM] = new CustomExporter(m_ModelExporter);
            exporterTable[AXISGRID] = new GfcAxisGridExporter(m_ModelExporter);
        }
    }
}
