/*
 * Provides a bindable tree node whose tri-state check mark spreads through the tree. Setting
 * IsChecked on a node pushes a true or false value down to every descendant and then recomputes
 * each ancestor from its children: an ancestor becomes true or false when all its children agree,
 * and null otherwise. Each state change raises PropertyChanged so bound views refresh. AddChild
 * links a child to its parent before applying the child's check state, so the parent is recomputed
 * straight away. RelNodes flattens a subtree into a list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Revit2GFCControls
{
    public class WPF_TreeNode : INotifyPropertyChanged
    {
        public AfterCheckedEvent CheckedEvent;

        public AfterCheckedEvent UnCheckedEvent;

        public event PropertyChangedEventHandler PropertyChanged;

        public WPF_TreeNode Parent { get; set; }
        public object Tag { get; set; }
        private ObservableCollection<WPF_TreeNode> _children = new ObservableCollection<WPF_TreeNode>();

        public ObservableCollection<WPF_TreeNode> Children
        {
            get
            {
                return _children;
            }
            set
            {
                _children = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Children"));
                }
            }
        }

        public string Name { get; set; }

        public WPF_TreeNode(string name)
        {
            this.Name = name;
        }
        public WPF_TreeNode()
        {

        }

        private bool? _isChecked;

        private bool _isSelected;
        /// <summary>
        /// The setter cascades both ways: down to the children and up to the ancestors.
        /// </summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                this.SetIsChecked(value, true, true);
            }
        }

        /// <summary>
        /// Walks the subtree depth first and adds each node before its children, so the list is in
        /// preorder; a null list is created on the first call and shared by the recursive calls.
        /// </summary>
        public static void RelNodes(WPF_TreeNode node, ref IList<WPF_TreeNode> outNodes)
        {
            if (outNodes == null)
            {
                outNodes = new List<WPF_TreeNode>();
            }
            outNodes.Add(node);
            foreach (var child in node.Children)
            {
                RelNodes(child, ref outNodes);
            }
        }

        /// <summary>
        /// Children are called with checkedParent false, so they do not each recompute this node;
        /// this node updates its own parent once, after all its children are set. A null value is
        /// never pushed down.
        /// </summary>
        private void SetIsChecked(bool? value, bool checkedChildren, bool checkedParent)
        {
            //初始值或新值等于原始值 则不变
            if (_isChecked == value)
            {
                // Returning when the value is unchanged ends the upward walk once an ancestor's
                // state stays the same, and it also means no PropertyChanged is raised.
                return;
            }
            //赋值
            _isChecked = value;
            //递归检查子节点
            if (checkedChildren && value.HasValue && Children != null)
            {
                foreach (var child in Children)
                {
                    child.SetIsChecked(value, true, false);
                }
            }
            //检查祖先节点状态
            if (checkedParent && Parent != null)
            {
                Parent.CheckParentCheckState();
            }
            //选中状态修改时触发    
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
            }
            return;
        }

        /// <summary>
        /// Reduces the children's states to one value. For example, children true, true gives true;
        /// true, false gives null; a node with no children gets null.
        /// </summary>
        private void CheckParentCheckState()
        {
            bool? check = null;
            for (int i = 0; i < Children.Count(); ++i)
            {
                var childCheckState = Children[i].IsChecked;
                if (i == 0)
                {
                    check = childCheckState;
                }
                else if (check != childCheckState)
                {
                    check = null;
                }
            }
            // Passes checkedChildren false so the derived value is not pushed back down over the
            // mixed children, and then keeps walking up.
            SetIsChecked(check, false, true);
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                }
                if (_isSelected)
                {
                    // SelectedTreeItem is stored on each node and refers to that node only, not to
                    // a selection shared across the tree.
                    SelectedTreeItem = this;
                }
                else
                {
                    SelectedTreeItem = null;
                }
            }
        }

        public WPF_TreeNode SelectedTreeItem { get; set; }

        /// <summary>
        /// Parent is set before IsChecked so that the check change recomputes this node. If
        /// isChecked equals the child's current state, such as null on a new node, nothing changes
        /// and this node is not recomputed.
        /// </summary>
        public void AddChild(WPF_TreeNode child, bool? isChecked)
        {
            Children.Add(child);
            child.Parent = this;
            child.IsChecked = isChecked;
        }

    }
}
