/*
 * Shows the floor-belonging settings control in a dialog. OK copies the split-columns flag and the
 * height share into RevitModel.Current() before the dialog closes with OK, while Cancel or closing
 * the window writes nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using Revit2GFCControls.Public;
using Revit2GFCModel;

namespace Revit2GFCControls.NavigationPage.Floor
{
    /// <summary>
    /// The element-to-floor settings in a dialog; OK puts them on the model.
    /// </summary>
    public class FloorBelongFrm : Form
    {
        public FloorBelongFrm()
        {
            Text = "楼层归属设置";
            ShowInTaskbar = false;
            ClientSize = new Size(360, 170);
            // The control reads its starting values itself, from the document storage when there
            // is one.
            FloorBelongCivil setting = new FloorBelongCivil();
            setting.SetBounds(0, 0, 360, 130);
            Button okBtn = new Button();
            okBtn.Text = "确定";
            okBtn.SetBounds(196, 138, 75, 23);
            okBtn.DialogResult = DialogResult.OK;
            // This handler runs before the dialog returns, so a caller that sees OK finds the
            // model already updated.
            okBtn.Click += (s, e) =>
            {
                RevitModel.Current().BreakByFloor = setting.GetBreakByFloor();
                RevitModel.Current().FloorBelongValue = setting.GetFloorSetting();
            };
            Button cancelBtn = new Button();
            cancelBtn.Text = "取消";
            cancelBtn.SetBounds(277, 138, 75, 23);
            cancelBtn.DialogResult = DialogResult.Cancel;
            Controls.Add(setting);
            Controls.Add(okBtn);
            Controls.Add(cancelBtn);
            AcceptButton = okBtn;
            CancelButton = cancelBtn;
        }
    }
}
