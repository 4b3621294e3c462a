using System;
using System.Windows.Forms;

namespace Revit2GFCControls.Public
{
    /// <summary>
    /// Element-to-floor page of the MEP product: each element goes to the floor of its lower end,
    /// so there is nothing to set.
    /// </summary>
    public class FloorBelongMEP : UserControl
    {
        public event EventHandler HiddenImageClick;

        public FloorBelongMEP()
        {
            Label label = new Label();
            label.Text = "管线及设备按其底部所在楼层归属";
            label.SetBounds(12, 12, 400, 24);
            LinkLabel hideImage = new LinkLabel();
            hideImage.Text = "隐藏/显示示意图";
            hideImage.SetBounds(12, 48, 200, 24);
            hideImage.Click += (s, e) => { if (HiddenImageClick != null) HiddenImageClick(this, e); };
            Controls.Add(label);
            Controls.Add(hideImage);
        }
    }
}
