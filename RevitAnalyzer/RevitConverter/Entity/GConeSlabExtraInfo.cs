/*
 * Stores the height of a cone-shaped slab in addition to the SlabExtraInfo base data. IsEqual
 * requires the same type, a height equal within MathUtil's tolerance, and equal base data.
 * Serialize writes a two-string JSON array of the base string and the height, which DeSerialize
 * reads back by index.
 */
using RevitGeometryUtil;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// 锥形板特性
    /// </summary>
    public class GConeSlabExtraInfo : SlabExtraInfo
    {
        private double _height;
        /// <summary>
        /// 锥形板高度
        /// </summary>
        public double Height
        {
            set { _height = value; }
            get { return _height; }
        }

        /// <summary>
        /// The height is checked before the base comparison, so a height mismatch returns false
        /// without calling base.IsEqual.
        /// </summary>
        public override bool IsEqual(SlabExtraInfo compareInfo)
        {
            GConeSlabExtraInfo coneExtraInfo = compareInfo as GConeSlabExtraInfo;
            if (null == coneExtraInfo)
            {
                return false;
            }

            if (!MathUtil.IsAlmostEqual(_height, coneExtraInfo.Height))
            {
                return false;
            }

            if (!base.IsEqual(compareInfo))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns>存储序列化之后的字符串</returns>
        public override string Serialize()
        {
            string info = base.Serialize();
            if (string.IsNullOrEmpty(info))
            {
                return string.Empty;
            }

            // 怪异板特性数据序列化
            string height = Height.ToString();
            // Entry 0 is the base string and entry 1 the height; DeSerialize relies on this order.
            List<string> subElemList = new List<string>
            {
                info,
                height
            };

            return _json.Serialize(subElemList);
        }


        /// <summary>
        /// 从序列化后的字符串反序列化到内存
        /// </summary>
        /// <param name="desc">序列化后的字符串</param>
        /// <returns>存储反序列化之后的数据</returns>
        public override bool DeSerialize(string desc)
        {
            if (string.IsNullOrEmpty(desc))
            {
                return false;
            }

            List<string> infoList = _json.Deserialize<List<string>>(desc);
            // Exactly two entries are required.
            if (null == infoList || infoList.Count != 2)
            {
                return false;
            }

            // 怪异板SlabExtraInfo基本特性数据反序列化
            if (!base.DeSerialize(infoList[0]))
            {
                return false;
            }

            // 怪异板特性数据反序列化
            double height = 0;
            // A height that does not parse returns false, but the base data from entry 0 has
            // already been loaded by then.
            if (double.TryParse(infoList[1], out height))
            {
                Height = height;
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
