/*
 * Runs the component-conversion page. Two tree lists show Revit category, family and type rows
 * with material, normerix category, normerix type and concrete grade columns: one tree lists every
 * type, the other only unmapped ones. Step2_Load attaches handlers and builds both trees from
 * RevitModel data through CreateTreeListView and GetRowData. Users edit cells through a shared
 * floating combo box, a rename text box, Ctrl/Shift multi-row edits and a drag-to-fill handle.
 * Edits go through RefreshColumnValue or the combo handlers, which recompute the grade and pass
 * the row to Utility.SyncData. curItem, curTreeListView, treeIndex, pageIndex and the drag fields
 * are shared state: a click must set them before any editor acts. ObtainExportElement finally
 * copies the rows into each RevitData's ElementTransData and NORMERIXTypeTable, and a Revit 3D
 * view or a saved image previews the selected type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using Autodesk.Revit.DB;
using Revit2GFCControls.ElementTransRule.Views;
using Revit2GFCControls.Public;
using Revit2GFCCore;
using Revit2GFCCore.ElementTransformation;
using Revit2GFCModel;
using Color = System.Drawing.Color;
using Control = System.Windows.Forms.Control;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using View = Autodesk.Revit.DB.View;

namespace Revit2GFCControls.NavigationPage
{
    public partial class Step2 : UserControl
    {
        /// <summary>
        /// The tree the user currently sees. radioAll_Click and radioNoMatch_Click switch it, and
        /// every hit test, frame drawing and editor placement reads it, so initUI must set it
        /// before any mouse handler runs.
        /// </summary>
        public TreeListView curTreeListView;
        /// <summary>
        /// Public aliases assigned in the constructor: treeListViewAll is the designer's all-types
        /// tree and treeListViewUnMapped the unmapped tree. ObtainExportElement reads the unmapped
        /// tree through its alias.
        /// </summary>
        public TreeListView treeListViewAll;
        public TreeListView treeListViewUnMapped;
        /// <summary>
        /// The row hit by the last mouse click. The combo, rename and preview methods all act on
        /// it. For a type row, Parent.Parent is the category row.
        /// </summary>
        private TreeListViewItem curItem;
        /// <summary>
        /// Identifies which editor opened the combo: 0 for normerix type, 1 for concrete grade, 2
        /// for normerix category. The combo handlers and SendChangeTrackingInfo branch on it.
        /// </summary>
        private int treeIndex;
        /// <summary>
        /// 0 while the unmapped tree is shown, 1 for the all-types tree. Edits pass the matching
        /// tree to Utility.SyncData.
        /// </summary>
        public int pageIndex;
        public TransformRuleForm TFForm;
        public BatchModifyFamilyForm BMForm;
        /// <summary>
        /// Set by a double click or by a second click on the same row. ClickSymbolName opens the
        /// rename box only while it is set, and clears it on every call.
        /// </summary>
        private bool isDClick;
        /// <summary>
        /// Preview toggle flipped by m_btnThreeDim_Click. While it is set, each row click previews
        /// the clicked type.
        /// </summary>
        private bool m_isShow;
        /// <summary>
        /// Set when the rename box opens, so that pressing Enter commits through tbName_LostFocus.
        /// </summary>
        private bool isNameEditable;
        public ElementTransRuleGTJ transRuleView;
        /// <summary>
        /// True only between a MouseDown that started a fill drag and the next MouseUp. MouseMove
        /// draws and scrolls the drag frame only while it is set.
        /// </summary>
        private bool mouseIsDown;
        /// <summary>
        /// Start and end rows of a fill drag. preItem also supplies the fallback type and grade for
        /// single-row edits in RefreshNormerixCategory and ConcGradeChange.
        /// </summary>
        private TreeListViewItem preItem;
        private TreeListViewItem posItem;
        /// <summary>
        /// True after a Ctrl or Shift click. Combo picks then go to every row in selectedRows
        /// instead of curItem, and the fallbacks take the first option instead of preItem's value.
        /// </summary>
        private bool isBatchSelectable;

        /// <summary>
        /// Maps each normerix category to the types allowed for curItem. ClickNormerixType and
        /// ClickNormerixCategory rebuild it, and comboBox1_SelectedIndexChanged reads it.
        /// </summary>
        private Dictionary<string, List<string>> typeDic = new Dictionary<string, List<string>>();
        private string m_stepName = "构件转换";
        /// <summary>
        /// Grade names built by initUI as "C" plus each code. Several fallbacks take its first
        /// entry, so it has to be filled before a grade is resolved.
        /// </summary>
        private List<string> concGrades = new List<string>();
        /// <summary>
        /// Location of the last row click. treeListView_DClick reuses it because the DoubleClick
        /// event carries no position.
        /// </summary>
        private Point sClickPt = Point.Empty;
        private Color m_oldColor = Color.White;
        /// <summary>
        /// Elements that belong in the unmapped tree, keyed by RevitData.UniqueID. Key -1 is the
        /// host document; CreateTreeListView labels every other id as a link.
        /// </summary>
        private Dictionary<int, HashSet<Element>> changedElements = new Dictionary<int, HashSet<Element>>();
        /// <summary>
        /// Cell rectangles at the drag start and at the current end, in tree coordinates. An empty
        /// preBounds means no drag is in progress.
        /// </summary>
        private Rectangle preBounds = Rectangle.Empty;
        private Rectangle posBounds = Rectangle.Empty;
        /// <summary>
        /// The drag frame currently painted on the tree, kept so the next draw or a mouse press can
        /// paint over it.
        /// </summary>
        private Rectangle drawCellBound = Rectangle.Empty;
        /// <summary>
        /// Text of the cell where a fill drag began. MouseUp applies it to the rows dragged over.
        /// </summary>
        private string dragValue = string.Empty;
        /// <summary>
        /// Cross cursor shown as the fill handle. treeListView_MouseDown compares this.Cursor with
        /// it to tell a fill drag from a plain press.
        /// </summary>
        private Cursor changedCursor = Cursors.Cross;
        /// <summary>
        /// Rows picked with Ctrl or Shift and highlighted in multiSelectedColor. The list is kept
        /// only when more than one row is selected.
        /// </summary>
        private List<TreeListViewItem> selectedRows = new List<TreeListViewItem>();
        /// <summary>
        /// defaultColor is the plain row color. multiSelectedColor marks both the clicked row and a
        /// multi-row selection.
        /// </summary>
        private Color defaultColor = Color.FromArgb(255, 255, 255);
        private Color multiSelectedColor = Color.FromArgb(99, 184, 255);
        /// <summary>
        /// Point of the click inside a multi-row block. Its X decides which column
        /// GetIntersectItems and BatchModify edit.
        /// </summary>
        private Point mousePt = Point.Empty;
        /// <summary>
        /// Holds the single row highlighted by the last click, so that a fill drag can reset its
        /// color.
        /// </summary>
        private List<TreeListViewItem> preSelectRows = new List<TreeListViewItem>();

        private Wall CurtainWall { get; set; }

        /// <summary>
        /// Revit preview hosted in m_elementHost. PreviewElement disposes the previous control
        /// before creating a new one.
        /// </summary>
        private Autodesk.Revit.UI.PreviewControl PreviewCtrl { get; set; }

        /// <summary>
        /// The 3D view created by the first PreviewElement call and reused afterwards.
        /// DeletePreviewView removes it from the document.
        /// </summary>
        private ElementId ViewId { get; set; }

        /// <summary>
        /// Hideable elements of the preview view. They are collected once, on the first preview,
        /// and reused to decide what each later preview hides.
        /// </summary>
        public List<Element> VisibleElements { get; set; }

        /// <summary>
        /// Runs the designer layout, hooks Load, points the public aliases at the two designer
        /// trees and stores the 3D button's starting color so m_btnThreeDim_Click can restore it.
        /// </summary>
        public Step2()
        {
            InitializeComponent();
            Load += new EventHandler(Step2_Load);
            treeListViewAll = treeListViewNORMERIXType;
            treeListViewUnMapped = treeListViewNoMatch;
            m_oldColor = m_btnThreeDim.BackColor;
        }

        /// <summary>
        /// The combo and rename boxes sit at fixed pixel positions computed from the tree layout,
        /// so a resize hides them rather than leave them over the wrong cell.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            m_cbNormerixType.Visible = false;
            m_tbName.Visible = false;
            base.OnResize(e);
        }

        /// <summary>
        /// Attaches the shared double-click, mouse, drag, scroll and editor handlers to both trees.
        /// It then builds the unmapped tree through initUI before the all-types tree. DoShow and
        /// ObtainExportElement also call it to rebuild the page.
        /// </summary>
        public void Step2_Load(object sender, EventArgs e)
        {
            treeListViewNORMERIXType.DoubleClick += new EventHandler(treeListView_DClick);
            treeListViewNoMatch.DoubleClick += new EventHandler(treeListView_DClick);
            m_cbNormerixType.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);
            m_cbNormerixType.SelectedValueChanged += new EventHandler(comboBox1_SelectedValueChanged);
            m_cbNormerixType.LostFocus += new EventHandler(comboBox1_LostFocus);
            m_cbNormerixType.Visible = false;
            m_tbName.Leave += new EventHandler(tbName_LostFocus);
            m_tbName.Visible = false;
            treeListViewNORMERIXType.BeginDrag += new TreeListViewBeginDragEventHandler(treeListView1_BeginDrag);
            treeListViewNORMERIXType.BeginScroll += new TreeListViewBeginScrollEventHandler(treeListView1_BeginScroll);
            treeListViewNoMatch.BeginDrag += new TreeListViewBeginDragEventHandler(treeListView1_BeginDrag);
            treeListViewNoMatch.BeginScroll += new TreeListViewBeginScrollEventHandler(treeListView1_BeginScroll);
            treeListViewNORMERIXType.MouseMove += new MouseEventHandler(treeListView_MouseMove);
            treeListViewNoMatch.MouseMove += new MouseEventHandler(treeListView_MouseMove);
            treeListViewNORMERIXType.MouseDown += new MouseEventHandler(treeListView_MouseDown);
            treeListViewNoMatch.MouseDown += new MouseEventHandler(treeListView_MouseDown);
            treeListViewNORMERIXType.MouseUp += new MouseEventHandler(treeListView_MouseUp);
            treeListViewNoMatch.MouseUp += new MouseEventHandler(treeListView_MouseUp);
            m_tbName.KeyPress += new KeyPressEventHandler(tbName_KeyPress);
            initUI();
            initTreelistViewNORMERIXType();
            // An empty unmapped tree leaves nothing to edit, so the page switches to the all-types
            // tree, as if the user had clicked that option.
            if (treeListViewNoMatch.Items.Count == 0)
            {
                radioAll.Checked = true;
                radioAll_Click(sender, e);
            }
            // The placeholder text box covers the preview area until the 3D toggle is turned on.
            m_richTextBox.Visible = true;
            pictureBox1.Visible = false;
            m_elementHost.Visible = false;
        }

        /// <summary>
        /// Replays the position saved by the preceding MouseClick as a two-click event so
        /// ClickSymbolName can open the rename box.
        /// </summary>
        private void treeListView_DClick(object sender, EventArgs e)
        {
            isDClick = true;
            ClickSymbolName(new MouseEventArgs(MouseButtons.Left, 2, sClickPt.X, sClickPt.Y, 0));
        }

        /// <summary>
        /// Enter commits a pending rename through the same path as leaving the box. isNameEditable
        /// is cleared either way, so a second Enter does nothing.
        /// </summary>
        private void tbName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (isNameEditable)
                {
                    tbName_LostFocus(this, new EventArgs());
                }
                isNameEditable = false;
            }
        }

        /// <summary>
        /// Reports a manual edit to the tracking service with one of three codes chosen by
        /// treeIndex: one for the type combo, one for the category combo, and a third for every
        /// other index. Drag fills and batch edits report whatever treeIndex the last click left.
        /// </summary>
        private void SendChangeTrackingInfo(RevitData rData)
        {
            if (treeIndex == 0)
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(rData.Document, "20406", "", "");
                return;
            }
            if (treeIndex == 2)
            {
                UserTrackingAction.GetInstance().SendTrackingInfo(rData.Document, "20405", "", "");
                return;
            }
            UserTrackingAction.GetInstance().SendTrackingInfo(rData.Document, "20407", "", "");
        }

        /// <summary>
        /// Erases a drag frame by painting a 1-pixel WhiteSmoke rectangle over it with a throwaway
        /// Graphics. An empty rectangle means there is nothing to erase. The frame is not part of
        /// the tree's own painting, so a repaint also removes it.
        /// </summary>
        private void RevertFrame(Rectangle dragCell)
        {
            if (dragCell.IsEmpty)
            {
                return;
            }
            SolidBrush brush = new SolidBrush(Color.WhiteSmoke);
            Pen pen = new Pen(brush, 1f);
            Graphics graphics = curTreeListView.CreateGraphics();
            graphics.DrawRectangle(pen, dragCell);
            graphics.Dispose();
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Spans from the top of the start cell to the bottom of the end cell and keeps the start
        /// cell's X and width. Example: start Y 100 and end Y 154, both 18 high, give a height of
        /// 154 + 18 - 100 = 72. An end above the start gives zero or less, so Empty is returned and
        /// no frame is drawn.
        /// </summary>
        private Rectangle GetDragCell(Rectangle startCell, Rectangle endCell)
        {
            int width = startCell.Width;
            int height = endCell.Y + endCell.Height - startCell.Y;
            if (height <= 0)
            {
                return Rectangle.Empty;
            }
            return new Rectangle(startCell.X, startCell.Y, width, height);
        }

        /// <summary>
        /// Erases the last frame, then records and draws a dashed blue outline from startCell to
        /// endCell. With isUp, used on mouse release, the recorded frame is erased instead of
        /// drawn, so no outline remains after a fill. Drawing errors are caught and ignored.
        /// </summary>
        private void DrawFrame(Rectangle startCell, Rectangle endCell, bool isUp = false)
        {
            try
            {
                RevertFrame(drawCellBound);
                Rectangle dragCell = GetDragCell(startCell, endCell);
                if (Rectangle.Empty == dragCell)
                {
                    return;
                }
                drawCellBound = dragCell;
                SolidBrush brush = new SolidBrush(Color.Blue);
                Pen pen = new Pen(brush, 1f);
                if (!isUp)
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    Graphics graphics = curTreeListView.CreateGraphics();
                    graphics.DrawRectangle(pen, drawCellBound);
                    graphics.Dispose();
                }
                else
                {
                    RevertFrame(drawCellBound);
                }
                pen.Dispose();
                brush.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the row under pt, or null when there is none. isValid is written only when a row
        /// is found: true for a leaf row, false for a row with children. A null result leaves
        /// isValid unchanged, so callers preset it.
        /// </summary>
        private TreeListViewItem GetCurPositionItem(Point pt, ref bool isValid)
        {
            TreeListViewItem item = curTreeListView.GetItemAt(pt);
            if (item == null)
            {
                return null;
            }
            isValid = item.ChildrenCount <= 0;
            return item;
        }

        /// <summary>
        /// Maps an x position to an editable column by summing column widths: 2 for category, 3 for
        /// type, 4 for grade, or -1 otherwise. frontWidth receives the widths before that column.
        /// Example with widths 190, 120, 60, 60, 60 and item X 0: x 350 lies in 310..370, giving
        /// column 2 and frontWidth 310. Ranges are inclusive, so x 370 on the border goes to the
        /// left column.
        /// </summary>
        private int GetColumnIndex(TreeListViewItem item, int pointX, ref int frontWidth)
        {
            int columnIndex = -1;
            Rectangle itemBounds = item.Bounds;
            int categoryStart = curTreeListView.Columns[0].Width + curTreeListView.Columns[1].Width;
            int typeStart = categoryStart + curTreeListView.Columns[2].Width;
            int gradeStart = typeStart + curTreeListView.Columns[3].Width;
            if (pointX >= itemBounds.X + categoryStart && pointX <= itemBounds.X + typeStart)
            {
                columnIndex = 2;
                frontWidth = categoryStart;
            }
            else if (pointX >= itemBounds.X + typeStart && pointX <= itemBounds.X + gradeStart)
            {
                columnIndex = 3;
                frontWidth = typeStart;
            }
            else if (pointX >= itemBounds.X + gradeStart && pointX <= itemBounds.X + gradeStart + curTreeListView.Columns[4].Width)
            {
                columnIndex = 4;
                frontWidth = gradeStart;
            }
            return columnIndex;
        }

        /// <summary>
        /// Builds the rectangle of the editable cell under pt, in tree coordinates, and sets
        /// columnIndex. The name and material columns, and any x outside columns 2 to 4, give Empty
        /// and -1.
        /// </summary>
        private Rectangle GetCurCellBounds(TreeListViewItem item, Point pt, ref int columnIndex)
        {
            if (item == null)
            {
                return Rectangle.Empty;
            }
            Rectangle itemBounds = item.Bounds;
            int frontWidth = 0;
            columnIndex = GetColumnIndex(item, pt.X, ref frontWidth);
            if (-1 == columnIndex)
            {
                return Rectangle.Empty;
            }
            return new Rectangle
            {
                X = itemBounds.X + frontWidth,
                Y = itemBounds.Y,
                Width = curTreeListView.Columns[columnIndex].Width,
                Height = itemBounds.Height
            };
        }

        /// <summary>
        /// Shows the fill-handle cursor while the pointer is within 5 pixels of the cell's
        /// bottom-right corner, and hides the combo box meanwhile. Example: a cell at X 310, Y 100,
        /// 60 by 18 has its handle at x 365..370, y 113..118. treeListView_MouseDown starts a drag
        /// only while this cursor is showing.
        /// </summary>
        private void ChangeMouseShape(Rectangle curBound, Point pt)
        {
            int margin = 5;
            if (pt.X >= curBound.X + curBound.Width - margin && pt.X <= curBound.X + curBound.Width
                && pt.Y >= curBound.Y + curBound.Height - margin && pt.Y <= curBound.Y + curBound.Height)
            {
                m_cbNormerixType.Visible = false;
                this.Cursor = changedCursor;
                return;
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Returns the last direct child of item, or the item itself when it has no children. It
        /// does not descend further.
        /// </summary>
        private TreeListViewItem GetLastItem(TreeListViewItem item)
        {
            TreeListViewItem lastItem = item;
            if (item.ChildrenCount > 0)
            {
                foreach (TreeListViewItem child in item.Items)
                {
                    lastItem = child;
                }
            }
            return lastItem;
        }

        /// <summary>
        /// Returns the last top-level entry of a collection, or null when the collection is empty.
        /// </summary>
        private TreeListViewItem GetLastItem(TreeListViewItemCollection items)
        {
            TreeListViewItem lastItem = null;
            foreach (TreeListViewItem item in items)
            {
                lastItem = item;
            }
            return lastItem;
        }

        /// <summary>
        /// Computes the screen rectangle the pointer is clipped to during a fill drag. It runs from
        /// the start cell, with its top raised to at least 24, down to the bottom of the last row
        /// in downItem's category, capped at the tree's height. The clip keeps the pointer in the
        /// start column and category, which is the range BatchRefresh walks.
        /// </summary>
        private Rectangle GetMouseMoveBound(TreeListViewItem downItem, TreeListViewItem curMoveItem, Rectangle cellBound)
        {
            int top = cellBound.Y;
            if (cellBound.Y < 24)
            {
                top = 24;
            }
            Rectangle moveBound = new Rectangle(cellBound.X, top, cellBound.Width, cellBound.Height);
            // downItem is a type row, so its grandparent is the category row whose families bound
            // the drag.
            TreeListViewItem categoryItem = downItem.Parent.Parent;
            if (categoryItem != null && categoryItem.ChildrenCount > 0)
            {
                TreeListViewItem lastFamilyItem = GetLastItem(categoryItem);
                if (lastFamilyItem != null)
                {
                    // A last family without type rows ends the range at the family row itself.
                    if (lastFamilyItem.ChildrenCount > 0)
                    {
                        TreeListViewItem lastSymbolItem = GetLastItem(lastFamilyItem);
                        moveBound.Height = lastSymbolItem.Bounds.Y + lastSymbolItem.Bounds.Height - moveBound.Y;
                    }
                    else
                    {
                        moveBound.Height = lastFamilyItem.Bounds.Y + lastFamilyItem.Bounds.Height - moveBound.Y;
                    }
                    if (moveBound.Height > curTreeListView.Height)
                    {
                        moveBound.Height = curTreeListView.Height;
                    }
                }
            }
            moveBound = curTreeListView.RectangleToScreen(moveBound);
            return moveBound;
        }

        /// <summary>
        /// Collects the types a row may take, grouped by normerix category. curTypeDic maps each
        /// category to its types, and normerixCategories keeps the categories in first-seen order.
        /// Options come from RevitController.GetCanBeNORMERIXType for the category row's text and
        /// the first RevitData; with no options, the row's current type alone is used. A row
        /// without parent, grandparent or Tag returns false and adds nothing. Example: types A and
        /// B in category X and C in Y give {X: [A, B], Y: [C]} and [X, Y].
        /// </summary>
        private bool GetCurItemData(TreeListViewItem applyItem, ref Dictionary<string, List<string>> curTypeDic, ref List<string> normerixCategories)
        {
            if (applyItem.Parent == null)
            {
                return false;
            }
            TreeListViewItem categoryItem = applyItem.Parent.Parent;
            if (categoryItem == null || applyItem.Tag == null)
            {
                return false;
            }
            RevitData revitData = RevitModel.Current().RevitDataCollection[0];
            HashSet<string> normerixTypes = RevitController.GetCanBeNORMERIXType(categoryItem.Text, applyItem.Tag as FamilyTag, revitData);
            if (normerixTypes.Count == 0)
            {
                normerixTypes.Add(applyItem.SubItems[3].Text);
            }
            foreach (string normerixType in normerixTypes)
            {
                bool hasConcGrade = false;
                string normerixCategory = Utility.GetNormerixCategory(normerixType, ref hasConcGrade);
                if (curTypeDic.ContainsKey(normerixCategory))
                {
                    curTypeDic[normerixCategory].Add(normerixType);
                }
                else
                {
                    List<string> types = new List<string>();
                    types.Add(normerixType);
                    curTypeDic[normerixCategory] = types;
                }
                if (!normerixCategories.Contains(normerixCategory))
                {
                    normerixCategories.Add(normerixCategory);
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the grade cell after a type change. Types that carry no grade, and "砌体墙", get an
        /// empty grade. Otherwise a grade is matched first in the type name, then in the first
        /// element's material, then in the normerix type text. With no match, a batch edit takes
        /// the first grade; a single edit copies preItem's grade, or takes the first grade when
        /// that is empty. Errors are caught and leave the cell as it was.
        /// </summary>
        private void ConcGradeChange(TreeListViewItem applyItem)
        {
            try
            {
                bool hasConcGrade = false;
                RevitData revitData = RevitModel.Current().RevitDataCollection[0];
                FamilyTag symbolTag = applyItem.Tag as FamilyTag;
                string normerixCategory = Utility.GetNormerixCategory(applyItem.SubItems[3].Text, ref hasConcGrade);
                if (!hasConcGrade || applyItem.SubItems[3].Text.CompareTo("砌体墙") == 0)
                {
                    applyItem.SubItems[4].Text = "";
                }
                else
                {
                    // Indexing SymbolTable throws for a type missing from it; the surrounding
                    // catch then leaves the grade unchanged.
                    HashSet<Element> elements = revitData.SymbolTable[symbolTag];
                    string material = "";
                    if (elements.Count > 0)
                    {
                        material = ElementTransUtility.GetMaterial(elements.First());
                    }
                    string concGrade = Utility.MatchConcGrade(symbolTag.Name, concGrades);
                    if (string.IsNullOrEmpty(concGrade))
                    {
                        concGrade = Utility.MatchConcGrade(material, concGrades);
                        if (string.IsNullOrEmpty(concGrade))
                        {
                            concGrade = Utility.MatchConcGrade(applyItem.SubItems[3].Text);
                            if (string.IsNullOrEmpty(concGrade))
                            {
                                if (isBatchSelectable)
                                {
                                    concGrade = concGrades.First();
                                }
                                else if (string.IsNullOrEmpty(preItem.SubItems[4].Text))
                                {
                                    concGrade = concGrades.First();
                                }
                                else
                                {
                                    concGrade = preItem.SubItems[4].Text;
                                }
                            }
                        }
                    }
                    // A category containing "自定义" keeps a grade only when the material or the type
                    // name contains "混凝土" or "砼"; otherwise the matched grade is dropped.
                    if (normerixCategory.Contains("自定义") && !material.Contains("混凝土") && !material.Contains("砼")
                        && !symbolTag.Name.Contains("混凝土") && !symbolTag.Name.Contains("砼"))
                    {
                        concGrade = "";
                    }
                    applyItem.SubItems[4].Text = concGrade;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies a new type to a row when one of the row's category groups allows it. The
        /// category cell becomes that group and the type cell the value. The row is then flagged as
        /// edited, a tracking event is sent, the grade is recomputed, and Utility.SyncData receives
        /// the row with the active page's tree. A value that no group allows changes nothing.
        /// </summary>
        private void RefreshNormerixType(TreeListViewItem applyItem, string applyValue)
        {
            try
            {
                RevitData revitData = RevitModel.Current().RevitDataCollection[0];
                List<string> normerixCategories = new List<string>();
                Dictionary<string, List<string>> curTypeDic = new Dictionary<string, List<string>>();
                if (!GetCurItemData(applyItem, ref curTypeDic, ref normerixCategories))
                {
                    return;
                }
                foreach (KeyValuePair<string, List<string>> pair in curTypeDic)
                {
                    if (pair.Value.Contains(applyValue))
                    {
                        applyItem.SubItems[2].Text = pair.Key;
                        applyItem.SubItems[3].Text = applyValue;
                        // Collapsing the row acts as the edited flag: GetTransTrackingInfo reports
                        // rows whose IsExpanded is false as manually changed.
                        applyItem.IsExpanded = false;
                        SendChangeTrackingInfo(revitData);
                        ConcGradeChange(applyItem);
                        if (pageIndex == 0)
                        {
                            Utility.SyncData(treeListViewNORMERIXType, revitData, applyItem, null);
                        }
                        else
                        {
                            Utility.SyncData(treeListViewNoMatch, revitData, applyItem, null);
                        }
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies a new category only when the row's options include it, then keeps the current
        /// type if that category allows it. Otherwise the type is re-derived from the keyword
        /// rules, the wall rule and ReAssignNormerixType, using the type's first element. If that
        /// result is not allowed either, a batch edit takes the category's first type and a single
        /// edit copies preItem's type. The grade is recomputed last and the row is synced.
        /// </summary>
        private void RefreshNormerixCategory(TreeListViewItem applyItem, string applyValue)
        {
            try
            {
                RevitData revitData = RevitModel.Current().RevitDataCollection[0];
                List<string> normerixCategories = new List<string>();
                Dictionary<string, List<string>> curTypeDic = new Dictionary<string, List<string>>();
                if (!GetCurItemData(applyItem, ref curTypeDic, ref normerixCategories))
                {
                    return;
                }
                string oldNormerixType = applyItem.SubItems[3].Text;
                if (!normerixCategories.Contains(applyValue))
                {
                    return;
                }
                applyItem.SubItems[2].Text = applyValue;
                applyItem.IsExpanded = false;
                SendChangeTrackingInfo(revitData);
                if (!curTypeDic.ContainsKey(applyValue))
                {
                    return;
                }
                if (!curTypeDic[applyValue].Contains(oldNormerixType))
                {
                    FamilyTag symbolTag = applyItem.Tag as FamilyTag;
                    string normerixType = string.Empty;
                    if (revitData.SymbolTable.ContainsKey(symbolTag) && revitData.SymbolTable[symbolTag].Count > 0)
                    {
                        Element element = revitData.SymbolTable[symbolTag].ElementAt(0);
                        FamilyTag familyTag = RevitController.Family(element);
                        FamilyTag categoryTag = RevitController.Category(element);
                        HashSet<string> additional = new HashSet<string>();
                        if (revitData.AdditionalTable.ContainsKey(symbolTag))
                        {
                            additional = revitData.AdditionalTable[symbolTag];
                        }
                        // Same derivation as GetRowData's recompute. The wall rule uses the row's
                        // material cell as the material.
                        normerixType = KeywordUtil.GetNORMERIXType(categoryTag.Name, familyTag.Name, symbolTag.Name, additional.ToArray());
                        GetWallNormerixType(familyTag.Name, symbolTag.Name, applyItem.SubItems[1].Text, ref normerixType);
                        ElementTransUtility.ReAssignNormerixType(element, symbolTag.Name, familyTag.Name, ref normerixType);
                    }
                    if (!string.IsNullOrEmpty(normerixType) && curTypeDic[applyValue].Contains(normerixType))
                    {
                        applyItem.SubItems[3].Text = normerixType;
                    }
                    else if (isBatchSelectable)
                    {
                        applyItem.SubItems[3].Text = curTypeDic[applyValue].First();
                    }
                    else
                    {
                        applyItem.SubItems[3].Text = preItem.SubItems[3].Text;
                    }
                }
                ConcGradeChange(applyItem);
                if (pageIndex == 0)
                {
                    Utility.SyncData(treeListViewNORMERIXType, revitData, applyItem, null);
                }
                else
                {
                    Utility.SyncData(treeListViewNoMatch, revitData, applyItem, null);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Routes one cell edit by column. A null row, an empty value, or a value equal to the cell
        /// is ignored. Column 2 and 3 edits go through the category and type refresh methods. A
        /// column 4 grade is written only when the type's category contains "自定义", or when the type
        /// carries a grade and is not "砌体墙"; otherwise the cell stays as it is.
        /// </summary>
        private void RefreshColumnValue(TreeListViewItem applyItem, string applyValue, int columnIndex)
        {
            if (applyItem == null || string.IsNullOrEmpty(applyValue))
            {
                return;
            }
            if (applyItem.SubItems[columnIndex].Text.CompareTo(applyValue) == 0)
            {
                return;
            }
            switch (columnIndex)
            {
                case 2:
                    RefreshNormerixCategory(applyItem, applyValue);
                    break;
                case 3:
                    RefreshNormerixType(applyItem, applyValue);
                    break;
                case 4:
                    // oldValue lets the row be flagged and tracked only when the grade actually
                    // changes.
                    string oldValue = applyItem.SubItems[columnIndex].Text;
                    bool hasConcGrade = false;
                    RevitData revitData = RevitModel.Current().RevitDataCollection[0];
                    string normerixCategory = Utility.GetNormerixCategory(applyItem.SubItems[3].Text, ref hasConcGrade);
                    if (normerixCategory.Contains("自定义"))
                    {
                        applyItem.SubItems[columnIndex].Text = applyValue;
                        if (applyValue.CompareTo(oldValue) != 0)
                        {
                            applyItem.IsExpanded = false;
                            SendChangeTrackingInfo(revitData);
                        }
                    }
                    if (hasConcGrade && applyItem.SubItems[3].Text.CompareTo("砌体墙") != 0)
                    {
                        if (applyValue.CompareTo(oldValue) != 0)
                        {
                            applyItem.IsExpanded = false;
                            SendChangeTrackingInfo(revitData);
                        }
                        applyItem.SubItems[columnIndex].Text = applyValue;
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies the dragged value to the type rows after preItem down to and including posItem,
        /// walking posItem's category in tree order. Example with rows A, B, C, D and a drag from B
        /// to D: B starts the range but keeps its value, C and D are refreshed, and the next row
        /// stops the walk. A drag that ends above its start meets posItem first and applies
        /// nothing. The column comes from the middle x of preBounds.
        /// </summary>
        private void BatchRefresh(string applyValue)
        {
            bool started = false;
            bool finished = false;
            TreeListViewItem categoryItem = posItem.Parent.Parent;
            if (categoryItem == null || categoryItem.ChildrenCount <= 0)
            {
                return;
            }
            foreach (TreeListViewItem familyItem in categoryItem.Items)
            {
                foreach (TreeListViewItem symbolItem in familyItem.Items)
                {
                    // preItem equal to posItem is a drag that never left its row, so nothing
                    // changes.
                    if (finished || preItem == posItem)
                    {
                        return;
                    }
                    if (symbolItem == preItem)
                    {
                        started = true;
                    }
                    else if (symbolItem == posItem)
                    {
                        finished = true;
                    }
                    if (started && symbolItem != preItem)
                    {
                        int frontWidth = 0;
                        int columnIndex = GetColumnIndex(symbolItem, preBounds.X + preBounds.Width / 2, ref frontWidth);
                        if (-1 != columnIndex)
                        {
                            RefreshColumnValue(symbolItem, applyValue, columnIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-reads the cell under the pointer after an auto-scroll. preBounds.Y follows preItem to
        /// its scrolled position, posItem becomes the row under the pointer, and the cursor clip is
        /// recomputed. Returns Empty and restores the arrow cursor when the pointer is off any
        /// editable cell or no drag has started.
        /// </summary>
        private Rectangle ReSetCellBound(MouseEventArgs e)
        {
            bool isValid = true;
            TreeListViewItem item = GetCurPositionItem(e.Location, ref isValid);
            if (item == null)
            {
                this.Cursor = Cursors.Arrow;
                return Rectangle.Empty;
            }
            int columnIndex = 0;
            Rectangle cellBounds = GetCurCellBounds(item, e.Location, ref columnIndex);
            if (cellBounds.IsEmpty)
            {
                this.Cursor = Cursors.Arrow;
                return Rectangle.Empty;
            }
            if (preItem == null)
            {
                this.Cursor = Cursors.Arrow;
                return Rectangle.Empty;
            }
            preBounds.Y = preItem.Bounds.Y;
            posItem = item;
            Cursor.Clip = GetMouseMoveBound(preItem, item, preBounds);
            return cellBounds;
        }

        /// <summary>
        /// Follows the last child at each level down to a leaf, which is the deepest row at the end
        /// of the tree.
        /// </summary>
        private TreeListViewItem GetLastSymbolItem(TreeListViewItem treeLastItem)
        {
            if (treeLastItem.ChildrenCount > 0)
            {
                return GetLastSymbolItem(GetLastItem(treeLastItem));
            }
            return treeLastItem;
        }

        /// <summary>
        /// Without a drag in progress, shows the fill cursor near the corner of a non-empty
        /// editable cell. During a drag, it auto-scrolls 15 pixels down when the hovered cell comes
        /// within 20 pixels of the tree's bottom, or 15 pixels up when its top is at y 40 or less.
        /// It erases the old frame before scrolling, then redraws the frame down to the hovered
        /// cell.
        /// </summary>
        private void treeListView_MouseMove(object sender, MouseEventArgs e)
        {
            bool isValid = true;
            TreeListViewItem item = GetCurPositionItem(e.Location, ref isValid);
            if (item == null)
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            int columnIndex = 0;
            Rectangle cellBounds = GetCurCellBounds(item, e.Location, ref columnIndex);
            if (cellBounds.IsEmpty)
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            if (mouseIsDown)
            {
                if (cellBounds.Y + cellBounds.Height > curTreeListView.Size.Height - 20)
                {
                    Rectangle dragCell = GetDragCell(preBounds, posBounds);
                    if (Rectangle.Empty == dragCell)
                    {
                        this.Cursor = Cursors.Arrow;
                        return;
                    }
                    RevertFrame(dragCell);
                    curTreeListView.Scroll(0, 15);
                    Rectangle newBounds = ReSetCellBound(e);
                    if (Rectangle.Empty != newBounds)
                    {
                        cellBounds = newBounds;
                    }
                }
                else if (cellBounds.Y <= 40)
                {
                    Rectangle dragCell = GetDragCell(preBounds, posBounds);
                    if (Rectangle.Empty == dragCell)
                    {
                        this.Cursor = Cursors.Arrow;
                        return;
                    }
                    RevertFrame(dragCell);
                    curTreeListView.Scroll(0, -15);
                    Rectangle newBounds = ReSetCellBound(e);
                    if (Rectangle.Empty != newBounds)
                    {
                        cellBounds = newBounds;
                    }
                }
                // The hovered cell becomes the frame's end even when the drag moves upward;
                // GetDragCell then returns Empty and DrawFrame only erases.
                posBounds = cellBounds;
                if (Rectangle.Empty != preBounds && Rectangle.Empty != posBounds)
                {
                    DrawFrame(preBounds, posBounds, false);
                }
            }
            else
            {
                // Empty cells, such as the grade of a type without one, never offer the fill
                // handle.
                string cellText = item.SubItems[columnIndex].Text;
                if (!string.IsNullOrEmpty(cellText))
                {
                    ChangeMouseShape(cellBounds, e.Location);
                    return;
                }
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// A press below the last row clears any multi-row selection. Otherwise the press starts a
        /// fill drag only when the fill cursor is showing over a non-empty editable cell of a leaf
        /// row. The drag start records the cell, its value and its row, captures the mouse, draws
        /// the first frame and clips the pointer to the category.
        /// </summary>
        private void treeListView_MouseDown(object sender, MouseEventArgs e)
        {
            TreeListViewItem lastItem = GetLastItem(curTreeListView.Items);
            if (lastItem != null)
            {
                TreeListViewItem lastSymbolItem = GetLastSymbolItem(lastItem);
                if (lastSymbolItem != null)
                {
                    // A zero-size bounds means the last row is not laid out, so its parent's
                    // bounds give the bottom edge instead.
                    if (lastSymbolItem.Bounds.Width == 0 && lastSymbolItem.Bounds.Height == 0)
                    {
                        lastSymbolItem = lastSymbolItem.Parent;
                    }
                    if (lastSymbolItem != null && lastSymbolItem.Bounds.Y + lastSymbolItem.Bounds.Height < e.Location.Y)
                    {
                        ResetToDefaultColor();
                        isBatchSelectable = false;
                        mousePt = Point.Empty;
                        if (curItem != null)
                        {
                            curItem.BackColor = defaultColor;
                        }
                    }
                }
            }
            RevertFrame(drawCellBound);
            // Clearing preBounds on an ordinary press is what stops the following MouseUp from
            // applying a fill.
            if (this.Cursor != changedCursor)
            {
                preBounds = Rectangle.Empty;
                return;
            }
            foreach (TreeListViewItem row in preSelectRows)
            {
                row.BackColor = defaultColor;
            }
            ResetToDefaultColor();
            isBatchSelectable = false;
            mousePt = Point.Empty;
            m_cbNormerixType.Visible = false;

            bool isValid = true;
            TreeListViewItem item = GetCurPositionItem(e.Location, ref isValid);
            if (item == null || !isValid)
            {
                preBounds = Rectangle.Empty;
                return;
            }
            if (string.IsNullOrEmpty(item.Text))
            {
                preBounds = Rectangle.Empty;
                return;
            }
            int columnIndex = 0;
            Rectangle cellBounds = GetCurCellBounds(item, e.Location, ref columnIndex);
            if (cellBounds.IsEmpty)
            {
                preBounds = Rectangle.Empty;
                return;
            }
            dragValue = item.SubItems[columnIndex].Text;
            mouseIsDown = true;
            preBounds = cellBounds;
            preItem = item;
            // Capturing the mouse keeps MouseMove and MouseUp events coming to this tree while the
            // pointer is outside it.
            curTreeListView.Capture = true;
            DrawFrame(cellBounds, cellBounds, false);
            Cursor.Clip = GetMouseMoveBound(item, null, cellBounds);
        }

        /// <summary>
        /// Ends any drag: it restores the cursor, releases the clip and finds the end row. When the
        /// drag started on a cell, it fills the rows in between and erases the frame. A release off
        /// a leaf row retries one row height higher, so a release just below the last row still
        /// ends on that row.
        /// </summary>
        private void treeListView_MouseUp(object sender, MouseEventArgs e)
        {
            mouseIsDown = false;
            this.Cursor = Cursors.Arrow;
            Cursor.Clip = Rectangle.Empty;
            bool isValid = true;
            TreeListViewItem item = GetCurPositionItem(e.Location, ref isValid);
            if (item == null || !isValid)
            {
                Point abovePoint = new Point(e.Location.X, e.Location.Y - preBounds.Height);
                item = GetCurPositionItem(abovePoint, ref isValid);
                if (item == null || !isValid)
                {
                    return;
                }
            }
            int columnIndex = 0;
            Rectangle cellBounds = GetCurCellBounds(item, e.Location, ref columnIndex);
            if (cellBounds.IsEmpty)
            {
                return;
            }
            posBounds = cellBounds;
            posItem = item;
            if (Rectangle.Empty != preBounds && Rectangle.Empty != posBounds)
            {
                BatchRefresh(dragValue);
                curTreeListView.Capture = true;
                DrawFrame(preBounds, posBounds, true);
            }
        }

        /// <summary>
        /// Multi-row mode needs at least two rows; a single selection is handled as a normal click.
        /// </summary>
        private bool IsMultiRowSelected()
        {
            return selectedRows != null && selectedRows.Count > 1;
        }

        /// <summary>
        /// Returns the rectangle covering a row's three editable columns, in tree coordinates.
        /// </summary>
        private Rectangle GetCurRowSelectedBound(TreeListViewItem selectItem)
        {
            Rectangle itemBounds = selectItem.Bounds;
            int frontWidth = curTreeListView.Columns[0].Width + curTreeListView.Columns[1].Width;
            int width = curTreeListView.Columns[2].Width + curTreeListView.Columns[3].Width + curTreeListView.Columns[4].Width;
            return new Rectangle
            {
                X = itemBounds.X + frontWidth,
                Y = itemBounds.Y,
                Width = width,
                Height = itemBounds.Height
            };
        }

        /// <summary>
        /// Tests whether a click lands in the editable columns between the first and last selected
        /// rows. The block runs from the top of selectedRows.First() to the bottom of
        /// selectedRows.Last(), so it depends on the list's top-to-bottom order. Unselected rows
        /// lying between those two also fall inside it.
        /// </summary>
        private bool IsContainCurrentRow(Point pt)
        {
            if (selectedRows != null && selectedRows.Count > 1)
            {
                Rectangle firstBound = GetCurRowSelectedBound(selectedRows.First());
                Rectangle lastBound = GetCurRowSelectedBound(selectedRows.Last());
                Rectangle selectedBound = new Rectangle();
                selectedBound.X = firstBound.X;
                selectedBound.Y = firstBound.Y;
                selectedBound.Width = firstBound.Width;
                selectedBound.Height = lastBound.Height + lastBound.Y - firstBound.Y;
                if (selectedBound.Contains(pt.X, pt.Y))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears a multi-row selection and its highlight. A list of one row or none is left as it
        /// is.
        /// </summary>
        private void ResetToDefaultColor()
        {
            if (IsMultiRowSelected())
            {
                foreach (TreeListViewItem row in selectedRows)
                {
                    row.BackColor = defaultColor;
                }
                selectedRows.Clear();
            }
        }

        /// <summary>
        /// Copies the tree's selection into selectedRows with highlighting, but only when more than
        /// one row is selected; otherwise the previous list is left untouched.
        /// </summary>
        private void GetSelectedRows()
        {
            if (curTreeListView.SelectedItems.Count > 1)
            {
                ResetToDefaultColor();
                foreach (TreeListViewItem row in curTreeListView.SelectedItems)
                {
                    row.BackColor = multiSelectedColor;
                    selectedRows.Add(row);
                }
            }
        }

        /// <summary>
        /// Narrows the shared type list using the category group that holds the row's current type.
        /// The first row seeds the list with that group, and later rows keep only the types also in
        /// their own group. A row whose type is in no group leaves the list unchanged. Example:
        /// groups [A, B, C] then [B, C, D] give [B, C].
        /// </summary>
        private void GetNormerixTypeIntersectItems(Dictionary<string, List<string>> curTypeDic, string curItemTxt, ref List<string> intersectItems)
        {
            foreach (KeyValuePair<string, List<string>> pair in curTypeDic)
            {
                if (!pair.Value.Contains(curItemTxt))
                {
                    continue;
                }
                if (intersectItems == null)
                {
                    intersectItems = new List<string>();
                    foreach (string normerixType in pair.Value)
                    {
                        intersectItems.Add(normerixType);
                    }
                    break;
                }
                List<string> common = new List<string>();
                foreach (string normerixType in pair.Value)
                {
                    if (intersectItems.Contains(normerixType))
                    {
                        common.Add(normerixType);
                    }
                }
                intersectItems.Clear();
                intersectItems.AddRange(common);
                break;
            }
        }

        /// <summary>
        /// Narrows the shared list by categories. The first row copies its categories and each
        /// later row keeps only the shared ones, so rows with no common category yield an empty
        /// list and an empty combo.
        /// </summary>
        private void GetNormerixCategoryIntersectItems(List<string> normerixCategories, ref List<string> intersectItems)
        {
            if (intersectItems == null)
            {
                intersectItems = new List<string>();
                foreach (string normerixCategory in normerixCategories)
                {
                    intersectItems.Add(normerixCategory);
                }
            }
            else
            {
                List<string> common = new List<string>();
                foreach (string normerixCategory in normerixCategories)
                {
                    if (intersectItems.Contains(normerixCategory))
                    {
                        common.Add(normerixCategory);
                    }
                }
                intersectItems.Clear();
                intersectItems.AddRange(common);
            }
        }

        /// <summary>
        /// Builds the options for a multi-row edit in the column under mousePt, with the column
        /// taken from the first selected row. Rows without data are skipped. For grades, any row
        /// whose category contains "自定义", or a first non-empty grade while nothing is collected,
        /// offers the full grade list. Returns null when no row produced a list; the click handler
        /// then shows no combo.
        /// </summary>
        private List<string> GetIntersectItems()
        {
            List<string> intersectItems = null;
            int frontWidth = 0;
            int columnIndex = GetColumnIndex(selectedRows.First(), mousePt.X, ref frontWidth);
            foreach (TreeListViewItem row in selectedRows)
            {
                Dictionary<string, List<string>> curTypeDic = new Dictionary<string, List<string>>();
                List<string> normerixCategories = new List<string>();
                if (!GetCurItemData(row, ref curTypeDic, ref normerixCategories))
                {
                    continue;
                }
                switch (columnIndex)
                {
                    case 2:
                        GetNormerixCategoryIntersectItems(normerixCategories, ref intersectItems);
                        break;
                    case 3:
                        GetNormerixTypeIntersectItems(curTypeDic, row.SubItems[3].Text, ref intersectItems);
                        break;
                    case 4:
                        if (row.SubItems[2].Text.Contains("自定义"))
                        {
                            intersectItems = new List<string>(concGrades);
                        }
                        else if (!string.IsNullOrEmpty(row.SubItems[columnIndex].Text) && intersectItems == null)
                        {
                            intersectItems = new List<string>(concGrades);
                        }
                        break;
                }
            }
            return intersectItems;
        }

        /// <summary>
        /// Writes the chosen value into each selected row through RefreshColumnValue, so every row
        /// goes through the same checks as a single edit. The column is recomputed per row from
        /// mousePt.X, and rows where it falls outside columns 2 to 4 are skipped.
        /// </summary>
        private void BatchModify(string applyValue)
        {
            foreach (TreeListViewItem row in selectedRows)
            {
                int frontWidth = 0;
                int columnIndex = GetColumnIndex(row, mousePt.X, ref frontWidth);
                if (-1 != columnIndex)
                {
                    RefreshColumnValue(row, applyValue, columnIndex);
                }
            }
        }

        /// <summary>
        /// Places the shared combo over the clicked cell in its parent panel's coordinates. The
        /// position is the tree's Left and Top plus the cell's offset from the row start, with a
        /// 2-pixel inset. The width is trimmed so the box ends 6 pixels inside the tree. Returns
        /// false when the click is off an editable cell.
        /// </summary>
        private bool ShowComboBox(TreeListViewItem selectItem, Point pt, List<string> intersectItems)
        {
            int columnIndex = 0;
            Rectangle cellBounds = GetCurCellBounds(selectItem, pt, ref columnIndex);
            if (cellBounds.IsEmpty)
            {
                return false;
            }
            cellBounds.X = curTreeListView.Left + cellBounds.X + 2 - selectItem.Bounds.X;
            cellBounds.Y = curTreeListView.Top + cellBounds.Y + 2;
            if (cellBounds.X + cellBounds.Width > curTreeListView.Size.Width - 8)
            {
                cellBounds.Width = curTreeListView.Size.Width - 6 - cellBounds.X;
            }
            m_cbNormerixType.Bounds = cellBounds;
            m_cbNormerixType.Items.Clear();
            if (intersectItems != null)
            {
                m_cbNormerixType.Items.AddRange(intersectItems.ToArray());
            }
            m_cbNormerixType.Visible = true;
            m_cbNormerixType.BringToFront();
            m_cbNormerixType.Focus();
            return true;
        }

        /// <summary>
        /// Rebuilds the grade list and opens the page on the unmapped tree. On a project's first
        /// setup, every RevitData passing Utility.IsLinkCheck is listed in full, and all its
        /// elements are recorded in changedElements. On later builds the tree holds the host's
        /// unmapped elements plus all elements of each link in RevitModel.RevitLinks that passes
        /// the check.
        /// </summary>
        private void initUI()
        {
            List<int> concreteCodes = Revit2GFCModel.Floor.FloorModel.Current().ConcreteCode;
            concGrades.Clear();
            // Each code becomes a grade name, so 30 becomes "C30". The list keeps FloorModel's
            // code order, which decides the first-grade fallback.
            foreach (int code in concreteCodes)
            {
                concGrades.Add("C" + code.ToString());
            }
            // The first-open flag comes from the document storage and selects which of the two
            // builds below runs.
            RevitModel.Current().IsFirstSetProject = RevitModel.Current().DocStorager.GetIsFirstOpen();
            treeListViewNORMERIXType.Visible = false;
            treeListViewNoMatch.Visible = true;
            radioAll.Checked = false;
            radioNoMatch.Checked = true;
            m_btnApply.Visible = false;
            m_btnBatchModifyName.Enabled = true;
            btnRule.Enabled = true;
            curTreeListView = treeListViewNoMatch;
            pageIndex = 0;

            if (RevitModel.Current().IsFirstSetProject)
            {
                treeListViewNoMatch.Items.Clear();
                bool hasRvtLink = false;
                if (RevitModel.Current().RevitDataCollection.Count > 1)
                {
                    hasRvtLink = true;
                }
                changedElements.Clear();
                foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
                {
                    if (!Utility.IsLinkCheck(revitData))
                    {
                        continue;
                    }
                    CreateTreeListView(treeListViewNoMatch, revitData, revitData.CategoryTable, revitData.FamilyTable, hasRvtLink, false);
                    foreach (KeyValuePair<FamilyTag, HashSet<Element>> symbol in revitData.SymbolTable)
                    {
                        AddChangedElements(revitData.UniqueID, symbol.Value);
                    }
                }
                // On first setup every row starts checked and expanded.
                treeListViewNoMatch.setCheckStatus(true);
                treeListViewNoMatch.ExpandAll();
                return;
            }

            HashSet<Element> unMappedElements = Utility.GetUnMappedElements(RevitModel.FindRevtiDataById(-1));
            // This assignment replaces any host set left from earlier, while the link sets below
            // are merged in through AddChangedElements.
            changedElements[-1] = unMappedElements;
            foreach (ElementId linkId in RevitModel.Current().RevitLinks)
            {
                if (!Utility.IsLinkCheck(linkId.IntegerValue))
                {
                    continue;
                }
                RevitData linkData = RevitModel.FindRevtiDataById(linkId.IntegerValue);
                if (linkData == null)
                {
                    continue;
                }
                foreach (KeyValuePair<FamilyTag, HashSet<Element>> symbol in linkData.SymbolTable)
                {
                    AddChangedElements(linkData.UniqueID, symbol.Value);
                }
            }
            initTreelistViewNoMatch(changedElements);
        }

        /// <summary>
        /// Merges elements into the set for uniqueId and skips those already present. When no set
        /// exists, a new one is created with ElementComparer.Comparer.
        /// </summary>
        private void AddChangedElements(int uniqueId, IEnumerable<Element> elements)
        {
            if (changedElements.ContainsKey(uniqueId) && changedElements[uniqueId] != null)
            {
                foreach (Element element in elements)
                {
                    if (!changedElements[uniqueId].Contains(element))
                    {
                        changedElements[uniqueId].Add(element);
                    }
                }
                return;
            }
            HashSet<Element> elementSet = new HashSet<Element>(ElementComparer.Comparer);
            foreach (Element element in elements)
            {
                elementSet.Add(element);
            }
            changedElements[uniqueId] = elementSet;
        }

        /// <summary>
        /// Fills the four display columns for one type row. The type comes from NORMERIXTypeTable
        /// and is recomputed from the keyword rules when the entry is empty or isUpdated is set, as
        /// after a rename. Outputs the code does not reach keep the caller's values. With no table
        /// entry and a ProductType other than "GMP", category, type and grade stay as passed in.
        /// The material is read only for the wall category or for types carrying a grade.
        /// </summary>
        public void GetRowData(RevitData revitData, FamilyTag symbolTag, ref string revitMaterial, ref string normerixCategory, ref string normerixType, ref string normerixMaterial, bool isUpdated)
        {
            bool hasConcGrade = false;
            // With a table entry, the stored type is the starting point.
            if (revitData.NORMERIXTypeTable.ContainsKey(symbolTag))
            {
                normerixType = revitData.NORMERIXTypeTable[symbolTag];
                // An empty stored type, or a rename, re-derives the type from the keyword rules
                // applied to the type's first element, followed by ReAssignNormerixType.
                if (string.IsNullOrEmpty(normerixType) || isUpdated)
                {
                    if (revitData.SymbolTable.ContainsKey(symbolTag) && revitData.SymbolTable[symbolTag].Count > 0)
                    {
                        Element element = revitData.SymbolTable[symbolTag].ElementAt(0);
                        FamilyTag familyTag = RevitController.Family(element);
                        FamilyTag categoryTag = RevitController.Category(element);
                        HashSet<string> additional = new HashSet<string>();
                        if (revitData.AdditionalTable.ContainsKey(symbolTag))
                        {
                            additional = revitData.AdditionalTable[symbolTag];
                        }
                        normerixType = KeywordUtil.GetNORMERIXType(categoryTag.Name, familyTag.Name, symbolTag.Name, additional.ToArray());
                        ElementTransUtility.ReAssignNormerixType(element, symbolTag.Name, familyTag.Name, ref normerixType);
                    }
                }
                normerixCategory = Utility.GetNormerixCategory(normerixType, ref hasConcGrade);
                // For product "GMP", a still-empty type becomes "自定义点", and that type is placed in
                // the "自定义" category with a grade.
                if (RevitModel.Current().ProductType == "GMP")
                {
                    normerixType = normerixType == string.Empty ? "自定义点" : normerixType;
                    if (string.Compare(normerixType, "自定义点", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        normerixCategory = "自定义";
                        hasConcGrade = true;
                    }
                }
            }
            else if (RevitModel.Current().ProductType == "GMP")
            {
                normerixCategory = "自定义";
                normerixType = "自定义点";
                hasConcGrade = true;
            }

            // For the wall category, the material is read here. For the two wall types,
            // GetWallNormerixType may switch between them based on name and material keywords.
            if (normerixCategory == "墙")
            {
                string familyName = "";
                if (revitData.SymbolTable.ContainsKey(symbolTag) && revitData.SymbolTable[symbolTag].Count > 0)
                {
                    Element element = revitData.SymbolTable[symbolTag].ElementAt(0);
                    FamilyTag familyTag = RevitController.Family(element);
                    familyName = familyTag.Name;
                    revitMaterial = ElementTransUtility.GetMaterial(element);
                }
                if (normerixType.CompareTo("剪力墙") == 0 || normerixType.CompareTo("砌体墙") == 0)
                {
                    GetWallNormerixType(familyName, symbolTag.Name, revitMaterial, ref normerixType);
                }
            }

            // Grade order is the type name, then the material, then the type text, and finally
            // "C15" when nothing matches. "砌体墙" receives no grade here.
            if (hasConcGrade && revitData.SymbolTable.ContainsKey(symbolTag))
            {
                HashSet<Element> elements = revitData.SymbolTable[symbolTag];
                if (elements.Count > 0)
                {
                    revitMaterial = ElementTransUtility.GetMaterial(elements.First());
                }
                if (normerixType != "砌体墙")
                {
                    normerixMaterial = Utility.MatchConcGrade(symbolTag.Name, concGrades);
                    if (string.IsNullOrEmpty(normerixMaterial))
                    {
                        normerixMaterial = Utility.MatchConcGrade(revitMaterial, concGrades);
                        if (string.IsNullOrEmpty(normerixMaterial))
                        {
                            normerixMaterial = Utility.MatchConcGrade(normerixType);
                            if (string.IsNullOrEmpty(normerixMaterial))
                            {
                                normerixMaterial = "C15";
                            }
                        }
                    }
                }
            }

            // Any type containing "自定义" loses its grade unless the material or the type name
            // contains "混凝土" or "砼".
            if (normerixType.Contains("自定义") && !revitMaterial.Contains("混凝土") && !revitMaterial.Contains("砼")
                && !symbolTag.Name.Contains("混凝土") && !symbolTag.Name.Contains("砼"))
            {
                normerixMaterial = "";
            }
        }

        /// <summary>
        /// Chooses between "剪力墙" and "砌体墙" using keywords collected from KeywordTableGTJ for those
        /// two types. If the type name or family name contains any keyword of either list,
        /// normerixType stays unchanged. Otherwise the material's keyword matches are counted: no
        /// matches gives "砌体墙", strictly more shear matches gives "剪力墙", and a tie gives "砌体墙".
        /// Example: 2 shear and 1 masonry match gives "剪力墙"; 1 and 1 gives "砌体墙".
        /// </summary>
        private void GetWallNormerixType(string familyName, string symbolName, string revitMaterial, ref string normerixType)
        {
            List<string> shearWallKeywords = new List<string>();
            List<string> masonryWallKeywords = new List<string>();
            foreach (KeyValuePair<string, HashSet<KeywordConfig>> pair in RevitModel.Current().KeywordTableGTJ)
            {
                foreach (KeywordConfig config in pair.Value)
                {
                    if (config.GLDType.CompareTo("剪力墙") == 0)
                    {
                        shearWallKeywords.AddRange(config.Keywords);
                    }
                    else if (config.GLDType.CompareTo("砌体墙") == 0)
                    {
                        masonryWallKeywords.AddRange(config.Keywords);
                    }
                }
            }

            bool isShearWall = shearWallKeywords.Any(keyword => symbolName.Contains(keyword))
                || shearWallKeywords.Any(keyword => familyName.Contains(keyword));
            bool isMasonryWall = masonryWallKeywords.Any(keyword => symbolName.Contains(keyword))
                || masonryWallKeywords.Any(keyword => familyName.Contains(keyword));
            if (isShearWall || isMasonryWall)
            {
                return;
            }

            int shearCount = 0;
            foreach (string keyword in shearWallKeywords)
            {
                if (revitMaterial.Contains(keyword))
                {
                    shearCount++;
                }
            }
            int masonryCount = 0;
            foreach (string keyword in masonryWallKeywords)
            {
                if (revitMaterial.Contains(keyword))
                {
                    masonryCount++;
                }
            }
            if (shearCount == 0 && masonryCount == 0)
            {
                normerixType = "砌体墙";
                return;
            }
            if (shearCount > masonryCount)
            {
                normerixType = "剪力墙";
                return;
            }
            normerixType = "砌体墙";
        }

        /// <summary>
        /// Adds one RevitData's category, family and type rows to treeList. With several RevitData,
        /// its categories go under a link row that is tagged with the RevitData and labeled with
        /// the project name, plus a "链接模型 -" prefix for any id other than -1. Type rows get
        /// material, category, type and grade from GetRowData. With compareSaveData, a type's saved
        /// ElementTransData replaces the last three values while the material is still recomputed.
        /// </summary>
        private void CreateTreeListView(TreeListView treeList, RevitData curData, Dictionary<FamilyTag, HashSet<FamilyTag>> categoryTable, Dictionary<FamilyTag, HashSet<FamilyTag>> familyTable, bool hasRvtLink, bool compareSaveData = false)
        {
            TreeListViewItem linkItem = null;
            if (hasRvtLink)
            {
                linkItem = new TreeListViewItem();
                linkItem.Tag = curData;
                linkItem.ImageIndex = 1;
                linkItem.BackColor = Color.FromArgb(230, 230, 230);
                string projectName = Utility.GetProjectName(curData.Document);
                if (curData.UniqueID != -1)
                {
                    linkItem.Text = "链接模型 -" + projectName;
                }
                else
                {
                    linkItem.Text = projectName;
                }
            }

            foreach (KeyValuePair<FamilyTag, HashSet<FamilyTag>> category in categoryTable)
            {
                TreeListViewItem categoryItem = new TreeListViewItem();
                categoryItem.ImageIndex = 1;
                categoryItem.BackColor = Color.FromArgb(225, 225, 225);
                categoryItem.Text = category.Key.Name;
                // Category and family rows get four empty cells, so every row has five columns for
                // the indexing used elsewhere.
                categoryItem.SubItems.Add("");
                categoryItem.SubItems.Add("");
                categoryItem.SubItems.Add("");
                categoryItem.SubItems.Add("");
                // The category tag's ID is what PreviewElement receives as categoryId when a type
                // row below it is clicked.
                categoryItem.Tag = category.Key;
                foreach (FamilyTag familyTag in category.Value)
                {
                    TreeListViewItem familyItem = new TreeListViewItem();
                    familyItem.ImageIndex = 1;
                    familyItem.BackColor = Color.FromArgb(230, 230, 230);
                    familyItem.Text = familyTag.Name;
                    familyItem.SubItems.Add("");
                    familyItem.SubItems.Add("");
                    familyItem.SubItems.Add("");
                    familyItem.SubItems.Add("");
                    familyItem.Tag = familyTag;
                    // A family missing from familyTable becomes a childless row, which
                    // GetCurPositionItem then treats as a leaf.
                    if (familyTable.ContainsKey(familyTag))
                    {
                        foreach (FamilyTag symbolTag in familyTable[familyTag])
                        {
                            TreeListViewItem symbolItem = new TreeListViewItem();
                            symbolItem.Text = symbolTag.Name;
                            symbolItem.Tag = symbolTag;
                            symbolItem.ImageIndex = 1;
                            string revitMaterial = "";
                            string normerixType = "";
                            string normerixCategory = "";
                            string normerixMaterial = "";
                            GetRowData(curData, symbolTag, ref revitMaterial, ref normerixCategory, ref normerixType, ref normerixMaterial, false);
                            if (compareSaveData && curData.ElementTransData.ContainsKey(symbolTag))
                            {
                                ElementTransInfo transInfo = curData.ElementTransData[symbolTag];
                                symbolItem.SubItems.Add(revitMaterial);
                                symbolItem.SubItems.Add(transInfo.NormerixCategory);
                                symbolItem.SubItems.Add(transInfo.NormerixType);
                                symbolItem.SubItems.Add(transInfo.ConcGrade);
                            }
                            else
                            {
                                symbolItem.SubItems.Add(revitMaterial);
                                symbolItem.SubItems.Add(normerixCategory);
                                symbolItem.SubItems.Add(normerixType);
                                symbolItem.SubItems.Add(normerixMaterial);
                            }
                            familyItem.Items.Add(symbolItem);
                        }
                    }
                    categoryItem.Items.Add(familyItem);
                }
                if (hasRvtLink)
                {
                    linkItem.SubItems.Add("");
                    linkItem.Items.Add(categoryItem);
                }
                else
                {
                    treeList.Items.Add(categoryItem);
                }
            }
            if (linkItem != null)
            {
                treeList.Items.Add(linkItem);
            }
        }

        /// <summary>
        /// Rebuilds the all-types tree from every RevitData that passes Utility.IsLinkCheck, with
        /// saved transform data overriding the computed values, then checks and expands all rows.
        /// </summary>
        private void initTreelistViewNORMERIXType()
        {
            treeListViewNORMERIXType.Items.Clear();
            bool hasRvtLink = false;
            if (RevitModel.Current().RevitDataCollection.Count > 1)
            {
                hasRvtLink = true;
            }
            foreach (RevitData revitData in RevitModel.Current().RevitDataCollection)
            {
                if (Utility.IsLinkCheck(revitData))
                {
                    CreateTreeListView(treeListViewNORMERIXType, revitData, revitData.CategoryTable, revitData.FamilyTable, hasRvtLink, true);
                }
            }
            treeListViewNORMERIXType.setCheckStatus(true);
            treeListViewNORMERIXType.ExpandAll();
        }

        /// <summary>
        /// Rebuilds the unmapped tree from changedElements. For each RevitData with elements, it
        /// groups them into category-to-families and family-to-types tables keyed by
        /// FamilyTagComparer, then builds the rows through CreateTreeListView. Link instances,
        /// elements lacking a category, family or type tag, and empty sets are skipped.
        /// </summary>
        private void initTreelistViewNoMatch(Dictionary<int, HashSet<Element>> changedData)
        {
            treeListViewNoMatch.Items.Clear();
            bool hasRvtLink = false;
            if (RevitModel.Current().RevitDataCollection.Count > 1)
            {
                hasRvtLink = true;
            }
            foreach (KeyValuePair<int, HashSet<Element>> pair in changedData)
            {
                if (pair.Value.Count == 0)
                {
                    continue;
                }
                // pair.Key is a RevitData UniqueID, resolved back to its data.
                RevitData revitData = RevitModel.FindRevtiDataById(pair.Key);
                Dictionary<FamilyTag, HashSet<FamilyTag>> categoryTable = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);
                Dictionary<FamilyTag, HashSet<FamilyTag>> familyTable = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);
                foreach (Element element in pair.Value)
                {
                    if (element is RevitLinkInstance)
                    {
                        continue;
                    }
                    FamilyTag categoryTag = RevitController.Category(element);
                    FamilyTag familyTag = RevitController.Family(element);
                    FamilyTag symbolTag = RevitController.ElementType(element);
                    if (categoryTag == null || familyTag == null || symbolTag == null)
                    {
                        continue;
                    }
                    if (categoryTable.ContainsKey(categoryTag))
                    {
                        categoryTable[categoryTag].Add(familyTag);
                    }
                    else
                    {
                        HashSet<FamilyTag> families = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        families.Add(familyTag);
                        categoryTable.Add(categoryTag, families);
                    }
                    if (familyTable.ContainsKey(familyTag))
                    {
                        familyTable[familyTag].Add(symbolTag);
                    }
                    else
                    {
                        HashSet<FamilyTag> symbols = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        symbols.Add(symbolTag);
                        familyTable.Add(familyTag, symbols);
                    }
                }
                CreateTreeListView(treeListViewNoMatch, revitData, categoryTable, familyTable, hasRvtLink, false);
                treeListViewNoMatch.setCheckStatus(true);
                treeListViewNoMatch.ExpandAll();
            }
        }

        private void btnExpand_Click(object sender, EventArgs e)
        {
            curTreeListView.ExpandAll();
        }

        private void btnCollapse_Click(object sender, EventArgs e)
        {
            curTreeListView.CollapseAll();
        }

        /// <summary>
        /// Shows one type in an isolated 3D preview. In one transaction, the first call creates an
        /// isometric view from the first 3D view family type and gives it a fixed orientation. Each
        /// call then sets fine detail and realistic-with-edges style, hides the cached visible
        /// elements except the chosen element and its own mullions and panels, and turns off six
        /// built-in categories. A new PreviewControl for the view then replaces the old one in
        /// m_elementHost.
        /// </summary>
        private void PreviewElement(int categoryId, int familyTypeID)
        {
            Document doc = RevitModel.Current().CurDocument;
            // The element is looked up in the first RevitData. A null result shows a dialog and
            // returns before any transaction starts.
            Element element = RevitController.GetFamilyTypeElement(categoryId, familyTypeID, RevitModel.Current().RevitDataCollection[0]);
            if (element == null)
            {
                Autodesk.Revit.UI.TaskDialog.Show("提示", "当前选择构件无法预览!");
                return;
            }
            Transaction transaction = new Transaction(doc, "HideElements");
            transaction.Start();
            try
            {
                if (ViewId == null)
                {
                    IEnumerable<ViewFamilyType> viewFamilyTypes = new FilteredElementCollector(doc)
                        .OfClass(typeof(ViewFamilyType))
                        .Cast<ViewFamilyType>()
                        .Where(type => type.ViewFamily == ViewFamily.ThreeDimensional);
                    ViewFamilyType viewFamilyType = viewFamilyTypes.First();
                    // A type parameter, looked up by name through
                    // GLDRevitAPI.MultiVersionFunctions, is set to InvalidElementId before the
                    // view is created.
                    Parameter templateParameter = GLDRevitAPI.MultiVersionFunctions.GetElementParameter(viewFamilyType, "查看应用到新视图的样板");
                    templateParameter.Set(ElementId.InvalidElementId);
                    View3D view3D = View3D.CreateIsometric(doc, viewFamilyType.Id);
                    if (view3D != null)
                    {
                        XYZ eyePosition = new XYZ(0.577350269189626, -0.577350269189626, 0.577350269189626);
                        XYZ upDirection = new XYZ(-0.408248290463863, 0.408248290463863, 0.816496580927726);
                        XYZ sideDirection = new XYZ(0.707106781186548, 0.707106781186547, -1.11022302462516e-16);
                        // The forward direction is the normalized cross product of the up and side
                        // vectors, so it is perpendicular to the up direction passed to
                        // ViewOrientation3D.
                        XYZ forwardDirection = upDirection.CrossProduct(sideDirection);
                        forwardDirection = forwardDirection.Normalize();
                        ViewOrientation3D orientation = new ViewOrientation3D(eyePosition, upDirection, forwardDirection);
                        view3D.SetOrientation(orientation);
                        ViewId = view3D.Id;
                    }
                }
                // A failed creation leaves ViewId null and ends the preview; the finally block
                // below still commits.
                if (ViewId == null || ElementId.InvalidElementId == ViewId)
                {
                    return;
                }
                View view = RevitModel.Current().CurDocument.GetElement(ViewId) as View;
                view.DetailLevel = ViewDetailLevel.Fine;
                view.DisplayStyle = DisplayStyle.RealisticWithEdges;
                List<ElementId> hiddenIds = new List<ElementId>();
                List<ElementId> shownIds = new List<ElementId>();
                shownIds.Add(element.Id);
                if (VisibleElements == null)
                {
                    VisibleElements = GetViewUnHiddenElements(RevitModel.Current().CurDocument, view);
                }
                // Mullions and panels stay visible only when the previewed element hosts them.
                // Every other cached element except the element itself is hidden.
                foreach (Element visibleElement in VisibleElements)
                {
                    if (visibleElement is Mullion)
                    {
                        Mullion mullion = visibleElement as Mullion;
                        if (mullion.Host.Id.IntegerValue == element.Id.IntegerValue)
                        {
                            shownIds.Add(mullion.Id);
                        }
                    }
                    else if (visibleElement is Autodesk.Revit.DB.Panel)
                    {
                        Autodesk.Revit.DB.Panel panel = visibleElement as Autodesk.Revit.DB.Panel;
                        if (panel.Host.Id.IntegerValue == element.Id.IntegerValue)
                        {
                            shownIds.Add(panel.Id);
                        }
                    }
                    else if (visibleElement.Id.IntegerValue != element.Id.IntegerValue)
                    {
                        hiddenIds.Add(visibleElement.Id);
                    }
                }
                Settings settings = doc.Settings;
                IList<BuiltInCategory> hiddenCategories = new List<BuiltInCategory>();
                // Six categories, given as raw BuiltInCategory values, are turned off. A category
                // the view rejects is skipped by the inner catch.
                hiddenCategories.Add((BuiltInCategory)(-2008122));
                hiddenCategories.Add((BuiltInCategory)(-2008123));
                hiddenCategories.Add((BuiltInCategory)(-2008073));
                hiddenCategories.Add((BuiltInCategory)(-2008067));
                hiddenCategories.Add((BuiltInCategory)(-2008161));
                hiddenCategories.Add((BuiltInCategory)(-2008160));
                foreach (BuiltInCategory builtInCategory in hiddenCategories)
                {
                    Category category = settings.Categories.get_Item(builtInCategory);
                    try
                    {
                        GLDRevitAPI.MultiVersionFunctions.SetVisibility(view, category, false);
                    }
                    catch (Exception)
                    {
                    }
                }
                // Hiding first and then unhiding the shown ids makes the previewed element visible
                // even when an earlier preview in the same cached view hid it.
                view.HideElements(hiddenIds);
                view.UnhideElements(shownIds);
            }
            catch (Exception)
            {
                if (transaction.HasStarted())
                {
                    transaction.RollBack();
                }
            }
            finally
            {
                // After a rollback the status is no longer Started, so only the success path
                // commits.
                if (transaction.GetStatus() == TransactionStatus.Started)
                {
                    transaction.Commit();
                }
            }
            if (ViewId != null)
            {
                try
                {
                    // The previous preview control is disposed before a new one takes its place in
                    // the host.
                    if (PreviewCtrl != null)
                    {
                        PreviewCtrl.Dispose();
                    }
                    PreviewCtrl = new Autodesk.Revit.UI.PreviewControl(RevitModel.Current().CurDocument, ViewId);
                    m_elementHost.Child = PreviewCtrl;
                    m_richTextBox.Visible = false;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Collects the instance elements in the view that the view can hide, without duplicates.
        /// PreviewElement hides from this set.
        /// </summary>
        private List<Element> GetViewUnHiddenElements(Document doc, View view)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc, view.Id);
            List<Element> elements = collector.WhereElementIsNotElementType().ToElements().ToList();
            elements = elements.Where(element => element != null && element.CanBeHidden(view)).ToList();
            return elements.Distinct().ToList();
        }

        /// <summary>
        /// Deletes the cached preview view in its own transaction; an error rolls the transaction
        /// back, and success commits it.
        /// </summary>
        public void DeletePreviewView()
        {
            Transaction transaction = new Transaction(RevitModel.Current().CurDocument, "DeleteView");
            transaction.Start();
            try
            {
                if (ViewId != null && ElementId.InvalidElementId != ViewId)
                {
                    RevitModel.Current().CurDocument.Delete(ViewId);
                }
            }
            catch (Exception)
            {
                if (transaction.HasStarted())
                {
                    transaction.RollBack();
                }
            }
            finally
            {
                if (transaction.GetStatus() == TransactionStatus.Started)
                {
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Renders the type's preview image at 800 by 800 to a fixed "a.jpg" in the temp folder and
        /// returns that path. The path is returned even when nothing was written: for a null
        /// revitData, an element that is not an ElementType, or a null image.
        /// ShowLinkedPreviewImage's catch handles a file it cannot open.
        /// </summary>
        public string getFamilyTypePreviewImage(int familyTypeID, RevitData revitData)
        {
            string tempPath = System.IO.Path.GetTempPath();
            string imagePath = tempPath + "a.jpg";
            int width = 800;
            int height = 800;
            ElementId typeId = new ElementId(familyTypeID);
            if (revitData == null)
            {
                return imagePath;
            }
            Element element = revitData.Document.GetElement(typeId);
            if (element is ElementType)
            {
                ElementType elementType = element as ElementType;
                Bitmap previewImage = elementType.GetPreviewImage(new System.Drawing.Size(width, height));
                if (previewImage != null)
                {
                    previewImage.Save(imagePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }
            return imagePath;
        }

        /// <summary>
        /// Applies the combo choice to curItem according to treeIndex. For the type combo, the
        /// category follows from typeDic. For the category combo, the type is kept if the new group
        /// allows it; otherwise it becomes the group's first type, or empty when typeDic has no
        /// such group. For the grade combo, the grade cell is set. A changed type then recomputes
        /// the grade and syncs the row.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            FamilyTag symbolTag = null;
            RevitData revitData = null;
            if (!Utility.GetTreeItemData(curItem, ref symbolTag, ref revitData) || symbolTag == null || revitData == null)
            {
                return;
            }
            // In batch mode the pick goes to every selected row through BatchModify and the
            // single-row logic is skipped.
            if (isBatchSelectable)
            {
                BatchModify(m_cbNormerixType.Text);
                m_cbNormerixType.Visible = false;
                return;
            }
            string oldNormerixType = curItem.SubItems[3].Text;
            string newNormerixType = "";
            if (treeIndex == 0)
            {
                curItem.SubItems[3].Text = m_cbNormerixType.Text;
                newNormerixType = m_cbNormerixType.Text;
                string normerixCategory = "";
                // The category is looked up in typeDic, which ClickNormerixType filled for this
                // row; a type in no group leaves the category empty.
                foreach (KeyValuePair<string, List<string>> pair in typeDic)
                {
                    if (pair.Value.Contains(newNormerixType))
                    {
                        normerixCategory = pair.Key;
                        break;
                    }
                }
                curItem.SubItems[2].Text = normerixCategory;
            }
            else if (treeIndex == 2)
            {
                string currentNormerixType = curItem.SubItems[3].Text;
                curItem.SubItems[2].Text = m_cbNormerixType.Text;
                if (typeDic.ContainsKey(m_cbNormerixType.Text))
                {
                    if (!typeDic[m_cbNormerixType.Text].Contains(currentNormerixType))
                    {
                        newNormerixType = typeDic[m_cbNormerixType.Text].First();
                    }
                    else
                    {
                        newNormerixType = currentNormerixType;
                    }
                }
                curItem.SubItems[3].Text = newNormerixType;
            }
            else
            {
                curItem.SubItems[4].Text = m_cbNormerixType.Text;
            }
            m_cbNormerixType.Visible = false;
            // When the type text equals its value before the edit, the method returns here, and
            // neither the grade recompute nor SyncData runs.
            if (oldNormerixType == curItem.SubItems[3].Text)
            {
                return;
            }
            if ((treeIndex == 0 || treeIndex == 2) && curItem.SubItems.Count > 3)
            {
                bool hasConcGrade = false;
                string normerixCategory = Utility.GetNormerixCategory(curItem.SubItems[3].Text, ref hasConcGrade);
                // This grade recompute follows ConcGradeChange, except that the last fallback is
                // always the first grade rather than preItem's grade.
                if (!hasConcGrade || curItem.SubItems[3].Text == "砌体墙")
                {
                    curItem.SubItems[4].Text = "";
                }
                else
                {
                    HashSet<Element> elements = revitData.SymbolTable[symbolTag];
                    string material = "";
                    if (elements.Count > 0)
                    {
                        material = ElementTransUtility.GetMaterial(elements.First());
                    }
                    string concGrade = Utility.MatchConcGrade(symbolTag.Name, concGrades);
                    if (string.IsNullOrEmpty(concGrade))
                    {
                        concGrade = Utility.MatchConcGrade(material, concGrades);
                        if (string.IsNullOrEmpty(concGrade))
                        {
                            concGrade = Utility.MatchConcGrade(curItem.SubItems[3].Text);
                            if (string.IsNullOrEmpty(concGrade))
                            {
                                concGrade = concGrades.First();
                            }
                        }
                    }
                    if (normerixCategory.Contains("自定义") && !material.Contains("混凝土") && !material.Contains("砼")
                        && !symbolTag.Name.Contains("混凝土") && !symbolTag.Name.Contains("砼"))
                    {
                        concGrade = "";
                    }
                    curItem.SubItems[4].Text = concGrade;
                }
            }
            // The row is synced into the tree of the active page.
            if (pageIndex == 0)
            {
                Utility.SyncData(treeListViewNORMERIXType, revitData, curItem, null);
                return;
            }
            Utility.SyncData(treeListViewNoMatch, revitData, curItem, null);
        }

        /// <summary>
        /// Flags curItem as edited and sends a tracking event when the new text differs from the
        /// column the open editor targets. Batch mode returns early, leaving tracking to the
        /// refresh methods BatchModify calls for each row. The flag is set before the comparison,
        /// so any single-row pick marks the row.
        /// </summary>
        private void comboBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            FamilyTag symbolTag = null;
            RevitData revitData = null;
            if (!Utility.GetTreeItemData(curItem, ref symbolTag, ref revitData) || symbolTag == null || revitData == null)
            {
                return;
            }
            if (isBatchSelectable)
            {
                return;
            }
            curItem.IsExpanded = false;
            string oldValue;
            string newValue = m_cbNormerixType.Text;
            switch (treeIndex)
            {
                case 0:
                    oldValue = curItem.SubItems[3].Text;
                    break;
                case 2:
                    oldValue = curItem.SubItems[2].Text;
                    break;
                default:
                    oldValue = curItem.SubItems[4].Text;
                    break;
            }
            if (string.IsNullOrEmpty(newValue) || newValue.CompareTo(oldValue) == 0)
            {
                return;
            }
            SendChangeTrackingInfo(revitData);
        }

        /// <summary>
        /// Losing focus hides the combo without applying anything.
        /// </summary>
        private void comboBox1_LostFocus(object sender, EventArgs e)
        {
            m_cbNormerixType.Visible = false;
        }

        /// <summary>
        /// Commits a rename of curItem's type. An unchanged name only hides the box, an empty name
        /// returns with the box still open, and a name already used in the tree shows a dialog.
        /// Otherwise the row text changes and the Revit ElementType is renamed in a transaction; on
        /// error the transaction rolls back and the text is restored. After a successful rename,
        /// GetRowData with isUpdated re-derives all four columns for the new name, and the row is
        /// synced.
        /// </summary>
        private void tbName_LostFocus(object sender, EventArgs e)
        {
            try
            {
                string newName = m_tbName.Text;
                if (newName.CompareTo(curItem.SubItems[0].Text) == 0)
                {
                    m_tbName.Visible = false;
                    return;
                }
                if (string.IsNullOrEmpty(newName))
                {
                    return;
                }
                // Utility.IsNameExsit checks the new name against the tree; a clash leaves the old
                // name in place.
                if (Utility.IsNameExsit(newName, curItem, curTreeListView))
                {
                    Autodesk.Revit.UI.TaskDialog.Show("提示", "名称“" + m_tbName.Text + "”已被使用！");
                }
                else
                {
                    string oldName = curItem.SubItems[0].Text;
                    curItem.SubItems[0].Text = m_tbName.Text;
                    // symbolTag doubles as the success flag: the catch clears it so that the
                    // refresh below is skipped.
                    Transaction transaction = new Transaction(RevitModel.Current().CurDocument, "Change Single elementType name");
                    FamilyTag symbolTag = null;
                    try
                    {
                        transaction.Start();
                        symbolTag = curItem.Tag as FamilyTag;
                        ElementId typeId = new ElementId(symbolTag.ID);
                        if (typeId == ElementId.InvalidElementId)
                        {
                            return;
                        }
                        Element element = RevitModel.Current().CurDocument.GetElement(typeId);
                        if (element == null || !(element is ElementType))
                        {
                            return;
                        }
                        // Setting Name on the ElementType renames it in the document inside the
                        // open transaction.
                        element.Name = newName;
                    }
                    catch (Exception)
                    {
                        if (transaction.GetStatus() == TransactionStatus.Started)
                        {
                            transaction.RollBack();
                        }
                        curItem.SubItems[0].Text = oldName;
                        symbolTag = null;
                    }
                    finally
                    {
                        if (transaction.GetStatus() == TransactionStatus.Started)
                        {
                            transaction.Commit();
                        }
                    }
                    if (symbolTag != null)
                    {
                        string revitMaterial = "";
                        string normerixType = "";
                        string normerixCategory = "";
                        string normerixMaterial = "";
                        // The tag's name is updated first because GetRowData matches keywords
                        // against symbolTag.Name.
                        symbolTag.Name = newName;
                        // -1 selects the host document's RevitData.
                        GetRowData(RevitModel.FindRevtiDataById(-1), symbolTag, ref revitMaterial, ref normerixCategory, ref normerixType, ref normerixMaterial, true);
                        curItem.SubItems[1].Text = revitMaterial;
                        curItem.SubItems[2].Text = normerixCategory;
                        curItem.SubItems[3].Text = normerixType;
                        curItem.SubItems[4].Text = normerixMaterial;
                        curItem.Tag = symbolTag;
                        if (pageIndex == 0)
                        {
                            Utility.SyncData(treeListViewNORMERIXType, RevitModel.FindRevtiDataById(-1), curItem, null);
                        }
                        else
                        {
                            Utility.SyncData(treeListViewNoMatch, RevitModel.FindRevtiDataById(-1), curItem, null);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Name clashes and caught errors also end here and hide the box.
            m_tbName.Visible = false;
        }

        /// <summary>
        /// Dragging would leave the editors over the wrong cells, so both are hidden.
        /// </summary>
        private void treeListView1_BeginDrag(object sender)
        {
            m_cbNormerixType.Visible = false;
            m_tbName.Visible = false;
        }

        /// <summary>
        /// Scrolling moves the rows away from the editors, so both are hidden.
        /// </summary>
        private void treeListView1_BeginScroll(object sender)
        {
            m_cbNormerixType.Visible = false;
            m_tbName.Visible = false;
        }

        /// <summary>
        /// Replaces any open rule window with a new one at the old window's position. The WPF
        /// window gets modeless keyboard interop and this control's handle as owner, and stays
        /// topmost.
        /// </summary>
        private void btnRule_Click(object sender, EventArgs e)
        {
            double top = 0d;
            double left = 0d;
            bool wasOpen = false;
            if (transRuleView != null)
            {
                top = transRuleView.Top;
                left = transRuleView.Left;
                wasOpen = true;
                transRuleView.Close();
                transRuleView = null;
            }
            transRuleView = new ElementTransRuleGTJ(this);
            // EnableModelessKeyboardInterop lets the WPF window receive keyboard input while
            // hosted in a WinForms message loop.
            ElementHost.EnableModelessKeyboardInterop(transRuleView);
            WindowInteropHelper interopHelper = new WindowInteropHelper(transRuleView);
            interopHelper.Owner = this.Handle;
            if (wasOpen)
            {
                transRuleView.Top = top;
                transRuleView.Left = left;
            }
            transRuleView.Topmost = true;
            transRuleView.Show();
        }

        private void m_btnBatchModifyName_Click(object sender, EventArgs e)
        {
            BMForm = BatchModifyFamilyForm.GetInstance(this);
        }

        /// <summary>
        /// Shows the tip 2 pixels right of and below the current pointer, in the control's client
        /// coordinates, for durationTime milliseconds.
        /// </summary>
        public static void ShowTooltip(Control control, ToolTip tip, string message, int durationTime)
        {
            Point mousePosition = Control.MousePosition;
            Point clientPoint = control.PointToClient(mousePosition);
            int x = clientPoint.X;
            int y = control.PointToClient(mousePosition).Y;
            tip.Show(message, control, x + 2, y + 2, durationTime);
            tip.Active = true;
        }

        public static void hideTooltip(Control control, ToolTip tip)
        {
            tip.Hide(control);
        }

        /// <summary>
        /// Rebuilds the page before showing it when ProjectSetting.IsChanged is set.
        /// </summary>
        public void DoShow()
        {
            if (ProjectSetting.IsChanged)
            {
                Step2_Load(this, new EventArgs());
            }
            this.Visible = true;
        }

        public void DoHidden()
        {
            this.Visible = false;
        }

        /// <summary>
        /// Resets the document-changed flag and clears the link list that initUI reads on its
        /// later, non-first builds.
        /// </summary>
        public void ClearChangedElements()
        {
            RevitModel.Current().DocumentChanged = false;
            RevitModel.Current().RevitLinks.Clear();
        }

        /// <summary>
        /// Stores the row's four columns as transform data for the type and mirrors the type into
        /// NORMERIXTypeTable, so later GetRowData calls start from it.
        /// </summary>
        private void SaveElementData(TreeListViewItem symbolItem)
        {
            FamilyTag symbolTag = null;
            RevitData revitData = null;
            if (Utility.GetTreeItemData(symbolItem, ref symbolTag, ref revitData) && symbolTag != null && revitData != null)
            {
                ElementTransInfo transInfo = new ElementTransInfo();
                transInfo.IsTrans = true;
                transInfo.OriginalMaterial = symbolItem.SubItems[1].Text;
                transInfo.NormerixCategory = symbolItem.SubItems[2].Text;
                transInfo.NormerixType = symbolItem.SubItems[3].Text;
                transInfo.ConcGrade = symbolItem.SubItems[4].Text;
                revitData.ElementTransData[symbolTag] = transInfo;
                revitData.NORMERIXTypeTable[symbolTag] = transInfo.NormerixType;
            }
        }

        /// <summary>
        /// Saves every type row of a tree in either layout. At the third level, a row with children
        /// is a family under a link row, so its children are saved. A row without children there is
        /// a type row under category and family, and is saved itself.
        /// </summary>
        private void GetElementData(TreeListView treeList)
        {
            foreach (TreeListViewItem topItem in treeList.Items)
            {
                foreach (TreeListViewItem middleItem in topItem.Items)
                {
                    foreach (TreeListViewItem item in middleItem.Items)
                    {
                        if (item.Items.Count > 0)
                        {
                            foreach (TreeListViewItem symbolItem in item.Items)
                            {
                                SaveElementData(symbolItem);
                            }
                            continue;
                        }
                        SaveElementData(item);
                    }
                }
            }
        }

        /// <summary>
        /// Sends one session event under fncode, then one event per type row of the all-types tree
        /// under subCode. Each event carries the names, the four column values and a modified flag
        /// taken from the row's collapsed state. All events share a new GUID as session id. The
        /// walk handles both layouts like GetElementData, taking the category and family names from
        /// the levels above the type.
        /// </summary>
        public void GetTransTrackingInfo(string fncode, string subCode)
        {
            string sessionId = Guid.NewGuid().ToString();
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, fncode, "", sessionId);
            foreach (TreeListViewItem topItem in treeListViewNORMERIXType.Items)
            {
                foreach (TreeListViewItem middleItem in topItem.Items)
                {
                    foreach (TreeListViewItem item in middleItem.Items)
                    {
                        string categoryName = "";
                        string familyName = "";
                        string symbolName = "";
                        string revitMaterial = "";
                        string normerixCategory = "";
                        string normerixType = "";
                        string concGrade = "";
                        string isModified = "";
                        if (item.Items.Count > 0)
                        {
                            foreach (TreeListViewItem symbolItem in item.Items)
                            {
                                categoryName = middleItem.Text;
                                familyName = item.Text;
                                symbolName = symbolItem.SubItems[0].Text;
                                revitMaterial = symbolItem.SubItems[1].Text;
                                normerixCategory = symbolItem.SubItems[2].Text;
                                normerixType = symbolItem.SubItems[3].Text;
                                concGrade = symbolItem.SubItems[4].Text;
                                isModified = "否";
                                if (!symbolItem.IsExpanded)
                                {
                                    isModified = "是";
                                }
                                SendSymbolTrackingInfo(serializer, subCode, sessionId, categoryName, familyName, symbolName, revitMaterial, normerixCategory, normerixType, concGrade, isModified);
                            }
                            // Clearing symbolName turns the trailing send below into a no-op for
                            // family rows, since each of their types was already sent inside the
                            // loop.
                            symbolName = "";
                        }
                        else
                        {
                            categoryName = topItem.Text;
                            familyName = middleItem.Text;
                            symbolName = item.SubItems[0].Text;
                            revitMaterial = item.SubItems[1].Text;
                            normerixCategory = item.SubItems[2].Text;
                            normerixType = item.SubItems[3].Text;
                            concGrade = item.SubItems[4].Text;
                            isModified = "否";
                            if (!item.IsExpanded)
                            {
                                isModified = "是";
                            }
                        }
                        SendSymbolTrackingInfo(serializer, subCode, sessionId, categoryName, familyName, symbolName, revitMaterial, normerixCategory, normerixType, concGrade, isModified);
                    }
                }
            }
        }

        /// <summary>
        /// Skips rows without a type name. Otherwise it serializes the eight values as a JSON
        /// object with the keys as written and sends it under subCode with the session id.
        /// </summary>
        private void SendSymbolTrackingInfo(JavaScriptSerializer serializer, string subCode, string sessionId, string categoryName, string familyName, string symbolName, string revitMaterial, string normerixCategory, string normerixType, string concGrade, string isModified)
        {
            if (string.IsNullOrEmpty(symbolName))
            {
                return;
            }
            Dictionary<string, string> info = new Dictionary<string, string>();
            info["revit族类别（可筛选）"] = categoryName;
            info["revit族名称（可筛选）"] = familyName;
            info["revit族类型名称"] = symbolName;
            info["revit原材质"] = revitMaterial;
            info["算量类型（可筛选）"] = normerixCategory;
            info["算量子类型（可筛选）"] = normerixType;
            info["混凝土标号"] = concGrade;
            info["是否手动修改"] = isModified;
            string json = serializer.Serialize(info);
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, subCode, json, sessionId);
        }

        /// <summary>
        /// Builds the trees first if the all-types tree is empty, then saves every row's values
        /// into the RevitData tables for export.
        /// </summary>
        public void ObtainExportElement()
        {
            if (treeListViewNORMERIXType.Items.Count == 0)
            {
                Step2_Load(this, new EventArgs());
            }
            // The unmatched tree is saved second. For a type present in both trees, its values are
            // the ones left in ElementTransData and NORMERIXTypeTable.
            GetElementData(treeListViewNORMERIXType);
            GetElementData(treeListViewUnMapped);
        }

        /// <summary>
        /// The same context menu serves both trees, so this checks every row of whichever tree is
        /// visible.
        /// </summary>
        private void ToolStripSelectAll_Click(object sender, EventArgs e)
        {
            curTreeListView.setCheckStatus(true);
        }

        /// <summary>
        /// Unchecks every row of the visible tree.
        /// </summary>
        private void ToolStripCancelAll_Click(object sender, EventArgs e)
        {
            curTreeListView.setCheckStatus(false);
        }

        /// <summary>
        /// Swaps the row image from index 2 to 1 on collapse, for rows with children, while
        /// BeforeExpand swaps 1 to 2. The same pair is attached to both trees.
        /// </summary>
        private void treeListViewNoMatch_BeforeCollapse(object sender, TreeListViewCancelEventArgs e)
        {
            if (e.Item.ImageIndex == 2 && e.Item.Items.Count > 0)
            {
                e.Item.ImageIndex = 1;
            }
        }

        private void treeListViewNoMatch_BeforeExpand(object sender, TreeListViewCancelEventArgs e)
        {
            if (e.Item.ImageIndex == 1)
            {
                e.Item.ImageIndex = 2;
            }
        }

        private void treeListViewNORMERIXType_BeforeCollapse(object sender, TreeListViewCancelEventArgs e)
        {
            if (e.Item.ImageIndex == 2 && e.Item.Items.Count > 0)
            {
                e.Item.ImageIndex = 1;
            }
        }

        private void treeListViewNORMERIXType_BeforeExpand(object sender, TreeListViewCancelEventArgs e)
        {
            if (e.Item.ImageIndex == 1)
            {
                e.Item.ImageIndex = 2;
            }
        }

        private void 展开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            curTreeListView.ExpandAll();
        }

        private void 折叠ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            curTreeListView.CollapseAll();
        }

        /// <summary>
        /// Opens the type combo when the click falls inside the type column. The cell rectangle is
        /// shifted by fixed offsets and converted through screen coordinates before it is compared
        /// with e.X. typeDic is rebuilt from the row's allowed types, and the combo lists the group
        /// holding the current type. That group is written back as the row's category. A current
        /// type in no group leaves the combo empty.
        /// </summary>
        private void ClickNormerixType(MouseEventArgs e)
        {
            Rectangle cellBounds = curItem.Bounds;
            int treeWidth = curTreeListView.Size.Width;
            int frontWidth = curTreeListView.Columns[0].Width + curTreeListView.Columns[1].Width + curTreeListView.Columns[2].Width;
            cellBounds.X = cellBounds.X + frontWidth - 6;
            cellBounds.Y = cellBounds.Y - 2;
            cellBounds.Width = curTreeListView.Columns[3].Width;
            cellBounds = curTreeListView.RectangleToScreen(cellBounds);
            cellBounds = this.RectangleToClient(cellBounds);
            if (cellBounds.X + cellBounds.Width > treeWidth - 8)
            {
                cellBounds.Width = treeWidth - 6 - cellBounds.X;
            }
            if (e.X < cellBounds.X || e.X > cellBounds.X + cellBounds.Width)
            {
                return;
            }
            treeIndex = 0;
            m_cbNormerixType.Visible = false;
            m_cbNormerixType.Bounds = cellBounds;
            m_cbNormerixType.Items.Clear();
            HashSet<string> normerixTypes = RevitController.GetCanBeNORMERIXType(curItem.Parent.Parent.Text, curItem.Tag as FamilyTag, RevitModel.Current().RevitDataCollection[0]);
            if (normerixTypes.Count == 0)
            {
                normerixTypes.Add(curItem.SubItems[3].Text);
            }
            string currentNormerixType = curItem.SubItems[3].Text;
            string currentCategory = "";
            List<string> normerixCategories = new List<string>();
            typeDic.Clear();
            foreach (string normerixType in normerixTypes)
            {
                bool hasConcGrade = false;
                string normerixCategory = Utility.GetNormerixCategory(normerixType, ref hasConcGrade);
                // The case-insensitive match decides which group counts as the current one.
                if (string.Compare(normerixType, currentNormerixType, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    currentCategory = normerixCategory;
                }
                if (typeDic.ContainsKey(normerixCategory))
                {
                    typeDic[normerixCategory].Add(normerixType);
                }
                else
                {
                    List<string> types = new List<string>();
                    types.Add(normerixType);
                    typeDic[normerixCategory] = types;
                }
                if (!normerixCategories.Contains(normerixCategory))
                {
                    normerixCategories.Add(normerixCategory);
                }
            }
            foreach (KeyValuePair<string, List<string>> pair in typeDic)
            {
                if (pair.Value.Contains(currentNormerixType))
                {
                    foreach (string normerixType in pair.Value)
                    {
                        m_cbNormerixType.Items.Add(normerixType);
                    }
                    curItem.SubItems[2].Text = currentCategory;
                    break;
                }
            }
            m_cbNormerixType.SelectedItem = curItem.SubItems[3].Text;
            m_cbNormerixType.Visible = true;
            m_cbNormerixType.BringToFront();
            m_cbNormerixType.Focus();
        }

        /// <summary>
        /// Opens the grade combo when the type carries a grade and the click falls inside the grade
        /// column. For a type without a grade, the grade is cleared on any click of the row, before
        /// the column test, and nothing opens. The full grade list is offered only when the cell
        /// already holds a grade or the category contains "自定义".
        /// </summary>
        private void ClickConcGrade(MouseEventArgs e)
        {
            bool hasConcGrade = false;
            if (curItem.SubItems.Count > 3)
            {
                Utility.GetNormerixCategory(curItem.SubItems[3].Text, ref hasConcGrade);
                if (!hasConcGrade)
                {
                    curItem.SubItems[4].Text = "";
                }
            }
            if (!hasConcGrade)
            {
                return;
            }
            Rectangle cellBounds = curItem.Bounds;
            int treeWidth = curTreeListView.Size.Width;
            int frontWidth = curTreeListView.Columns[0].Width + curTreeListView.Columns[1].Width + curTreeListView.Columns[2].Width + curTreeListView.Columns[3].Width;
            cellBounds.X = cellBounds.X + frontWidth - 6;
            cellBounds.Y = cellBounds.Y - 2;
            cellBounds.Width = curTreeListView.Columns[4].Width;
            cellBounds = curTreeListView.RectangleToScreen(cellBounds);
            cellBounds = this.RectangleToClient(cellBounds);
            if (cellBounds.X + cellBounds.Width > treeWidth - 8)
            {
                cellBounds.Width = treeWidth - 6 - cellBounds.X;
            }
            if (e.X < cellBounds.X || e.X > cellBounds.X + cellBounds.Width)
            {
                return;
            }
            treeIndex = 1;
            m_cbNormerixType.Visible = false;
            m_cbNormerixType.Bounds = cellBounds;
            m_cbNormerixType.Items.Clear();
            if (!string.IsNullOrEmpty(curItem.SubItems[4].Text) || curItem.SubItems[2].Text.Contains("自定义"))
            {
                foreach (string concGrade in concGrades)
                {
                    m_cbNormerixType.Items.Add(concGrade);
                }
                m_cbNormerixType.SelectedItem = curItem.SubItems[4].Text;
                m_cbNormerixType.Visible = true;
                m_cbNormerixType.BringToFront();
                m_cbNormerixType.Focus();
            }
        }

        /// <summary>
        /// Opens the category combo when the click falls inside the category column. It lists the
        /// non-empty categories of the row's allowed types in first-seen order and rebuilds typeDic
        /// for comboBox1_SelectedIndexChanged.
        /// </summary>
        private void ClickNormerixCategory(MouseEventArgs e)
        {
            Rectangle cellBounds = curItem.Bounds;
            int treeWidth = curTreeListView.Size.Width;
            int frontWidth = curTreeListView.Columns[0].Width + curTreeListView.Columns[1].Width;
            cellBounds.X = cellBounds.X + frontWidth - 6;
            cellBounds.Y = cellBounds.Y - 2;
            cellBounds.Width = curTreeListView.Columns[2].Width;
            cellBounds = curTreeListView.RectangleToScreen(cellBounds);
            cellBounds = this.RectangleToClient(cellBounds);
            if (cellBounds.X + cellBounds.Width > treeWidth - 8)
            {
                cellBounds.Width = treeWidth - 6 - cellBounds.X;
            }
            if (e.X < cellBounds.X || e.X > cellBounds.X + cellBounds.Width)
            {
                return;
            }
            treeIndex = 2;
            m_cbNormerixType.Visible = false;
            m_cbNormerixType.Bounds = cellBounds;
            m_cbNormerixType.Items.Clear();
            HashSet<string> normerixTypes = RevitController.GetCanBeNORMERIXType(curItem.Parent.Parent.Text, curItem.Tag as FamilyTag, RevitModel.Current().RevitDataCollection[0]);
            if (normerixTypes.Count == 0)
            {
                normerixTypes.Add(curItem.SubItems[3].Text);
            }
            List<string> normerixCategories = new List<string>();
            typeDic.Clear();
            foreach (string normerixType in normerixTypes)
            {
                bool hasConcGrade = false;
                string normerixCategory = Utility.GetNormerixCategory(normerixType, ref hasConcGrade);
                if (typeDic.ContainsKey(normerixCategory))
                {
                    typeDic[normerixCategory].Add(normerixType);
                }
                else
                {
                    List<string> types = new List<string>();
                    types.Add(normerixType);
                    typeDic[normerixCategory] = types;
                }
                if (!normerixCategories.Contains(normerixCategory))
                {
                    normerixCategories.Add(normerixCategory);
                }
            }
            foreach (string normerixCategory in normerixCategories)
            {
                if (!string.IsNullOrEmpty(normerixCategory))
                {
                    m_cbNormerixType.Items.Add(normerixCategory);
                }
            }
            m_cbNormerixType.SelectedItem = curItem.SubItems[2].Text;
            m_cbNormerixType.Visible = true;
            m_cbNormerixType.BringToFront();
            m_cbNormerixType.Focus();
        }

        /// <summary>
        /// Opens the rename box, filled with the current name, over the name column when a double
        /// click or a second click on the same row lands beyond the first 80 pixels of the name
        /// cell. isDClick is cleared on every call.
        /// </summary>
        private void ClickSymbolName(MouseEventArgs e)
        {
            if (isDClick)
            {
                isNameEditable = true;
                Rectangle nameBounds = curItem.SubItems[0].Bounds;
                nameBounds.X = nameBounds.X + 80 - 6;
                nameBounds.Y = nameBounds.Y - 2;
                nameBounds.Width = curTreeListView.Columns[0].Width - 80;
                nameBounds = curTreeListView.RectangleToScreen(nameBounds);
                nameBounds = this.RectangleToClient(nameBounds);
                if (e.X >= nameBounds.X && e.X <= nameBounds.X + nameBounds.Width)
                {
                    m_tbName.Visible = false;
                    m_tbName.Bounds = nameBounds;
                    m_tbName.Text = curItem.SubItems[0].Text;
                    m_tbName.Visible = true;
                    m_tbName.BringToFront();
                    m_tbName.Focus();
                }
            }
            isDClick = false;
        }

        /// <summary>
        /// Previews a linked type through its saved preview image in pictureBox1 rather than the
        /// live view. The link row's Tag, three levels up, supplies the RevitData. Any failure
        /// opening or reading the file clears the picture.
        /// </summary>
        private void ShowLinkedPreviewImage(FamilyTag symbolTag)
        {
            m_elementHost.Visible = false;
            pictureBox1.Visible = true;
            if (!(curItem.Parent.Parent.Parent.Tag is RevitData))
            {
                return;
            }
            RevitData revitData = curItem.Parent.Parent.Parent.Tag as RevitData;
            string imagePath = getFamilyTypePreviewImage(symbolTag.ID, revitData);
            try
            {
                FileStream stream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
                Image image = Image.FromStream(stream);
                stream.Close();
                pictureBox1.Image = image;
            }
            catch (Exception)
            {
                pictureBox1.Image = null;
            }
        }

        /// <summary>
        /// True only when the row sits under a link row whose RevitData document is linked. Without
        /// a link level, Parent.Parent.Parent is null and the row counts as host.
        /// </summary>
        private bool IsCurItemLinked()
        {
            if (curItem.Parent.Parent.Parent != null && curItem.Parent.Parent.Parent.Tag is RevitData)
            {
                RevitData revitData = curItem.Parent.Parent.Parent.Tag as RevitData;
                Document document = revitData.Document;
                if (document.IsLinked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shared click handler for both trees. A Ctrl or Shift click gathers the selection into
        /// batch mode. A plain click in batch mode opens the combo with the options shared by the
        /// selection when it lands inside the selected block, and otherwise leaves batch mode. A
        /// single type row is then highlighted, previewed when the 3D toggle is on, and offered
        /// each editor. Each Click method checks its own column range. Exceptions are caught and
        /// ignored.
        /// </summary>
        private void treeListViewNORMERIXType_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                TreeListViewItem previousItem = null;
                // The previous single row loses its highlight; a multi-row block keeps its colors.
                if (curItem != null && !IsMultiRowSelected())
                {
                    previousItem = curItem;
                    curItem.BackColor = defaultColor;
                }
                sClickPt = e.Location;
                bool isModifierPressed = false;
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    GetSelectedRows();
                    isBatchSelectable = true;
                    isModifierPressed = true;
                }
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    GetSelectedRows();
                    isBatchSelectable = true;
                    isModifierPressed = true;
                }
                // curItem is the row under the click, or null for a click in empty space.
                curItem = curTreeListView.GetItemAt(new Point(e.X, e.Y));
                if (isBatchSelectable && !isModifierPressed)
                {
                    if (IsContainCurrentRow(e.Location))
                    {
                        mousePt = e.Location;
                        // Inside the block, a click on a parent row does nothing more. When no
                        // combo can be placed, the click falls through to single-row handling.
                        if (curItem.ChildrenCount > 0)
                        {
                            return;
                        }
                        List<string> intersectItems = GetIntersectItems();
                        if (intersectItems == null)
                        {
                            return;
                        }
                        if (ShowComboBox(curItem, e.Location, intersectItems))
                        {
                            return;
                        }
                    }
                    else
                    {
                        ResetToDefaultColor();
                        isBatchSelectable = false;
                        mousePt = Point.Empty;
                    }
                }
                if (curItem == null || curItem.ChildrenCount > 0)
                {
                    return;
                }
                // A click on the row that was already current counts as a double click for
                // renaming.
                if (curItem == previousItem)
                {
                    isDClick = true;
                }
                curItem.BackColor = multiSelectedColor;
                preSelectRows.Clear();
                preSelectRows.Add(curItem);
                curItem.Selected = true;
                FamilyTag symbolTag = curItem.Tag as FamilyTag;
                if (symbolTag == null)
                {
                    return;
                }
                // The category tag is on the grandparent row, where CreateTreeListView puts it.
                FamilyTag categoryTag = curItem.Parent.Parent.Tag as FamilyTag;
                if (categoryTag == null)
                {
                    return;
                }
                bool isLinked = IsCurItemLinked();
                if (m_isShow)
                {
                    if (isLinked)
                    {
                        ShowLinkedPreviewImage(symbolTag);
                    }
                    else
                    {
                        m_elementHost.Visible = true;
                        pictureBox1.Visible = false;
                        PreviewElement(categoryTag.ID, symbolTag.ID);
                    }
                }
                ClickNormerixType(e);
                ClickConcGrade(e);
                ClickNormerixCategory(e);
                ClickSymbolName(e);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Erases a leftover drag frame, then shares the click handling of the all-types tree.
        /// </summary>
        private void treeListViewNoMatch_MouseClick(object sender, MouseEventArgs e)
        {
            RevertFrame(drawCellBound);
            treeListViewNORMERIXType_MouseClick(sender, e);
        }

        /// <summary>
        /// Switches to the all-types tree: pageIndex becomes 1, Apply is shown, and the rename and
        /// rule buttons are disabled.
        /// </summary>
        private void radioAll_Click(object sender, EventArgs e)
        {
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20402", "", "");
            treeListViewNORMERIXType.Visible = true;
            treeListViewNoMatch.Visible = false;
            curTreeListView = treeListViewNORMERIXType;
            m_btnApply.Visible = true;
            pageIndex = 1;
            m_btnBatchModifyName.Enabled = false;
            btnRule.Enabled = false;
        }

        /// <summary>
        /// Switches back to the unmapped tree: pageIndex becomes 0, Apply is hidden, and the rename
        /// and rule buttons are enabled.
        /// </summary>
        private void radioNoMatch_Click(object sender, EventArgs e)
        {
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20401", "", "");
            treeListViewNORMERIXType.Visible = false;
            treeListViewNoMatch.Visible = true;
            curTreeListView = treeListViewNoMatch;
            m_btnApply.Visible = false;
            pageIndex = 0;
            m_btnBatchModifyName.Enabled = true;
            btnRule.Enabled = true;
        }

        /// <summary>
        /// Copies the checked types of the all-types tree into the unmapped tree. Their elements
        /// join changedElements and the unmapped tree is rebuilt from the stored types. Each type's
        /// NORMERIXTypeTable entry is then emptied, so later GetRowData calls re-derive it from the
        /// keyword rules. Each checked row is also passed to Utility.SetTreeItemFromRefItem with
        /// the rebuilt tree.
        /// </summary>
        private void m_btnApply_Click_1(object sender, EventArgs e)
        {
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20403", "", "");
            foreach (TreeListViewItem item in treeListViewNORMERIXType.CheckedItems)
            {
                FamilyTag symbolTag = null;
                RevitData revitData = null;
                if (Utility.GetTreeItemData(item, ref symbolTag, ref revitData) && symbolTag != null && revitData != null)
                {
                    AddChangedElements(revitData.UniqueID, revitData.SymbolTable[symbolTag]);
                }
            }
            initTreelistViewNoMatch(changedElements);
            foreach (TreeListViewItem item in treeListViewNORMERIXType.CheckedItems)
            {
                FamilyTag symbolTag = null;
                RevitData revitData = null;
                if (Utility.GetTreeItemData(item, ref symbolTag, ref revitData) && symbolTag != null && revitData != null)
                {
                    revitData.NORMERIXTypeTable[symbolTag] = "";
                    Utility.SetTreeItemFromRefItem(treeListViewNoMatch, revitData, item);
                }
            }
        }

        /// <summary>
        /// Toggles the preview area and the button color. Turning it off restores the placeholder
        /// text. Turning it on previews curItem when it is a type row: from a saved image for a
        /// linked type, or in the live view otherwise.
        /// </summary>
        private void m_btnThreeDim_Click(object sender, EventArgs e)
        {
            UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20404", "", "");
            if (m_isShow)
            {
                m_btnThreeDim.BackColor = m_oldColor;
                m_isShow = false;
            }
            else
            {
                m_btnThreeDim.BackColor = Color.LightBlue;
                m_isShow = true;
            }
            if (!m_isShow)
            {
                m_richTextBox.Visible = true;
                pictureBox1.Visible = false;
                m_elementHost.Visible = false;
                return;
            }
            if (curItem == null || curItem.ChildrenCount > 0)
            {
                return;
            }
            FamilyTag symbolTag = curItem.Tag as FamilyTag;
            if (symbolTag == null)
            {
                return;
            }
            FamilyTag categoryTag = curItem.Parent.Parent.Tag as FamilyTag;
            if (categoryTag == null)
            {
                return;
            }
            if (IsCurItemLinked())
            {
                ShowLinkedPreviewImage(symbolTag);
            }
            else
            {
                m_elementHost.Visible = true;
                pictureBox1.Visible = false;
                PreviewElement(categoryTag.ID, symbolTag.ID);
            }
        }
    }
}
