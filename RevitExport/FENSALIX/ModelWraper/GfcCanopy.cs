/*
 * Wraps NGfc2Canopy, adding a Description label and an ICloneable Clone that delegates to
 * CloneUtils.Clone.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("雨篷(异形体)")]
    public class GfcCanopy : NGfc2Canopy, ICloneable
    {
        #region =====实现标识接口ICloneable=====
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
        #endregion
    }
}
