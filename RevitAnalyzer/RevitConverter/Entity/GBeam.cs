/*
 * Turns a cached Revit beam into a drawable beam entity. The constructor maps six source beam
 * categories to their "Normal_" counterparts and any other category to None, overriding the type
 * the base constructor copied from the cache object. Convert copies the linear geometry fields
 * from another line object, and the three haunch and varying-section values travel through the
 * same string dictionary as the base fields.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GBeam:GLineDrawObject
    {
        public GBeam(CommonEntity.GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
        {
            // Haunch size and varying-section height start at zero and are filled in later by
            // callers or by Deserialize.
            this.HaunchingWidth = 0;
            this.HaunchingLength = 0;
            this.VaryingSectionHeight = 0.0;

            var eleType = cacheObj.ElementType;
            // The base constructor has already set ElementType to the cache object's raw type;
            // this switch replaces it, so a WMBeam source becomes Normal_WMBeam.
            switch (eleType)
            {
                case CommonEntity.GElementType.WMBeam:
                    this.ElementType = CommonEntity.GElementType.Normal_WMBeam;
                    break;
                case CommonEntity.GElementType.KZBeam:
                    this.ElementType = CommonEntity.GElementType.Normal_KZBeam;
                    break;
                case CommonEntity.GElementType.FKJBeam:
                    this.ElementType = CommonEntity.GElementType.Normal_FKJBeam;
                    break;
                case CommonEntity.GElementType.JZBeam:
                    this.ElementType = CommonEntity.GElementType.Normal_JZBeam;
                    break;
                case CommonEntity.GElementType.LCBeam:
                    this.ElementType = CommonEntity.GElementType.Normal_LCBeam;
                    break;
                case CommonEntity.GElementType.FDLXBeam:
                    this.ElementType = CommonEntity.GElementType.Normal_FDLXBeam;
                    break;
                //默认情况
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
            // Only the six geometric fields are copied; Geometries, Origin, SolidCreation and the
            // haunch values of this instance stay as they were.
            this.ActualCurve = lineObject.ActualCurve;
            this.MinElev = lineObject.MinElev;
            this.Profile = lineObject.Profile;
            this.StartElevation = lineObject.StartElevation;
            this.EndElevation = lineObject.EndElevation;
            this.AxisOffset = lineObject.AxisOffset;
        }
        /// <summary>
        /// 加腑梁长度
        /// </summary>
        public int HaunchingLength { get; set; }
        /// <summary>
        /// 加腑梁宽度
        /// </summary>
        public int HaunchingWidth { get; set; }
        /// <summary>
        /// 变截面高度
        /// </summary>
        public double VaryingSectionHeight { get; set; }
        public override Dictionary<string, string> Serialize()
        {
            // The base dictionary is copied and then extended, so these keys sit beside the common
            // ones; ToString uses the current culture for the double.
            var result = new Dictionary<string, string>(base.Serialize());
            result["加腑梁长度"] = this.HaunchingLength.ToString();
            result["加腑梁宽度"] = this.HaunchingWidth.ToString();
            result["变截面高度"] = this.VaryingSectionHeight.ToString();
            return result;

        }
        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            // Each key is optional. A missing key leaves the property unchanged. An unparsable
            // value gives 0, because TryParse sets its out value to 0 on failure.
            if (info.ContainsKey("加腑梁长度"))
            {
                int result = 0;
                int.TryParse(info["加腑梁长度"], out result);
                this.HaunchingLength = result;
            }
            if (info.ContainsKey("加腑梁宽度"))
            {
                int result = 0;
                int.TryParse(info["加腑梁宽度"], out result);
                this.HaunchingWidth = result;
            }
            if (info.ContainsKey("变截面高度"))
            {
                double result = 0.0;
                double.TryParse(info["变截面高度"], out result);
                this.VaryingSectionHeight = result;
            }
        }
    }
}
