/*
 * Builds a beam entity from a cached FDBeam element, mapping that category to Normal_FDBeam and
 * every other category to None. Convert copies linear geometry from another line object, and the
 * extra varying-section height is added to or read from the shared serialization dictionary.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using System;
using System.Collections.Generic;
using RevitAnalyzer.Utility;
using System.Web;
using System.Web.Script.Serialization;
using Autodesk.Revit.DB.Structure;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// 独立梁
    /// </summary>
    public class GFDBeam : GLineDrawObject
    {
        public GFDBeam(CommonEntity.GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
        {
            this.VaryingSectionHeight = 0.0;

            var eleType = cacheObj.ElementType;
            // Overrides the raw type the base constructor copied; a source that is not FDBeam
            // becomes None.
            switch (eleType)
            {
                case GElementType.FDBeam:
                    this.ElementType = GElementType.Normal_FDBeam;
                    break;
                default:
                    this.ElementType = CommonEntity.GElementType.None;
                    break;
            }
        }

        /// <summary>
        /// 转换对象
        /// </summary>
        /// <param name="lineObject"></param>
        public void Convert(GLineDrawObject lineObject)
        {
            // Only the geometric fields are copied; geometries, origin and VaryingSectionHeight
            // are untouched.
            this.ActualCurve = lineObject.ActualCurve;
            this.MinElev = lineObject.MinElev;
            this.Profile = lineObject.Profile;
            this.StartElevation = lineObject.StartElevation;
            this.EndElevation = lineObject.EndElevation;
            this.AxisOffset = lineObject.AxisOffset;
        }
        /// <summary>
        /// 变截面高度
        /// </summary>
        public double VaryingSectionHeight { get; set; }
        public override Dictionary<string, string> Serialize()
        {
            var result = new Dictionary<string, string>(base.Serialize());
            result["变截面高度"] = this.VaryingSectionHeight.ToString();
            return result;

        }
        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            // Optional key; unparsable text gives 0 because TryParse sets its out value to 0 on
            // failure.
            if (info.ContainsKey("变截面高度"))
            {
                double result = 0.0;
                double.TryParse(info["变截面高度"], out result);
                this.VaryingSectionHeight = result;
            }
        }
    }
}
