/*
 * Wrapper that defers equality to the base class's Equals and adds a Clone that makes a reflection
 * copy through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("自定义线(异形体)")]
    public class GfcCustomLine : NGfc2CustomLine, ICloneable
    {
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        /// <summary>
        /// 克隆
        /// </summary>
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
