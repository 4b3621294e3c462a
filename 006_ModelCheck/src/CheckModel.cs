/*
 * Holds the drawing settings used to display a group of check results, plus an equality comparer
 * for check results. A new CheckGraphic starts with color turned off, every channel at 0 and
 * FillPatternId at -1. CheckResultComparer passes both equality and hashing straight to
 * CheckResult's own Equals and GetHashCode, so it matches exactly whatever those methods define.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ModelCheck
{
    /// <summary>
    /// 绘制图形信息
    /// </summary>
    public class CheckGraphic
    {
        public CheckGraphic()
        {
            ValidColor = false;
            Red = 0;
            Blue = 0;
            Green = 0;
            FillPatternId = -1;
        }
        /// <summary>
        /// 是否使用颜色
        /// </summary>
        public bool ValidColor { get; set; }
        /// <summary>
        /// 红
        /// </summary>
        public byte Red { get; set; }
        /// <summary>
        /// 蓝 
        /// </summary>
        public byte Blue { get; set; }
        /// <summary>
        /// 绿
        /// </summary>
        public byte Green { get; set; }
        /// <summary>
        /// 图案 
        /// </summary>
        public int FillPatternId { get; set; }
    }

    /// <summary>
    /// CheckResult 比较器
    /// </summary>
    class CheckResultComparer : IEqualityComparer<CheckResult>
    {
        /// <summary>
        /// One shared instance is enough, because the comparer keeps no state of its own.
        /// </summary>
        public static CheckResultComparer Comparer = new CheckResultComparer();

        /// <summary>
        /// The left argument must not be null, because Equals is called on it directly.
        /// </summary>
        public bool Equals(CheckResult left, CheckResult right)
        {
            if (left.Equals(right))
                return true;
            return false;
        }

        public int GetHashCode(CheckResult obj)
        {
            return obj.GetHashCode();
        }
    }
}
