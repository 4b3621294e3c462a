/*
 * Represents a dado, a wall-like strip, as a draw object that stores its path curve, thickness,
 * height, axis offset, bottom corner points and an interior flag. Orientation derives a unit
 * normal from the path curve. Serialize and Deserialize round-trip these values through the shared
 * string dictionary, with points and curves encoded by GeometrySerializer.
 */
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Web;
using RevitAnalyzer.Utility;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GDado : GDrawObject
    {
        /// <summary>
        /// Both constructors force the Dado type, overriding whatever the base copied from the
        /// cache object.
        /// </summary>
        public GDado(CommonEntity.GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
        {
            this.ElementType = CommonEntity.GElementType.Normal_Dado;
        }
        /// <summary>
        /// Used for deserialization: no geometry or origin is attached, so Deserialize must fill
        /// the object.
        /// </summary>
        public GDado() {
            this.ElementType = CommonEntity.GElementType.Normal_Dado;
        }
        /// <summary>
        /// 轴线偏移
        /// </summary>
        public double AxisOffset { get; set; }
        /// <summary>
        /// 墙位置
        /// </summary>
        public Curve Location { get; set; }
        /// <summary>
        /// 墙厚度
        /// </summary>
        public double Thickness { get; set; }
        /// <summary>
        /// 墙高度
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// 墙起点底标高
        /// </summary>
        public XYZ StartBottomPt { get; set; }
        /// <summary>
        /// 墙终点底标高
        /// </summary>
        public XYZ EndBottomPt { get; set; }
        /// <summary>
        /// 判断是否是外墙
        /// </summary>
        private bool _interior = false;

        public bool Interior
        {
            get { return _interior; }
            set { _interior = value; }
        }
        /// <summary>
        /// 墙方向：由曲线的终点到起点
        /// </summary>
        /// <returns></returns>
        public XYZ Orientation()
        {
            XYZ orin = null;
            XYZ start = Location.GetEndPoint(0);
            XYZ end = Location.GetEndPoint(1);

            // Location must be an Arc or a Line; any other curve type leaves orin null before it
            // is normalized. An Arc gives the radial vector from its centre out to its start
            // point.
            if (Location is Arc)
            {
                orin = start - (Location as Arc).Center;
            }
            else if (Location is Line)
            {
                XYZ direction = (end - start).Normalize();
                // The unit direction from start to end and a quarter turn are passed to
                // GeometryUtil.CreateRotationClockwise to get the normal.
                orin = GeometryUtil.CreateRotationClockwise(direction, Math.PI / 2.0);
            }
            return orin.Normalize();
        }
        public override Dictionary<string, string> Serialize()
        {
            var result = new Dictionary<string, string>(base.Serialize());
            result["起点底标高"] = Utility.GeometrySerializer.SerializePoint(this.StartBottomPt);
            result["终点底标高"] = Utility.GeometrySerializer.SerializePoint(this.EndBottomPt);
            result["厚度"] = this.Thickness.ToString();
            result["迹线"] = Utility.GeometrySerializer.SerializeCurve(this.Location);
            result["高度"] = this.Height.ToString();
            result["轴线偏移"] = this.AxisOffset.ToString();
            // Written as "True"/"False" so that Convert.ToBoolean can read it back in Deserialize.
            result["内外部标记"] = Convert.ToString(this.Interior);
            return result;
        }

        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            // Every key is read with the indexer, so each must exist or a KeyNotFoundException is
            // thrown; unlike GBeam nothing here is optional.
            this.StartBottomPt = Utility.GeometrySerializer.DeserializePoint(info["起点底标高"]);
            this.EndBottomPt = Utility.GeometrySerializer.DeserializePoint(info["终点底标高"]);
            this.Thickness = GSerializer.DeserializDouble(info["厚度"]);
            this.Location = Utility.GeometrySerializer.DeserializeCurve(info["迹线"]);
            this.Height = GSerializer.DeserializDouble(info["高度"]);
            this.AxisOffset = GSerializer.DeserializDouble(info["轴线偏移"]);
            this.Interior = Convert.ToBoolean(info["内外部标记"]);
        }
    }
}
