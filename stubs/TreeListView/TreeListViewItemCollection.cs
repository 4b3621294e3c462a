// Stand-in for System.Windows.Forms.TreeListViewItemCollection of the TreeListView control: the
// children of an item, or the top-level items of a tree, and the comparer that orders them on
// screen.
using System.Collections;
using System.Collections.Generic;

namespace System.Windows.Forms
{
    public class TreeListViewItemCollection : IEnumerable
    {
        private readonly List<TreeListViewItem> m_items = new List<TreeListViewItem>();
        private readonly TreeListView m_tree;
        private readonly TreeListViewItem m_parent;

        internal TreeListViewItemCollection(TreeListView tree, TreeListViewItem parent)
        {
            m_tree = tree;
            m_parent = parent;
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public void Add(TreeListViewItem item)
        {
            item.Attach(m_parent, m_tree);
            m_items.Add(item);
            RefreshTree();
        }

        public void Clear()
        {
            foreach (TreeListViewItem item in m_items)
            {
                item.Attach(null, null);
            }
            m_items.Clear();
            RefreshTree();
        }

        public IEnumerator GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        internal List<TreeListViewItem> List
        {
            get { return m_items; }
        }

        private void RefreshTree()
        {
            TreeListView tree = m_parent != null ? m_parent.TreeListView : m_tree;
            if (tree != null)
            {
                tree.RefreshRows();
            }
        }

        /// <summary>
        /// Orders items by the text of one column; SortOrder.None keeps the order they were added
        /// in.
        /// </summary>
        public class TreeListViewItemCollectionComparer : IComparer<TreeListViewItem>
        {
            public int Column { get; set; }
            public SortOrder SortOrder { get; set; }

            public int Compare(TreeListViewItem x, TreeListViewItem y)
            {
                if (SortOrder == SortOrder.None)
                {
                    return 0;
                }
                int result = string.Compare(CellText(x), CellText(y), StringComparison.CurrentCulture);
                return SortOrder == SortOrder.Ascending ? result : -result;
            }

            private string CellText(TreeListViewItem item)
            {
                return Column < item.SubItems.Count ? item.SubItems[Column].Text : string.Empty;
            }
        }
    }
}
