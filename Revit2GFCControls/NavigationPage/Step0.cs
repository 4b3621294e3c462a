/*
 * A wizard-step control that gathers project characteristics (name, structure type, intensity,
 * eaves height, aseismic grade, ground elevation) and which linked models to export, shown as a
 * checkable tree. On Load it first builds the tree root and fills the combo boxes. It then loads
 * the stored settings into RevitModel.Current().ProjectInfoSettingTable and either restores the
 * form from that table or applies ProjectSetting defaults. InfoValidation must pass before
 * ProjectInfoSetting turns the form back into the string table. IsSelectionChanged saves that
 * table through DocStorager when the checked links differ from the stored ones.
 */
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace Revit2GFCControls.NavigationPage
{
    public partial class Step0 : UserControl
    {
        #region 内部变量
        private string m_stepName = "工程概况";
        #endregion
        public Step0()
        {
            InitializeComponent();
            // Filling happens on Load rather than here, so the model and stored settings are read
            // each time the control is loaded.
            this.Load += Step0_Load;
            this.m_linkRevittree.AfterCheckEx += LinkRevitTree_AfterClickEvent;
        }
        #region 事件
        public void Step0_Load(object sender, System.EventArgs e)
        {
            // Must run before ReadProjectInfo or InitProjectInfo, because both select combo items
            // and attach link nodes under the returned root.
            TreeNode root = InitData();

            // 调用工程概况配置API
            var collection = RevitModel.Current().DocStorager.GetProjectSetInfo();
            // The stored result replaces the model's table even when it is null or empty; the
            // check below then decides between restoring and defaulting.
            RevitModel.Current().ProjectInfoSettingTable = collection;

            var dicProjectInfo = RevitModel.Current().ProjectInfoSettingTable;
            //判断其是创建案例打开还是已有案例
            if (dicProjectInfo != null && dicProjectInfo.Count > 0)
            {
                ReadProjectInfo(dicProjectInfo, root);
            }
            else
            {
                InitProjectInfo(root);
            }
            m_linkRevittree.ExpandAll();
        }
        private TreeNode InitData()
        {
            #region 导出链接模型
            TreeNode root = null;

            // With exactly one entry in RevitDataCollection the root gets the false flag and the
            // tree is disabled, so the user cannot change it; otherwise the root gets true.
            if (RevitModel.Current().RevitDataCollection.Count == 1)
            {
                root = m_linkRevittree.AddNodeEx("导出链接模型", false, null);
                m_linkRevittree.Enabled = false;
            }
            else
            {
                root = m_linkRevittree.AddNodeEx("导出链接模型", true, null);
            }
            m_linkRevittree.SelectedNode = root;
            #endregion
            #region 填充下拉框

            // Each item is a KeyValuePair<int, string> whose Value is shown (DisplayMember) and
            // whose Key is what gets stored. InitProjectInfo selects by index while
            // ReadProjectInfo matches by key, so the two agree only while items stay in key order
            // 0..n.
            foreach (var item in StructureTypeDict)
            {
                cbxStructureType.Items.Add(item);
            }
            foreach (var item in AseismicGradeDict)
            {
                cbxAseismicGrade.Items.Add(item);
            }
            foreach (var item in ProtectedIntensityDict)
            {
                cbxProtectedIntensity.Items.Add(item);
            }
            return root;
            #endregion
        }

        private void LinkRevitTree_AfterClickEvent(TreeNode node)
        {
            // AfterCheckEx fires for any node whose check changes; tracking is sent only for the
            // node the user actually clicked.
            if (node == m_linkRevittree.CurClickNode)
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20207", "", "");
            }
        }

        /// <summary>
        /// Every key read here must exist in dict, and the three combo values must be integer
        /// strings; neither a missing key nor a bad number is caught in this method.
        /// </summary>
        private void ReadProjectInfo(IDictionary<string, string> dict, TreeNode root)
        {
            this.txtProjectName.Text = dict["ProjectName"];
            this.txtEavesHeight.Text = dict["EavesHeight"];
            this.txtGroundElev.Text = dict["GroundElev"];
            // Matches the stored key rather than the position; if no item has that key the combo
            // keeps no selection.
            for (int i = 0; i < cbxStructureType.Items.Count; i++)
            {
                KeyValuePair<int, string> structureTypeItem = (KeyValuePair<int, string>)cbxStructureType.Items[i];
                if (structureTypeItem.Key == Convert.ToInt32(dict["StructureType"]))
                {
                    cbxStructureType.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cbxAseismicGrade.Items.Count; i++)
            {
                KeyValuePair<int, string> aseismicGradeItem = (KeyValuePair<int, string>)cbxAseismicGrade.Items[i];
                if (aseismicGradeItem.Key == Convert.ToInt32(dict["AseismicGrade"]))
                {
                    cbxAseismicGrade.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cbxProtectedIntensity.Items.Count; i++)
            {
                KeyValuePair<int, string> protectedIntensityItem = (KeyValuePair<int, string>)cbxProtectedIntensity.Items[i];
                if (protectedIntensityItem.Key == Convert.ToInt32(dict["ProtectedIntensity"]))
                {
                    cbxProtectedIntensity.SelectedIndex = i;
                    break;
                }
            }
            this.ReadLinkInfo(dict, root);
        }
        private void ReadLinkInfo(IDictionary<string, string> dict, TreeNode root)
        {
            try
            {
                List<int> linkIds = new List<int>();
                // "3,17" becomes [3, 17]; an empty string leaves the list empty, so every link
                // node gets the false flag.
                string linkIdstrs = dict["LinkIds"];
                if (!string.IsNullOrEmpty(linkIdstrs))
                {
                    string[] linkIdArray = linkIdstrs.Split(',');
                    foreach (string item in linkIdArray)
                    {
                        linkIds.Add(int.Parse(item));
                    }
                }

                // Any exception in this block, such as a non-numeric ID, is swallowed by the catch
                // below, leaving only the nodes added before it.
                foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
                {
                    if (revitData.Document.IsLinked)
                    {
                        TreeNode treeNode = null;
                        if (linkIds.Contains(revitData.UniqueID))
                        {
                            treeNode = m_linkRevittree.AddNodeEx(Utility.GetProjectName(revitData.Document), true, root);
                        }
                        else
                        {
                            treeNode = m_linkRevittree.AddNodeEx(Utility.GetProjectName(revitData.Document), false, root);
                        }
                        // GetLinkIds reads this UniqueID back from the Tag, so every link node
                        // needs it as an int.
                        treeNode.Tag = revitData.UniqueID;

                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private void InitProjectInfo(TreeNode root)
        {
            // The ProjectSetting defaults are used directly as item indices, so each must lie
            // within the filled item count.
            this.cbxStructureType.SelectedIndex = ProjectSetting.StructureType;
            this.cbxAseismicGrade.SelectedIndex = ProjectSetting.AseismicGrade;
            this.cbxProtectedIntensity.SelectedIndex = ProjectSetting.ProtectedIntensity;
            // The name defaults to the host file's name without extension; an empty PathName
            // yields an empty name, which the next check replaces.
            this.txtProjectName.Text = Path.GetFileNameWithoutExtension(RevitModel.Current().CurDocument.PathName);
            if (string.IsNullOrEmpty(this.txtProjectName.Text))
            {
                this.txtProjectName.Text = "工程1";
            }
            this.txtEavesHeight.Text = ProjectSetting.EavesHeight.ToString();
            this.txtGroundElev.Text = ProjectSetting.GroundElev.ToString();

            // For a project with no saved settings, every linked document is added with the true
            // flag.
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                if (revitData.Document.IsLinked)
                {
                    var treeNode = m_linkRevittree.AddNodeEx(Utility.GetProjectName(revitData.Document), true, root);
                    treeNode.Tag = revitData.UniqueID;

                }
            }
        }
        #endregion

        #region 公共方法


        #region 显示

        public void DoShow()
        {
            this.Visible = true;
        }
        #endregion

        #region 隐藏
        public void DoHidden()
        {
            this.Visible = false;
        }
        #endregion
        #region 工程概况数据校验
        public bool InfoValidation()
        {
            // Name and eaves height are trimmed before the empty check, but an empty ground
            // elevation is instead set to "0" and accepted.
            if (string.IsNullOrEmpty(this.txtProjectName.Text.Trim()))
            {
                System.Windows.Forms.MessageBox.Show("工程名称不能为空", "提示");
                return false;
            }

            if (string.IsNullOrEmpty(this.txtEavesHeight.Text.Trim()))
            {
                System.Windows.Forms.MessageBox.Show("檐高不能为空", "提示");
                return false;
            }
            if (string.IsNullOrEmpty(this.txtGroundElev.Text))
            {
                this.txtGroundElev.Text = "0";
            }
            double eavesHeight = 0;
            // The range is (0, 1000]: "0" and "1000.5" fail, "1000" passes; "1.2.3", which the
            // KeyPress filter lets through, fails the parse.
            if (double.TryParse(this.txtEavesHeight.Text, out eavesHeight))
            {
                if (eavesHeight > 1000 || eavesHeight <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("檐高输入非法，请输入(0，1000]之间的实数，请重新输入", "提示");
                    return false;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("檐高输入非法，请输入(0，1000]之间的实数，请重新输入", "提示");
                return false;
            }

            double groundElev = 0;
            // The range [-100, 100] is inclusive at both ends; a lone "-" fails the parse.
            if (!double.TryParse(this.txtGroundElev.Text, out groundElev) || groundElev > 100 || groundElev < -100)
            {
                System.Windows.Forms.MessageBox.Show("室内外地坪标高输入非法，请输入[-100，100]之间的实数，请重新输入", "提示");
                return false;
            }
            return true;
        }
        #endregion
        #region 判断是否选择项已改变
        /// <summary>
        /// Only the LinkIds string is compared; the other fields in the stored table are not
        /// checked here. For example, checked IDs 5 and 9 give "5,9"; against a stored "5" this
        /// marks the settings changed, rebuilds the table from the form and saves it.
        /// </summary>
        public void IsSelectionChanged()
        {
            var collection = RevitModel.Current().DocStorager.GetProjectSetInfo();
            if (collection != null)
            {
                RevitModel.Current().ProjectInfoSettingTable = collection;
            }
            var dicProjectInfo = RevitModel.Current().ProjectInfoSettingTable;
            List<int> ids = GetLinkIds();
            string linkIdsStr = "";
            foreach (var item in ids)
            {
                linkIdsStr += item + ",";
            }
            linkIdsStr = linkIdsStr.TrimEnd(',');
            string memLinkIds = "";
            if (dicProjectInfo != null && dicProjectInfo.ContainsKey("LinkIds") == true)
            {
                memLinkIds = dicProjectInfo["LinkIds"];
            }
            if (linkIdsStr.CompareTo(memLinkIds) != 0)
            {
                ProjectSetting.IsChanged = true;
                ProjectInfoSetting();
                RevitModel.Current().DocStorager.SetProjectSetInfo(RevitModel.Current().ProjectInfoSettingTable);
            }
        }
        #endregion
        #region 配置工程概况数据
        public void ProjectInfoSetting()
        {
            #region 导出范围设置
            List<int> ids = GetLinkIds();

            string linkIdsStr = "";
            foreach (var item in ids)
            {
                linkIdsStr += item + ",";
            }
            linkIdsStr = linkIdsStr.TrimEnd(',');
            #endregion

            // Heights are rounded to three decimals before being stored as text, so 12.34567
            // becomes "12.346".
            IDictionary<string, string> RevitInfoSettingTable = new Dictionary<string, string>() { 
                { "ProjectName",this.txtProjectName.Text },
                { "StructureType",((KeyValuePair<int, string>)cbxStructureType.SelectedItem).Key.ToString() },
                { "AseismicGrade",((KeyValuePair<int, string>)cbxAseismicGrade.SelectedItem).Key.ToString() },
                { "EavesHeight",  Math.Round(Convert.ToDouble(this.txtEavesHeight.Text),3).ToString() },
                { "ProtectedIntensity", ((KeyValuePair<int, string>)cbxProtectedIntensity.SelectedItem).Key.ToString() },
                { "GroundElev",Math.Round(Convert.ToDouble(this.txtGroundElev.Text),3).ToString() },
                { "LinkIds",linkIdsStr}
            };
            RevitModel.Current().ProjectInfoSettingTable = RevitInfoSettingTable;
        }
        /// <summary>
        /// Only the direct children of top-level nodes are scanned; the root itself and any deeper
        /// nodes are ignored, and children without a Tag are skipped.
        /// </summary>
        private List<int> GetLinkIds()
        {
            List<int> ids = new List<int>();
            foreach (TreeNode node in this.m_linkRevittree.Nodes)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    if (child.Tag == null)
                    {
                        continue;
                    }
                    if (TreeViewEx.GetNodeState(child) == CheckState.Checked)
                    {
                        ids.Add((int)child.Tag);
                    }
                }
            }
            return ids;
        }
        #endregion


        #region 输入框只能输入数字、小数点、后退键
        private void txtEavesHeight_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 8 is backspace and 46 is '.'; more than one '.' can be typed, and InfoValidation
            // rejects the result.
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != 46)
            {
                e.Handled = true;
            }
        }
        #endregion


        #region 输入只能输入数字、负号、小数点、后退键
        private void txtGroundElev_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {

            // Same filter as the eaves height, plus 45 ('-') so negative elevations can be typed;
            // the minus sign is accepted at any position.
            if (!char.IsNumber(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != 45 && e.KeyChar != 46)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region 下拉框数据
        /// <summary>
        /// The integer keys are what the settings table stores, so changing a key changes how saved
        /// projects are read back.
        /// </summary>
        public static Dictionary<Int32, string> StructureTypeDict = new Dictionary<int, string> { 
            { 0,"框架结构"},
            { 1,"框架-剪力墙结构"},
            { 2,"剪力墙结构"},
            { 3,"框支-剪力墙结构"},
            { 4,"框架-核心筒结构"},
            { 5,"筒中筒结构"},
            { 6,"单层厂房"},
            { 7,"砖混结构"},
            { 8,"其他"},
        };

        /// <summary>
        /// Keys are indices, not intensities: key 0 shows "6" and key 3 shows "9".
        /// </summary>
        public static Dictionary<Int32, string> ProtectedIntensityDict = new Dictionary<int, string> { 
            { 0,"6"},
            { 1,"7"},
            { 2,"8"},
            { 3,"9"},
        };

        public static Dictionary<Int32, string> AseismicGradeDict = new Dictionary<int, string> { 
            { 0,"非抗震"},
            { 1,"一级抗震"},
            { 2,"二级抗震"},
            { 3,"三级抗震"},
            { 4,"四级抗震"},
        };
        #endregion
        #endregion
    }
}
