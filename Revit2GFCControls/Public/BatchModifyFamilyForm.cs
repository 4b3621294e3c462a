/*
 * Provides a small window for batch-renaming family type rows in the tree list of a parent Step2
 * or Step2_GQI window, with one shared instance kept in a static field. Three edit buttons change
 * only the text of checked leaf rows: one prepends category and family names, one does
 * find-and-replace, and one adds a prefix and suffix. Each edit checks every candidate name with
 * Utility.IsNameExsit and lists clashing names in a TaskDialog instead of applying them. The
 * Finish button writes the row texts into the matching Revit ElementType names inside one
 * transaction, refreshes the affected rows, and closes the window. Every handler picks its branch
 * by RevitModel.Current().ProductType and works only when the parent is on page index 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Revit2GFCControls.NavigationPage;
using Revit2GFCModel;

namespace Revit2GFCControls.Public
{
	public class BatchModifyFamilyForm : Form
	{
		/// <summary>
		/// Parent used by the non-GQI branches; only the constructor taking a Step2 sets it, so it
		/// stays null when the form was built for Step2_GQI.
		/// </summary>
		private Step2 mainFrm;

		private Step2_GQI mainFrm_GQI;

		/// <summary>
		/// Single shared instance; GetInstance creates it and the closing handlers reset it to null
		/// so the next call builds a new window.
		/// </summary>
		private static BatchModifyFamilyForm Frm;

		private IContainer components;

		private GroupBox groupBox1;

		private Button btnCopyRun;

		private CheckBox checkBoxCopyCategory;

		private CheckBox checkBoxCopyFamily;

		private GroupBox groupBox2;

		private TextBox oldNameText;

		private TextBox newNameText;

		private Label label1;

		private Button execute;

		private GroupBox groupBox3;

		private Button executePrefix;

		private Label label2;

		private TextBox prefixText;

		private Button m_btnFinish;

		private Label label3;

		private TextBox posFixText;

		/// <summary>
		/// Returns the shared window, creating and showing it on first use or restoring it from
		/// minimized otherwise; a later call with a different parent still returns the window bound
		/// to the first parent.
		/// </summary>
		public static BatchModifyFamilyForm GetInstance(Step2 form)
		{
			if (BatchModifyFamilyForm.Frm == null)
			{
				BatchModifyFamilyForm.Frm = new BatchModifyFamilyForm(form);
				BatchModifyFamilyForm.Frm.Show();
			}
			else
			{
				BatchModifyFamilyForm.Frm.WindowState = FormWindowState.Normal;
			}
			// Set on both paths so an existing window also comes back in front of the parent.
			BatchModifyFamilyForm.Frm.TopMost = true;
			return BatchModifyFamilyForm.Frm;
		}

		/// <summary>
		/// Same as the Step2 overload, but a newly created window is bound to a Step2_GQI parent.
		/// </summary>
		public static BatchModifyFamilyForm GetInstance(Step2_GQI form)
		{
			if (BatchModifyFamilyForm.Frm == null)
			{
				BatchModifyFamilyForm.Frm = new BatchModifyFamilyForm(form);
				BatchModifyFamilyForm.Frm.Show();
			}
			else
			{
				BatchModifyFamilyForm.Frm.WindowState = FormWindowState.Normal;
			}
			BatchModifyFamilyForm.Frm.TopMost = true;
			return BatchModifyFamilyForm.Frm;
		}

		public BatchModifyFamilyForm(Step2 mainForm)
		{
			InitializeComponent();
			mainFrm = mainForm;
		}

		public BatchModifyFamilyForm(Step2_GQI mainForm)
		{
			InitializeComponent();
			mainFrm_GQI = mainForm;
		}

		/// <summary>
		/// Applies the edited row texts to the Revit model; the handlers branch on ProductType, so
		/// the form must have been built with the parent that matches the product type, since the
		/// other parent reference stays null.
		/// </summary>
		private void m_btnFinish_Click(object sender, EventArgs e)
		{
			string productType = RevitModel.Current().ProductType;
			if (productType != null && productType == "GQI")
			{
				// Only page 0 is processed; on any other page a message is shown and the window
				// still closes below.
				if (mainFrm_GQI.pageIndex == 0)
				{
					HashSet<FamilyTag> hashSet = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
					TreeListViewItem[] checkedItems = mainFrm_GQI.curTreeListView.CheckedItems;
					// Revit only allows element names to change inside an open transaction, so all
					// renames of this pass share one that is committed after the loop.
					Transaction transaction = new Transaction(RevitModel.Current().CurDocument, "Change elementType name");
					transaction.Start();
					foreach (TreeListViewItem treeListViewItem in checkedItems)
					{
						// An exception for one row is swallowed, so the remaining rows are still
						// renamed and the transaction is still committed.
						try
						{
							FamilyTag rowTag = null;
							RevitData rowData = null;
							// Only rows whose data has UniqueID -1 are renamed; rows failing to
							// resolve a tag or data are skipped.
							if (!Utility.GetTreeItemData(treeListViewItem, ref rowTag, ref rowData) || rowTag == null || rowData == null || rowData.UniqueID != -1)
							{
								continue;
							}
							ElementId elementId = new ElementId(rowTag.ID);
							if (!(elementId == ElementId.InvalidElementId))
							{
								Element element = RevitModel.Current().CurDocument.GetElement(elementId);
								if (element != null && element is ElementType)
								{
									// The row text may carry a postfix from the parent;
									// GetOriginalName strips it so the element receives the bare
									// name, and rows whose bare name is empty or equal to the
									// current tag name are skipped.
									string originalName = mainFrm_GQI.GetOriginalName(treeListViewItem.SubItems[0].Text);
									bool nameChanged = true;
									if (originalName.CompareTo(rowTag.Name) == 0)
									{
										nameChanged = false;
										continue;
									}
									if (string.IsNullOrEmpty(originalName))
									{
										nameChanged = false;
										continue;
									}
									// The tag itself is not replaced here, so the set holds the
									// old tag that the second pass looks up again.
									element.Name = originalName;
									if (nameChanged)
									{
										hashSet.Add(treeListViewItem.Tag as FamilyTag);
									}
								}
							}
						}
						catch
						{
						}
					}
					// After the commit, the second pass finds the MEP curves related to each
					// renamed type and collects them into the dictionary for ChangedDeviceName.
					transaction.Commit();
					Dictionary<FamilyTag, FamilyTag> dictionary = new Dictionary<FamilyTag, FamilyTag>(FamilyTagComparer.Comparer);
					foreach (TreeListViewItem treeListViewItem2 in mainFrm_GQI.curTreeListView.CheckedItems)
					{
						FamilyTag rowTag = null;
						RevitData rowData = null;
						if (Utility.GetTreeItemData(treeListViewItem2, ref rowTag, ref rowData) && rowTag != null && rowData != null && rowData.UniqueID == -1 && hashSet.Contains(rowTag))
						{
							// A tag rebuilt with the new name, the row's ID and its SystemTypeName
							// is used as the key into the row's SymbolTable; rows without that key
							// are not passed on.
							FamilyTag familyTag = new FamilyTag(mainFrm_GQI.GetOriginalName(treeListViewItem2.SubItems[0].Text), rowTag.ID, rowTag.SystemTypeName);
							if (rowData.SymbolTable.ContainsKey(familyTag))
							{
								mainFrm_GQI.SetRelatedMepCurves(mainFrm_GQI.curTreeListView, familyTag, ref dictionary);
							}
						}
					}
					if (dictionary.Count > 0)
					{
						mainFrm_GQI.ChangedDeviceName(mainFrm_GQI.curTreeListView, dictionary);
					}
					// Unchecks the rows so a later Finish does not rename them again.
					mainFrm_GQI.curTreeListView.setCheckStatus(flag: false);
				}
				else
				{
					MessageBox.Show("只能在未映射页签进行构件转化!");
				}
			}
			else if (mainFrm.pageIndex == 0)
			{
				// Same two-pass flow as the GQI branch, but the full row text becomes the name and
				// the row tag is replaced with a new tag built from the new name.
				HashSet<FamilyTag> hashSet2 = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
				TreeListViewItem[] checkedItems2 = mainFrm.curTreeListView.CheckedItems;
				Transaction transaction2 = new Transaction(RevitModel.Current().CurDocument, "Change elementType name");
				transaction2.Start();
				foreach (TreeListViewItem treeListViewItem3 in checkedItems2)
				{
					try
					{
						FamilyTag rowTag = null;
						RevitData rowData = null;
						if (!Utility.GetTreeItemData(treeListViewItem3, ref rowTag, ref rowData) || rowTag == null || rowData == null || rowData.UniqueID != -1)
						{
							continue;
						}
						ElementId elementId2 = new ElementId(rowTag.ID);
						if (!(elementId2 == ElementId.InvalidElementId))
						{
							Element element2 = RevitModel.Current().CurDocument.GetElement(elementId2);
							if (element2 != null && element2 is ElementType)
							{
								string newName = treeListViewItem3.SubItems[0].Text;
								if (!string.IsNullOrEmpty(newName))
								{
									bool nameChanged = true;
									if (element2.Name.CompareTo(newName) == 0)
									{
										nameChanged = false;
										continue;
									}
									if (string.IsNullOrEmpty(newName))
									{
										nameChanged = false;
										continue;
									}
									element2.Name = newName;
									// The new tag is stored on the row and in the set, so the
									// Contains test in the second pass matches the rows renamed
									// here.
									FamilyTag familyTag2 = new FamilyTag(newName, rowTag.ID);
									treeListViewItem3.Tag = familyTag2;
									if (nameChanged)
									{
										hashSet2.Add(familyTag2);
									}
								}
							}
						}
					}
					catch
					{
					}
				}
				transaction2.Commit();
				// Refills columns 1 to 4 of each renamed row from GetRowData and syncs the row
				// into the parent's other tree list.
				foreach (TreeListViewItem treeListViewItem4 in mainFrm.curTreeListView.CheckedItems)
				{
					FamilyTag rowTag = null;
					RevitData rowData = null;
					if (Utility.GetTreeItemData(treeListViewItem4, ref rowTag, ref rowData) && rowTag != null && rowData != null && rowData.UniqueID == -1 && hashSet2.Contains(rowTag))
					{
						string revitMaterial = "";
						string normerixType = "";
						string normerixCategory = "";
						string normerixMaterial = "";
						mainFrm.GetRowData(rowData, rowTag, ref revitMaterial, ref normerixCategory, ref normerixType, ref normerixMaterial, true);
						treeListViewItem4.SubItems[1].Text = revitMaterial;
						treeListViewItem4.SubItems[2].Text = normerixCategory;
						treeListViewItem4.SubItems[3].Text = normerixType;
						treeListViewItem4.SubItems[4].Text = normerixMaterial;
						if (mainFrm.pageIndex == 0)
						{
							Utility.SyncData(mainFrm.treeListViewAll, rowData, treeListViewItem4);
						}
						else
						{
							Utility.SyncData(mainFrm.treeListViewUnMapped, rowData, treeListViewItem4);
						}
					}
				}
				mainFrm.curTreeListView.setCheckStatus(flag: false);
			}
			else
			{
				MessageBox.Show("只能在未映射页签进行构件转化!");
			}
			// Reached on every path, including the wrong-page message, so Finish always closes the
			// window with OK.
			base.DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Prepends the category name (grandparent row) and then the family name (parent row), each
		/// followed by a dash; for category "Pipes", family "Std" and type "DN100" with both boxes
		/// checked the row becomes "Pipes-Std-DN100".
		/// </summary>
		private void btnCopyRun_Click(object sender, EventArgs e)
		{
			string productType = RevitModel.Current().ProductType;
			if (productType != null && productType == "GQI")
			{
				if (mainFrm_GQI.pageIndex != 0)
				{
					MessageBox.Show("只能在未映射页签进行构件转化!");
					return;
				}
				TreeListViewItem[] checkedItems = mainFrm_GQI.curTreeListView.CheckedItems;
				List<string> list = new List<string>();
				Dictionary<FamilyTag, string> dictionary = new Dictionary<FamilyTag, string>(FamilyTagComparer.Comparer);
				HashSet<FamilyTag> hashSet = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
				foreach (TreeListViewItem treeListViewItem in checkedItems)
				{
					// Only leaf rows, those with no child items, are type rows; category and
					// family rows are left alone.
					if (treeListViewItem.Items.Count <= 0)
					{
						if (treeListViewItem.Tag is FamilyTag)
						{
							// Remembers each row's text before editing, keyed by its tag, so the
							// restore pass can put it back.
							dictionary[treeListViewItem.Tag as FamilyTag] = treeListViewItem.SubItems[0].Text;
						}
						string typeName = treeListViewItem.SubItems[0].Text;
						string prefix = "";
						if (checkBoxCopyCategory.Checked)
						{
							// Relies on every checked leaf row having a parent and a grandparent
							// row; this lookup sits outside any try block.
							string categoryName = treeListViewItem.Parent.Parent.SubItems[0].Text;
							prefix = prefix + categoryName + "-";
						}
						if (checkBoxCopyFamily.Checked)
						{
							string familyName = treeListViewItem.Parent.SubItems[0].Text;
							prefix = prefix + familyName + "-";
						}
						// A clashing name is reported and the row keeps its text; the tag is
						// recorded with name and ID so the restore pass finds the row.
						if (Utility.IsNameExsit(prefix + typeName, treeListViewItem, mainFrm_GQI.curTreeListView))
						{
							FamilyTag familyTag = treeListViewItem.Tag as FamilyTag;
							hashSet.Add(new FamilyTag(familyTag.Name, familyTag.ID));
							list.Add(prefix + typeName);
						}
						else
						{
							treeListViewItem.SubItems[0].Text = prefix + typeName;
						}
					}
				}
				// Puts back the starting text of every row whose tag had a clash, comparing tags
				// through FamilyTagComparer.
				foreach (TreeListViewItem treeListViewItem2 in checkedItems)
				{
					if (treeListViewItem2.Items.Count <= 0)
					{
						FamilyTag familyTag2 = treeListViewItem2.Tag as FamilyTag;
						if (familyTag2 != null && hashSet.Contains(new FamilyTag(familyTag2.Name, familyTag2.ID)) && dictionary.ContainsKey(familyTag2))
						{
							treeListViewItem2.SubItems[0].Text = dictionary[familyTag2];
						}
					}
				}
				if (list.Count <= 0)
				{
					return;
				}
				// Builds the notice from the clashing names, each in quotes and separated by line
				// breaks with none after the last; for names A and B it reads 名称“A”, a line break,
				// then “B”已被使用.
				string message = "名称";
				for (int j = 0; j < list.Count; j++)
				{
					if (j == list.Count - 1)
					{
						message = message + "“" + list[j] + "”";
						continue;
					}
					message = message + "“" + list[j] + "”\n";
				}
				message += "已被使用";
				TaskDialog.Show("提示", message);
				return;
			}
			if (mainFrm.pageIndex != 0)
			{
				MessageBox.Show("只能在未映射页签进行构件转化!");
				return;
			}
			// Same prefixing without the restore pass, since each row is edited at most once here.
			TreeListViewItem[] checkedItems2 = mainFrm.curTreeListView.CheckedItems;
			List<string> list2 = new List<string>();
			foreach (TreeListViewItem treeListViewItem3 in checkedItems2)
			{
				if (treeListViewItem3.Items.Count <= 0)
				{
					string typeName = treeListViewItem3.SubItems[0].Text;
					string prefix = "";
					if (checkBoxCopyCategory.Checked)
					{
						string categoryName = treeListViewItem3.Parent.Parent.SubItems[0].Text;
						prefix = prefix + categoryName + "-";
					}
					if (checkBoxCopyFamily.Checked)
					{
						string familyName = treeListViewItem3.Parent.SubItems[0].Text;
						prefix = prefix + familyName + "-";
					}
					if (Utility.IsNameExsit(prefix + typeName, treeListViewItem3, mainFrm.curTreeListView))
					{
						list2.Add(prefix + typeName);
					}
					else
					{
						treeListViewItem3.SubItems[0].Text = prefix + typeName;
					}
				}
			}
			if (list2.Count > 0)
			{
				string message = "名称";
				for (int k = 0; k < list2.Count; k++)
				{
					if (k == list2.Count - 1)
					{
						message = message + "“" + list2[k] + "”";
						continue;
					}
					message = message + "“" + list2[k] + "”\n";
				}
				message += "已被使用";
				TaskDialog.Show("提示", message);
			}
		}

		/// <summary>
		/// Replaces every occurrence of the search text with the replacement text in each checked
		/// leaf row name.
		/// </summary>
		private void execute_Click(object sender, EventArgs e)
		{
			string productType = RevitModel.Current().ProductType;
			if (productType != null && productType == "GQI")
			{
				if (mainFrm_GQI.pageIndex != 0)
				{
					MessageBox.Show("只能在未映射页签进行构件转化!");
					return;
				}
				TreeListViewItem[] checkedItems = mainFrm_GQI.curTreeListView.CheckedItems;
				string searchText = oldNameText.Text;
				string replacement = newNameText.Text;
				// An empty search text returns at once; string.Replace throws on an empty old
				// value.
				if (searchText.CompareTo("") == 0)
				{
					return;
				}
				List<string> list = new List<string>();
				Dictionary<FamilyTag, string> dictionary = new Dictionary<FamilyTag, string>(FamilyTagComparer.Comparer);
				HashSet<FamilyTag> hashSet = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
				foreach (TreeListViewItem treeListViewItem in checkedItems)
				{
					if (treeListViewItem.Items.Count <= 0)
					{
						if (treeListViewItem.Tag is FamilyTag)
						{
							dictionary[treeListViewItem.Tag as FamilyTag] = treeListViewItem.SubItems[0].Text;
						}
						// The replacement is applied only to the bare name, and the postfix
						// returned by GetPosfix is appended back, so text inside the postfix is
						// never replaced.
						string originalName = mainFrm_GQI.GetOriginalName(treeListViewItem.SubItems[0].Text);
						string nameToReplace = originalName;
						if (Utility.IsNameExsit(nameToReplace.Replace(searchText, replacement) + mainFrm_GQI.GetPosfix(treeListViewItem.SubItems[0].Text), treeListViewItem, mainFrm_GQI.curTreeListView))
						{
							FamilyTag familyTag = treeListViewItem.Tag as FamilyTag;
							hashSet.Add(new FamilyTag(familyTag.Name, familyTag.ID));
							// The reported name leaves out the postfix although the clash test
							// included it.
							list.Add(nameToReplace.Replace(searchText, replacement));
						}
						else
						{
							treeListViewItem.SubItems[0].Text = originalName.Replace(searchText, replacement) + mainFrm_GQI.GetPosfix(treeListViewItem.SubItems[0].Text);
						}
					}
				}
				foreach (TreeListViewItem treeListViewItem2 in checkedItems)
				{
					if (treeListViewItem2.Items.Count <= 0)
					{
						FamilyTag familyTag2 = treeListViewItem2.Tag as FamilyTag;
						if (familyTag2 != null && hashSet.Contains(new FamilyTag(familyTag2.Name, familyTag2.ID)) && dictionary.ContainsKey(familyTag2))
						{
							treeListViewItem2.SubItems[0].Text = dictionary[familyTag2];
						}
					}
				}
				if (list.Count <= 0)
				{
					return;
				}
				string message = "名称";
				for (int j = 0; j < list.Count; j++)
				{
					if (j == list.Count - 1)
					{
						message = message + "“" + list[j] + "”";
						continue;
					}
					message = message + "“" + list[j] + "”\n";
				}
				message += "已被使用";
				TaskDialog.Show("提示", message);
				return;
			}
			if (mainFrm.pageIndex != 0)
			{
				MessageBox.Show("只能在未映射页签进行构件转化!");
				return;
			}
			TreeListViewItem[] checkedItems2 = mainFrm.curTreeListView.CheckedItems;
			string oldText = oldNameText.Text;
			string newText = newNameText.Text;
			if (oldText.CompareTo("") == 0)
			{
				return;
			}
			List<string> list2 = new List<string>();
			foreach (TreeListViewItem treeListViewItem3 in checkedItems2)
			{
				if (treeListViewItem3.Items.Count <= 0)
				{
					string rowName = treeListViewItem3.SubItems[0].Text;
					string nameToReplace = rowName;
					// Replace changes all matches, so "A-A" with search "A" and replacement "B"
					// becomes "B-B" before the clash test.
					if (Utility.IsNameExsit(nameToReplace.Replace(oldText, newText), treeListViewItem3, mainFrm.curTreeListView))
					{
						list2.Add(nameToReplace.Replace(oldText, newText));
					}
					else
					{
						treeListViewItem3.SubItems[0].Text = rowName.Replace(oldText, newText);
					}
				}
			}
			if (list2.Count > 0)
			{
				string message = "名称";
				for (int k = 0; k < list2.Count; k++)
				{
					if (k == list2.Count - 1)
					{
						message = message + "“" + list2[k] + "”";
						continue;
					}
					message = message + "“" + list2[k] + "”\n";
				}
				message += "已被使用";
				TaskDialog.Show("提示", message);
			}
		}

		/// <summary>
		/// Runs a prefix pass and then a suffix pass over the checked leaf rows, skipping a pass
		/// when its text box is empty; the suffix pass reads the text left by the prefix pass.
		/// </summary>
		private void executePrefix_Click_1(object sender, EventArgs e)
		{
			string productType = RevitModel.Current().ProductType;
			if (productType != null && productType == "GQI")
			{
				if (mainFrm_GQI.pageIndex != 0)
				{
					MessageBox.Show("只能在未映射页签进行构件转化!");
					return;
				}
				TreeListViewItem[] checkedItems = mainFrm_GQI.curTreeListView.CheckedItems;
				List<string> list = new List<string>();
				string prefix = prefixText.Text;
				Dictionary<FamilyTag, string> dictionary = new Dictionary<FamilyTag, string>(FamilyTagComparer.Comparer);
				HashSet<FamilyTag> hashSet = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
				// The prefix goes in front of the whole row text, including any postfix.
				if (!string.IsNullOrEmpty(prefix))
				{
					foreach (TreeListViewItem treeListViewItem in checkedItems)
					{
						if (treeListViewItem.Items.Count <= 0)
						{
							if (treeListViewItem.Tag is FamilyTag)
							{
								dictionary[treeListViewItem.Tag as FamilyTag] = treeListViewItem.SubItems[0].Text;
							}
							string rowName = treeListViewItem.SubItems[0].Text;
							if (Utility.IsNameExsit(prefix + rowName, treeListViewItem, mainFrm_GQI.curTreeListView))
							{
								FamilyTag familyTag = treeListViewItem.Tag as FamilyTag;
								hashSet.Add(new FamilyTag(familyTag.Name, familyTag.ID));
								list.Add(prefix + rowName);
							}
							else
							{
								treeListViewItem.SubItems[0].Text = prefix + rowName;
							}
						}
					}
				}
				string suffix = posFixText.Text;
				if (!string.IsNullOrEmpty(suffix))
				{
					foreach (TreeListViewItem treeListViewItem2 in checkedItems)
					{
						if (treeListViewItem2.Items.Count <= 0)
						{
							// The suffix is inserted between the bare name and the postfix, so the
							// postfix stays last.
							string originalName = mainFrm_GQI.GetOriginalName(treeListViewItem2.SubItems[0].Text);
							if (Utility.IsNameExsit(originalName + suffix + mainFrm_GQI.GetPosfix(treeListViewItem2.SubItems[0].Text), treeListViewItem2, mainFrm_GQI.curTreeListView))
							{
								FamilyTag familyTag2 = treeListViewItem2.Tag as FamilyTag;
								hashSet.Add(new FamilyTag(familyTag2.Name, familyTag2.ID));
								list.Add(originalName + suffix);
							}
							else
							{
								treeListViewItem2.SubItems[0].Text = originalName + suffix + mainFrm_GQI.GetPosfix(treeListViewItem2.SubItems[0].Text);
							}
						}
					}
				}
				// A clash in either pass returns the row to the text it had before both passes, so
				// a prefix applied in the first pass is undone when the suffix clashes.
				foreach (TreeListViewItem treeListViewItem3 in checkedItems)
				{
					if (treeListViewItem3.Items.Count <= 0)
					{
						FamilyTag familyTag3 = treeListViewItem3.Tag as FamilyTag;
						if (familyTag3 != null && hashSet.Contains(new FamilyTag(familyTag3.Name, familyTag3.ID)) && dictionary.ContainsKey(familyTag3))
						{
							treeListViewItem3.SubItems[0].Text = dictionary[familyTag3];
						}
					}
				}
				if (list.Count <= 0)
				{
					return;
				}
				string message = "名称";
				for (int j = 0; j < list.Count; j++)
				{
					if (j == list.Count - 1)
					{
						message = message + "“" + list[j] + "”";
						continue;
					}
					message = message + "“" + list[j] + "”\n";
				}
				message += "已被使用";
				TaskDialog.Show("提示", message);
				return;
			}
			if (mainFrm.pageIndex != 0)
			{
				MessageBox.Show("只能在未映射页签进行构件转化!");
				return;
			}
			TreeListViewItem[] checkedItems2 = mainFrm.curTreeListView.CheckedItems;
			List<string> list2 = new List<string>();
			string namePrefix = prefixText.Text;
			if (!string.IsNullOrEmpty(namePrefix))
			{
				foreach (TreeListViewItem treeListViewItem4 in checkedItems2)
				{
					if (treeListViewItem4.Items.Count <= 0)
					{
						// Non-GQI rows are plain text, so prefix "X-" and suffix "-Y" turn "T"
						// into "X-T" and then "X-T-Y".
						string rowName = treeListViewItem4.SubItems[0].Text;
						if (Utility.IsNameExsit(namePrefix + rowName, treeListViewItem4, mainFrm.curTreeListView))
						{
							list2.Add(namePrefix + rowName);
						}
						else
						{
							treeListViewItem4.SubItems[0].Text = namePrefix + rowName;
						}
					}
				}
			}
			string nameSuffix = posFixText.Text;
			if (!string.IsNullOrEmpty(nameSuffix))
			{
				foreach (TreeListViewItem treeListViewItem5 in checkedItems2)
				{
					if (treeListViewItem5.Items.Count <= 0)
					{
						// When the prefix clashed, the row still holds its old text, so the suffix
						// is tested against the unprefixed name.
						string rowName = treeListViewItem5.SubItems[0].Text;
						if (Utility.IsNameExsit(rowName + nameSuffix, treeListViewItem5, mainFrm.curTreeListView))
						{
							list2.Add(rowName + nameSuffix);
						}
						else
						{
							treeListViewItem5.SubItems[0].Text = rowName + nameSuffix;
						}
					}
				}
			}
			if (list2.Count <= 0)
			{
				return;
			}
			string warning = "名称";
			for (int l = 0; l < list2.Count; l++)
			{
				if (l == list2.Count - 1)
				{
					warning = warning + "“" + list2[l] + "”";
					continue;
				}
				warning = warning + "“" + list2[l] + "”\n";
			}
			warning += "已被使用";
			TaskDialog.Show("提示", warning);
		}

		/// <summary>
		/// Sends a tracking record and clears both the shared instance and the parent's BMForm
		/// reference so neither keeps pointing at a closing window.
		/// </summary>
		private void BatchModifyFamilyForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			UserTrackingAction.GetInstance().SendTrackingInfo(RevitModel.Current().CurDocument, "20408", "", "");
			BatchModifyFamilyForm.Frm = null;
			if (mainFrm != null)
			{
				mainFrm.BMForm = null;
			}
			if (mainFrm_GQI != null)
			{
				mainFrm_GQI.BMForm = null;
			}
		}

		/// <summary>
		/// Repeats the clearing done while closing, so the references are reset even if only this
		/// event runs.
		/// </summary>
		private void BatchModifyFamilyForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			BatchModifyFamilyForm.Frm = null;
			if (mainFrm != null)
			{
				mainFrm.BMForm = null;
			}
			if (mainFrm_GQI != null)
			{
				mainFrm_GQI.BMForm = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out three side-by-side group boxes, each with its own execute button: copy names,
		/// find-and-replace, and prefix/suffix, plus the Finish button at the bottom right.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnCopyRun = new System.Windows.Forms.Button();
			this.checkBoxCopyCategory = new System.Windows.Forms.CheckBox();
			this.checkBoxCopyFamily = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.oldNameText = new System.Windows.Forms.TextBox();
			this.newNameText = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.execute = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.posFixText = new System.Windows.Forms.TextBox();
			this.executePrefix = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.prefixText = new System.Windows.Forms.TextBox();
			this.m_btnFinish = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			base.SuspendLayout();
			this.groupBox1.Controls.Add(this.btnCopyRun);
			this.groupBox1.Controls.Add(this.checkBoxCopyCategory);
			this.groupBox1.Controls.Add(this.checkBoxCopyFamily);
			this.groupBox1.Font = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.groupBox1.Location = new System.Drawing.Point(8, 5);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(250, 103);
			this.groupBox1.TabIndex = 22;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "复制名称到族类型名称";
			this.btnCopyRun.Location = new System.Drawing.Point(199, 74);
			this.btnCopyRun.Name = "btnCopyRun";
			this.btnCopyRun.Size = new System.Drawing.Size(45, 23);
			this.btnCopyRun.TabIndex = 1;
			this.btnCopyRun.Text = "执行";
			this.btnCopyRun.UseVisualStyleBackColor = true;
			this.btnCopyRun.Click += new System.EventHandler(btnCopyRun_Click);
			this.checkBoxCopyCategory.AutoSize = true;
			this.checkBoxCopyCategory.Location = new System.Drawing.Point(8, 53);
			this.checkBoxCopyCategory.Name = "checkBoxCopyCategory";
			this.checkBoxCopyCategory.Size = new System.Drawing.Size(111, 21);
			this.checkBoxCopyCategory.TabIndex = 0;
			this.checkBoxCopyCategory.Text = "复制族类别名称";
			this.checkBoxCopyCategory.UseVisualStyleBackColor = true;
			this.checkBoxCopyFamily.AutoSize = true;
			this.checkBoxCopyFamily.Location = new System.Drawing.Point(8, 31);
			this.checkBoxCopyFamily.Name = "checkBoxCopyFamily";
			this.checkBoxCopyFamily.Size = new System.Drawing.Size(87, 21);
			this.checkBoxCopyFamily.TabIndex = 0;
			this.checkBoxCopyFamily.Text = "复制族名称";
			this.checkBoxCopyFamily.UseVisualStyleBackColor = true;
			this.groupBox2.Controls.Add(this.oldNameText);
			this.groupBox2.Controls.Add(this.newNameText);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.execute);
			this.groupBox2.Font = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.groupBox2.Location = new System.Drawing.Point(264, 5);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(250, 103);
			this.groupBox2.TabIndex = 23;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "替换族类型名称";
			this.oldNameText.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.oldNameText.Font = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.oldNameText.Location = new System.Drawing.Point(6, 37);
			this.oldNameText.Name = "oldNameText";
			this.oldNameText.Size = new System.Drawing.Size(90, 23);
			this.oldNameText.TabIndex = 12;
			this.newNameText.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.newNameText.Font = new System.Drawing.Font("微软雅黑", 9f);
			this.newNameText.Location = new System.Drawing.Point(154, 37);
			this.newNameText.Name = "newNameText";
			this.newNameText.Size = new System.Drawing.Size(90, 23);
			this.newNameText.TabIndex = 14;
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("微软雅黑", 9f);
			this.label1.Location = new System.Drawing.Point(107, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(44, 17);
			this.label1.TabIndex = 13;
			this.label1.Text = "替换为";
			this.execute.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.execute.Font = new System.Drawing.Font("微软雅黑", 9f);
			this.execute.Location = new System.Drawing.Point(199, 74);
			this.execute.Name = "execute";
			this.execute.Size = new System.Drawing.Size(45, 23);
			this.execute.TabIndex = 15;
			this.execute.Text = "执行";
			this.execute.UseVisualStyleBackColor = true;
			this.execute.Click += new System.EventHandler(execute_Click);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.posFixText);
			this.groupBox3.Controls.Add(this.executePrefix);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.prefixText);
			this.groupBox3.Font = new System.Drawing.Font("微软雅黑", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.groupBox3.Location = new System.Drawing.Point(520, 5);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(250, 103);
			this.groupBox3.TabIndex = 24;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "族类型名称添加前缀";
			this.label3.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("微软雅黑", 9f);
			this.label3.Location = new System.Drawing.Point(6, 60);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 17);
			this.label3.TabIndex = 19;
			this.label3.Text = "添加后缀";
			this.posFixText.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.posFixText.Location = new System.Drawing.Point(67, 57);
			this.posFixText.Name = "posFixText";
			this.posFixText.Size = new System.Drawing.Size(100, 23);
			this.posFixText.TabIndex = 20;
			this.executePrefix.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.executePrefix.Location = new System.Drawing.Point(197, 74);
			this.executePrefix.Name = "executePrefix";
			this.executePrefix.Size = new System.Drawing.Size(45, 23);
			this.executePrefix.TabIndex = 18;
			this.executePrefix.Text = "执行";
			this.executePrefix.UseVisualStyleBackColor = true;
			this.executePrefix.Click += new System.EventHandler(executePrefix_Click_1);
			this.label2.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("微软雅黑", 9f);
			this.label2.Location = new System.Drawing.Point(5, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 17);
			this.label2.TabIndex = 16;
			this.label2.Text = "添加前缀";
			this.prefixText.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
			this.prefixText.Location = new System.Drawing.Point(67, 29);
			this.prefixText.Name = "prefixText";
			this.prefixText.Size = new System.Drawing.Size(100, 23);
			this.prefixText.TabIndex = 17;
			this.m_btnFinish.Font = new System.Drawing.Font("微软雅黑", 9f);
			this.m_btnFinish.Location = new System.Drawing.Point(695, 116);
			this.m_btnFinish.Name = "m_btnFinish";
			this.m_btnFinish.Size = new System.Drawing.Size(75, 23);
			this.m_btnFinish.TabIndex = 25;
			this.m_btnFinish.Text = "完成";
			this.m_btnFinish.UseVisualStyleBackColor = true;
			this.m_btnFinish.Click += new System.EventHandler(m_btnFinish_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(774, 143);
			base.Controls.Add(this.m_btnFinish);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.groupBox3);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			base.MaximizeBox = false;
			base.Name = "BatchModifyFamilyForm";
			base.ShowInTaskbar = false;
			this.Text = "批量修改族名称";
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(BatchModifyFamilyForm_FormClosing);
			base.FormClosed += new System.Windows.Forms.FormClosedEventHandler(BatchModifyFamilyForm_FormClosed);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
