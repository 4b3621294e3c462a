/*
 * Adds the data of linear members to a draw object: the path curve, a section profile, a bottom
 * elevation, start and end top elevations, and an axis offset. Serialization writes the curve
 * through GeometrySerializer and the profile as a nested JSON dictionary. Deserialization rebuilds
 * the profile by creating an instance of the type name recorded inside that nested dictionary.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using System.Collections.Generic;
using RevitAnalyzer.Utility;
using System.Reflection;
using System.Web;
using System.Web.Script.Serialization;
using Autodesk.Revit.DB.Structure;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// 线形绘图数据
    /// </summary>
    public class GLineDrawObject : GDrawObject
    {
        public GLineDrawObject(GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
        {
            
        }
        /// <summary>
        /// 实际轨迹曲线
        /// </summary>
        public Curve ActualCurve { get; set; }
        /// <summary>
        /// 底面底标高
        /// </summary>
        public double MinElev { get; set; }
        /// <summary>
        /// 主截面参数
        /// </summary>
        public GSectionProfile Profile { get; set; }
        /// <summary>
        /// 起点顶标高
        /// </summary>
        public double StartElevation { get; set; }
        /// <summary>
        /// 终点顶标高
        /// </summary>
        public double EndElevation { get; set; }
        /// <summary>
        /// 轴线偏移
        /// </summary>
        public double AxisOffset { get; set; }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> Serialize()
        {
            var result = new Dictionary<string, string>(base.Serialize());
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // Curve and profile are written only when set, so their keys may be missing and
            // Deserialize treats them as optional.
            if (null != this.ActualCurve)
            {

                result["迹线"] = Utility.GeometrySerializer.SerializeCurve(this.ActualCurve);
            }
            if (this.Profile != null)
            {
                // The profile's own dictionary is stored as one JSON string under a single key.
                result["截面信息"] = jsonSerializer.Serialize(this.Profile.Serialize());
            }
            result["底面底标高"] = this.MinElev.ToString();
            result["起点顶标高"] = this.StartElevation.ToString();
            result["终点顶标高"] = this.EndElevation.ToString();
            result["轴线偏移"] = this.AxisOffset.ToString();
            return result;
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="info"></param>
        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            if (info.ContainsKey("迹线"))
            {
                this.ActualCurve = Utility.GeometrySerializer.DeserializeCurve(info["迹线"]);
            }

            if (info.ContainsKey("截面信息"))
            {
                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                var dict = jsonSerializer.Deserialize<Dictionary<string, string>>(info["截面信息"]);
                // The type to create is looked up in the running assembly, using the name stored
                // in the nested dictionary.
                Assembly thisExe = Assembly.GetExecutingAssembly();

                if (dict.ContainsKey("分析数据结构名"))
                {
                    var name = dict["分析数据结构名"];

                    object profile = SharedDataOperator.createInstance(thisExe, name);
                    GSectionProfile sectionProfile = profile as GSectionProfile;
                    // If the created object is not a GSectionProfile, Profile keeps its previous
                    // value.
                    if (sectionProfile != null)
                    {
                        sectionProfile.Deserialize(dict);
                        this.Profile = sectionProfile;
                    }
                }
            }
            // Each scalar key is optional; a missing key leaves the property unchanged.
            if (info.ContainsKey("底面底标高"))
            {
                this.MinElev = GSerializer.DeserializDouble(info["底面底标高"]);
            }
            if (info.ContainsKey("起点顶标高"))
            {
                this.StartElevation = GSerializer.DeserializDouble(info["起点顶标高"]);
            }
            if (info.ContainsKey("终点顶标高"))
            {
                this.EndElevation = GSerializer.DeserializDouble(info["终点顶标高"]);
            }
            if (info.ContainsKey("轴线偏移"))
            {
                this.AxisOffset = GSerializer.DeserializDouble(info["轴线偏移"]);
            }
        }
    }
}
