/*
 * Keeps an editable, bindable copy of the shared keyword table in
 * RevitModel.Current().KeywordTableGTJ and moves keyword rules between that table and XML files.
 * The constructor's ReadData builds GldItems from the table, joining each rule's keywords into one
 * string separated by '、'; Updata splits those strings back and rebuilds the table. Export first
 * pushes grid edits into the table with Updata and then writes the table with WriteXML. Import and
 * Reset load a file into the table with ReadXml, then copy it back onto existing rows with
 * UpdataViewModel, so the order of these calls decides whether the grid or the table wins.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Revit2GFCControls.ElementTransRule.Models;
using Revit2GFCCore;
using Revit2GFCModel;

namespace Revit2GFCControls.ElementTransRule.ViewModels
{
	public class TransRuleViewModelGTJ : NotificationObject
	{
		private ObservableCollection<GLDTypeItem> gldItems;

		public DelegateCommand ExportCommand { get; set; }

		public DelegateCommand ImportCommand { get; set; }

		public DelegateCommand ResetCommand { get; set; }

		public ObservableCollection<GLDTypeItem> GldItems
		{
			get { return gldItems; }
			set
			{
				gldItems = value;
				RaisePropertyChanged("GldItems");
			}
		}

		public TransRuleViewModelGTJ()
		{
			ExportCommand = new DelegateCommand(ExportCommandExecute);
			ImportCommand = new DelegateCommand(ImportCommandExecute);
			ResetCommand = new DelegateCommand(ResetCommandExecute);

			ReadData();
		}

		private void ReadData()
		{
			// Assigned to the field rather than the property, so no change notification is raised;
			// this runs only from the constructor, before any view binds.
			gldItems = new ObservableCollection<GLDTypeItem>();
		    foreach (var item in RevitModel.Current().KeywordTableGTJ)
		    {
                ObservableCollection<TransPair> pairs = new ObservableCollection<TransPair>();
		        foreach (var configValue in item.Value)
		        {
                    // For keywords {"梁","KL"} the loop builds "梁、KL、" and the trim leaves "梁、KL";
                    // a rule with no keywords gives "".
                    var keyway = "";
		            foreach (var keyvalueitem in configValue.Keywords)
		            {
                        keyway += keyvalueitem + "、";
		            }
		            keyway = keyway.TrimEnd('、');

		            TransPair pair = new TransPair(configValue.GLDType, keyway);
		            pairs.Add(pair);
		        }

                GLDTypeItem glditem = new GLDTypeItem(item.Key, pairs);
                gldItems.Add(glditem);
		    }
			
		}

		/// <summary>
		/// Discards the whole table and rebuilds it only from the rows in GldItems, so a table
		/// entry with no row is lost.
		/// </summary>
		public void Updata()
		{
		    RevitModel.Current().KeywordTableGTJ.Clear();
		    foreach (var item in gldItems)
		    {
		        // Pairs the comparer judges equal collapse into one, and the first one added is
		        // kept.
		        HashSet<KeywordConfig> configs = new HashSet<KeywordConfig>(KeywordConfigComparer.Comparer);
                foreach (var pair in item.Pairs)
                {
                    var config = new KeywordConfig();
                    config.GLDType = pair.GQIName;
                    // "梁、KL" splits into "梁" and "KL"; an empty string splits into a single empty
                    // keyword rather than none.
                    var keywords = pair.Keyword.Split('、');
                    foreach (var keyw in keywords)
                    {
                        config.Keywords.Add(keyw);
                    }
                    configs.Add(config);
                }

                RevitModel.Current().KeywordTableGTJ.Add(item.GLDTypeName, configs);
		    }
		}

		/// <summary>
		/// 写文件
		/// </summary>
		public void WriteXML(string strFileFullPath)
		{
			// A failed save is reported to the user in a message box.
			try
			{
				// An existing file is deleted before the new document is built; if a later step
				// throws, the old file is already gone.
				if (File.Exists(strFileFullPath))
				{

					File.Delete(strFileFullPath);
				}
				XmlDocument doc = new XmlDocument();
				doc.CreateXmlDeclaration("1.0", "utf-8", "yes");

				// Layout is KeywordConfig/ElementKeyword/Type[@value=table
				// key]/KeyNode[@value=GLDType]/ValueNode[@value=keyword], the same path ReadXml
				// selects.
				XmlNode rootNode = doc.CreateElement("KeywordConfig");

				XmlNode typeNode = doc.CreateElement("ElementKeyword");
				foreach (var item in RevitModel.Current().KeywordTableGTJ)
				{
					XmlNode GTTypeNode = doc.CreateElement("Type");
					XmlAttribute attrName = doc.CreateAttribute("value");
					attrName.Value = item.Key;
					GTTypeNode.Attributes.Append(attrName);
					typeNode.AppendChild(GTTypeNode);

					foreach (var v in item.Value)
					{
						XmlNode GLDTypeNode = doc.CreateElement("KeyNode");
						XmlAttribute value = doc.CreateAttribute("value");
						value.Value = v.GLDType;
						GLDTypeNode.Attributes.Append(value);
						GTTypeNode.AppendChild(GLDTypeNode);

						foreach (var v1 in v.Keywords)
						{
							XmlNode keyWordNode =  doc.CreateElement("ValueNode");
							XmlAttribute keyValue = doc.CreateAttribute("value");
							keyValue.Value = v1;
							keyWordNode.Attributes.Append(keyValue);
							GLDTypeNode.AppendChild(keyWordNode);
						}
					}
				}
				rootNode.AppendChild(typeNode);
				doc.AppendChild(rootNode);
				doc.Save(strFileFullPath);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message);
			}
		}
		
		/// <summary>
		/// 导出
		/// </summary>
		private void ExportCommandExecute()
		{
			// Pushes unsaved grid edits into the table first, because WriteXML writes the table,
			// not GldItems.
			this.Updata();

			string FileLocation = "";
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = @"XML File(*.xml)|*.xml";
		    // The suggested name is the current document's name followed by "关键字"; the filter
		    // supplies the .xml extension.
		    saveFileDialog.FileName = RevitController.GetDocName(RevitModel.Current().CurDocument) + "关键字";
		    if (saveFileDialog.ShowDialog() == DialogResult.OK)
		    {
		        FileLocation = saveFileDialog.FileName;
		        // If OK returns an empty name, the file goes to Keywords.xml under UserPath, and
		        // that folder is created if it does not exist.
		        if (string.IsNullOrEmpty(FileLocation))
		        {
                    //获得配置文件地址
                    if (!Directory.Exists(Global.Current().UserPath))
                    {
                        Directory.CreateDirectory(Global.Current().UserPath);
                    }
                    FileLocation = Global.Current().UserPath + @"\" + "Keywords.xml";
		        }
		    }


			// Nothing is written when the dialog is cancelled.
			if (string.IsNullOrEmpty(FileLocation))
				return;
			this.WriteXML(FileLocation);
		}

	    /// <summary>
	    /// Only rows already in GldItems whose GLDTypeName is a table key get their Pairs replaced;
	    /// table keys with no row get no new row, and rows with no key keep their pairs.
	    /// </summary>
	    private void UpdataViewModel()
	    {
	        var keywordconfigs = RevitModel.Current().KeywordTableGTJ;
	        foreach (var item in gldItems)
	        {
                if (keywordconfigs.ContainsKey(item.GLDTypeName))
                {
                    var configs = keywordconfigs[item.GLDTypeName];
                    item.Pairs.Clear();
                    foreach (var config in configs)
                    {
                        var keyway = "";
                        foreach (var keyvalueitem in config.Keywords)
                        {
                            keyway += keyvalueitem + "、";
                        }
                        keyway = keyway.TrimEnd('、');

                        TransPair pair = new TransPair(config.GLDType, keyway);
                        item.Pairs.Add(pair);
                    }
                }
	        }
	    }

	    /// <summary>
	    /// Each Type element becomes one table entry keyed by its value attribute, holding one
	    /// KeywordConfig per KeyNode child. Non-element children such as comments are skipped.
	    /// </summary>
	    private void ReadXml(string filePath)
	    {
	        try
	        {
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, external DTDs or entities named in the file are not fetched
                // while loading.
                xDoc.XmlResolver = null;
                xDoc.Load(filePath);
                // The table is cleared after loading, so a file that does not parse leaves it as
                // it was.
                RevitModel.Current().KeywordTableGTJ.Clear();
                var xNodeList = xDoc.SelectNodes("KeywordConfig/ElementKeyword/Type");
                if (xNodeList != null && xNodeList.Count > 0)
                {
	                foreach (var item in xNodeList)
	                {
	                    var element = item as XmlElement;
	                    if (element != null)
	                    {
                            XmlNodeList gldTypeNodeList = element.ChildNodes;
                            HashSet<KeywordConfig> configs = new HashSet<KeywordConfig>(KeywordConfigComparer.Comparer);
                            foreach (var gldItem in gldTypeNodeList)
                            {
                                var gldElement = gldItem as XmlElement;
                                if (gldElement != null)
                                {
                                    var config = new KeywordConfig();
                                    XmlNodeList keywordsdNodeList = gldElement.ChildNodes;
                                    // A KeyNode or ValueNode without a value attribute throws
                                    // here; the message box then shows, and the table holds only
                                    // the Type entries added before that point.
                                    var gldType = gldElement.Attributes["value"].Value;
                                    config.GLDType = gldType;
                                    if (keywordsdNodeList != null && keywordsdNodeList.Count > 0)
                                    {
                                        foreach (var keyValItem in keywordsdNodeList)
                                        {
                                            var keyElement = keyValItem as XmlElement;
	                                        if (keyElement != null)
	                                        {
	                                            var keyWords = keyElement.Attributes["value"].Value;
	                                            config.Keywords.Add(keyWords);
	                                        }
	                                    }
                                    }
                                    // A KeyNode equal, by the comparer, to an earlier one in the
                                    // same Type is dropped, so the first one wins.
                                    if (!configs.Contains(config))
                                    {
                                        configs.Add(config);
                                    }
                                }
                            }
                            // When two Type elements share a value, only the first is kept.
                            if (!RevitModel.Current().KeywordTableGTJ.ContainsKey(element.Attributes["value"].Value))
                            {
                                RevitModel.Current().KeywordTableGTJ.Add(element.Attributes["value"].Value, configs);
                            }
                        }
	                }
               }
            }
	        catch (Exception exp)
	        {
	            MessageBox.Show(exp.Message);
	            
	        }
	    }

		/// <summary>
		/// 导入
		/// </summary>
		private void ImportCommandExecute()
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.Filter = @"XML File(*.xml)|*.xml";
		    if (fileDialog.ShowDialog() == DialogResult.OK)
		    {
                // CheckFileExists is the dialog setting that makes it require an existing file,
                // not a check made here; it is true by default.
                if (fileDialog.CheckFileExists)
                {
                    var filePath = fileDialog.FileName;
                    if (string.IsNullOrEmpty(filePath))
                        return;
                    this.ReadXml(filePath);
                }
		    }
            // Runs even when the dialog is cancelled, and then rewrites matching rows from the
            // unchanged table, which drops grid edits not yet pushed with Updata.
            this.UpdataViewModel();
		}

		private void ResetCommandExecute()
		{
            // Looks for Keywords.xml under WorkPath, or under UserPath when WorkPath is empty, and
            // falls back to UserPath when the file is not there.
            string FileLocation = @Global.Current().WorkPath;
			if (string.IsNullOrEmpty(FileLocation))
			{
				FileLocation = Global.Current().UserPath;
			}
			FileLocation = FileLocation + @"\" + "Keywords.xml";
			if (!File.Exists(FileLocation))
			{
				// When WorkPath has no keyword file, fall back to the one under UserPath.
				FileLocation = Global.Current().UserPath + @"\" + "Keywords.xml";
			}

			// If neither file exists, Load throws before the table is cleared, so the table stays
			// as it was and only the error message is shown.
			this.ReadXml(FileLocation);

            this.UpdataViewModel();
		}
	}
}
