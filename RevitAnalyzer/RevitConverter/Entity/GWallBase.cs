/*
 * Base for wall-like entities, holding a path curve, thickness, tilt, optional arc data and the
 * four bottom and top corner points at the start and end. Orientation gives a unit normal from the
 * curve, and Reverse flips the curve together with its end points so they stay matched. Serialize
 * and Deserialize move these values through the shared string dictionary, with only the arc data
 * optional.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// 墙基类
    /// </summary>
    public class GWallBase:GDrawObject
    {
        public GWallBase(CommonEntity.GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
        {
        }
        public GWallBase()
        {
        }

        /// <summary>
        /// 弧墙信息
        /// </summary>
        public Arc ArcInfo { get; set; }
        /// <summary>
        /// 墙倾斜度
        /// </summary>
        public double Tilt { get; set; }
        /// <summary>
        /// 墙位置
        /// </summary>
        public Curve Location { get; set; }
        /// <summary>
        /// 墙厚度
        /// </summary>
        public double Thickness { get; set; }
        /// <summary>
        /// 墙起点底标高
        /// </summary>
        public XYZ StartBottomPt { get; set; }
        /// <summary>
        /// 墙起点顶标高
        /// </summary>
        public XYZ StartTopPt { get; set; }
        /// <summary>
        /// 墙终点底标高
        /// </summary>
        public XYZ EndBottomPt { get; set; }
        /// <summary>
        /// 墙终点顶标高
        /// </summary>
        public XYZ EndTopPt { get; set; }
        /// <summary>
        /// 墙方向：由曲线的起点到末端
        /// </summary>
        /// <returns></returns>
        public XYZ Orientation()
        {
            // Starts as the zero vector, which is what gets normalized when Location is neither an
            // Arc nor a Line.
            XYZ orin = XYZ.Zero;
            XYZ start = Location.GetEndPoint(0);
            XYZ end = Location.GetEndPoint(1);

            if (Location is Arc)
            {
                // For an arc this points inward, from the start point toward the centre, the
                // opposite sense to GDado's outward vector.
                orin = (Location as Arc).Center - start;
            }
            else if (Location is Line)
            {
                XYZ direction = (end - start).Normalize();

                // Rotating +90° about Z turns direction (1,0,0) into (0,1,0), so the normal is to
                // the left of the path seen from above.
                orin = Transform.CreateRotation(XYZ.BasisZ, Math.PI / 2).OfVector(direction);
            }
            return orin.Normalize();
        }

        /// <summary>
        /// Backs Interior and starts true, whereas GDado starts false.
        /// </summary>
        private bool _interior = true;
        /// <summary>
        /// 判断是否是外墙
        /// </summary>
        public bool Interior
        {
            get { return _interior; }
            set { _interior = value; }
        }
        public override Dictionary<string, string> Serialize()
        {
            var result = new Dictionary<string, string>(base.Serialize());
            result["起点顶标高"] = Utility.GeometrySerializer.SerializePoint(this.StartTopPt);
            result["起点底标高"] = Utility.GeometrySerializer.SerializePoint(this.StartBottomPt);
            result["终点底标高"] = Utility.GeometrySerializer.SerializePoint(this.EndBottomPt);
            result["终点顶标高"] = Utility.GeometrySerializer.SerializePoint(this.EndTopPt);
            result["厚度"] = this.Thickness.ToString();
            result["斜度"] = this.Tilt.ToString();
            result["迹线"] = Utility.GeometrySerializer.SerializeCurve(this.Location);
            // Arc data is written only when present, matching the optional read in Deserialize.
            if (null != this.ArcInfo)
            {
               result["起拱信息"]= Utility.GeometrySerializer.SerializeCurve(this.ArcInfo);
            }
            result["内外部标记"] = Convert.ToString(this.Interior);
            return result;
        }

        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            // Every key except the arc data is read with the indexer and must exist or a
            // KeyNotFoundException is thrown.
            this.StartTopPt = Utility.GeometrySerializer.DeserializePoint(info["起点顶标高"]);
            this.StartBottomPt = Utility.GeometrySerializer.DeserializePoint(info["起点底标高"]);
            this.EndBottomPt = Utility.GeometrySerializer.DeserializePoint(info["终点底标高"]);
            this.EndTopPt = Utility.GeometrySerializer.DeserializePoint(info["终点顶标高"]);
            this.Thickness = Utility.GSerializer.DeserializDouble(info["厚度"]);
            this.Location = Utility.GeometrySerializer.DeserializeCurve(info["迹线"]);
            this.Tilt = Utility.GSerializer.DeserializDouble(info["斜度"]);
            if (info.ContainsKey("起拱信息"))
            {
                // A stored curve that is not an Arc gives null here.
                this.ArcInfo= Utility.GeometrySerializer.DeserializeCurve(info["起拱信息"]) as Arc;
            }
            this.Interior = Convert.ToBoolean(info["内外部标记"]);
        }

        /// <summary>
        /// 反转墙方向，交换起点与终点的底标高和顶标高
        /// </summary>
        public void Reverse()
        {
            //调整方向
            this.Location = this.Location.CreateReversed();
            // The end points are swapped after the curve is reversed, so each start and end pair
            // stays with the matching curve end; Location must be non-null.
            var i = this.StartBottomPt;
            var j = this.StartTopPt;
            this.StartBottomPt = this.EndBottomPt;
            this.StartTopPt = this.EndTopPt;
            this.EndBottomPt = i;
            this.EndTopPt = j;
        }
    }
}
