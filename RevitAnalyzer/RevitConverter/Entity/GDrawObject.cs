/*
 * Base draw object that links Revit geometry to the cached element it came from, for drawing and
 * for matching review results. It owns a geometry list, lazily computes and caches a bounding
 * outline from those solids or from the element itself, and can rebuild a solid from serialized
 * extrusion data. Serialize and Deserialize extend GObject's string dictionary with element type,
 * parent, creation data and material. IsValid checks that the source element still exists in the
 * current document.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitGeometryUtil;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using RevitAnalyzer.Utility;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// 绘图数据对象
    /// 绘图前，需要填充 几何信息 几何对象、Element以将绘制图形上的构件信息与ACC审查信息建立联系
    /// </summary>
    public class GDrawObject:GObject
    {
        /// <summary>
        /// geometry对象
        /// </summary>
        private List<GeometryObject> _geometries = new List<GeometryObject>();
        //标识
        protected UniqueIdentifier _identify;
        //包围盒数据
        protected Outline _outline;
        /// <summary>
        /// 父图元
        /// </summary>
        private string _parent = string.Empty;
        /// <summary>
        /// 扩展属性
        /// </summary>
        private Dictionary<string, Object> extendProperties = new Dictionary<string, Object>();
        /// <summary>
        /// 原材质名
        /// </summary>
        private string _originalMaterial = "无";
        /// <summary>
        ///主构造函数
        /// </summary>
        /// <param name="obj"></param>
        public GDrawObject(GCacheObject obj, IList<GeometryObject> geometies)
        {
            // The geometries are copied into this object's own list, so later changes to the
            // caller's list do not affect it.
            this.Geometries.Clear();
            this.Geometries.AddRange(geometies);
            this.Origin = obj;
            // Subclass constructors run after this and often replace this raw type with a more
            // specific one.
            this.ElementType = obj.ElementType;
        }
        /// <summary>
        /// 用于序列化与反序列化使用
        /// </summary>
        public GDrawObject()
        {
        }
        /// <summary>
        /// 获取图形唯一标识
        /// 用于ACC审查中与审查项匹配
        /// </summary>
        /// <returns></returns>
        public virtual UniqueIdentifier GetIdentify()
        {
            // A subclass-set _identify takes priority; otherwise a new identifier is built from
            // Origin on every call and not cached.
            if (this._identify != null) return this._identify;
            //此处为基础图形对象获取标识，主要依据Element对象：Construct
            return new UniqueIdentifier(this.Origin);
        }

        /// <summary>
        /// 父图元
        /// </summary>
        public string Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// 扩展属性
        /// </summary>
        public Dictionary<string, Object> ExtendProperties
        {
            get { return extendProperties; }
            private set { extendProperties = value; }
        }
        /// <summary>
        /// 图元构件类型
        /// </summary>
        public GElementType ElementType { get; set; }
        /// <summary>
        /// 设置绘制对象信息
        /// </summary>
        /// <param name="obj"></param>
        public virtual void SetOrigin(GCacheObject obj)
        {
            this.Origin = obj;
        }
        /// <summary>
        /// 绘图使用缓存对象
        /// </summary>
        public GCacheObject Origin { get; protected set; }

        /// <summary>
        /// geometry对象
        /// </summary>
        public List<GeometryObject> Geometries { 
            get { return _geometries; }
            private set { _geometries = value; }
        }
        /// <summary>
        /// 原材质名
        /// </summary>
        public string OriginalMaterial { get { return _originalMaterial; } set { _originalMaterial = value; } }
        /// <summary>
        /// 创建体创建信息
        /// </summary>
        public IGSolidCreation SolidCreation { get; set; }
        /// <summary>
        /// 获取包围盒
        /// </summary>
        /// <returns></returns>
        public virtual Outline GetOutline()
        {
            // The outline is computed once and then cached, so later changes to Geometries or a
            // later ApplyTransform do not update it.
            if (_outline != null) return _outline;
            //计算包围盒
            List<double> vx = new List<double>();
            List<double> vy = new List<double>();
            List<double> vz = new List<double>();
            foreach (GeometryObject geo in this.Geometries)
            {
                // Only Solid objects contribute; curves, meshes and other geometry are ignored.
                if (geo is Solid)
                {
                    Solid solid = geo as Solid;
                    //构造包围盒数据
                    BoundingBoxXYZ box = solid.GetBoundingBox();
                    // Box Min and Max are local to the box's own transform, so they are mapped
                    // into model coordinates before their coordinates are collected.
                    var min = box.Transform.OfPoint(box.Min);
                    var max = box.Transform.OfPoint(box.Max);
                    vx.Add(min.X); vy.Add(min.Y); vz.Add(min.Z);
                    vx.Add(max.X); vy.Add(max.Y); vz.Add(max.Z);
                    box.Dispose();
                }
            }
            // No solids were found, so the element's own bounding box is used, moved by the cache
            // object's transform; this needs Origin and its element to be present.
            if (vx.Count < 1) {
                //此处如果没找到Geometry对象则直接Repare一个
                BoundingBoxXYZ bbox = this.Origin.RvtEle.get_BoundingBox(null);
                this._outline = new Outline(
                    this.Origin.Transform.OfPoint(bbox.Min)
                    , this.Origin.Transform.OfPoint(bbox.Max)
                        );

                return this._outline;
            }
            // After sorting, the first and last value on each axis are the overall min and max.
            // For example, boxes spanning x 0–2 and 1–5 give vx {0,1,2,5}, so the outline runs
            // from x 0 to x 5.
            vx.Sort(); vy.Sort(); vz.Sort();
            this._outline = new Outline(new XYZ(vx.First(), vy.First(), vz.First()), new XYZ(vx.Last(), vy.Last(), vz.Last()));
            return this._outline;
        }

        ///应用矩阵变换
        public virtual void ApplyTransform(Transform mat)
        {
            //创建体必须存在
            if (this.SolidCreation != null)
            {
                // Only the creation data is transformed; Geometries and any cached outline keep
                // their old positions.
                this.SolidCreation.ApplyTransform(mat);
            }
        }
        /// <summary>
        /// 构件比较：用于Sort排序，同时具有相同构件类型的对象将集中排列
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int CompareByElementType(GDrawObject x, GDrawObject y)
        {
            // Orders by the enum's underlying value, so a List.Sort with this comparison groups
            // equal element types together.
            if (x.ElementType < y.ElementType)
            {
                return -1;
            }
            else if (x.ElementType == y.ElementType)
            {
                return 0;
            }
            else { return 1; }
        }
        #region 序列化与反序列化主接口
        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> Serialize()
        {
            var result = new Dictionary<string, string>(base.Serialize());
            result["构件类型"] = this.ElementType.ToString();
            result["父图元"] = this.Parent;
            //具有几何对象则需要序列化
            if (SolidCreation != null)
            {
                String retValue = this.SolidCreation.Serialize();
                result["创建体信息"] = retValue;
            }
            result["原材质"] = this.OriginalMaterial;
            return result;
        }

        /// <summary>
        /// 反序列化
        /// 标准化对象的基础数据通过缓存对象反序列化
        /// </summary>
        /// <param name="info"></param>
        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            if (info.ContainsKey("构件类型"))
            {
                // Enum.Parse throws if the stored name is not a GElementType member.
                this.ElementType = (GElementType)Enum.Parse(typeof(GElementType), info["构件类型"]);
            }
            if (info.ContainsKey("父图元"))
            {
                this.Parent = info["父图元"];
            }
            if (info.ContainsKey("创建体信息"))
            {
                // Creation data is always read back as an extrusion, whatever type produced it.
                GExtrusionSolidCreation sc =
                    new GExtrusionSolidCreation();
                if (sc.DeSerialize(info["创建体信息"]))
                {
                    this.SolidCreation = sc;
                    //后续创建体基于矩阵的操作请调用该属性的ApplyTransform方法
                    Solid so = this.SolidCreation.CreateSolid();
                    // A successful rebuild replaces all geometries with the single new solid; if
                    // CreateSolid returns null the old list is kept.
                    if (null != so)
                    {
                        this.Geometries.Clear();
                        Geometries.Add(so);
                    }

                }
            }
            if (info.ContainsKey("原材质"))
            {
                this.OriginalMaterial = info["原材质"];
            }
        }
        #endregion
        /// <summary>
        /// 标记是否有效
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            if (this.Origin == null) return false;
            // DocId -1 skips the document lookup; any other id must still resolve to a valid
            // element in the current document.
            if (this.Origin.DocId != -1)
            {
                ElementId id = new ElementId(this.Origin.DocId);
                Autodesk.Revit.DB.Document doc = RevitModel.Current().CurDocument;
                Element element = doc.GetElement(id);
                if (element == null || !element.IsValidObject) return false;
            }
            // The cached element itself must also still be valid, whatever the document lookup
            // returned.
            if (!this.Origin.RvtEle.IsValidObject) return false;
            return true;
        }
    }
}
