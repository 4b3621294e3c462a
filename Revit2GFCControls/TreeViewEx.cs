using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Revit2GFCControls
{
    /// <summary>
    /// Raised for each node whose check state has changed.
    /// </summary>
    public delegate void AfterCheckedEvent(TreeNode node);

    /// <summary>
    /// Tree with three-state check boxes. A node's state is its StateImageIndex, read as a
    /// CheckState: 0 unchecked, 1 checked, 2 partly checked. Checking a node checks its whole
    /// branch; a parent is checked when all its children are, unchecked when none are, and partly
    /// checked otherwise.
    /// </summary>
    public class TreeViewEx : TreeView
    {
        public event AfterCheckedEvent AfterCheckEx;

        /// <summary>
        /// The node whose check box the user clicked last.
        /// </summary>
        public TreeNode CurClickNode { get; private set; }

        public TreeViewEx()
        {
            ImageList images = new ImageList();
            images.ImageSize = new Size(16, 16);
            images.Images.Add(DrawBox(ButtonState.Normal, false));
            images.Images.Add(DrawBox(ButtonState.Checked, false));
            images.Images.Add(DrawBox(ButtonState.Checked, true));
            StateImageList = images;
        }

        private static Bitmap DrawBox(ButtonState state, bool mixed)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Rectangle rect = new Rectangle(2, 2, 13, 13);
                if (mixed)
                {
                    ControlPaint.DrawMixedCheckBox(g, rect, state | ButtonState.Flat);
                }
                else
                {
                    ControlPaint.DrawCheckBox(g, rect, state | ButtonState.Flat);
                }
            }
            return bmp;
        }

        public static CheckState GetNodeState(TreeNode node)
        {
            return (CheckState)node.StateImageIndex;
        }

        public int GetState(TreeNode node)
        {
            return (int)GetNodeState(node);
        }

        public TreeNode AddNodeEx(string text, TreeNode parent)
        {
            return AddNodeEx(text, CheckState.Unchecked, parent);
        }

        public TreeNode AddNodeEx(string text, bool check, TreeNode parent = null)
        {
            return AddNodeEx(text, check ? CheckState.Checked : CheckState.Unchecked, parent);
        }

        /// <summary>
        /// Adds a node in the given state under parent (at the top when null); the parents' states
        /// follow, and no AfterCheckEx is raised.
        /// </summary>
        public TreeNode AddNodeEx(string text, CheckState state, TreeNode parent)
        {
            TreeNode node = new TreeNode(text);
            if (parent == null)
            {
                Nodes.Add(node);
            }
            else
            {
                parent.Nodes.Add(node);
            }
            node.StateImageIndex = (int)state;
            for (TreeNode p = parent; p != null; p = p.Parent)
            {
                p.StateImageIndex = (int)ChildrenState(p);
            }
            return node;
        }

        public void CheckNode(TreeNode node)
        {
            SetState(node, (int)CheckState.Checked);
        }

        public void UncheckNode(TreeNode node)
        {
            SetState(node, (int)CheckState.Unchecked);
        }

        /// <summary>
        /// Sets the node's state; a checked or unchecked state goes down its branch. The parents
        /// follow.
        /// </summary>
        public void SetState(TreeNode node, int state)
        {
            if (state == (int)CheckState.Indeterminate)
            {
                Change(node, CheckState.Indeterminate);
            }
            else
            {
                SetBranch(node, (CheckState)state);
            }
            UpdateRelNodeState(node);
        }

        /// <summary>
        /// Brings the states of the node's parents in line with their children.
        /// </summary>
        public void UpdateRelNodeState(TreeNode node)
        {
            for (TreeNode p = node.Parent; p != null; p = p.Parent)
            {
                Change(p, ChildrenState(p));
            }
        }

        public void CheckAll()
        {
            foreach (TreeNode node in Nodes)
            {
                SetBranch(node, CheckState.Checked);
            }
        }

        public void UnCheckAll()
        {
            foreach (TreeNode node in Nodes)
            {
                SetBranch(node, CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Flips every leaf; the parents follow.
        /// </summary>
        public void ReverseCheck()
        {
            foreach (TreeNode node in GetAllNodes())
            {
                if (node.Nodes.Count == 0)
                {
                    Change(node, GetNodeState(node) == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
                    UpdateRelNodeState(node);
                }
            }
        }

        /// <summary>
        /// Every node that is checked or partly checked, parents before their children.
        /// </summary>
        public IList<TreeNode> CheckedNodes()
        {
            return GetAllNodes().FindAll(x => GetNodeState(x) != CheckState.Unchecked);
        }

        /// <summary>
        /// Every node of the tree, parents before their children.
        /// </summary>
        public List<TreeNode> GetAllNodes()
        {
            List<TreeNode> list = new List<TreeNode>();
            AddBranch(Nodes, list);
            return list;
        }

        private static void AddBranch(TreeNodeCollection nodes, List<TreeNode> list)
        {
            foreach (TreeNode node in nodes)
            {
                list.Add(node);
                AddBranch(node.Nodes, list);
            }
        }

        private static CheckState ChildrenState(TreeNode node)
        {
            if (node.Nodes.Count == 0)
            {
                return GetNodeState(node);
            }
            bool anyChecked = false;
            bool anyUnchecked = false;
            foreach (TreeNode child in node.Nodes)
            {
                CheckState state = GetNodeState(child);
                anyChecked |= state != CheckState.Unchecked;
                anyUnchecked |= state != CheckState.Checked;
            }
            if (!anyUnchecked)
            {
                return CheckState.Checked;
            }
            return anyChecked ? CheckState.Indeterminate : CheckState.Unchecked;
        }

        private void SetBranch(TreeNode node, CheckState state)
        {
            Change(node, state);
            foreach (TreeNode child in node.Nodes)
            {
                SetBranch(child, state);
            }
        }

        private void Change(TreeNode node, CheckState state)
        {
            if (GetNodeState(node) == state)
            {
                return;
            }
            node.StateImageIndex = (int)state;
            if (AfterCheckEx != null)
            {
                AfterCheckEx(node);
            }
        }

        /// <summary>
        /// A click on a node's check box checks an unchecked or partly checked node and unchecks
        /// a checked one.
        /// </summary>
        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            int boxLeft = e.Node.Bounds.Left - StateImageList.ImageSize.Width - 3;
            if (e.Button != MouseButtons.Left || e.X < boxLeft || e.X >= e.Node.Bounds.Left)
            {
                return;
            }
            CurClickNode = e.Node;
            SetState(e.Node, GetNodeState(e.Node) == CheckState.Checked ? (int)CheckState.Unchecked : (int)CheckState.Checked);
        }
    }
}
