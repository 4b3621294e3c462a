// Stand-in for System.Windows.Forms.TreeListView, the tree-list WinForms control: a ListView in
// Details view whose rows are a tree. Items holds the top-level items; the ListView's own rows
// are the items on screen, in display order, each indented by its level. Clicking a row's icon
// or double-clicking it expands or collapses it; with CheckBoxesTypes.Recursive a check passes
// down to the children.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms
{
    public class TreeListView : ListView
    {
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;
        private const int WM_MOUSEWHEEL = 0x20A;

        private CheckBoxesTypes m_checkBoxes = CheckBoxesTypes.None;
        private TreeListViewItemCollection.TreeListViewItemCollectionComparer m_comparer;
        // Set while the control itself changes rows or checks, so that no check is passed down.
        private bool m_updating;

        public TreeListView()
        {
            View = View.Details;
            FullRowSelect = true;
            Items = new TreeListViewItemCollection(this, null);
            m_comparer = new TreeListViewItemCollection.TreeListViewItemCollectionComparer();
        }

        public event TreeListViewCancelEventHandler BeforeExpand;
        public event TreeListViewCancelEventHandler BeforeCollapse;
        public event TreeListViewBeginDragEventHandler BeginDrag;
        public event TreeListViewBeginScrollEventHandler BeginScroll;

        public new TreeListViewItemCollection Items { get; }

        public new CheckBoxesTypes CheckBoxes
        {
            get { return m_checkBoxes; }
            set
            {
                m_checkBoxes = value;
                base.CheckBoxes = value != CheckBoxesTypes.None;
            }
        }

        public TreeListViewItemCollection.TreeListViewItemCollectionComparer Comparer
        {
            get { return m_comparer; }
            set
            {
                m_comparer = value;
                RefreshRows();
            }
        }

        /// <summary>
        /// Every checked item of the tree, shown or not, in tree order.
        /// </summary>
        public new TreeListViewItem[] CheckedItems
        {
            get { return AllItems(Items).Where(item => item.Checked).ToArray(); }
        }

        public void setCheckStatus(bool flag)
        {
            m_updating = true;
            try
            {
                foreach (TreeListViewItem item in AllItems(Items))
                {
                    item.Checked = flag;
                }
            }
            finally
            {
                m_updating = false;
            }
        }

        public void ExpandAll()
        {
            SetAllExpanded(true);
        }

        public void CollapseAll()
        {
            SetAllExpanded(false);
        }

        public new TreeListViewItem GetItemAt(Point point)
        {
            return (TreeListViewItem)base.GetItemAt(point.X, point.Y);
        }

        /// <summary>
        /// Scrolls the rows by dy pixels, a whole row at least; dx is not used, the rows only
        /// move up and down.
        /// </summary>
        public void Scroll(int dx, int dy)
        {
            if (dy == 0 || base.Items.Count == 0 || TopItem == null)
            {
                return;
            }
            // Down only while the last row is not wholly shown.
            if (dy > 0 && base.Items[base.Items.Count - 1].Bounds.Bottom <= ClientSize.Height)
            {
                return;
            }
            int rowHeight = Math.Max(1, TopItem.Bounds.Height);
            int rows = Math.Max(1, Math.Abs(dy) / rowHeight) * Math.Sign(dy);
            int top = Math.Min(Math.Max(TopItem.Index + rows, 0), base.Items.Count - 1);
            if (top != TopItem.Index)
            {
                TopItem = base.Items[top];
            }
        }

        // Lays the rows out again from the tree: each item in comparer order, followed by its
        // children when it is expanded.
        internal void RefreshRows()
        {
            List<ListViewItem> rows = new List<ListViewItem>();
            AddRows(Items, 0, rows);
            m_updating = true;
            BeginUpdate();
            try
            {
                base.Items.Clear();
                base.Items.AddRange(rows.ToArray());
            }
            finally
            {
                EndUpdate();
                m_updating = false;
            }
        }

        // Raises BeforeExpand or BeforeCollapse; false when a handler cancels.
        internal bool OnBeforeToggle(TreeListViewItem item, bool expand)
        {
            TreeListViewCancelEventArgs e = new TreeListViewCancelEventArgs(item);
            TreeListViewCancelEventHandler handler = expand ? BeforeExpand : BeforeCollapse;
            if (handler != null)
            {
                handler(this, e);
            }
            return !e.Cancel;
        }

        // Puts the shown descendants of an item on screen just below it, or takes them off.
        internal void ShowChildren(TreeListViewItem item, bool show)
        {
            if (item.ListView != this)
            {
                return;
            }
            m_updating = true;
            BeginUpdate();
            try
            {
                int index = item.Index + 1;
                if (show)
                {
                    List<ListViewItem> rows = new List<ListViewItem>();
                    AddRows(item.Items, item.Level + 1, rows);
                    foreach (ListViewItem row in rows)
                    {
                        base.Items.Insert(index++, row);
                    }
                }
                else
                {
                    while (index < base.Items.Count && ((TreeListViewItem)base.Items[index]).Level > item.Level)
                    {
                        base.Items.RemoveAt(index);
                    }
                }
            }
            finally
            {
                EndUpdate();
                m_updating = false;
            }
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            base.OnItemChecked(e);
            if (m_updating || m_checkBoxes != CheckBoxesTypes.Recursive)
            {
                return;
            }
            TreeListViewItem item = (TreeListViewItem)e.Item;
            m_updating = true;
            try
            {
                foreach (TreeListViewItem child in AllItems(item.Items))
                {
                    child.Checked = item.Checked;
                }
            }
            finally
            {
                m_updating = false;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            TreeListViewItem item = GetItemAt(e.Location);
            if (e.Button == MouseButtons.Left && e.Clicks == 1 && item != null && item.ChildrenCount > 0
                && item.GetBounds(ItemBoundsPortion.Icon).Contains(e.Location))
            {
                item.IsExpanded = !item.IsExpanded;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            TreeListViewItem item = GetItemAt(e.Location);
            // A double click on the icon has already toggled the item on its first click.
            if (e.Button == MouseButtons.Left && item != null && item.ChildrenCount > 0
                && !item.GetBounds(ItemBoundsPortion.Icon).Contains(e.Location))
            {
                item.IsExpanded = !item.IsExpanded;
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            BeginDrag?.Invoke(this);
            base.OnColumnWidthChanging(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL)
            {
                BeginScroll?.Invoke(this);
            }
            base.WndProc(ref m);
        }

        private void SetAllExpanded(bool expand)
        {
            foreach (TreeListViewItem item in AllItems(Items))
            {
                if (item.IsExpanded != expand && OnBeforeToggle(item, expand))
                {
                    item.SetExpanded(expand);
                }
            }
            RefreshRows();
        }

        private void AddRows(TreeListViewItemCollection items, int level, List<ListViewItem> rows)
        {
            foreach (TreeListViewItem item in items.List.OrderBy(i => i, m_comparer))
            {
                item.IndentCount = level;
                rows.Add(item);
                if (item.IsExpanded)
                {
                    AddRows(item.Items, level + 1, rows);
                }
            }
        }

        // The items of a collection and all their descendants, in tree order.
        private static IEnumerable<TreeListViewItem> AllItems(TreeListViewItemCollection items)
        {
            foreach (TreeListViewItem item in items.List)
            {
                yield return item;
                foreach (TreeListViewItem child in AllItems(item.Items))
                {
                    yield return child;
                }
            }
        }
    }
}
