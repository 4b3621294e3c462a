/*
 * Holds two solid-only roof exporters and two holders of shared export state. GfcRoofExporter
 * works from a Revit element, while GfcAbnormalRoofExporter works from the current draw object;
 * both leave attributes unset and rely on createSolidShape. RelationshipCenter is a lazily created
 * singleton of lookup maps and caches that ReleaseCaches empties between exports.
 * TempPassValueClass carries the coordinate id, the first floor id and the writer, which Release
 * closes.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Revit2GFCWriter;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX
{
    public class GfcRoofExporter : GfcEntityExporter<GfcRoof, NGfc2SolidShape>
    {
        public GfcRoofExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement(Element element, GFloor gFloor)
        {

        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            return createSolidShape(element, transform, false);
        }
    }

    public class GfcAbnormalRoofExporter : GfcObjectExporter<GfcRoof, NGfc2SolidShape>
    {
        public GfcAbnormalRoofExporter(GfcExporter exporter)
            : base(exporter)
        {

        }
        protected override void createElement()
        {

        }

        protected override List<NGfc2SolidShape> createShape()
        {
            return createSolidShape();
        }
    }

    public class RelationshipCenter
    {
        private static RelationshipCenter g_shipCenter;
        public Dictionary<string, string> Child2ParentRvtIdMap = new Dictionary<string, string>();
        public Dictionary<int, string> GfcId2RvtIdMap = new Dictionary<int, string>();
        //<楼层层底标高对应的层下面的所有图元<NGfcId,NGfcEntity>>
        public Dictionary<int, Dictionary<int, NGfc2Entity>> FloorElementMap = new Dictionary<int, Dictionary<int, NGfc2Entity>>();
        public Dictionary<string, int> StringCache = new Dictionary<string, int>();
        /// <summary>
        /// Keys are compared with GfcEntityEqualsComparer instead of the default equality.
        /// </summary>
        public Dictionary<braletor.objectbufnet.Entity, int> Caches = new Dictionary<braletor.objectbufnet.Entity, int>(GfcEntityEqualsComparer.Comparer);
        public Dictionary<string, PolySection> OpeningCaches = new Dictionary<string, PolySection>();
        public List<string> SumpCaches = new List<string>();

        private RelationshipCenter()
        {
        }

        public void ReleaseCaches()
        {
            Child2ParentRvtIdMap.Clear();
            GfcId2RvtIdMap.Clear();
            FloorElementMap.Clear();
            Caches.Clear();
            OpeningCaches.Clear();
            SumpCaches.Clear();
            StringCache.Clear();
        }

        public static RelationshipCenter GetInstance()
        {
            // The instance is created on the first call and reused afterwards; ReleaseCaches
            // empties its contents but keeps the instance.
            if (g_shipCenter == null)
            {
                g_shipCenter = new RelationshipCenter();
            }

            return g_shipCenter;
        }

        /// <summary>
        /// The entity written under this id on the floor (see GfcEntityExporter.getUnitId).
        /// </summary>
        public T GetGfcEntById<T>(int floorId, int gfcId) where T : NGfc2Entity
        {
            // Throws KeyNotFoundException if the floor or the id is absent, and returns null if
            // the stored entity is not a T.
            return FloorElementMap[floorId][gfcId] as T;
        }

        public void BuildParent2ChildMap(List<Revit2GFCModel.RevitData> listData, GfcModelExporter modelExporter)
        {
            try
            {
                var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                var parentChildMap = string.Empty;

                //系统信息添加parentChildMap(子图元ID-父图元ID)
                RevitModel.Current().ChildParentTable = RevitModel.Current().DocStorager.GetParentChildRelation();
                // Any exception is only written to debug output. If the read from document storage
                // fails, the previous map stays in place.
                Child2ParentRvtIdMap = RevitModel.Current().ChildParentTable;
            }
            catch (System.Exception exception)
            {
                System.Diagnostics.Debug.WriteLine(exception.Message + ":ObjectExporter " + exception.StackTrace);
            }
        }
    }

    /// <summary>
    /// 保存临时使用的下一个楼层、楼层标高
    /// </summary>
    public class TempPassValueClass
    {
        /// <summary>
        /// 坐标ID
        /// </summary>
        public int CoordinateId { get; set; }

        /// <summary>
        ///  第一个楼层ID
        /// </summary>
        public int FirstFloorId { get; set; }

        /// <summary>
        /// GfcFileWriter --需要关闭 释放资源
        /// </summary>
        public GfcWriter GfcFileWriter { get; set; }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Release()
        {
            // Does nothing when no writer was set, and leaves the property set after closing.
            if (GfcFileWriter != null)
            {
                GfcFileWriter.Close();
            }
        }
    }
}
