using System;
using System.Drawing;
using System.Windows.Forms;
using Revit2GFCModel;

namespace Revit2GFCControls.Public
{
    /// <summary>
    /// Element-to-floor settings of the civil products: whether columns are split at each floor,
    /// and the share of a wall's or column's height that must lie in a floor for it to belong
    /// there. Both start from the values stored in the document.
    /// </summary>
    public class FloorBelongCivil : UserControl
    {
        public event EventHandler HiddenImageClick;

        private CheckBox m_breakByFloor = new CheckBox();
        private NumericUpDown m_floorSetting = new NumericUpDown();

        public FloorBelongCivil()
        {
            m_breakByFloor.Text = "柱按楼层拆分";
            m_breakByFloor.SetBounds(12, 12, 300, 24);
            Label label = new Label();
            label.Text = "墙、柱在楼层中的高度比例不小于";
            label.SetBounds(12, 48, 200, 24);
            m_floorSetting.DecimalPlaces = 2;
            m_floorSetting.Increment = 0.05M;
            m_floorSetting.Minimum = 0;
            m_floorSetting.Maximum = 1;
            m_floorSetting.SetBounds(216, 46, 70, 24);
            LinkLabel hideImage = new LinkLabel();
            hideImage.Text = "隐藏/显示示意图";
            hideImage.SetBounds(12, 84, 200, 24);
            hideImage.Click += (s, e) => { if (HiddenImageClick != null) HiddenImageClick(this, e); };
            Controls.Add(m_breakByFloor);
            Controls.Add(label);
            Controls.Add(m_floorSetting);
            Controls.Add(hideImage);

            bool breakByFloor = RevitModel.Current().BreakByFloor;
            double floorSetting = RevitModel.Current().FloorBelongValue;
            if (RevitModel.Current().DocStorager != null)
            {
                breakByFloor = RevitModel.Current().DocStorager.GetIsSplitColumn();
                double stored = RevitModel.Current().DocStorager.GetFloorSplitSetVal();
                if (stored > 0.0)
                {
                    floorSetting = stored;
                }
            }
            m_breakByFloor.Checked = breakByFloor;
            m_floorSetting.Value = Math.Min(1M, Math.Max(0M, (decimal)floorSetting));
        }

        public bool GetBreakByFloor()
        {
            return m_breakByFloor.Checked;
        }

        public double GetFloorSetting()
        {
            return (double)m_floorSetting.Value;
        }
    }
}
