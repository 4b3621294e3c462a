/*
 * Presents the keyword tables held by RevitModel.Current() as an editable tree. Sub-keyword
 * entries are grouped into profession items by the tag in their GLD type's last parenthesis, and
 * each entry becomes a GLD type item whose rows pair a GQI name with '、'-joined keyword texts.
 * Construction fills the tree from the model and snapshots the SubKeyword section of UserPath's
 * Keywords.xml. Export runs Updata, which rebuilds the model tables from the tree and pushes
 * keyword texts missing from the snapshot into KeywordTable, and then WriteXML saves all three
 * tables. Import and Reset go the other way: ReadXml replaces the tables from a file, and
 * UpdataViewModel refreshes the rows of items already in the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Revit2GFCControls.ElementTransRule.Models;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Revit2GFCModel;
using Revit2GFCCore;
using Revit2GFCCore.ElementTransformation;

namespace Revit2GFCControls.ElementTransRule.ViewModels
{
    public class TransRuleViewModel : NotificationObject
    {
        #region Command
        /// <summary>
        /// Bound to ExportCommandExecute, ImportCommandExecute and ResetCommandExecute in the
        /// constructor.
        /// </summary>
        public DelegateCommand ExportCommand { get; set; }
        public DelegateCommand ImportCommand { get; set; }
        public DelegateCommand ResetCommand { get; set; }
        #endregion

        #region public
        /// <summary>
        /// Tree shown by the view: one ProfessionItem per distinct profession name, each owning
        /// GLDTypeItems whose TransPairs map a GQI name to its keyword text. ReadData builds it
        /// once. Updata only reads it, and UpdataViewModel rewrites the pairs of existing items
        /// without adding or removing items.
        /// </summary>
        private ObservableCollection<ProfessionItem> professionItems;
        public ObservableCollection<ProfessionItem> ProfessionItems
        {
            get { return professionItems; }
            set
            {
                professionItems = value;
                RaisePropertyChanged("ProfessionItems");
            }
        }

        /// <summary>
        /// Snapshot of the SubKeyword section of UserPath's Keywords.xml, taken once in ReadData.
        /// Updata compares the edited keywords against it to find new ones, and no method in this
        /// class refreshes it, so later exports, imports and resets still compare against the file
        /// as it was at construction. It stays empty when that file is missing, and entries the
        /// comparer treats as equal are stored once.
        /// </summary>
        private HashSet<Revit2GFCModel.SubKeywordConfig> OriginalSubKeywords = new HashSet<SubKeywordConfig>(SubKeywordConfigComparer.Comparer);

        #endregion

        public TransRuleViewModel()
        {
            // The commands are created before ReadData so they exist even if reading Keywords.xml
            // throws partway through the constructor.
            ExportCommand = new DelegateCommand(ExportCommandExecute);
            ImportCommand = new DelegateCommand(ImportCommandExecute);
            ResetCommand = new DelegateCommand(ResetCommandExecute);

            // ReadData assigns the backing field, not the property, so this first fill raises no
            // PropertyChanged.
            ReadData();
        }

        #region private method
        //单元类别转换成专业
        private string GetProfession(string professionAbbr)
        {
            // Maps the short tag taken from a GLD type's trailing parenthesis to a full profession
            // name. Any tag outside the six cases returns an empty string, which callers take as
            // the signal to ask ElementTransformator instead.
            string profession = "";
            switch (professionAbbr)
            {
                case "水":
                    profession = "给排水";
                    break;
                case "通":
                    profession = "通风空调";
                    break;
                case "暖":
                    profession = "采暖燃气";
                    break;
                case "电":
                    profession = "电气";
                    break;
                case "消":
                    profession = "消防";
                    break;
                case "弱电":
                    profession = "智控弱电";
                    break;
            }
            return profession;
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        private void ReadData()
        {
            // Walks SubKeywordTable in order, so professions and GLD types appear in the order
            // they are first met. It then fills SystemKeyword from ProfessionKeywordTable and
            // finally snapshots the file.
            professionItems = new ObservableCollection<ProfessionItem>();
            foreach (var subKeyword in Revit2GFCModel.RevitModel.Current().SubKeywordTable)
            {
                //寻找专业
                string profession = "";
                string gldType = subKeyword.GLDType;
                // The tag is the text after the last ASCII '('. The full-width '（' is tried only
                // when there is no ASCII one. For example, "A(x)（水）" picks the ASCII bracket and
                // yields "x)（水" after TrimEnd, which GetProfession does not know, so the fallback
                // lookup decides.
                int index = gldType.LastIndexOf("(");
                if(index == -1)
                {
                    index = gldType.LastIndexOf("（");
                }
                // With no parenthesis of either kind, profession stays empty, and the type is
                // grouped under a ProfessionItem whose name is the empty string.
                if (index != -1)
                {
                    string professionAbbr = gldType.Substring(index + 1);
                    // TrimEnd strips every trailing closing bracket of either width, so the
                    // remainder "水)）" becomes "水".
                    professionAbbr = professionAbbr.TrimEnd(')', '）');
                    profession = GetProfession(professionAbbr);
                    if (string.IsNullOrEmpty(profession))
                    {
                        profession = ElementTransformator.GetProfessionByArbitraryGldType(gldType);//根据任意的gldType获取相应专业信息
                    }
                }

                //根据专业寻找专业Item
                ProfessionItem professionItem = null;
                // This is a linear search by exact CompareTo match. The first type with an unseen
                // profession creates and appends its item, so each profession name appears once in
                // the tree.
                foreach (var pItem in professionItems)
                {
                    if (pItem.ProfessionName.CompareTo(profession) == 0)
                    {
                        professionItem = pItem;
                        break;
                    }
                }
                if (professionItem == null)
                {
                    professionItem = new ProfessionItem();
                    professionItem.ProfessionName = profession;
                    professionItems.Add(professionItem);
                }

                //创建一个GLDTypeItem
                ObservableCollection<TransPair> pairs = new ObservableCollection<TransPair>();
                // Each Keywords entry becomes one row, with the key as the GQI name and the value
                // as the keyword text. Only keys listed in EditWords get IsNameReadOnly cleared;
                // the others keep the TransPair default.
                foreach(var item in subKeyword.Keywords)
                {
                    TransPair pair = new TransPair(item.Key, item.Value);
                    if (subKeyword.EditWords.Contains(item.Key))
                    {
                        pair.IsNameReadOnly = false;
                    }
                    pairs.Add(pair);
                }

                GLDTypeItem typItem = new GLDTypeItem(gldType, pairs);
                // GldItems is not checked for an existing item of the same type, so every
                // SubKeywordTable entry adds its own item.
                professionItem.GldItems.Add(typItem);
            }

            //读取关键字
            foreach(var item in Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable)
            {
                var profession = item.Profession;
                ProfessionItem curItem = null;
                // A ProfessionKeywordTable entry whose profession matches no item built above is
                // skipped. Such a profession is not shown, and the next Updata drops it because
                // Updata rebuilds that table from the tree alone.
                foreach(var proItem in professionItems)
                {
                    if(proItem.ProfessionName.CompareTo(profession) == 0)
                    {
                        curItem = proItem;
                        break;
                    }
                }
                string keywordsString = "";
                if (curItem != null)
                {
                    foreach (var keyword in item.Keywords)
                    {
                        // Keywords are joined with '、' and the trailing separator is trimmed, so
                        // [a, b] gives "a、b" and an empty list gives "". Updata splits on the same
                        // character.
                        keywordsString += keyword + "、";
                    }
                    keywordsString = keywordsString.TrimEnd('、');
                    curItem.SystemKeyword = keywordsString;
                }
            }
            

            //从文件中读取系统关键字
            string userPath = Global.Current().UserPath;
            // Only the SubKeyword section is read here, and only into the snapshot, never into the
            // model tables. A missing file returns early and leaves the snapshot empty.
            XmlDocument doc = new XmlDocument();
            // Setting XmlResolver to null stops Load from resolving external DTDs or entities.
            doc.XmlResolver = null;
            string xmlPath = userPath + "\\Keywords.xml";
            if (!File.Exists(xmlPath))
            {
                return;
            }
            doc.Load(xmlPath);
            XmlNodeList subNodes = doc.SelectNodes("KeywordConfig/SubKeyword/KeyNode");
            if (subNodes != null && subNodes.Count > 0)
            {
                foreach (var item in subNodes)
                {
                    XmlElement keyNode = item as XmlElement;
                    if (keyNode != null)
                    {
                        SubKeywordConfig config = new SubKeywordConfig();
                        XmlNodeList valueNodes = keyNode.ChildNodes;
                        // A KeyNode needs a value attribute, and each ValueNode needs both value
                        // and key, or the indexer yields null and .Value throws. In the file,
                        // value holds the GQI name and key holds the keyword text.
                        string value = keyNode.Attributes["value"].Value;
                        config.GLDType = value;
                        if (valueNodes != null && valueNodes.Count > 0)
                        {
                            foreach (var valueNode in valueNodes)
                            {
                                XmlElement valueElement = valueNode as XmlElement;
                                if (valueElement != null)
                                {
                                    string val = valueElement.Attributes["value"].Value;
                                    string key = valueElement.Attributes["key"].Value;
                                    // A GQI name repeated within one KeyNode keeps its first
                                    // keyword text and its first IsEditable flag.
                                    if (!config.Keywords.ContainsKey(val))
                                    {
                                        config.Keywords.Add(val, key);
                                        if (valueElement.HasAttribute("IsEditable"))
                                        {
                                            config.EditWords.Add(val);
                                        }
                                    }
                                }
                            }
                        }
                        if (!OriginalSubKeywords.Contains(config))
                        {
                            OriginalSubKeywords.Add(config);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first entry whose GLDType is exactly equal, or null. It matches on GLDType
        /// alone rather than through the set's comparer.
        /// </summary>
        private SubKeywordConfig GetSubKeyword(string gldType, HashSet<SubKeywordConfig> keywordTable)
        {
            foreach (var key in keywordTable)
            {
                if (key.GLDType.CompareTo(gldType) == 0)
                {
                    return key;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the tree back into the model in three steps. ProfessionKeywordTable is rebuilt
        /// from each item's SystemKeyword. Keyword texts that are new compared with
        /// OriginalSubKeywords are merged into KeywordTable. Finally, SubKeywordTable is replaced
        /// by the rebuilt configs.
        /// </summary>
        public void Updata()
        {
            RevitModel.Current().ProfessionKeywordTable.Clear();
            HashSet<Revit2GFCModel.SubKeywordConfig> subKeywordConfigs = new HashSet<Revit2GFCModel.SubKeywordConfig>(Revit2GFCModel.SubKeywordConfigComparer.Comparer);
            foreach (var professionItem in professionItems)
            {
                ProfessionKeywordConfig config = new ProfessionKeywordConfig();
                config.Profession = professionItem.ProfessionName;
                // Splits on '、', the separator ReadData joins with. An empty SystemKeyword yields
                // one empty string, which is added as a keyword.
                string[] systemKeywordValues = professionItem.SystemKeyword.Split('、');
                foreach(var value in systemKeywordValues)
                {
                    config.Keywords.Add(value);
                }
                RevitModel.Current().ProfessionKeywordTable.Add(config);
                foreach (var gldItem in professionItem.GldItems)
                {
                    // Each GLD type item gets a fresh config. The editability shown in the view is
                    // not copied, so EditWords gains names only through the diff below.
                    Revit2GFCModel.SubKeywordConfig subKeywordConfig = new Revit2GFCModel.SubKeywordConfig();
                    subKeywordConfig.GLDType = gldItem.GLDTypeName;
                    foreach (var pair in gldItem.Pairs)
                    {
                        // Indexer assignment means a GQI name repeated among the rows keeps the
                        // keyword text of its last row.
                        subKeywordConfig.Keywords[pair.GQIName] = pair.Keyword;
                    }
                    // If the comparer deems a config equal to one already added, the later config
                    // is dropped.
                    subKeywordConfigs.Add(subKeywordConfig);
                }
            }
            //搜索修改和添加的关键字写入默认关键字表
            Dictionary<string, Dictionary<string, bool>> pairsDic = new Dictionary<string, Dictionary<string, bool>>();
            foreach (var item in subKeywordConfigs)
            {
                // temp collects across all pairs of one config. Once any pair adds a text, the
                // type is recorded, and later pairs add to the same dictionary.
                Dictionary<string, bool> temp = new Dictionary<string, bool>();
                var originalKeywordConfig = GetSubKeyword(item.GLDType, OriginalSubKeywords);
                foreach (var pair in item.Keywords)
                {
                    // For a GQI name known to the snapshot, only texts absent from the original
                    // '、' list are collected, flagged false. For example, original "a、b" and
                    // edited "a、c" give {c: false}. Removed texts such as b are not recorded.
                    if (originalKeywordConfig != null && originalKeywordConfig.Keywords.ContainsKey(pair.Key))
                    {
                        string[] originalValues = originalKeywordConfig.Keywords[pair.Key].Split('、');
                        string[] newValues = pair.Value.Split('、');
                        foreach (var newValue in newValues)
                        {
                            if (!originalValues.Contains(newValue))
                            {
                                temp[newValue] = false;
                            }
                        }
                        if (temp.Count > 0)
                        {
                            pairsDic[item.GLDType] = temp;
                        }
                    }
                    else
                    {
                        // When the GLD type or the GQI name is absent from the snapshot, every
                        // text of the value counts as new and is flagged true. With an empty
                        // snapshot, every row of every type lands here.
                        string[] newValues = pair.Value.Split('、');
                        foreach (var newValue in newValues)
                        {
                            temp[newValue] = true;
                        }
                        if (temp.Count > 0)
                        {
                            // A GQI name missing from the snapshot, or whose GLD type is missing
                            // from it, is marked editable, so WriteXML
                            // writes IsEditable for it and ReadData unlocks its name cell again.
                            item.EditWords.Add(pair.Key);
                            pairsDic[item.GLDType] = temp;
                        }
                    }
                }
            }

            //过滤出可添加编辑属性的关键字，再加载到xml
            List<string> removable = new List<string>() { "通头管件", "水管通头", "风管通头", "风管部件", "阀门法兰", "管道附件", "水管部件" };
            // A type whose simplified name is in the removable list sends its new texts to every
            // KeywordTable entry with the same simplified name. Any other type sends them only to
            // the entry whose GLDType is exactly equal. When pairsDic is empty this loop never
            // runs, and KeywordTable is left untouched.
            foreach (var pairs in pairsDic)
            {
                string tartGldName = ElementTransformator.GetSimpleGldTypeName(pairs.Key);
                // Each pass strips the EditWords keywords that no sub-keyword row carries any more
                // out of Keywords before re-adding this type's new ones, so editable keywords of
                // rows that were removed or changed drop out and those of kept rows stay.
                foreach (var allPair in RevitModel.Current().KeywordTable)
                {
                    foreach (var editWord in allPair.EditWords)
                    {
                        // A word is kept if any rebuilt config in any GLD type still lists it in a
                        // '、'-split value.
                        if (allPair.Keywords.Contains(editWord) && !subKeywordConfigs.Any(c => c.Keywords.Values.Any(v => v.Split('、').Contains(editWord))))
                        {
                            // Only Keywords loses the word; it stays in EditWords, and the
                            // Contains check skips it on later passes. WriteXML writes from
                            // Keywords, so the word no longer reaches the file.
                            allPair.Keywords.Remove(editWord);
                        }
                    }
                    if (removable.Contains(tartGldName))
                    {
                        var targetGldNameTemp = ElementTransformator.GetSimpleGldTypeName(allPair.GLDType);
                        if (tartGldName.CompareTo(targetGldNameTemp) == 0)
                        {
                            foreach (var eeee in pairs.Value)
                            {
                                // Texts flagged true also enter EditWords, which lets the strip
                                // step above remove them once no sub-keyword row uses them.
                                allPair.Keywords.Add(eeee.Key);
                                if (eeee.Value)
                                {
                                    allPair.EditWords.Add(eeee.Key);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (pairs.Key.CompareTo(allPair.GLDType) == 0)
                        {
                            foreach (var eeee in pairs.Value)
                            {
                                allPair.Keywords.Add(eeee.Key);
                                if (eeee.Value)
                                {
                                    allPair.EditWords.Add(eeee.Key);
                                }
                            }
                        }
                    }

                }

            }
            // Replacing SubKeywordTable last makes it mirror the tree exactly, deletions included.
            // KeywordTable changes only through the additions and removals above.
            RevitModel.Current().SubKeywordTable.Clear();
            foreach (var item in subKeywordConfigs)
            {
                RevitModel.Current().SubKeywordTable.Add(item);
            }
        }

        /// <summary>
        /// Serialises the three model tables, not the tree, so Updata must run first for edits to
        /// appear. ElementKeyword is always written, even when empty. ProfessionKeyword and
        /// SubKeyword are written only when their tables have entries. Element names match the
        /// paths that ReadXml and ReadData select.
        /// </summary>
        public void WriteXML(string strFileFullPath)
        {
            if (File.Exists(strFileFullPath))
            { //如果存在此文件，需要删除，不然出错
                File.Delete(strFileFullPath);
            }

            //把xml文件写到对应的路径下面
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            XmlNode root = doc.CreateElement("KeywordConfig");
            XmlNode elementKeywordNode = doc.CreateElement("ElementKeyword");
            foreach(var item in RevitModel.Current().KeywordTable)
            {
                XmlNode keyNode = doc.CreateElement("KeyNode");
                XmlAttribute attri = doc.CreateAttribute("value");
                attri.Value = item.GLDType;
                keyNode.Attributes.Append(attri);
                elementKeywordNode.AppendChild(keyNode);
                foreach (var keyword in item.Keywords)
                {
                    XmlNode valueNode = doc.CreateElement("ValueNode");
                    var valueNodeAttri = doc.CreateAttribute("value");
                    valueNodeAttri.Value = keyword;
                    valueNode.Attributes.Append(valueNodeAttri);
                    // ReadXml and ReadData test only whether IsEditable is present, so its "true"
                    // text is never read back.
                    if (item.EditWords.Contains(keyword))
                    {
                        var editValueNodeAttri = doc.CreateAttribute("IsEditable");
                        editValueNodeAttri.Value = "true";
                        valueNode.Attributes.Append(editValueNodeAttri);
                    }
                    keyNode.AppendChild(valueNode);
                }
            }
            root.AppendChild(elementKeywordNode);
            if(RevitModel.Current().ProfessionKeywordTable.Count > 0)
            {
                XmlNode professionKeywordNode = doc.CreateElement("ProfessionKeyword");
                foreach (var item in RevitModel.Current().ProfessionKeywordTable)
                {
                    XmlNode professionNode = doc.CreateElement("Profession");
                    XmlAttribute professionAttri = doc.CreateAttribute("value");
                    professionAttri.Value = item.Profession;
                    professionNode.Attributes.Append(professionAttri);
                    professionKeywordNode.AppendChild(professionNode);
                    foreach (var keyword in item.Keywords)
                    {
                        XmlNode typeNode = doc.CreateElement("TypeNode");
                        XmlAttribute typeAttri = doc.CreateAttribute("value");
                        typeAttri.Value = keyword;
                        typeNode.Attributes.Append(typeAttri);
                        professionNode.AppendChild(typeNode);
                    }
                }
                root.AppendChild(professionKeywordNode);
            }
            if (RevitModel.Current().SubKeywordTable.Count > 0)
            {
                XmlNode subKeywordNode = doc.CreateElement("SubKeyword");
                foreach (var item in RevitModel.Current().SubKeywordTable)
                {
                    XmlNode keyNode = doc.CreateElement("KeyNode");
                    XmlAttribute attri = doc.CreateAttribute("value");
                    attri.Value = item.GLDType;
                    keyNode.Attributes.Append(attri);
                    subKeywordNode.AppendChild(keyNode);
                    foreach (var keyword in item.Keywords)
                    {
                        XmlNode valueNode = doc.CreateElement("ValueNode");
                        var valueNodeAttri = doc.CreateAttribute("value");
                        var valueNodeKeyAttri = doc.CreateAttribute("key");
                        // The dictionary key, the GQI name, goes into the value attribute, and the
                        // dictionary value, the keyword text, goes into key. ReadXml and ReadData
                        // undo the same mapping.
                        valueNodeAttri.Value = keyword.Key;
                        valueNodeKeyAttri.Value = keyword.Value;
                        valueNode.Attributes.Append(valueNodeAttri);
                        valueNode.Attributes.Append(valueNodeKeyAttri);
                        if (item.EditWords.Contains(keyword.Key))
                        {
                            var editValueNodeAttri = doc.CreateAttribute("IsEditable");
                            editValueNodeAttri.Value = "true";
                            valueNode.Attributes.Append(editValueNodeAttri);
                        }
                        keyNode.AppendChild(valueNode);
                    }
                }
                root.AppendChild(subKeywordNode);
            }
            doc.AppendChild(root);
            doc.Save(strFileFullPath);
        }

        /// <summary>
        /// Updata runs before the dialog, so the model tables are rewritten even when the user then
        /// cancels.
        /// </summary>
        private void ExportCommandExecute()
        {
            //保存
            Updata();
            //导出
            string filePath = "";
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "XML File(*.xml)|*.xml";
            dialog.FileName = RevitController.GetDocName(RevitModel.Current().CurDocument) + "关键字";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filePath = dialog.FileName;
                // An OK with an empty name falls back to Keywords.xml under UserPath, creating the
                // folder if needed. That is the file ReadData snapshots and Reset may read.
                if (string.IsNullOrEmpty(filePath))
                {
                    if (!Directory.Exists(Global.Current().UserPath))
                    {
                        Directory.CreateDirectory(Global.Current().UserPath);
                    }
                    filePath = Global.Current().UserPath + "\\Keywords.xml";
                }
            }
            // Nothing is written when the dialog is cancelled.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            WriteXML(filePath);
        }

        /// <summary>
        /// Refreshes the existing tree after an import or reset. It only replaces the Pairs of GLD
        /// type items already present under a matching profession. Types or professions that are
        /// new in the loaded tables are not added, and those no longer present are not removed.
        /// </summary>
        private void UpdataViewModel()
        {
            foreach (var subKeyword in Revit2GFCModel.RevitModel.Current().SubKeywordTable)
            {
                //寻找专业
                string profession = "";
                string gldType = subKeyword.GLDType;
                // This profession lookup must stay identical to the one in ReadData, or refreshed
                // types will not find the items ReadData created.
                int index = gldType.LastIndexOf("(");
                if (index == -1)
                {
                    index = gldType.LastIndexOf("（");
                }
                if (index != -1)
                {
                    string professionAbbr = gldType.Substring(index + 1);
                    professionAbbr = professionAbbr.TrimEnd(')', '）');
                    profession = GetProfession(professionAbbr);
                    if (string.IsNullOrEmpty(profession))
                    {
                        profession = ElementTransformator.GetProfessionByArbitraryGldType(gldType);//根据任意的gldType获取相应专业信息
                    }
                }

                //根据专业寻找专业Item
                ProfessionItem professionItem = null;
                foreach (var pItem in professionItems)
                {
                    if (pItem.ProfessionName.CompareTo(profession) == 0)
                    {
                        professionItem = pItem;
                        break;
                    }
                }
                if(professionItem != null)
                {
                    foreach(var item in professionItem.GldItems)
                    {
                        // The first GLD item with an exactly equal name has its rows cleared and
                        // rebuilt, with editability taken from EditWords as in ReadData. Edits
                        // made in that item since the last Updata are lost.
                        if(item.GLDTypeName.CompareTo(gldType) == 0)
                        {
                            item.Pairs.Clear();
                            foreach (var keyword in subKeyword.Keywords)
                            {
                                TransPair pair = new TransPair(keyword.Key, keyword.Value);
                                if (subKeyword.EditWords.Contains(keyword.Key))
                                {
                                    pair.IsNameReadOnly = false;
                                }
                                item.Pairs.Add(pair);
                            }
                            break;
                        }
                    }
                }
            }

            //读取关键字
            foreach (var item in Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable)
            {
                var profession = item.Profession;
                ProfessionItem curItem = null;
                foreach (var proItem in professionItems)
                {
                    if (proItem.ProfessionName.CompareTo(profession) == 0)
                    {
                        curItem = proItem;
                        break;
                    }
                }
                string keywordsString = "";
                // A profession with no entry in the loaded ProfessionKeywordTable keeps its
                // previous SystemKeyword text.
                if (curItem != null)
                {
                    foreach (var keyword in item.Keywords)
                    {
                        keywordsString += keyword + "、";
                    }
                    keywordsString = keywordsString.TrimEnd('、');
                    curItem.SystemKeyword = keywordsString;
                }
            }
        }

        /// <summary>
        /// Replaces all three model tables with the file's contents. The tables are cleared after
        /// Load, so a file that fails to parse leaves them as they were.
        /// </summary>
        private void ReadXml(string filePath)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filePath);
            RevitModel.Current().ProfessionKeywordTable.Clear();
            RevitModel.Current().SubKeywordTable.Clear();
            RevitModel.Current().KeywordTable.Clear();
            // ElementKeyword entries fill KeywordTable. Unlike the SubKeyword section, repeated
            // ValueNode texts within one KeyNode are all added without a check.
            XmlNodeList keyNodes = doc.SelectNodes("KeywordConfig/ElementKeyword/KeyNode");
            if (keyNodes != null && keyNodes.Count > 0)
            {
                foreach (var item in keyNodes)
                {
                    XmlElement keyNode = item as XmlElement;
                    if (keyNode != null)
                    {
                        KeywordConfig config = new KeywordConfig();
                        XmlNodeList valueNodes = keyNode.ChildNodes;
                        // A missing value attribute throws here, after the three tables were
                        // cleared, leaving them partly filled.
                        string value = keyNode.Attributes["value"].Value;
                        config.GLDType = value;
                        if (valueNodes != null && valueNodes.Count > 0)
                        {
                            foreach (var valueNode in valueNodes)
                            {
                                XmlElement valueElement = valueNode as XmlElement;
                                if (valueElement != null)
                                {
                                    string val = valueElement.Attributes["value"].Value;
                                    config.Keywords.Add(val);
                                    if (valueElement.HasAttribute("IsEditable"))
                                    {
                                        config.EditWords.Add(val);
                                    }
                                }
                            }
                        }
                        if (!RevitModel.Current().KeywordTable.Contains(config))
                        {
                            RevitModel.Current().KeywordTable.Add(config);
                        }
                    }
                }
            }
            XmlNodeList professionNodes = doc.SelectNodes("KeywordConfig/ProfessionKeyword/Profession");
            if (professionNodes != null && professionNodes.Count > 0)
            {
                foreach (var item in professionNodes)
                {
                    XmlElement professionNode = item as XmlElement;
                    if (professionNode != null)
                    {
                        ProfessionKeywordConfig config = new ProfessionKeywordConfig();
                        XmlNodeList valueNodes = professionNode.ChildNodes;
                        // Each TypeNode value under a Profession becomes one of that profession's
                        // keywords.
                        string value = professionNode.Attributes["value"].Value;
                        config.Profession = value;
                        if (valueNodes != null && valueNodes.Count > 0)
                        {
                            foreach (var valueNode in valueNodes)
                            {
                                XmlElement valueElement = valueNode as XmlElement;
                                if (valueElement != null)
                                {
                                    string val = valueElement.Attributes["value"].Value;
                                    config.Keywords.Add(val);
                                }
                            }
                        }
                        if (!RevitModel.Current().ProfessionKeywordTable.Contains(config))
                        {
                            RevitModel.Current().ProfessionKeywordTable.Add(config);
                        }
                    }
                }
            }
            // This parses the same way as the snapshot in ReadData but fills SubKeywordTable.
            // OriginalSubKeywords is not touched, so the next export still compares against the
            // snapshot taken at construction.
            XmlNodeList subNodes = doc.SelectNodes("KeywordConfig/SubKeyword/KeyNode");
            if (subNodes != null && subNodes.Count > 0)
            {
                foreach (var item in subNodes)
                {
                    XmlElement keyNode = item as XmlElement;
                    if (keyNode != null)
                    {
                        SubKeywordConfig config = new SubKeywordConfig();
                        XmlNodeList valueNodes = keyNode.ChildNodes;
                        string value = keyNode.Attributes["value"].Value;
                        config.GLDType = value;
                        if (valueNodes != null && valueNodes.Count > 0)
                        {
                            foreach (var valueNode in valueNodes)
                            {
                                XmlElement valueElement = valueNode as XmlElement;
                                if (valueElement != null)
                                {
                                    string val = valueElement.Attributes["value"].Value;
                                    string key = valueElement.Attributes["key"].Value;
                                    if (!config.Keywords.ContainsKey(val))
                                    {
                                        config.Keywords.Add(val, key);
                                        if (valueElement.HasAttribute("IsEditable"))
                                        {
                                            config.EditWords.Add(val);
                                        }
                                    }
                                }
                            }
                        }
                        if (!RevitModel.Current().SubKeywordTable.Contains(config))
                        {
                            RevitModel.Current().SubKeywordTable.Add(config);
                        }
                    }
                }
            }
        }

        private void ImportCommandExecute()
        {
            //从文件导入
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "XML File(*.xml)|*.xml";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // CheckFileExists is the dialog option that makes it accept only existing files;
                // it defaults to true and is not changed here, so this branch runs for every
                // confirmed choice.
                if (dialog.CheckFileExists)
                {
                    string filePath = dialog.FileName;
                    if (string.IsNullOrEmpty(filePath))
                    {
                        return;
                    }
                    ReadXml(filePath);
                }
            }
            // This runs even when the dialog is cancelled. The tables are then unchanged, so rows
            // edited since the last Updata are reset to the table contents.
            UpdataViewModel();
        }

        /// <summary>
        /// Reset reads Keywords.xml from WorkPath, or from UserPath when WorkPath is empty. If that
        /// file does not exist it tries UserPath. When neither exists the Load in ReadXml
        /// throws before the tables are cleared.
        /// </summary>
        private void ResetCommandExecute()
        {
            string filePath = Global.Current().WorkPath;
            if (string.IsNullOrEmpty(filePath))
            {
                filePath = Global.Current().UserPath;
            }
            filePath = filePath + "\\Keywords.xml";
            if (!System.IO.File.Exists(filePath))
            {
                filePath = Global.Current().UserPath + "\\Keywords.xml";
            }

            // ReadXml replaces all three tables, while the OriginalSubKeywords snapshot keeps its
            // construction-time contents.
            ReadXml(filePath);
            UpdataViewModel();
        }
        #endregion
    }
}
