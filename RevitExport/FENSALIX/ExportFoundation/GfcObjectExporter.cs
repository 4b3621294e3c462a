/*
 * Converts one drawing object (DrawObj) into GFC entities and writes them through the exporter's
 * GfcFileWriter. exportDrawObject drives the sequence: initialize, then createElement fills
 * _gfcElement, and exportElement writes it once per floor and aggregates it under that floor.
 * Next, createEdos clones the element once per shape from createShape, and exportEdo writes each
 * clone, links it to the floor and any parent, and records it in the caches. Finally each clone is
 * tied back to the main entity. State is shared across exporters through the ExportCacheManager
 * singleton and the ExportReportUtil exception list and per-type counts. _belongFloor and DrawObj
 * must be set before exportElement and exportEdo run.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCCore;
using Autodesk.Revit.UI;
using System.Linq;
using Revit2GFCControls;
using Revit2GFCOperation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Autodesk.Revit.DB.Architecture;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX.ExportFoundation
{
    public abstract partial class GfcObjectExporter<TGfcElement, TGfcShape> : IBaseExporter
        where TGfcElement : NGfc2Entity, ICloneable
        where TGfcShape : NGfc2Shape
    {
        /// <summary>
        /// Supplies the GfcFileWriter that every write in this class goes through, and the shared
        /// CoordinateGfcId used as a fallback local coordinate.
        /// </summary>
        protected GfcExporter _exporter;
        // 当前构件
        protected TGfcElement _gfcElement;
        /// <summary>
        /// -1 means no parent; exportEdo overwrites it for every edo with the result of
        /// getParendGfcId.
        /// </summary>
        protected int _hostGfcId = -1;
        protected GFloor _belongFloor;
        protected RevitData _curData;
        protected FamilyTag _curTag;
        /// <summary>
        /// Key for the per-type count updated in exportDrawObject's finally block, and stored on
        /// every geometry exception reported here.
        /// </summary>
        protected string _curGldType = string.Empty;
        protected Element _curElement;
        protected Document _curDoc;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="exporter"></param>
        public GfcObjectExporter(GfcExporter exporter)
        {
            _exporter = exporter;
        }
        #region 属性字段
        /// <summary>
        /// Untyped extra data for subclasses, which cast it to the type they expect.
        /// </summary>
        public object AttachProperty { get; set; }

        /// <summary>
        /// Source object of the export; most methods here dereference it without a null check, and
        /// only getParendGfcId tests it for null.
        /// </summary>
        public GDrawObject DrawObj { get; set; }
        #endregion

        #region 抽象方法
        protected abstract void createElement();
        /// <summary>
        /// 创建Gfc实体集合
        /// </summary>
        /// <returns></returns>
        protected abstract List<TGfcShape> createShape();
        #endregion

        #region 虚方法
        /// <summary>
        /// Writes the element type's name as a string entity and returns that entity's id.
        /// </summary>
        protected virtual int getName()
        {
            return GfcCommonExporter.ExportString(_exporter.GfcFileWriter, RevitController.ElementType(_curElement).Name);
        }
        /// <summary>
        /// Scans every RevitData for the one whose UniqueID equals DrawObj.Origin.DocId, then looks
        /// up the element's type tag in its ElementTransData. The first hit wins. The document is
        /// matched through DrawObj, not through the element argument; an empty string comes back
        /// when no data or tag matches.
        /// </summary>
        protected string getConcGradeDesc(Element element)
        {
            // 取构件类型名称
            FamilyTag tag = RevitController.ElementType(element);
            string concGrade = string.Empty;
            foreach (RevitData data in RevitModel.Current().RevitDataCollection)
            {
                if (data.UniqueID.CompareTo(DrawObj.Origin.DocId) == 0)
                {
                    if (data.ElementTransData.ContainsKey(tag))
                    {
                        concGrade = data.ElementTransData[tag].ConcGrade;
                        return concGrade;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 导出型材信息
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        protected int GetSection(GSectionProfile profile)
        {
            int id = -1;
            if (ExportCacheManager.GetInstance().ObjectIdToGfcId.ContainsKey((profile.UniqueId)))
            {
                return ExportCacheManager.GetInstance().ObjectIdToGfcId[profile.UniqueId];
            }
            id = GfcGeometryExporter.ExportSection(_exporter.GfcFileWriter, profile);
            ExportCacheManager.GetInstance().ObjectIdToGfcId[profile.UniqueId] = id;
            return id;
        }
        /// <summary>
        /// 导出材料信息
        /// </summary>
        /// <returns></returns>
        protected string getExportMaterialDesc()
        {
            var conc = getConcGradeDesc(DrawObj.Origin.RvtEle);
            var material = Revit2GFCCore.ElementTransformation.ElementTransUtility.GetMaterial(DrawObj.Origin.RvtEle);
            var spec = RevitController.ElementType(DrawObj.Origin.RvtEle).Name;
            return string.Format("{0}/{1}/{2}", conc, spec, material);
        }

        /// <summary>
        /// 获取构件所属楼层
        /// </summary>
        /// <returns></returns>
        protected virtual GFloor getGFloor()
        {
            var floorBelong = _curData.FloorBelongTable;
            foreach (var floorBp in floorBelong)
            {
                if (_curElement is Grid)
                {
                    if (!floorBp.Key.FirstFloor)
                    {
                        continue;
                    }
                    else
                    {
                        return floorBp.Key;
                    }
                }
                else
                {
                    var floorName = floorBp.Key;
                    if (floorBp.Value.Contains(_curElement.Id.IntegerValue))
                    {
                        return floorName;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 导出构件
        /// </summary>
        /// <returns></returns>
        protected virtual int exportElement()
        {
            int gfcId = -1;
            int key = _belongFloor.Id;
            if (ExportCacheManager.GetInstance().FloorToGfcEntityCache.ContainsKey(key)
   && ExportCacheManager.GetInstance().FloorToGfcEntityCache[key].ContainsKey(_gfcElement))
            {
                return ExportCacheManager.GetInstance().FloorToGfcEntityCache[key][_gfcElement];
            }
            gfcId = _exporter.GfcFileWriter.WriteEntity(_gfcElement);
            if (!ExportCacheManager.GetInstance().FloorToGfcEntityCache.ContainsKey(key))
            {
                ExportCacheManager.GetInstance().FloorToGfcEntityCache[key] = new Dictionary<NGfc2Entity, int>(GfcEntityEqualsComparer.Comparer);
            }
            ExportCacheManager.GetInstance().FloorToGfcEntityCache[key][_gfcElement] = gfcId;
            // Written only for a newly written entity, so a floor never aggregates the same entity
            // twice.
            NGfc2RelAggregates decomposes = new NGfc2RelAggregates();
            decomposes.setRelatingObject(key);
            decomposes.addRelatedObjects(gfcId);
            _exporter.GfcFileWriter.WriteEntity(decomposes);
            return gfcId;
        }
        /// <summary>
        /// 设置Edo
        /// </summary>
        /// <param name="edo">Edo对象</param>
        protected virtual void setEdo(ref TGfcElement edo)
        {
        }
        /// <summary>
        /// 创建Edos
        /// </summary>
        /// <returns>Edos集合</returns>
        protected virtual List<TGfcElement> createEdos()
        {
            var edos = new List<TGfcElement>();
            foreach (var shape in createShape())
            {
                // Cloned so that setEdo and setShape changes never touch _gfcElement, which is the
                // equality key in the floor cache.
                var gfcEdo = (TGfcElement)_gfcElement.Clone();
                setEdo(ref gfcEdo);
                gfcEdo.setShape(_exporter.GfcFileWriter.WriteEntity(shape));
                edos.Add(gfcEdo);
            }
            return edos;
        }
        /// <summary>
        /// Keeps only non-empty solids from DrawObj.Geometries and builds a single Brep body from
        /// them. If the body fails (-1), it reports the element once and returns an empty list, so
        /// no edo is created. With no usable solids it returns one shape that has no body.
        /// </summary>
        protected List<NGfc2SolidShape> createSolidShape()
        {
            var result = new List<NGfc2SolidShape>();
            var shape = new NGfc2SolidShape();
            var solidGeos = new List<Solid>();
            foreach (var geo in DrawObj.Geometries)
            {
                if (geo is Solid)
                {
                    var solid = geo as Solid;
                    // Solids with no edges or no faces carry no geometry to build a body from.
                    if (solid.Edges.Size == 0 || solid.Faces.Size == 0)
                        continue;
                    solidGeos.Add(geo as Solid);
                }
            }
            if (solidGeos.Count > 0)
            {
                int body = BrepGeometry.GetBrepBody(_exporter.GfcFileWriter, solidGeos);
                if (body == -1)
                {
                    var exceptionHead = "";
                    var exceptionTail = "图形不合法";
                    var ele = DrawObj.Origin.RvtEle;

                    // Linked-model reports include the linked project's name; host-model reports
                    // carry only the Revit id.
                    if (ele.Document.IsLinked)
                        exceptionHead = "链接模型:" + Revit2GFCControls.NavigationPage.Utility.GetProjectName(ele.Document) + ":RevitID:" +
                                        ele.Id.IntegerValue + exceptionTail;
                    else
                        exceptionHead = "主模型:RevitID:" + ele.Id.IntegerValue + exceptionTail;

                    var exception = new GfcExportException("导出异常", _curGldType, ele.Document.IsLinked,
                        exceptionHead,
                        ele.Id.IntegerValue);
                    // Compare-based check keeps one report per element even when the element is
                    // exported several times.
                    if (!ExportReportUtil.Exceptions.Any(x => x.Compare(exception)))
                    {
                        ExportReportUtil.Exceptions.Add(exception);
                    }
                    return result;
                }
                shape.setBody(body);
            }
            result.Add(shape);
            return result;
        }
        /// <summary>
        /// Reads geometry from the Revit element itself at Fine detail rather than from
        /// DrawObj.Geometries; openings also include non-visible objects. Failure handling and the
        /// no-solid result match createSolidShape().
        /// </summary>
        protected List<NGfc2SolidShape> createOriginSolidShape()
        {
            var result = new List<NGfc2SolidShape>();
            var shape = new NGfc2SolidShape();
            Element element = DrawObj.Origin.RvtEle;
            Options options = new Options();
            options.DetailLevel = ViewDetailLevel.Fine;
            if (element is Opening)
            {
                options.IncludeNonVisibleObjects = true;
            }
            GeometryElement geometry = element.get_Geometry(options);
            if (element is FamilyInstance)
            {
                FamilyInstance instance = element as FamilyInstance;
                // Original geometry is in the family's own coordinates, so the instance's total
                // transform is applied next to place it in the project.
                geometry = instance.GetOriginalGeometry(options);
                geometry = geometry.GetTransformed(instance.GetTotalTransform());
            }
            // Applied last for every element type, so family instances go family → project →
            // DrawObj.Origin.Transform.
            geometry = geometry.GetTransformed(DrawObj.Origin.Transform);
            List<Solid> solidGeos = new List<Solid>();
            List<Mesh> meshList = new List<Mesh>();
            // Only the collected solids feed the Brep body.
            GeometryUtil.CollectSolidAndMesh(geometry, ref solidGeos, ref meshList, false);
            if (solidGeos.Count > 0)
            {
                int body = BrepGeometry.GetBrepBody(_exporter.GfcFileWriter, solidGeos);
                if (body == -1)
                {
                    var exceptionHead = "";
                    var exceptionTail = "图形不合法";

                    if (element.Document.IsLinked)
                        exceptionHead = "链接模型:" + Revit2GFCControls.NavigationPage.Utility.GetProjectName(element.Document) + ":RevitID:" +
                                        element.Id.IntegerValue + exceptionTail;
                    else
                        exceptionHead = "主模型:RevitID:" + element.Id.IntegerValue + exceptionTail;

                    var exception = new GfcExportException("导出异常", _curGldType, element.Document.IsLinked,
                        exceptionHead,
                        element.Id.IntegerValue);
                    if (!ExportReportUtil.Exceptions.Any(x => x.Compare(exception)))
                    {
                        ExportReportUtil.Exceptions.Add(exception);
                    }
                    return result;
                }
                shape.setBody(body);
            }
            result.Add(shape);
            return result;
        }


        /// <summary>
        /// Filters solids like createSolidShape() but reports and places using the given element.
        /// Family instances get a local coordinate built from the transform. Without any solid it
        /// falls back to ExportBody from the element with _curData.Transform and the exporter's
        /// shared coordinate system.
        /// </summary>
        protected List<NGfc2SolidShape> createSolidShape(Element element, Transform transform, bool isStair = false)
        {
            var result = new List<NGfc2SolidShape>();
            var shape = new NGfc2SolidShape();
            var solidGeos = new List<Solid>();
            foreach (var geo in DrawObj.Geometries)
            {
                if (geo is Solid)
                {
                    var solid = geo as Solid;
                    if (solid.Edges.Size == 0 || solid.Faces.Size == 0)
                        continue;
                    solidGeos.Add(geo as Solid);
                }
            }
            if (solidGeos.Count > 0)
            {
                int body = BrepGeometry.GetBrepBody(_exporter.GfcFileWriter, solidGeos);
                if (body == -1)
                {
                    var exceptionHead = "";
                    var exceptionTail = "图形不合法";

                    if (element.Document.IsLinked)
                        exceptionHead = "链接模型:" + Revit2GFCControls.NavigationPage.Utility.GetProjectName(element.Document) + ":RevitID:" + element.Id.IntegerValue + exceptionTail;
                    else
                        exceptionHead = "主模型:RevitID:" + element.Id.IntegerValue + exceptionTail;

                    var exception = new GfcExportException("导出异常", _curGldType, element.Document.IsLinked, exceptionHead, element.Id.IntegerValue);
                    if (!ExportReportUtil.Exceptions.Any(x => x.Compare(exception)))
                    {
                        ExportReportUtil.Exceptions.Add(exception);
                    }
                    return result;
                }
                shape.setBody(body);
                if (element is FamilyInstance)
                {
                    // Basis vectors pass unchanged; only the origin point is multiplied by
                    // ExportUtils.MMSCALE.
                    shape.setLocalCoordinate(GfcGeometryExporter.ExportCoordinates3d(_exporter.GfcFileWriter, transform.BasisX, transform.BasisY,
                    transform.BasisZ, transform.Origin * ExportUtils.MMSCALE));
                }
            }
            else
            {
                shape.setBody(GfcGeometryExporter.ExportBody(_exporter.GfcFileWriter, element, _curData.Transform, isStair));
                shape.setLocalCoordinate(_exporter.CoordinateGfcId);
            }

            result.Add(shape);
            return result;
        }

        #endregion

        #region 方法
        /// <summary>
        /// 获取父构件的GfcId
        /// </summary>
        /// <returns></returns>
        protected virtual int getParendGfcId()
        {
            if (DrawObj == null)
            {
                return -1;
            }
            string parentUniqueId = DrawObj.Parent;
            if (string.IsNullOrEmpty(parentUniqueId))
            {
                return -1;
            }
            if (ExportCacheManager.GetInstance().ObjectIdToGfcId.ContainsKey(parentUniqueId))
            {
                return ExportCacheManager.GetInstance().ObjectIdToGfcId[parentUniqueId];
            }
            return -1;
        }
        /// <summary>
        /// Writes the edo, aggregates it under the floor, and nests it under the parent when one is
        /// found. The first edo's id and floor are recorded per UniqueId. Later edos of the same
        /// DrawObj do not overwrite them: with three shapes, the cache keeps the first edo's id.
        /// </summary>
        protected virtual int exportEdo(TGfcElement gfcEdo)
        {
            var gfcId = _exporter.GfcFileWriter.WriteEntity(gfcEdo);
            var floorId = _belongFloor.Id;
            NGfc2RelAggregates floorEdo = new NGfc2RelAggregates();
            floorEdo.setRelatingObject(floorId);
            floorEdo.addRelatedObjects(gfcId);
            _exporter.GfcFileWriter.WriteEntity(floorEdo);
            NGfc2RelNests neatE = new NGfc2RelNests();
            _hostGfcId = getParendGfcId();
            if (_hostGfcId != -1)
            {
                neatE.setRelatingObject(_hostGfcId);
                neatE.addRelatedObjects(gfcId);
                _exporter.GfcFileWriter.WriteEntity(neatE);
            }
            if (!ExportCacheManager.GetInstance().ObjectIdToGfcId.ContainsKey(DrawObj.UniqueId))
            {
                ExportCacheManager.GetInstance().ObjectIdToGfcId[DrawObj.UniqueId] = gfcId;
            }
            //记录对象的楼层
            if (!ExportCacheManager.GetInstance().ObjectIdToFloor.ContainsKey(DrawObj.UniqueId))
            {
                ExportCacheManager.GetInstance().ObjectIdToFloor[DrawObj.UniqueId] = _belongFloor;
            }
            return gfcId;
        }
        /// <summary>
        /// gfc导出drawObj
        /// </summary>
        protected virtual void exportDrawObject()
        {
            //预处理
            initialize();
            try
            {
                int gfcId = -1;
                //创建主体
                createElement();
                //导出主体
                gfcId = exportElement();

                // 创建Edos
                var edos = createEdos();
                if (edos == null)
                {
                    return;
                }
                foreach (var gfcEdo in edos)
                {
                    int gfcEdoId = -1;
                    //导出edo
                    gfcEdoId = exportEdo(gfcEdo);
                    // Links each edo to the main entity id; when exportElement returned a cached
                    // id, the edos attach to that earlier entity.
                    NGfc2RelDefinesByElement definesByE = new NGfc2RelDefinesByElement();
                    definesByE.setRelatingElement(gfcId);
                    definesByE.addRelatedObjects(gfcEdoId);
                    _exporter.GfcFileWriter.WriteEntity(definesByE);
                }
                //后处理
                finalize();
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // Increments the count for this type, or starts it at 1 through AddGLDType.
                if (ExportReportUtil.GLDElementStatistics.ContainsKey(_curGldType))
                {
                    ExportReportUtil.GLDElementStatistics[_curGldType]++;
                }
                else
                {
                    ExportReportUtil.AddGLDType(_curGldType, 1);
                }
            }
        }
        /// <summary>
        /// 后处理
        /// </summary>
        protected virtual void finalize()
        { }
        /// <summary>
        /// 判断是否包含方法
        /// </summary>
        /// <param name="instance">实例</param>
        /// <param name="methodName">方法名</param>
        /// <returns></returns>
        public static bool ContainMethod(object instance, string methodName)
        {
            if (instance != null && !string.IsNullOrEmpty(methodName))
            {
                System.Reflection.MethodInfo method = instance.GetType().GetMethod(methodName);
                return method != null;
            }
            return false;
        }
        /// <summary>
        /// 调用方法
        /// </summary>
        /// <param name="instance">实例</param>
        /// <param name="methodName">方法名</param>
        /// <param name="value">参数</param>
        public static void InvokeMethod(object instance, string methodName, object value)
        {
            if (instance != null && !string.IsNullOrEmpty(methodName))
            {
                System.Reflection.MethodInfo method = instance.GetType().GetMethod(methodName);
                if (method != null)
                {
                    object[] parametes = new object[] { value };
                    method.Invoke(instance, parametes);
                }
            }
        }
        #endregion
    }
}
