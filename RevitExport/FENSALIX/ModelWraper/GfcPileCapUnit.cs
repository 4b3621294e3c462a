/*
 * Wraps NGfc2PileCapUnit, adding a Description label and an ICloneable Clone that delegates to
 * CloneUtils.Clone.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("桩承台单元(异形体)")]
    public class GfcPileCapUnit : NGfc2PileCapUnit, ICloneable
    {
        #region =====实现标识接口ICloneable=====
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
        #endregion
    }
}
