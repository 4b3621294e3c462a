/*
 * A wall finish surface: a wall base with a name, defaulting to a placeholder string, and an axis
 * offset. Both values are added to the serialized dictionary. Both constructors set the
 * wall-face-finish element type, which subclasses such as GInsulatingLayer replace.
 */
namespace RevitAnalyzer.RevitConverter.Entity
{
    using Autodesk.Revit.DB;
    using RevitGeometryUtil;
    using Revit2GFCModel;
    using System.Collections.Generic;
    using System.Web;
    using RevitAnalyzer.Utility;
    using System.Web.Script.Serialization;

    /// <summary>
    /// 墙面装修
    /// </summary>
    public class GWallFinish : GWallBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        private string _name = "空";
        /// <summary>
        /// 轴线偏移
        /// </summary>
        private double _axisOffset = 0.0;

        /// <summary>
        /// Overrides the type the GDrawObject constructor copied from the cache object.
        /// </summary>
        public GWallFinish(CommonEntity.GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
        {
            this.ElementType = CommonEntity.GElementType.Normal_WallFaceFinish;
        }
        public GWallFinish() { this.ElementType = CommonEntity.GElementType.Normal_WallFaceFinish; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// 轴线偏移
        /// </summary>
        public double AxisOffset
        {
            get { return _axisOffset; }
            set { _axisOffset = value; }
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, string> Serialize()
        {
            // The base wall keys are copied first and then the name and offset are added.
            var result = new Dictionary<string, string>(base.Serialize());
            result["名称"] = this.Name;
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
            // Both keys are required; a missing one makes the indexer throw after the base wall
            // fields have already been set.
            this.Name = info["名称"];
            this.AxisOffset = GSerializer.DeserializDouble(info["轴线偏移"]);

        }
    }
}
