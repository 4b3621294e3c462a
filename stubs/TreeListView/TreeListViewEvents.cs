// Stand-in for the event types of the TreeListView control (System.Windows.Forms): the cancelable
// expand/collapse event, and the drag and scroll notices that go before a column drag or a scroll.
using System.ComponentModel;

namespace System.Windows.Forms
{
    public class TreeListViewCancelEventArgs : CancelEventArgs
    {
        internal TreeListViewCancelEventArgs(TreeListViewItem item)
        {
            Item = item;
        }

        public TreeListViewItem Item { get; }
    }

    public delegate void TreeListViewCancelEventHandler(object sender, TreeListViewCancelEventArgs e);

    public delegate void TreeListViewBeginDragEventHandler(object sender);

    public delegate void TreeListViewBeginScrollEventHandler(object sender);
}
