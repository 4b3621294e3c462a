/*
 * Wraps a line-drawn link beam with two integer haunch dimensions, a length and a width. The
 * constructor tags the element as a normal link beam only when the cached type is LinkBeam.
 * Convert takes over the geometry of another line object, and Serialize and Deserialize add the
 * two haunch values to the base key–value map.
 */
using System;
using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;
using Autodesk.Revit.DB;

namespace RevitAnalyzer.RevitConverter.Entity
{
	public class GLinkBeam:GLineDrawObject
	{
        public GLinkBeam(GCacheObject cacheObj, IList<GeometryObject> geometies)
            : base(cacheObj, geometies)
        {
			this.HaunchingWidth=0;
			this.HaunchingLength=0;       
            GElementType type = cacheObj.ElementType;
            // Any cached type other than LinkBeam leaves this object marked None.
            if (type == GElementType.LinkBeam)
            {
                this.ElementType = GElementType.Normal_LinkBeam;
            }
            else
            {
                this.ElementType = GElementType.None;
            }
        }

        //数据转换
        public void Convert(GLineDrawObject lineObject)
        {
            // Only these six geometry fields are replaced; ElementType and the haunch values keep
            // what the constructor or earlier calls set.
            ActualCurve = lineObject.ActualCurve;
            MinElev = lineObject.MinElev;
            Profile = lineObject.Profile;
            StartElevation = lineObject.StartElevation;
            EndElevation = lineObject.EndElevation;
            AxisOffset = lineObject.AxisOffset;
        }

        public override Dictionary<string, string> Serialize()
        {
            // The base map is copied into a new dictionary before the haunch keys are added.
            Dictionary<string, string> dic = new Dictionary<string, string>(base.Serialize());
            dic["加腑梁长度"] = this.HaunchingLength.ToString();
            dic["加腑梁宽度"] = this.HaunchingWidth.ToString();
            return dic;
        }

        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);

            if (info.ContainsKey("加腑梁长度"))
            {
                int haunchingLength = 0;
                // TryParse leaves 0 when the text is not an integer, so a present but malformed
                // value resets the haunch to 0, while an absent key keeps the current value.
                Int32.TryParse(info["加腑梁长度"], out haunchingLength);
                this.HaunchingLength = haunchingLength;
            }
            if (info.ContainsKey("加腑梁宽度"))
            {
                int haunchingWidth = 0;
                Int32.TryParse(info["加腑梁宽度"], out haunchingWidth);
                this.HaunchingWidth = haunchingWidth;
            }
        }

        /// <summary>
        /// 加腋梁的长度
        /// </summary>
        public int HaunchingLength
        {
            get;
            set;
        }
        /// <summary>
        /// 加腋梁的宽度
        /// </summary>
        public int HaunchingWidth
        {
            get;
            set;
        }
	}
}
