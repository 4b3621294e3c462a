/*
 * Converts one Revit element into one GFC element entity plus one "edo" entity per geometric
 * shape, and writes them through the model exporter's Writer. SetFloor must run before export,
 * because the write paths read m_Floor.Id. export calls createElement, which a derived class uses
 * to fill m_GfcElement. exportElement then writes that entity once per floor or reuses it, and
 * createEdos clones it once per shape from createShape. exportEdo writes each edo, ties it to the
 * floor and to a host, and links it back to the element. State is shared across exporters through
 * the RelationshipCenter singleton maps, the ExportReportUtil counters and exception list, and the
 * model exporter's m_HostRevitId/m_ChildNum fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCCore;
using Revit2GFCCore.ElementTransformation;
using Revit2GFCControls;
using Revit2GFCControls.NavigationPage;
using Revit2GFCOperation;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    public abstract partial class GfcEntityExporter<TGfcElement, TGfcShape> : IGfcExporter
        where TGfcElement : NGfc2Entity, ICloneable
        where TGfcShape : NGfc2Shape
    {
        /// <summary>
        /// Supplies the Writer, CurData and ListData, and holds the m_HostRevitId/m_ChildNum pair
        /// that exportEdo keeps between calls.
        /// </summary>
        protected GfcModelExporter m_ModelExporter;

        /// <summary>
        /// Stays null until SetFloor; exportElement, exportEdo and getUnitId dereference its Id, so
        /// calling them first throws.
        /// </summary>
        protected GFloor m_Floor = null;
        protected Element m_HostElement;
        protected IGfcExporter m_HostExporter;//主construct或小panel

        /// <summary>
        /// GfcExportContext assigns its m_Property here right after building the exporter.
        /// </summary>
        public object AttachProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Floor and host stay in effect for every later export on this instance until SetFloor is
        /// called again; the host defaults to null.
        /// </summary>
        public void SetFloor(GFloor floor, Element element = null)
        {
            m_Floor = floor;
            m_HostElement = element;
        }

        /// <summary>
        /// An implementation must assign m_GfcElement, because exportElement writes it and
        /// createEdos clones it.
        /// </summary>
        protected abstract void createElement(Element element, GFloor gFloor);
        /// <summary>
        /// Each returned shape becomes exactly one edo; an empty list produces no edos.
        /// </summary>
        protected abstract List<TGfcShape> createShape(Element element, Transform transform);

        /// <summary>
        /// 返回数据的自定义属性名称，用于统计报表
        /// </summary>
        protected virtual string gldType
        {
            get
            {
                // The lookup includes inherited attributes and the first DescriptionAttribute
                // wins, so a TGfcElement marked [Description("X")] reports "X"; an unmarked type
                // reports its class name.
                object[] objs = typeof(TGfcElement).GetCustomAttributes(typeof(DescriptionAttribute), true);
                if (objs.Count() > 0)
                {
                    DescriptionAttribute attribute = (DescriptionAttribute)objs[0];
                    return attribute.Description;
                }
                else
                {
                    return typeof(TGfcElement).Name;
                }
            }
        }

        /// <summary>
        /// Template entity: null until createElement runs, then written as the element and cloned
        /// for every edo.
        /// </summary>
        protected TGfcElement m_GfcElement = default(TGfcElement);

        /// <summary>
        /// 主体construct或小panel
        /// </summary>
        protected int m_HostGfcId = -1;
        /// <summary>
        /// 保存此次导出得到的所有edo ID；通过此值可以获得图元与构件的关系
        /// </summary>
        protected List<int> m_EdoIds = new List<int>();

        /// <summary>
        /// 底高程
        /// </summary>
        protected double minElev = double.MaxValue;
        /// <summary>
        /// 顶高程
        /// </summary>
        protected double maxElev = double.MinValue;

        /// <summary>
        /// hostExporter is optional and only stored here.
        /// </summary>
        public GfcEntityExporter(GfcModelExporter exporter, IGfcExporter hostExporter = null)
        {
            m_ModelExporter = exporter;
            m_HostExporter = hostExporter;
        }

        /// <summary>
        /// Scans RevitDataCollection for the entry whose UniqueID matches the current data. It
        /// returns the ConcGrade stored under the element's family type in the first matching entry
        /// that has that type. With no matching entry or no entry for the type, the result is an
        /// empty string.
        /// </summary>
        protected string getConcGradeDesc(Element element)
        {
            FamilyTag famTag = RevitController.ElementType(element);
            string s = string.Empty;
            foreach (var ret in RevitModel.Current().RevitDataCollection)
            {
                if (ret.UniqueID.CompareTo(m_ModelExporter.CurData.UniqueID) == 0)
                {
                    if (ret.ElementTransData.ContainsKey(famTag))
                    {
                        s = ret.ElementTransData[famTag].ConcGrade;
                        return s;
                    }
                                               
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Joins grade, type name and material with slashes, e.g. grade "C30", type "W200" and
        /// material "Concrete" give "C30/W200/Concrete"; an unknown grade leaves the first part
        /// empty, as in "/W200/Concrete".
        /// </summary>
        protected string getExportMaterialDesc(Element element)
        {
            string concGrade = getConcGradeDesc(element);
            string material = ElementTransUtility.GetMaterial(element);
            string typeName = RevitController.ElementType(element).Name;
            return string.Format("{0}/{1}/{2}", concGrade, typeName, material);
        }

        virtual protected int getName(Element element)
        {
            // Writes the element type's name as a string entity and returns the id the Writer
            // assigns to it.
            return GfcCommonExporter.ExportString(m_ModelExporter.Writer, RevitController.ElementType(element).Name);
        }

        /// <summary>
        /// the final step after one doco export finishes
        /// derived class may override to complete unfinished ops
        /// </summary>
        /// <param name="element"></param>
        virtual protected void finalize(Element element)
        {
        }

        /// <summary>
        /// Each edo starts as a Clone of m_GfcElement, then setEdo adjusts it, then it receives the
        /// id of its freshly written shape; the edos themselves are not written here but by
        /// exportEdo.
        /// </summary>
        virtual protected List<TGfcElement> createEdos(Element element, Transform transform)
        {
            var edos = new List<TGfcElement>();
            foreach (var gfcGeomShape in createShape(element, transform))
            {
                var edo = (TGfcElement)m_GfcElement.Clone();
                setEdo(element, ref edo);
                edo.setShape(m_ModelExporter.Writer.WriteEntity(gfcGeomShape));
                edos.Add(edo);
            }
            return edos;
        }

        /// <summary>
        /// set some property for the exported item
        /// </summary>
        /// <param name="element"></param>
        /// <param name="edo"></param>
        virtual protected void setEdo(Element element, ref TGfcElement edo)
        {

        }

        /// <summary>
        /// Writes the edo and aggregates it under the current floor. It then tries to nest the edo
        /// under a host: the explicit m_HostGfcId if set, otherwise a GFC id already registered for
        /// the element's parent Revit id. Last, it records edoId→element UniqueId so that children
        /// exported later can find this edo as their host.
        /// </summary>
        virtual protected int exportEdo(Element element, TGfcElement gfcEdo)
        {
            int edoId = m_ModelExporter.Writer.WriteEntity(gfcEdo);
            int floorId = m_Floor.Id;
            NGfc2RelAggregates relAggregates = new NGfc2RelAggregates();
            relAggregates.setRelatingObject(floorId);
            relAggregates.addRelatedObjects(edoId);
            m_ModelExporter.Writer.WriteEntity(relAggregates);

            // Created up front but written only when a host id is found, so an element with no
            // host gets no nesting record.
            NGfc2RelNests rlNests = new NGfc2RelNests();
            if (m_HostGfcId != -1)
            {
                rlNests.setRelatingObject(m_HostGfcId);
                rlNests.addRelatedObjects(edoId);
                m_ModelExporter.Writer.WriteEntity(rlNests);
            }
            else
            {
                if (RelationshipCenter.GetInstance().Child2ParentRvtIdMap.ContainsKey(element.UniqueId))
                {
                    string hostRevitId = RelationshipCenter.GetInstance().Child2ParentRvtIdMap[element.UniqueId];
                    // m_ChildNum counts consecutive children of the same host: it increments while
                    // the host repeats and drops back to 0 when a different host appears.
                    if (m_ModelExporter.m_HostRevitId.Equals(hostRevitId))
                    {
                        m_ModelExporter.m_ChildNum++;
                    }
                    else
                    {
                        m_ModelExporter.m_ChildNum = 0;
                        m_ModelExporter.m_HostRevitId = hostRevitId;
                    }

                    if (RelationshipCenter.GetInstance().GfcId2RvtIdMap.Any())
                    {
                        // Every GFC id already mapped to the parent's Revit id is a candidate
                        // host, in the map's enumeration order.
                        var list = RelationshipCenter.GetInstance().GfcId2RvtIdMap.Where(e => e.Value == hostRevitId).ToList();
                        if (list.Count() == 1)//如果只有一个主体图元
                        {
                            int hostElemID = list.First().Key;
                            rlNests.setRelatingObject(hostElemID);
                            rlNests.addRelatedObjects(edoId);
                            m_ModelExporter.Writer.WriteEntity(rlNests);
                        }
                        if (list.Count() > 1)//如果有多个主体
                        {
                            int hostElemID = 0;
                            // Children are spread across candidates by position: with 3 host ids,
                            // consecutive children with m_ChildNum 0, 1, 2 take entries 0, 1, 2,
                            // and a fourth (m_ChildNum 3) falls back to the first entry.
                            hostElemID = m_ModelExporter.m_ChildNum < list.Count() ? list[m_ModelExporter.m_ChildNum].Key : list.First().Key;
                            rlNests.setRelatingObject(hostElemID);
                            rlNests.addRelatedObjects(edoId);
                            m_ModelExporter.Writer.WriteEntity(rlNests);
                        }
                    }
                }
            }

            // Only the first registration of an id is kept, so a repeated id does not overwrite
            // its mapping.
            if (!RelationshipCenter.GetInstance().GfcId2RvtIdMap.ContainsKey(edoId))
            {
                RelationshipCenter.GetInstance().GfcId2RvtIdMap.Add(edoId, element.UniqueId);
            }
            return edoId;
        }

        virtual protected List<GFloor> GetGFloors(Element element)
        {
            // Floor membership comes from the element's RevitData FloorBelongTable, where each
            // floor maps to the set of integer element ids on it.
            RevitData md = RevitController.GetRevitData(m_ModelExporter.ListData, element);
            Dictionary<GFloor, HashSet<int>> belongTable = md.FloorBelongTable;
            List<GFloor> samples = new List<GFloor>();
            foreach (var v in belongTable)
            {
                // A grid goes only to the first table entry flagged FirstFloor, and the loop stops
                // there; any other element goes to every floor whose id set holds its id.
                if (element is Grid) // 轴线只到一层
                {
                    if (!v.Key.FirstFloor)
                    {
                        continue;
                    }
                    samples.Add(v.Key);
                    break;
                }
                else if (v.Value.Contains(element.Id.IntegerValue))
                {
                    samples.Add(v.Key);
                }
            }
            return samples;
        }

        /// <summary>
        /// 整个逻辑：
        /// 1、创建GfcElement【在基类中实现】
        /// 2、导出Element【在基类中实现】，输出的Id加入到Elements列表中
        /// 3、在导出Element跳出后，开始真正导出创建EdoList【在基类中实现】，导出EdoList中的Edo，将输出的Id加入到Edos列表中
        /// 4、在内部导出Edo中：
        /// 6-1、创建Edo
        /// 6-2、Edo绑定Shape【在基类中实现】
        /// 6-3、设置Edo相关的【在基类中实现】
        /// 6-4、导出Edo【在基类中实现】，输出的Id加入到Edos列表中
        /// </summary>
        protected virtual List<int> export(Element element, GFloor gFloor)
        {
            // Cleared first, so after the call it holds only this export's edo ids.
            m_EdoIds.Clear();
            List<int> edoIdList = new List<int>();
            initialize(element);
            try
            {
                int elementID = -1;

                /* 1、创建GfcElement。*/
                createElement(element, gFloor);

                /* 2、导出GfcElement */
                elementID = exportElement();

                // 保温层单独使用自己的体积和颜色信息，不用和墙保持一致
                RevitData rvtData = RevitController.GetRevitData(m_ModelExporter.ListData, element);
                // Only these GLD types keep their own RevitData; every other type is switched to
                // CurData, so its edos use the current data's Transform.
                List<string> ns = new List<string> { "保温层", "墙面", "墙裙", "踢脚", "门", "窗", "墙洞", "过梁", "集水坑" };
                //导出时，把每种构件类型都与墙保持一致
                if (!ns.Contains(m_ModelExporter.CurData.GetGLDType(element)))
                    rvtData = m_ModelExporter.CurData;
                List<TGfcElement> edos = createEdos(element, rvtData.Transform);

                // Returning here still passes through finally, so the statistic is counted even
                // when no edo is produced.
                if (edos == null)
                    return edoIdList;

                /* 3、导出GfcEdo */
                foreach (var edo in edos)
                {
                    int edoID = -1;
                    // The edo must be written first, because the RelDefinesByElement that follows
                    // references its returned id.
                    edoID = exportEdo(element, edo);
                    NGfc2RelDefinesByElement relDefines = new NGfc2RelDefinesByElement();
                    relDefines.setRelatingElement(elementID);
                    relDefines.addRelatedObjects(edoID);
                    m_ModelExporter.Writer.WriteEntity(relDefines);
                    edoIdList.Add(edoID);
                }
                // Filled only after every edo is written; if any exportEdo throws, m_EdoIds stays
                // empty.
                m_EdoIds.AddRange(edoIdList);

                // Runs only on success; an exception skips it.
                finalize(element);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Counts one per export call under gldType, whether the call succeeded, failed or
                // produced nothing.
                if (ExportReportUtil.GLDElementStatistics.ContainsKey(gldType))
                {
                    ExportReportUtil.GLDElementStatistics[gldType]++;
                }
                else
                {
                    ExportReportUtil.AddGLDType(gldType, 1);
                }
            }
            return edoIdList;
        }

        /// <summary>
        /// Deduplicates per floor. If an equal entity is already registered on this floor, its id
        /// is returned straight from the loop, without another floor aggregation. Otherwise the
        /// entity is written, registered under its new id, and aggregated to the floor once.
        /// </summary>
        protected virtual int exportElement()
        {
            int elementID = -1;
            int floorID = m_Floor.Id;

            // 在层中已经存在该复合实体，则不需要再进行创建，直接返回其ID
            if (RelationshipCenter.GetInstance().FloorElementMap.ContainsKey(floorID) &&
               RelationshipCenter.GetInstance().FloorElementMap[floorID].Values.Contains(m_GfcElement))
            {
                foreach (var v in RelationshipCenter.GetInstance().FloorElementMap[floorID].Keys)
                {
                    if (RelationshipCenter.GetInstance().FloorElementMap[floorID][v].Equals(m_GfcElement))
                    {
                        return v;
                    }
                }
            }
            else
            {
                elementID = m_ModelExporter.Writer.WriteEntity(m_GfcElement);

                if (!RelationshipCenter.GetInstance().FloorElementMap.ContainsKey(floorID))
                    RelationshipCenter.GetInstance().FloorElementMap.Add(floorID, new Dictionary<int, NGfc2Entity>());
                RelationshipCenter.GetInstance().FloorElementMap[floorID].Add(elementID, m_GfcElement);
            }

            NGfc2RelAggregates relAggregates = new NGfc2RelAggregates();
            relAggregates.setRelatingObject(floorID);
            relAggregates.addRelatedObjects(elementID);
            m_ModelExporter.Writer.WriteEntity(relAggregates);

            return elementID;
        }

        /// <summary>
        /// Same per-floor deduplication as exportElement but without the floor aggregation: it
        /// returns the id of an equal registered entity, or else writes and registers the entity.
        /// </summary>
        protected int getUnitId(NGfc2Entity entity)
        {
            int unitId = -1;
            int floorID = m_Floor.Id;

            // 在层中已经存在该复合实体，则不需要再进行创建
            if (RelationshipCenter.GetInstance().FloorElementMap.ContainsKey(floorID) &&
               RelationshipCenter.GetInstance().FloorElementMap[floorID].Values.Contains(entity))
            {
                foreach (var v in RelationshipCenter.GetInstance().FloorElementMap[floorID].Keys)
                {
                    if (RelationshipCenter.GetInstance().FloorElementMap[floorID][v].Equals(entity))
                    {
                        unitId = v;
                        break;
                    }
                }
            }
            else
            {
                unitId = m_ModelExporter.Writer.WriteEntity(entity);

                if (!RelationshipCenter.GetInstance().FloorElementMap.ContainsKey(floorID))
                    RelationshipCenter.GetInstance().FloorElementMap.Add(floorID, new Dictionary<int, NGfc2Entity>());
                RelationshipCenter.GetInstance().FloorElementMap[floorID].Add(unitId, entity);
            }

            return unitId;
        }

        protected List<NGfc2SolidShape> createSolidShape(Element element, Transform transform, bool isStair = false)
        {
            List<NGfc2SolidShape> list = new List<NGfc2SolidShape>();
            NGfc2SolidShape gfc2Solid = new NGfc2SolidShape();
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();

            // Geometry cached in curCurtainSolidTable under the element's integer id takes
            // precedence; it is transformed here before collection, while other elements get the
            // transform applied inside GetSolidsAndMeshs.
            if (GlobalDocumentVar.curCurtainSolidTable.ContainsKey(element.Id.IntegerValue))
            {
                GeometryElement ge = GlobalDocumentVar.curCurtainSolidTable[element.Id.IntegerValue];
                ge = ge.GetTransformed(transform);
                GeometryUtil.CollectSolidAndMesh(ge, ref solids, ref meshs, false);
            }
            else
            {
                GeometryUtil.GetSolidsAndMeshs(element, transform, ref solids, ref meshs, isStair);
            }


            // Solids with no edges or no faces are dropped before the body is built.
            solids = solids.Where(solid => (solid.Edges.Size != 0 && solid.Faces.Size != 0)).ToList();
            int bodyCount = BrepGeometry.GetBrepBody(m_ModelExporter.Writer, solids);
            // A body result of -1 adds one report entry (skipped when an equal one exists by
            // Compare) and returns an empty list, so createEdos produces no edos for the element.
            if (bodyCount == -1)
            {
                string errStr = "";
                string reason = "图形不合法";
                if (element.Document.IsLinked)
                {
                    errStr = "链接模型:" + Utility.GetProjectName(element.Document) + ":RevitID:" + element.Id.IntegerValue + reason;
                }
                else
                {
                    errStr = "主模型:RevitID:" + element.Id.IntegerValue + reason;
                }
                GfcExportException exception = new GfcExportException("导出异常", gldType, element.Document.IsLinked, errStr, element.Id.IntegerValue);
                if (!ExportReportUtil.Exceptions.Any(x => x.Compare(exception)))
                {
                    ExportReportUtil.Exceptions.Add(exception);
                }
                return list;
            }
            gfc2Solid.setBody(bodyCount);
            // Only family instances get a local coordinate system: the transform's basis vectors,
            // with its origin scaled by MMSCALE.
            if (element is FamilyInstance)
                gfc2Solid.setLocalCoordinate(GfcGeometryExporter.ExportCoordinates3d(m_ModelExporter.Writer,
                    transform.BasisX, transform.BasisY, transform.BasisZ, transform.Origin * ExportUtils.MMSCALE));

            // The list holds at most one solid shape.
            list.Add(gfc2Solid);

            return list;
        }

        /// <summary>
        /// Returns double.MinValue for a null element. A point location uses the point's Z and a
        /// curve location the lower endpoint's Z, both converted from feet to meters. For example,
        /// endpoints at Z 10 ft and 4 ft give FeetConvert2Meter(4). No location, or any other
        /// location kind, uses the midpoint of the bounding box's Z range scaled by MSCALE.
        /// </summary>
        protected virtual double getElevation(Element element)
        {
            var op = double.MinValue;

            if (element == null)
            {
                return op;
            }

            if (element.Location == null)
            {
                //# 类似天棚图元这种图元，通过BoundingBox求出高程
                BoundingBoxXYZ bb = element.get_BoundingBox(null);
                op = (bb.Min.Z + bb.Max.Z) / 2 * ExportUtils.MSCALE;
            }
            else if (element.Location is LocationPoint)
            {
                op = MathUtil.FeetConvert2Meter((element.Location as LocationPoint).Point.Z);
            }
            else if (element.Location is LocationCurve)
            {
                Curve curve = (element.Location as LocationCurve).Curve;
                op = MathUtil.FeetConvert2Meter(Math.Min(curve.GetEndPoint(0).Z, curve.GetEndPoint(1).Z));
            }
            else
            {
                //# 类似天棚图元这种图元，通过BoundingBox求出高程
                BoundingBoxXYZ bb = element.get_BoundingBox(null);
                op = (bb.Min.Z + bb.Max.Z) / 2 * ExportUtils.MSCALE;
            }

            return op;
        }

        /// <summary>
        /// 得到图元的顶底高程
        /// </summary>
        /// <param name="element"></param>
        /// <param name="dTop">输出顶高程</param>
        /// <param name="dBottom">输出底高程</param>
        protected virtual void getTopBottom(Element element, ref double dTop, ref double dBottom)
        {
            // Results are cached in minElev/maxElev, which are reset only at construction. Once
            // set, later calls on the same instance return the cached values even for a different
            // element. Any exception is swallowed, leaving dTop and dBottom as they were passed
            // in.
            try
            {
                // Recomputes only while either value still holds its initial sentinel.
                if (minElev.Equals(double.MaxValue) || maxElev.Equals(double.MinValue))
                {
                    List<Solid> solids = new List<Solid>();
                    List<Mesh> meshs = new List<Mesh>();
                    GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);

                    // With no solids the bounding box is used; if it is null too, the sentinels
                    // come back as dTop = double.MinValue and dBottom = double.MaxValue.
                    if (solids.Count < 1)
                    {
                        BoundingBoxXYZ xyz = element.get_BoundingBox(null);

                        if (xyz != null)
                        {
                            maxElev = xyz.Max.Z * ExportUtils.MSCALE;
                            minElev = xyz.Min.Z * ExportUtils.MSCALE;
                        }
                    }
                    else
                    {
                        foreach (var solid in solids)
                        {
                            foreach (Face face in solid.Faces)
                            {
                                // Every face is triangulated, and its lowest and highest vertex Z
                                // values, scaled to meters, widen the running range.
                                double dZ = face.Triangulate().Vertices.Min(v => v.Z) * ExportUtils.MSCALE; // 米，注意单位转换
                                double dE = face.Triangulate().Vertices.Max(v => v.Z) * ExportUtils.MSCALE;

                                if (dZ < minElev)
                                {
                                    minElev = dZ;
                                }
                                if (dE > maxElev)
                                {
                                    maxElev = dE;
                                }
                            }
                        }
                    }
                }

                dTop = maxElev;
                dBottom = minElev;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Looks up a public method by name through reflection; false when the instance is null,
        /// the name is empty or no such method exists.
        /// </summary>
        public bool containMethod(object instance, string methodName)
        {
            if (instance != null && !string.IsNullOrEmpty(methodName))
            {
                var objMt = instance.GetType().GetMethod(methodName);
                return objMt != null;
            }
            return false;
        }

        /// <summary>
        /// Calls the named public method with value as its single argument; nothing happens if the
        /// instance is null, the name is empty or the method is absent.
        /// </summary>
        public void invokeMethod(object instance, string methodName, object value)
        {
            if (instance != null && !string.IsNullOrEmpty(methodName))
            {
                var objMt = instance.GetType().GetMethod(methodName);
                if (objMt != null)
                {
                    object[] param = { value };
                    objMt.Invoke(instance, param);
                }
            }

        }
    }
}
