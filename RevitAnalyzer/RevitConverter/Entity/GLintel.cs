/*
 * Represents a lintel drawn as a line object, with data about its host: insertion point, width,
 * wall thickness and host curve. It also holds start, end and top values, a section width and a
 * flag for whether it has been calculated. The constructor marks it uncalculated and tags it as a
 * normal lintel only for a cached Lintel type. Convert takes over geometry from another line
 * object. Serialize and Deserialize write and read the extra values as strings in the base
 * key–value map, using GeometrySerializer for the point and the curve.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.Utility;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GLintel : GLineDrawObject
    {
        public GLintel(GCacheObject cacheObj, IList<GeometryObject> geometies)
            : base(cacheObj, geometies)
        {
            this.IsCal = false;
            GElementType type = cacheObj.ElementType;
            // Other cached types leave ElementType as None.
            if (type == GElementType.Lintel)
            {
                this.ElementType = GElementType.Normal_Lintel;
            }
            else
            {
                this.ElementType = GElementType.None;
            }
        }

        //转换
        public void Convert(GLineDrawObject lineObject)
        {
            // Only these six geometry fields are replaced; the host data, the top values and IsCal
            // keep their current values.
            ActualCurve = lineObject.ActualCurve;
            MinElev = lineObject.MinElev;
            Profile = lineObject.Profile;
            StartElevation = lineObject.StartElevation;
            EndElevation = lineObject.EndElevation;
            AxisOffset = lineObject.AxisOffset;
        }

        //序列化
        public override Dictionary<string, string> Serialize()
        {
            // The base map is copied so the lintel keys are added to a new dictionary.
            Dictionary<string, string> dic = new Dictionary<string, string>(base.Serialize());
            dic["插入点"] = GeometrySerializer.SerializePoint(this.HostInsertPt);
            dic["宽度"] = HostWidth.ToString();
            dic["厚度"] = HostWallThickness.ToString();
            dic["迹线"] = GeometrySerializer.SerializeCurve(HostCurve);
            dic["起点顶标高"] = this.StartLength.ToString();
            dic["终点顶标高"] = this.EndLength.ToString();
            dic["顶面顶标高"] = this.TopElev.ToString();
            // bool.ToString gives "True" or "False", which bool.Parse in Deserialize reads back.
            dic["过梁是否已经计算过"] = this.IsCal.ToString();
            dic["截面宽度"] = this.SectionWidth.ToString();
            return dic;
        }

        //反序列化
        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            // Each key is optional: an absent key leaves its property as it is.
            if (info.ContainsKey("迹线"))
            {
                // The host curve and insert point are rebuilt from the strings GeometrySerializer
                // produced in Serialize.
                this.HostCurve = GeometrySerializer.DeserializeCurve(info["迹线"]);
            }
            if (info.ContainsKey("插入点"))
            {
                this.HostInsertPt = GeometrySerializer.DeserializePoint(info["插入点"]);
            }
            if (info.ContainsKey("宽度"))
            {
                double hostWidth = 0;
                // double.ToString and Double.TryParse both use the current culture, and a value
                // that fails to parse becomes 0.
                Double.TryParse(info["宽度"], out hostWidth);
                this.HostWidth = hostWidth;
            }
            if (info.ContainsKey("厚度"))
            {
                double hostWallThickness = 0;
                Double.TryParse(info["厚度"], out hostWallThickness);
                this.HostWallThickness = hostWallThickness;
            }

            if (info.ContainsKey("起点顶标高"))
            {
                double startLength = 0;
                Double.TryParse(info["起点顶标高"], out startLength);
                this.StartLength = startLength;
            }

            if (info.ContainsKey("终点顶标高"))
            {
                double endLength = 0;
                Double.TryParse(info["终点顶标高"], out endLength);
                this.EndLength = endLength;
            }

            if (info.ContainsKey("顶面顶标高"))
            {
                double topElev = 0;
                Double.TryParse(info["顶面顶标高"], out topElev);
                this.TopElev = topElev;
            }
            if (info.ContainsKey("过梁是否已经计算过"))
            {
                // Unlike the numeric fields, bool.Parse throws FormatException for text other than
                // True or False (case-insensitive).
                this.IsCal = bool.Parse(info["过梁是否已经计算过"]);
            }

            if (info.ContainsKey("截面宽度"))
            {
                this.SectionWidth = GSerializer.DeserializDouble(info["截面宽度"]);
            }         
        }

        /// <summary>
        /// 插入点
        /// </summary>
        public XYZ HostInsertPt
        {
            get;
            set;
        }
        /// <summary>
        /// 宽度
        /// </summary>

        public double HostWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 厚度
        /// </summary>
        public double HostWallThickness
        {
            get;
            set;
        }
        /// <summary>
        /// 墙迹线
        /// </summary>
        public Curve HostCurve
        {
            get;
            set;
        }

        /// <summary>
        /// 起点的顶标高
        /// </summary>
        public double StartLength
        {
            get;
            set;
        }

        /// <summary>
        /// 终点的顶标高
        /// </summary>
        public double EndLength
        {
            get;
            set;
        }

        /// <summary>
        /// 顶面的顶标高
        /// </summary>
        public double TopElev
        {
            get;
            set;
        }

        /// <summary>
        /// 是否已经计算过
        /// </summary>
        public bool IsCal
        {
            get;
            set;
        }


        /// <summary>
        /// 截面宽度
        /// </summary>
        public double SectionWidth
        {
            get;
            set;
        }
    }
}
