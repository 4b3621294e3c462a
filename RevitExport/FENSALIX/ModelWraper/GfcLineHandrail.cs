/*
 * Wraps NGfc2LineHandrail with a Description label, a CloneUtils-based Clone, and an Equals over
 * eight properties instead of identity.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("栏杆扶手(线式)")]
    public class GfcLineHandrail : NGfc2LineHandrail, ICloneable
    {
        #region =====实现IEqualityComparer接口=====
        /// <summary>
        /// 判断2个线式栏杆扶手是否相等
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // A null argument and any object that is not a GfcLineHandrail both fail the as cast
            // and return false.
            GfcLineHandrail target = obj as GfcLineHandrail;
            if (target == null)
            {
                return false;
            }
            //名称相等性判断
            if (this.getName() == target.getName()
                && this.getMaterial() == target.getMaterial()
                && this.getHandRailType() == target.getHandRailType()
                && this.getHandrailSection() == target.getHandrailSection()
                && this.getParapetSection() == target.getParapetSection())
            {
                // Height and distance are checked only after the five == tests pass, each by
                // Equals with no tolerance.
                double height = this.getHeight();
                if (height.Equals(target.getHeight()))
                {
                    if (this.getDistance().Equals(target.getDistance()))
                    { 
                        // Once every earlier test has passed, the original-material match alone
                        // decides the result.
                        return this.getOriginalMaterial() == target.getOriginalMaterial();
                    }
                }
            }
            // Reached when any of the first seven tests fails.
            return false;
        }
        #endregion

        #region =====实现标识接口ICloneable=====
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
        #endregion
    }
}
