// Stand-in for System.Windows.Forms.TreeListViewItem of the TreeListView control: a row that has
// child rows, a parent and a level, and that is expanded or collapsed.
namespace System.Windows.Forms
{
    public class TreeListViewItem : ListViewItem
    {
        private TreeListViewItem m_parent;
        private TreeListView m_tree;
        private bool m_expanded;

        public TreeListViewItem()
        {
            Items = new TreeListViewItemCollection(null, this);
        }

        public TreeListViewItem(string text, int imageIndex)
            : base(text, imageIndex)
        {
            Items = new TreeListViewItemCollection(null, this);
        }

        public TreeListViewItemCollection Items { get; }

        public TreeListViewItem Parent
        {
            get { return m_parent; }
        }

        public int ChildrenCount
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// 0 for a top-level item, one more for each parent above it.
        /// </summary>
        public int Level
        {
            get { return m_parent == null ? 0 : m_parent.Level + 1; }
        }

        /// <summary>
        /// The tree the item is in, through its parents; null while it is in none.
        /// </summary>
        public TreeListView TreeListView
        {
            get { return m_parent != null ? m_parent.TreeListView : m_tree; }
        }

        /// <summary>
        /// Setting it expands or collapses the item, through the tree's BeforeExpand or
        /// BeforeCollapse, which may cancel it.
        /// </summary>
        public bool IsExpanded
        {
            get { return m_expanded; }
            set
            {
                TreeListView tree = TreeListView;
                if (value == m_expanded || (tree != null && !tree.OnBeforeToggle(this, value)))
                {
                    return;
                }
                m_expanded = value;
                if (tree != null)
                {
                    tree.ShowChildren(this, value);
                }
            }
        }

        internal void Attach(TreeListViewItem parent, TreeListView tree)
        {
            m_parent = parent;
            m_tree = tree;
        }

        // Sets the state alone, for the tree's ExpandAll and CollapseAll after their events.
        internal void SetExpanded(bool value)
        {
            m_expanded = value;
        }
    }
}
