/*
 * Holds a snapshot of one cached element that is used to detect changes: its bounding box,
 * insertion point, summed solid volume and area, element type, and name, material and
 * concrete-grade strings. The snapshot is built from a GCacheObject or filled from a string
 * dictionary through Deserialize. Serialize and Deserialize use the same Chinese keys, so a stored
 * snapshot can be read back. Clone copies the fields into a new instance, and IsValid tells
 * whether the underlying element and its link can still be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using Revit2GFCOperation;
using Revit2GFCCore;
using Revit2GFCCore.ElementTransformation;
using Revit2GFCModel;
using RevitAnalyzer.RevitConverter;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.Utility;

namespace RevitAnalyzer.RevitMonitor.Entity
{
    /// <summary>
    /// 监控对象
    /// </summary>
    public class GMonitorObject:GObject
    {
        #region 属性

        /// <summary>
        /// 包围盒
        /// </summary>
        public BoundingBoxXYZ BoundingBox { get; set; }
        /// <summary>
        /// 表面积
        /// </summary>
        public double SurfaceArea { get; set; }
        /// <summary>
        /// 体积
        /// </summary>
        public double Volumne { get; set; }
        /// <summary>
        /// 插入点
        /// </summary>
        public XYZ InsertPt { get { return _insertPt; } set { _insertPt = value; } }
        /// <summary>
        /// The insertion point starts at the origin, so it is never null when the element has no
        /// bounding box.
        /// </summary>
        private XYZ _insertPt = XYZ.Zero;
        /// <summary>
        /// 旋转角度，单位为°
        /// </summary>
        public double Angle { get; set; }
        /// <summary>
        /// 族名称
        /// </summary>
        public string ElementNameDesc { get; set; }
        /// <summary>
        /// 材料
        /// </summary>
        public string MaterialDesc { get; set; }
        /// <summary>
        /// 混凝土等级
        /// </summary>
        public string ConcGradeDesc { get; set; }
        public GElementType CurElementType { get; set; }

        /// <summary>
        /// Never set in the constructor; besides Clone copying it, it only gets a value from outside or
        /// from Deserialize, so Serialize may write a null transform.
        /// </summary>
        public Transform linkMat { get; set; }//链接模型的转换矩阵，用于将链接模型转换到宿主模型空间坐标系

        /// <summary>
        /// 构件对象方便计算
        /// </summary>
        public GCacheObject CurObj { get; set; }
        #endregion





        #region 构造函数
        /// <summary>
        /// CurObj is assigned first because getConcGradeDesc, called at the end, reads
        /// CurObj.DocId.
        /// </summary>
        public GMonitorObject(GCacheObject obj)
        {
            CurObj = obj;
            Element element = CurObj.RvtEle;
            // This is the element's box in its own document's coordinates; it is not transformed
            // by linkMat.
            BoundingBox = element.get_BoundingBox(null);
            if (BoundingBox != null)
            {
                InsertPt = RevitGeometryUtil.GeometryUtil.MidPoint(BoundingBox.Max, BoundingBox.Min);
            }

            // Volume and area are summed over every Solid among the geometry objects, and other
            // geometry is ignored. For example, two solids of 2.0 and 3.5 give a Volumne of 5.5.
            foreach (var it in CurObj.GetGeometryObjects())
            {
                if (it is Solid)
                {
                    var solid = it as Solid;
                    Volumne += solid.Volume;
                    SurfaceArea += solid.SurfaceArea;
                }
            }
            // This constructor always sets the angle to 0, so angle comparisons only differ when a
            // value came from Deserialize or was set from outside.
            Angle = 0;
            CurElementType = obj.ElementType;
            ElementNameDesc = RevitController.ElementType(element).Name;
            MaterialDesc = ElementTransUtility.GetMaterial(element);
            ConcGradeDesc = getConcGradeDesc(element);
        }

        /// <summary>
        /// A parameterless constructor is required because Deserialize fills an empty object and
        /// clone&lt;T&gt; uses new T().
        /// </summary>
        public GMonitorObject()
        {
        }
        #endregion

        #region 方法
        public virtual GMonitorObject Clone()
        {
            return clone<GMonitorObject>();
        }
        /// <summary>
        /// This is a shallow copy: CurObj, BoundingBox, InsertPt and linkMat are shared with the
        /// source. Because _identify is not copied, the copy's GetIdentify builds a new identifier
        /// from CurObj.
        /// </summary>
        protected T clone<T>() where T : GMonitorObject, new()
        {
            T obj = new T();
            obj.CurObj = CurObj;
            obj.BoundingBox = BoundingBox;
            obj.SurfaceArea = SurfaceArea;
            obj.Volumne = Volumne;
            obj.InsertPt = InsertPt;
            obj.Angle = Angle;
            obj.ElementNameDesc = ElementNameDesc;
            obj.MaterialDesc = MaterialDesc;
            obj.ConcGradeDesc = ConcGradeDesc;
            obj.CurElementType = CurElementType;
            obj.CurObj = CurObj;
            obj.linkMat = linkMat;
            return obj;
        }

        /// <summary>
        /// Returns the stored identifier if there is one; otherwise it builds a new identifier from
        /// CurObj on every call.
        /// </summary>
        public virtual UniqueIdentifier GetIdentify()
        {
            if (_identify != null)
                return _identify;
            return new UniqueIdentifier(CurObj);
        }

        /// <summary>
        /// Each key written here must match the key read in Deserialize, or that field is lost on a
        /// round trip.
        /// </summary>
        public override Dictionary<string, string> Serialize()
        {
            var info = base.Serialize();
            info["体积"] = Volumne.ToString();
            info["面积"] = SurfaceArea.ToString();

            if (InsertPt != null)
            {
                info["插入点"] = GeometrySerializer.SerializePoint(InsertPt);
            }
            if (BoundingBox != null)
            {
                info["包围盒"] = GeometrySerializer.SerializeBoundingBoxXYZ(BoundingBox);
            }
            info["旋转角度"] = Angle.ToString();
            info["监控的材质"] = MaterialDesc;
            info["构件类型"] = CurElementType.ToString();
            info["监控的族名称"] = ElementNameDesc;
            info["监控的混凝土等级"] = ConcGradeDesc;
            info["链接模型变换矩阵"] = GeometrySerializer.SerializeTransform(linkMat);
            return info;
        }

        /// <summary>
        /// A key that is absent leaves the field's current value unchanged, so an old dictionary
        /// with fewer keys still loads.
        /// </summary>
        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            if (info.ContainsKey("体积"))
            {
                double val = 0;
                // If parsing fails, val is left at 0, so a malformed number loads as zero instead
                // of throwing.
                double.TryParse(info["体积"], out val);
                Volumne = val;
            }
            if (info.ContainsKey("面积"))
            {
                double val = 0;
                double.TryParse(info["面积"], out val);
                SurfaceArea = val;
            }

            if (info.ContainsKey("插入点"))
            {
                InsertPt = GeometrySerializer.DeserializePoint(info["插入点"]);
            }
            if (info.ContainsKey("包围盒"))
            {
                BoundingBox = GeometrySerializer.DeserializeBoundingBoxXYZ(info["包围盒"]);
            }

            if (info.ContainsKey("旋转角度"))
            {
                double val = 0;
                double.TryParse(info["旋转角度"], out val);
                Angle = val;
            }
            if (info.ContainsKey("监控的材质"))
            {
                MaterialDesc = info["监控的材质"];
            }
            if (info.ContainsKey("构件类型"))
            {
                // Enum.Parse throws if the stored name is not a GElementType member.
                CurElementType = (GElementType)Enum.Parse(typeof(GElementType), info["构件类型"]);
            }
            if (info.ContainsKey("监控的族名称"))
            {
                ElementNameDesc = info["监控的族名称"];
            }
            if (info.ContainsKey("监控的混凝土等级"))
            {
                ConcGradeDesc = info["监控的混凝土等级"];
            }
            if (info.ContainsKey("链接模型变换矩阵"))
            {
                linkMat = GeometrySerializer.DeserializeTransform(info["链接模型变换矩阵"]);
            }
        }

        /// <summary>
        /// Returns the ConcGrade of the first RevitData whose UniqueID compares equal to
        /// CurObj.DocId and whose ElementTransData has an entry for this element's type. If no
        /// entry matches, it returns an empty string.
        /// </summary>
        protected string getConcGradeDesc(Element element)
        {
            var familyTag = RevitController.ElementType(element);
            string concGrade = String.Empty;
            foreach (var it in RevitModel.Current().RevitDataCollection)
            {
                if (it.UniqueID.CompareTo(CurObj.DocId) == 0 && it.ElementTransData.ContainsKey(familyTag))
                {
                    concGrade = it.ElementTransData[familyTag].ConcGrade;
                    return concGrade;
                }
            }
            return String.Empty;
        }
        /// <summary>
        /// The result joins grade, type name and material with slashes, for example
        /// "C30/TypeA/Concrete". If all three values are empty, it gives "//".
        /// </summary>
        public string GetExportMaterialDesc()
        {
            return String.Format("{0}/{1}/{2}", ConcGradeDesc, ElementNameDesc, MaterialDesc);
        }

        /// <summary>
        /// 监控对象是否有效。
        /// </summary>
        public bool IsValid()
        {
            // A snapshot without a cache object cannot be checked against the model, so it counts
            // as invalid.
            if (CurObj == null)
                return false;
            // Any DocId other than -1 is read as the element id of a link instance in the current
            // document; if that instance is gone, the object is invalid.
            if (CurObj.DocId != -1)
            {
                ElementId linkEleId = new ElementId(CurObj.DocId);
                var linkInstance = RevitModel.Current().CurDocument.GetElement(linkEleId);
                if (linkInstance == null || !linkInstance.IsValidObject)
                {
                    return false;
                }
            }
            // Finally, the element itself must still exist in its own document.
            if (!CurObj.RvtEle.IsValidObject)
            {
                return false;
            }
            return true;
        }
        #endregion

        private UniqueIdentifier _identify;
    }
}
