/*
 * Wraps NGfc2LineStripFD with a Description label, a CloneUtils-based Clone, and an Equals that
 * treats two strip foundations as equal when their unit ids match as a multiset and their names
 * match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("条形基础(线式)")]
    public class GfcLineStripFD : NGfc2LineStripFD, ICloneable
    {
        #region =====IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个条形基础(线式)是否相等(判断依据：单元定位线集合和名称都相同)
        /// </summary>
        /// <param name="obj">比较目标对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            GfcLineStripFD target = obj as GfcLineStripFD;
            if (target == null)
            {
                return false;
            }
            #region 判断单元定位线集合是否相等
            {
                // 取得当前条状基础的定位单元线集合
                List<Int32> listThisUnitID = new List<Int32>();
                // Copies this object's unit ids into a list that the next loop consumes.
                for (int i = 0; i < this.getUnitsCount(); i++)
                {
                    int thisId = this.getUnits(i);
                    listThisUnitID.Add(thisId);
                }
                // Each target id must be found and then removes one occurrence, so repeats count:
                // this {3,5,5} against target {5,3,5} empties the list, while target {3,5,5,5}
                // fails on its last 5.
                for (int i = 0; i < target.getUnitsCount(); i++)
                {
                    int targetId = target.getUnits(i);
                    //当目标条状基础的定位单元线集合不包含当前条形基础的单元定位线，则直接认为2个对象不相等
                    if (!listThisUnitID.Contains(targetId))
                    {
                        return false;
                    }
                    // 否则暂时清除已经比对过的单元定位线集合
                    listThisUnitID.Remove(targetId);
                }
                //当当前条状基础的定位单元线集合总数不等于0是，则直接认为2个对象不相等
                if (listThisUnitID.Count != 0)
                {
                    // Ids left over mean this object has more units than the target, e.g. this
                    // {3,5} against target {3}.
                    return false;
                }
            }
            #endregion

            #region 判断名称是否相等
            {
                // Names are compared only after the units agree.
                if (this.getName() != target.getName())
                {
                    return false;
                }
            }
            #endregion
            return true;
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
