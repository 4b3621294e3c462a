/*
 * Wraps NGfc2PileCap, adding a Description label and an ICloneable Clone that delegates to
 * CloneUtils.Clone.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("桩承台(异形体)")]
    public class GfcPileCap : NGfc2PileCap, ICloneable
    {
        #region =====实现标识接口ICloneable=====
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
        #endregion
    }
}
