/*
 * Wraps NGfc2Handrail, adding a Description label and an ICloneable Clone that delegates to
 * CloneUtils.Clone.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("栏杆扶手(异形体)")]
    public class GfcHandrail : NGfc2Handrail, ICloneable
    {
        #region =====实现标识接口ICloneable=====
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
        #endregion
    }
}
