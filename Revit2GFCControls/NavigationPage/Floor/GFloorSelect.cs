/*
 * Shows the given floors as a checked list, pre-ticked from bChoosed. On OK the ticks are written
 * back into the same FloorChooseInfo objects the caller passed, so the caller reads the result
 * from its own list; Cancel leaves them unchanged.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Revit2GFCControls.NavigationPage.Floor
{
    /// <summary>
    /// Lets the user tick the floors to copy the floor settings to. On OK each info's bChoosed
    /// tells whether its floor was ticked.
    /// </summary>
    public class GFloorSelect : Form
    {
        private List<FloorChooseInfo> m_floors;
        private CheckedListBox m_floorList = new CheckedListBox();

        public GFloorSelect(ref List<FloorChooseInfo> floors)
        {
            m_floors = floors;
            Text = "选择楼层";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 320);
            // One click toggles a box, without first selecting the row.
            m_floorList.CheckOnClick = true;
            m_floorList.SetBounds(8, 8, 244, 270);
            foreach (FloorChooseInfo info in floors)
            {
                // Items are added in list order, so the item at index i of the check list is
                // m_floors[i], and the loop on OK depends on that.
                m_floorList.Items.Add(info.FloorName, info.bChoosed);
            }
            Button okBtn = new Button();
            okBtn.Text = "确定";
            okBtn.SetBounds(96, 288, 75, 23);
            okBtn.DialogResult = DialogResult.OK;
            okBtn.Click += (s, e) =>
            {
                for (int i = 0; i < m_floors.Count; i++)
                {
                    m_floors[i].bChoosed = m_floorList.GetItemChecked(i);
                }
            };
            Button cancelBtn = new Button();
            cancelBtn.Text = "取消";
            cancelBtn.SetBounds(177, 288, 75, 23);
            cancelBtn.DialogResult = DialogResult.Cancel;
            Controls.Add(m_floorList);
            Controls.Add(okBtn);
            Controls.Add(cancelBtn);
            AcceptButton = okBtn;
            CancelButton = cancelBtn;
        }
    }
}
