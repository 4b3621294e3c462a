using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Revit2GFCModel;

namespace Revit2GFCControls
{
    /// <summary>
    /// Shows how the types of one model are converted: each type with the element type it maps
    /// to, "未映射" where it maps to none.
    /// </summary>
    public class TransformRuleForm : Form
    {
        public TransformRuleForm(RevitData data)
        {
            Text = "构件转化规则";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 420);
            ListView list = new ListView();
            list.View = View.Details;
            list.FullRowSelect = true;
            list.GridLines = true;
            list.Dock = DockStyle.Fill;
            list.Columns.Add("构件类型", 240);
            list.Columns.Add("转化为", 200);
            foreach (KeyValuePair<FamilyTag, string> pair in data.NORMERIXTypeTable)
            {
                ListViewItem item = list.Items.Add(pair.Key.Name);
                item.SubItems.Add(string.IsNullOrEmpty(pair.Value) ? "未映射" : pair.Value);
            }
            Controls.Add(list);
        }
    }
}
