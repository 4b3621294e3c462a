/*
 * Wraps NGfc2PointPileCap with a Description label, a CloneUtils-based Clone, and an Equals that
 * requires the same unit ids, counted with repeats, and the same name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("桩承台(点式)")]
    public class GfcPointPileCap : NGfc2PointPileCap, ICloneable
    {
        #region =====IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个桩承台(点式)是否相同
        /// </summary>
        /// <param name="obj">比较目标对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            GfcPointPileCap target = obj as GfcPointPileCap;
            if (target == null) 
            { 
                return false;
            }
            #region 单元定位线集合相等性判断
            {
                // 比较单元定位线集合
                List<int> thisUnitIds = new List<int>();
                // Collects this cap's unit ids; their order is irrelevant because the next loop
                // only searches the list.
                for (int i = 0; i < this.getUnitsCount(); i++)
                {
                    var id = this.getUnits(i);
                    thisUnitIds.Add(id);
                }
                // Each target id must be present and then consumes one copy: this {7,7,9} equals
                // target {9,7,7}, but target {7,9,9} fails on the second 9.
                for (int i = 0; i < target.getUnitsCount(); i++)
                {
                    var id = target.getUnits(i);
                    if (!thisUnitIds.Contains(id))
                    {
                        return false;
                    }
                    thisUnitIds.Remove(id);
                }
                // Any id still left belongs to this cap alone, so the two caps differ.
                if (thisUnitIds.Count > 0)
                {
                    return false;
                }
            }
            #endregion

            #region 其它属性相等性判断
            {
                // 名称属性
                if (this.getName() != target.getName())
                {
                    return false;
                }
                // Reached only when the units and the names both match.
                return true;
            }
            #endregion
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
