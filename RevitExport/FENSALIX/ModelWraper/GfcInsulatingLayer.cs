/*
 * Wraps NGfc2InsulatingLayer, adding a Description label and an ICloneable Clone that delegates to
 * CloneUtils.Clone.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("保温层(异形体)")]
    public class GfcInsulatingLayer : NGfc2InsulatingLayer, ICloneable
    {
        #region =====实现标识接口ICloneable=====
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
        #endregion
    }
}
