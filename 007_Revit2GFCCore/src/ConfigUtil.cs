/*
 * Loads the add-in's XML and text settings into the shared RevitModel, FloorModel and Global
 * singletons, and writes keyword settings back out. ReadConfig is the entry point for product
 * settings: it reads version.ini and then parses ProductConfig.xml section by section.
 * ReadProductType runs before the user folder path is built, because that path includes the
 * product name. The keyword and element-category readers prefer a copy under that user path and
 * fall back to the work folder, and WriteKeywords saves the user copy that ReadKeywords later
 * prefers. The readers called from ReadConfig append to shared lists without clearing them, while
 * the keyword and category readers empty some of their tables before reading.
 */
using Autodesk.Revit.DB;
using NORMERIXRevitAPI;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Revit2GFCCore
{
    public static class ConfigUtil
    {
        /// <summary>
        /// Returns true when ProductConfig.xml loads and every section parser finishes without an
        /// exception; the result of ReadVersion is ignored. Any exception is caught and gives
        /// false, and whatever earlier steps already stored in the singletons stays in place.
        /// </summary>
        public static bool ReadConfig(string path = "")
        {
            try
            {
                // Runs first and reads from WorkPath rather than the path argument, so version.ini
                // is always looked up in the work folder.
                ReadVersion();
                if (string.IsNullOrEmpty(path))
                {
                    // A null or empty path falls back to the work folder.
                    path = Global.Current().WorkPath;
                }
                // This is the product name as it stood before ReadProductType overwrites it below;
                // it is compared at the end to detect a product switch.
                string tempProfession = RevitModel.Current().ProductName;
                XmlDocument doc = new XmlDocument();
                string strCfg = path + "\\" + "ProductConfig.xml";
                // A missing or malformed file throws here, so the method returns false before any
                // section is read.
                doc.Load(strCfg);
                ReadProductType(doc);
                // This is built after ReadProductType so that the folder name carries the product
                // name just read. ReadKeywords and the category readers default to this path, so
                // they see this value only after this method has run.
                Global.Current().UserPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + "SoltaVan" + "\\" + string.Format("Revit2GFC For {0}", RevitModel.Current().ProductName);

                ReadCategories(doc);
                ReadPressionPartition(doc);
                ReadCheckContent(doc);
                ReadNORMERIXType(doc);
                // A missing required attribute in any floor node throws, and the whole call then
                // returns false.
                readFloorSetting(doc);

                // The comparison ignores case: a switch from "gmp" to "GMP" counts as no change.
                // ChangeProduct becomes true only when the names differ in more than letter case.
                if (string.Compare(tempProfession, RevitModel.Current().ProductName, true) == 0)
                {
                    RevitModel.Current().ChangeProduct = false;
                }
                else
                {
                    RevitModel.Current().ChangeProduct = true;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Joins the lines of version.ini with dots, so lines "2", "1" and "5" give "2.1.5", and an
        /// empty file gives an empty string. Any exception, such as a missing file, returns false
        /// and leaves Version unchanged.
        /// </summary>
        public static bool ReadVersion()
        {
            try
            {
                string softPath = Global.Current().WorkPath;
                string strCfg = Global.Current().WorkPath + "\\" + "version.ini";
                // Every line is buffered first, so the joining loop below knows which line is the
                // last.
                ArrayList arrData = new ArrayList();
                System.IO.StreamReader sr = new StreamReader(strCfg);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    arrData.Add(line);
                }
                string version = string.Empty;
                for (int i = 0; i < arrData.Count; i++)
                {
                    // Only the last line is written without a trailing dot.
                    if (i == arrData.Count - 1)
                    {
                        version = version + arrData[i];
                    }
                    else
                    {
                        version = version + arrData[i] + ".";
                    }
                }
                RevitModel.Current().Version = version;
                sr.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills FloorModel from the FloorSeting section in four passes: grid column layouts, the
        /// Sfrcs integer codes, the ProLayerThicknes rules, and the Elements nodes. The Elements
        /// pass looks up ProLayers, so the ProLayerThicknes pass has to run before it. Every list
        /// is appended to and never cleared, so a second call adds a second set of entries.
        /// </summary>
        private static void readFloorSetting(XmlDocument oDoc)
        {
            //--读取楼板表格统计配置
            //---解析楼板表格统计项
            XmlNodeList xmlNodeList = oDoc.SelectNodes("/ProductConfig/FloorSeting/Columns/Node");
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                foreach (object item in xmlNodeList)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        ColumnInfo columnInfo = new Revit2GFCModel.Floor.ColumnInfo();
                        XmlAttribute nameattr = xmlElement.Attributes["Name"];
                        // Every listed attribute is required. A missing one makes the indexer
                        // return null, so .Value throws, and a non-numeric or non-boolean value
                        // throws in Convert; either case aborts ReadConfig.
                        columnInfo.Name = xmlElement.Attributes["Name"].Value;
                        columnInfo.ColumnType = xmlElement.Attributes["ColumnType"].Value;
                        columnInfo.HeaderText = xmlElement.Attributes["HeaderText"].Value;
                        columnInfo.Alignment = Convert.ToInt32(xmlElement.Attributes["Alignment"].Value);
                        columnInfo.AutoSizeMode = Convert.ToInt32(xmlElement.Attributes["AutoSizeMode"].Value);
                        columnInfo.SortMode = Convert.ToInt32(xmlElement.Attributes["SortMode"].Value);
                        columnInfo.MinimumWidth = Convert.ToInt32(xmlElement.Attributes["MinimumWidth"].Value);
                        columnInfo.Width = Convert.ToInt32(xmlElement.Attributes["Width"].Value);
                        columnInfo.ReadOnly = Convert.ToBoolean(xmlElement.Attributes["ReadOnly"].Value);
                        columnInfo.Visible = Convert.ToBoolean(xmlElement.Attributes["Visible"].Value);

                        // Widths below 5 are raised to 5, so MinimumWidth="0" and Width="3" are
                        // both stored as 5; larger values pass through unchanged.
                        if (columnInfo.MinimumWidth < 5)
                        {
                            columnInfo.MinimumWidth = 5;
                        }
                        if (columnInfo.Width < 5)
                        {
                            columnInfo.Width = 5;
                        }

                        FloorModel.Current().ColumInfos.Add(columnInfo);
                    }
                }
            }

            //  楼板耐火等级对应的结构楼板厚度
            xmlNodeList = oDoc.SelectNodes("/ProductConfig/FloorSeting/Sfrcs");
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                // Codes are gathered locally first and only copied into ConcreteCode after every
                // Sfrcs node has parsed.
                List<int> codeList = new List<int>();
                foreach (object item in xmlNodeList)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        // Each Value holds integers separated by '/', so Value="1/2/3" adds 1, 2
                        // and 3 in that order. Codes from several Sfrcs nodes are concatenated in
                        // document order.
                        string[] strs = xmlElement.Attributes["Value"].Value.Split('/');
                        for (int i = 0; i < strs.Length; i++)
                        {
                            codeList.Add(Convert.ToInt32(strs[i]));
                        }
                    }
                }
                // A bad number throws before this line runs, so a failed parse leaves ConcreteCode
                // untouched.
                FloorModel.Current().ConcreteCode.AddRange(codeList);
            }

            //--楼板新技术类型面钢筋厚度配置
            xmlNodeList = oDoc.SelectNodes("/ProductConfig/FloorSeting/ProLayerThicknes/Node");
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                foreach (object item in xmlNodeList)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {

                        // Each node becomes one rule; TypeIds is kept as raw text, and matching
                        // against it happens in TestThickne when the Elements nodes are read.
                        ProLayerThickness proLayerThickness = new ProLayerThickness();
                        proLayerThickness.TypeIds = xmlElement.Attributes["TypeIds"].Value;
                        proLayerThickness.MaxSfrc = Convert.ToInt32(xmlElement.Attributes["MaxSfrc"].Value);
                        proLayerThickness.MinSfrc = Convert.ToInt32(xmlElement.Attributes["MinSfrc"].Value);
                        proLayerThickness.Thickness = Convert.ToInt32(xmlElement.Attributes["Value"].Value);

                        FloorModel.Current().ProLayers.Add(proLayerThickness);
                    }
                }
            }

            //--楼板导出GTJ对应类型解析
            xmlNodeList = oDoc.SelectNodes("/ProductConfig/FloorSeting/Elements/Node");
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                foreach (object item in xmlNodeList)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        // Every attribute of the node is copied as a property, so the set of keys
                        // follows whatever the XML carries.
                        ElementSetNode elementSetNode = new ElementSetNode();
                        foreach (XmlAttribute xmlAttribute in xmlElement.Attributes)
                        {
                            elementSetNode.AddProperty(xmlAttribute.Name, xmlAttribute.Value);
                        }
                        object typeId = elementSetNode.GetProperty("TypeId");
                        object sfrc = elementSetNode.GetProperty("Sfrc");
                        // The thickness lookup runs only when both the TypeId and Sfrc attributes
                        // exist. Otherwise the node is stored with its raw attributes alone.
                        if (typeId != null && sfrc != null)
                        {
                            string typeIds = typeId.ToString();
                            // A non-integer Sfrc throws here and aborts ReadConfig.
                            int sfrcInt = Convert.ToInt32(sfrc);
                            foreach (ProLayerThickness proLayerThickness in FloorModel.Current().ProLayers)
                            {
                                // TestThickne returns -1 when there is no match. Each ProLayers
                                // entry that does match calls AddProperty again with its own
                                // thickness, in ProLayers order.
                                int proLayerThicknessInt = proLayerThickness.TestThickne(typeIds, sfrcInt);
                                if (proLayerThicknessInt != -1)
                                {
                                    elementSetNode.AddProperty("ProLayerThickne", proLayerThicknessInt);
                                }
                            }
                        }
                        // The node is stored whether or not a thickness was found.
                        FloorModel.Current().ElementSetNodes.Add(elementSetNode);
                    }
                }
            }
        }

        /// <summary>
        /// Sets ProductName from ProductInfo/Name and the about texts from AboutInfo. Each about
        /// text is set only if its child element exists, so a missing one keeps its previous value.
        /// Always returns true; errors surface as exceptions.
        /// </summary>
        public static bool ReadProductType(XmlDocument doc)
        {
            XmlNode productInfo = doc.SelectSingleNode("/ProductConfig/ProductInfo");
            if (productInfo != null && productInfo.ChildNodes != null && productInfo.ChildNodes.Count > 0)
            {
                // Once ProductInfo has any child, a Name element with a value attribute is
                // required, and without one this line or the next throws. An empty ProductInfo
                // leaves ProductName as it was.
                XmlNode name = productInfo.SelectSingleNode("Name");
                RevitModel.Current().ProductName = name.Attributes["value"].Value;
            }

            // This relative path, evaluated from the document node, matches the same root element
            // as the absolute path above.
            XmlNode aboutInfo = doc.SelectSingleNode("ProductConfig/AboutInfo");
            if (aboutInfo != null && aboutInfo.ChildNodes != null && aboutInfo.ChildNodes.Count > 0)
            {
                XmlNode title = aboutInfo.SelectSingleNode("Title");
                if (title != null)
                {
                    RevitModel.Current().Title = title.InnerText;
                }

                title = aboutInfo.SelectSingleNode("CopyRight");
                if (title != null)
                {
                    RevitModel.Current().CopyRight = title.InnerText;
                }

                title = aboutInfo.SelectSingleNode("CompanyName");
                if (title != null)
                {
                    RevitModel.Current().Company = title.InnerText;
                }

                title = aboutInfo.SelectSingleNode("Descript");
                if (title != null)
                {
                    RevitModel.Current().Descript = title.InnerText;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one PressionPartition per SystemNode: its value attribute becomes Profession, and
        /// the value attribute of each child element is added to NORMERIXTypes. A SystemNode or
        /// child element without a value attribute throws.
        /// </summary>
        public static bool ReadPressionPartition(XmlDocument doc)
        {
            XmlNodeList profselectNodeList = doc.SelectNodes("ProductConfig/ProfessionContrast/SystemNode");
            if (profselectNodeList != null && profselectNodeList.Count > 0)
            {
                foreach (var item in profselectNodeList)
                {
                    PressionPartition pressionPartition = new PressionPartition();
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        string professName = xmlElement.Attributes["value"].Value;
                        pressionPartition.Profession = professName;
                        if (xmlElement.ChildNodes != null)
                        {
                            foreach (var elementItem in xmlElement.ChildNodes)
                            {
                                // Text and comment children are not XmlElement, so this cast skips
                                // them.
                                XmlElement elementItemXml = elementItem as XmlElement;
                                if (elementItemXml != null)
                                {
                                    string elementName = elementItemXml.Attributes["value"].Value;
                                    pressionPartition.NORMERIXTypes.Add(elementName);
                                }
                            }
                        }

                        // Entries are appended to ProfessionTable with no duplicate check.
                        RevitModel.Current().ProfessionTable.Add(pressionPartition);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 读取检查内容项
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool ReadCheckContent(XmlDocument doc)
        {
            // A missing CheckContent node leaves this empty, and nothing is added.
            string checkContent = "";
            XmlNode checkNode = doc.SelectSingleNode("ProductConfig/CheckContent");
            if (checkNode != null)
            {
                checkContent = checkNode.InnerText;
            }
            if (!string.IsNullOrEmpty(checkContent))
            {
                // The text is a comma-separated list of integer codes.
                string[] checkArr = checkContent.Split(',');
                foreach (string item in checkArr)
                {
                    int value = -1;
                    // Entries that are not integers are skipped. int.TryParse accepts surrounding
                    // spaces, so "1, 2,x,3" adds 1, 2 and 3.
                    if (int.TryParse(item, out value))
                    {
                        // Values are appended without clearing or deduplication, so repeated
                        // values or repeated calls give repeated entries.
                        RevitModel.Current().CheckContents.Add(value);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the keyword tables from Keywords.xml, preferring the copy under the given or
        /// user path and falling back to the work folder. Four sections are read: GTJ type groups
        /// into KeywordTableGTJ, element keywords into KeywordTable, sub keywords into
        /// SubKeywordTable and profession keywords into ProfessionKeywordTable. Returns false only
        /// when loading or the GMP check throws; parse errors after the load reach the caller.
        /// </summary>
        public static bool ReadKeywords(string path = "")
        {
            // Three of the tables are emptied before reading; SubKeywordTable is only added to
            // below.
            RevitModel.Current().KeywordTable.Clear();
            RevitModel.Current().KeywordTableGTJ.Clear();
            RevitModel.Current().ProfessionKeywordTable.Clear();
            if (string.IsNullOrEmpty(path))
            {
                path = Global.Current().UserPath;
            }
            XmlDocument doc = new XmlDocument();
            string strCfg = path + "\\Keywords.xml";
            // When the user copy does not exist, the work folder copy is used instead.
            if (!File.Exists(strCfg))
            {
                strCfg = Global.Current().WorkPath + "\\Keywords.xml";
            }
            try
            {
                doc.Load(strCfg);
                // For the GMP product, a user copy with no ElementKeyword/Type nodes is deleted,
                // so the next call falls back to the work folder copy. The document already loaded
                // here is still parsed below.
                if (RevitModel.Current().ProductName == "GMP")
                {
                    XmlNodeList gtjNodeList = doc.SelectNodes("KeywordConfig/ElementKeyword/Type");
                    if ((gtjNodeList == null || gtjNodeList.Count == 0) && string.Compare(strCfg, Global.Current().WorkPath + "\\Keywords.xml", true) != 0)
                    {
                        File.Delete(strCfg);
                    }
                    strCfg = Global.Current().WorkPath + "\\Keywords.xml";
                }
            }
            catch (Exception)
            {
                // On a load failure the user copy at strCfg is deleted. The work-path default is
                // kept when no user copy exists.
                if (string.Compare(strCfg, Global.Current().WorkPath + "\\Keywords.xml", true) != 0)
                {
                    File.Delete(strCfg);
                }
                // This returns before any table is refilled, so the three cleared tables stay
                // empty.
                return false;
            }
            XmlNodeList gtjTypeNodeList = doc.SelectNodes("KeywordConfig/ElementKeyword/Type");
            if (gtjTypeNodeList != null && gtjTypeNodeList.Count > 0)
            {
                foreach (var item in gtjTypeNodeList)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        XmlNodeList elementNodeList = xmlElement.ChildNodes;
                        // Deduplication uses KeywordConfigComparer, and when two children compare
                        // equal, the first one read is kept.
                        HashSet<KeywordConfig> typeConfigs = new HashSet<KeywordConfig>(KeywordConfigComparer.Comparer);
                        foreach (var elementItem in elementNodeList)
                        {
                            // Any element child counts, whatever its tag name, so the KeyNode and
                            // ValueNode names written by WriteKeywords are never checked here.
                            XmlElement elementItemXml = elementItem as XmlElement;
                            if (elementItemXml != null)
                            {
                                KeywordConfig typeConfig = new KeywordConfig();
                                XmlNodeList keywordItems = elementItemXml.ChildNodes;
                                // Every child element of a Type needs a value attribute, or this
                                // line throws.
                                string typeName = elementItemXml.Attributes["value"].Value;
                                typeConfig.NORMERIXType = typeName;

                                if (keywordItems != null && keywordItems.Count > 0)
                                {
                                    foreach (var keywordItem in keywordItems)
                                    {
                                        XmlElement keywordItemXml = keywordItem as XmlElement;
                                        if (keywordItemXml != null)
                                        {
                                            string keyword = keywordItemXml.Attributes["value"].Value;
                                            typeConfig.Keywords.Add(keyword);
                                        }
                                    }
                                }

                                if (!typeConfigs.Contains(typeConfig))
                                {
                                    typeConfigs.Add(typeConfig);
                                }
                            }
                        }
                        // When several Type nodes share a value, only the first group is stored;
                        // later groups are parsed and then dropped.
                        if (!RevitModel.Current().KeywordTableGTJ.ContainsKey(xmlElement.Attributes["value"].Value))
                        {
                            RevitModel.Current().KeywordTableGTJ.Add(xmlElement.Attributes["value"].Value, typeConfigs);
                        }
                    }
                }
            }

            XmlNodeList elementNodes = doc.SelectNodes("KeywordConfig/ElementKeyword/KeyNode");
            if (elementNodes != null && elementNodes.Count > 0)
            {
                foreach (var item in elementNodes)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        KeywordConfig elementConfig = new KeywordConfig();
                        XmlNodeList keywordItems = xmlElement.ChildNodes;
                        string elementName = xmlElement.Attributes["value"].Value;
                        elementConfig.NORMERIXType = elementName;
                        if (keywordItems != null && keywordItems.Count > 0)
                        {
                            foreach (var keywordItem in keywordItems)
                            {
                                XmlElement keywordItemXml = keywordItem as XmlElement;
                                if (keywordItemXml != null)
                                {
                                    string keyword = keywordItemXml.Attributes["value"].Value;
                                    elementConfig.Keywords.Add(keyword);
                                    // Only the presence of IsEditable matters, so
                                    // IsEditable="false" still marks the keyword as editable.
                                    if (keywordItemXml.HasAttribute("IsEditable"))
                                    {
                                        elementConfig.EditWords.Add(keyword);
                                    }
                                }
                            }
                        }
                        // A config is added only when the table's Contains reports it absent, so
                        // duplicates are judged by KeywordConfig equality.
                        if (!RevitModel.Current().KeywordTable.Contains(elementConfig))
                        {
                            RevitModel.Current().KeywordTable.Add(elementConfig);
                        }
                    }
                }
            }

            XmlNodeList subNodes = doc.SelectNodes("KeywordConfig/SubKeyword/KeyNode");
            if (subNodes != null && subNodes.Count > 0)
            {
                foreach (var item in subNodes)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        // Each sub keyword child maps its value attribute to its key attribute in
                        // the Keywords dictionary.
                        SubKeywordConfig subConfig = new SubKeywordConfig();
                        XmlNodeList keywordItems = xmlElement.ChildNodes;
                        string subName = xmlElement.Attributes["value"].Value;
                        subConfig.NORMERIXType = subName;
                        if (keywordItems != null && keywordItems.Count > 0)
                        {
                            foreach (var keywordItem in keywordItems)
                            {
                                XmlElement keywordItemXml = keywordItem as XmlElement;
                                if (keywordItemXml != null)
                                {
                                    string sub = keywordItemXml.Attributes["value"].Value;
                                    // Both the value and key attributes are required on every sub
                                    // keyword child.
                                    string key = keywordItemXml.Attributes["key"].Value;
                                    // A repeated value keeps its first key and first editable
                                    // flag, and the later duplicate is ignored entirely.
                                    if (!subConfig.Keywords.ContainsKey(sub))
                                    {
                                        subConfig.Keywords.Add(sub, key);
                                        if (keywordItemXml.HasAttribute("IsEditable"))
                                        {
                                            subConfig.EditWords.Add(sub);
                                        }
                                    }
                                }
                            }
                        }
                        if (!RevitModel.Current().SubKeywordTable.Contains(subConfig))
                        {
                            RevitModel.Current().SubKeywordTable.Add(subConfig);
                        }
                    }
                }
            }

            XmlNodeList professionNodes = doc.SelectNodes("KeywordConfig/ProfessionKeyword/Profession");
            if (professionNodes != null && professionNodes.Count > 0)
            {
                foreach (var item in professionNodes)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        // Profession children become plain keyword lists, and no editable flag is
                        // read for them.
                        ProfessionKeywordConfig professionConfig = new ProfessionKeywordConfig();
                        XmlNodeList keywordItems = xmlElement.ChildNodes;
                        string professionName = xmlElement.Attributes["value"].Value;
                        professionConfig.Profession = professionName;
                        if (keywordItems != null && keywordItems.Count > 0)
                        {
                            foreach (var keywordItem in keywordItems)
                            {
                                XmlElement keywordItemXml = keywordItem as XmlElement;
                                if (keywordItemXml != null)
                                {
                                    string keyword = keywordItemXml.Attributes["value"].Value;
                                    professionConfig.Keywords.Add(keyword);
                                }
                            }
                        }
                        if (!RevitModel.Current().ProfessionKeywordTable.Contains(professionConfig))
                        {
                            RevitModel.Current().ProfessionKeywordTable.Add(professionConfig);
                        }
                    }
                }
            }
            // Reaching this point means every section parsed; a section that is absent from the
            // file simply adds nothing.
            return true;
        }

        /// <summary>
        /// Loads only the element keyword and profession keyword sections from an explicit file,
        /// replacing KeywordTable and ProfessionKeywordTable. GTJ type groups and sub keywords are
        /// neither read nor cleared. Both tables are emptied before the path check, so an empty
        /// path returns false with them already cleared. Load errors are not caught and reach the
        /// caller.
        /// </summary>
        public static bool ReadExistKeywords(string filePath)
        {
            RevitModel.Current().KeywordTable.Clear();
            RevitModel.Current().ProfessionKeywordTable.Clear();
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);

            // These sections are parsed with the same rules as in ReadKeywords, including the
            // presence-only IsEditable flag.
            XmlNodeList elementNodes = doc.SelectNodes("KeywordConfig/ElementKeyword/KeyNode");
            if (elementNodes != null && elementNodes.Count > 0)
            {
                foreach (var item in elementNodes)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        KeywordConfig elementConfig = new KeywordConfig();
                        XmlNodeList keywordItems = xmlElement.ChildNodes;
                        string elementName = xmlElement.Attributes["value"].Value;
                        elementConfig.NORMERIXType = elementName;
                        if (keywordItems != null && keywordItems.Count > 0)
                        {
                            foreach (var keywordItem in keywordItems)
                            {
                                XmlElement keywordItemXml = keywordItem as XmlElement;
                                if (keywordItemXml != null)
                                {
                                    string keyword = keywordItemXml.Attributes["value"].Value;
                                    elementConfig.Keywords.Add(keyword);
                                    if (keywordItemXml.HasAttribute("IsEditable"))
                                    {
                                        elementConfig.EditWords.Add(keyword);
                                    }
                                }
                            }
                        }
                        if (!RevitModel.Current().KeywordTable.Contains(elementConfig))
                        {
                            RevitModel.Current().KeywordTable.Add(elementConfig);
                        }
                    }
                }
            }

            XmlNodeList professionNodes = doc.SelectNodes("KeywordConfig/ProfessionKeyword/Profession");
            if (professionNodes != null && professionNodes.Count > 0)
            {
                foreach (var item in professionNodes)
                {
                    XmlElement xmlElement = item as XmlElement;
                    if (xmlElement != null)
                    {
                        ProfessionKeywordConfig professionConfig = new ProfessionKeywordConfig();
                        XmlNodeList keywordItems = xmlElement.ChildNodes;
                        string professionName = xmlElement.Attributes["value"].Value;
                        professionConfig.Profession = professionName;
                        if (keywordItems != null && keywordItems.Count > 0)
                        {
                            foreach (var keywordItem in keywordItems)
                            {
                                XmlElement keywordItemXml = keywordItem as XmlElement;
                                if (keywordItemXml != null)
                                {
                                    string keyword = keywordItemXml.Attributes["value"].Value;
                                    professionConfig.Keywords.Add(keyword);
                                }
                            }
                        }
                        if (!RevitModel.Current().ProfessionKeywordTable.Contains(professionConfig))
                        {
                            RevitModel.Current().ProfessionKeywordTable.Add(professionConfig);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds NORMERIXElementCategoryTable from GALMEDEXElementCategory.xml, preferring the
        /// given or user path and falling back to the work folder. Returns true only when at least
        /// one Category node was found. Any exception is swallowed and gives false, and the table
        /// keeps whatever was added before the failure.
        /// </summary>
        public static bool ReadGALMEDEXElementCategory(string path = "")
        {
            bool res = false;
            try
            {
                // The table is cleared inside the try, so even a failed load leaves it empty
                // rather than holding its previous contents.
                RevitModel.Current().NORMERIXElementCategoryTable.Clear();
                if (string.IsNullOrEmpty(path))
                {
                    path = Global.Current().UserPath;
                }
                XmlDocument doc = new XmlDocument();
                string strCfg = path + "\\GALMEDEXElementCategory.xml";
                if (!File.Exists(strCfg))
                {
                    strCfg = Global.Current().WorkPath + "\\GALMEDEXElementCategory.xml";
                }
                doc.Load(strCfg);
                XmlNodeList categoryNodes = doc.SelectNodes("ElementConfig/ElementList/Category");
                if (categoryNodes != null && categoryNodes.Count > 0)
                {
                    foreach (var item in categoryNodes)
                    {
                        XmlElement xmlElement = item as XmlElement;
                        if (xmlElement != null)
                        {
                            // Each Category becomes one config whose SubCategory maps child names
                            // to a material flag.
                            NORMERIXElementConfig elementConfig = new NORMERIXElementConfig();
                            string name = xmlElement.Attributes["value"].Value;
                            elementConfig.Category = name;
                            XmlNodeList objNodes = xmlElement.ChildNodes;
                            if (objNodes != null && objNodes.Count > 0)
                            {
                                foreach (var objItem in objNodes)
                                {
                                    XmlElement objXmlElement = objItem as XmlElement;
                                    if (objXmlElement != null)
                                    {
                                        string objName = objXmlElement.Attributes["value"].Value;
                                        bool flag = false;
                                        // HasMaterial is a presence flag, so any value, even
                                        // "false", stores true.
                                        if (objXmlElement.HasAttribute("HasMaterial"))
                                        {
                                            flag = true;
                                        }
                                        // This is an indexer assignment, so a repeated
                                        // sub-category name keeps the flag from its last
                                        // occurrence.
                                        elementConfig.SubCategory[objName] = flag;
                                    }
                                }
                            }
                            // A config is skipped when the table's Contains already reports an
                            // equal one.
                            if (!RevitModel.Current().NORMERIXElementCategoryTable.Contains(elementConfig))
                            {
                                RevitModel.Current().NORMERIXElementCategoryTable.Add(elementConfig);
                            }
                        }
                    }
                    // This is set only when Category nodes exist; a file without them returns
                    // false with an empty table.
                    res = true;
                }
            }
            catch (Exception)
            {

            }
            return res;
        }

        /// <summary>
        /// Same as the GALMEDEX reader, but it uses GMPElementCategory.xml. Both fill the same
        /// table.
        /// </summary>
        public static bool ReadGMPElementCategory(string path = "")
        {
            bool res = false;
            try
            {
                // Each of the two category readers clears the table first, so whichever runs last
                // decides the table's contents.
                RevitModel.Current().NORMERIXElementCategoryTable.Clear();
                if (string.IsNullOrEmpty(path))
                {
                    path = Global.Current().UserPath;
                }
                XmlDocument doc = new XmlDocument();
                string strCfg = path + "\\GMPElementCategory.xml";
                if (!File.Exists(strCfg))
                {
                    strCfg = Global.Current().WorkPath + "\\GMPElementCategory.xml";
                }
                doc.Load(strCfg);
                XmlNodeList categoryNodes = doc.SelectNodes("ElementConfig/ElementList/Category");
                if (categoryNodes != null && categoryNodes.Count > 0)
                {
                    foreach (var item in categoryNodes)
                    {
                        XmlElement xmlElement = item as XmlElement;
                        if (xmlElement != null)
                        {
                            NORMERIXElementConfig elementConfig = new NORMERIXElementConfig();
                            string name = xmlElement.Attributes["value"].Value;
                            elementConfig.Category = name;
                            XmlNodeList objNodes = xmlElement.ChildNodes;
                            if (objNodes != null && objNodes.Count > 0)
                            {
                                foreach (var objItem in objNodes)
                                {
                                    XmlElement objXmlElement = objItem as XmlElement;
                                    if (objXmlElement != null)
                                    {
                                        string objName = objXmlElement.Attributes["value"].Value;
                                        bool flag = false;
                                        if (objXmlElement.HasAttribute("HasMaterial"))
                                        {
                                            flag = true;
                                        }
                                        // As in the GALMEDEX reader, the last duplicate
                                        // sub-category name wins, and HasMaterial counts by
                                        // presence alone.
                                        elementConfig.SubCategory[objName] = flag;
                                    }
                                }
                            }
                            if (!RevitModel.Current().NORMERIXElementCategoryTable.Contains(elementConfig))
                            {
                                RevitModel.Current().NORMERIXElementCategoryTable.Add(elementConfig);
                            }
                        }
                    }
                    res = true;
                }
            }
            catch (Exception)
            {

            }
            return res;
        }

        /// <summary>
        /// Builds one NORMERIXTypeConfig per SourceElement: value gives CategoryName, defalut gives
        /// Default, and each child element's value is added to NORMERIXTypes. Both attributes are
        /// required on every SourceElement, or the method throws and ReadConfig returns false.
        /// </summary>
        public static bool ReadNORMERIXType(XmlDocument doc)
        {
            XmlNodeList categoryNodes = doc.SelectNodes("ProductConfig/ElementExportContrast/SourceElement");
            if (categoryNodes != null && categoryNodes.Count > 0)
            {
                // The foreach casts each node to XmlElement, and this element path selects only
                // elements.
                foreach (XmlElement item in categoryNodes)
                {
                    NORMERIXTypeConfig typeConfig = new NORMERIXTypeConfig();
                    XmlNodeList objNodes = item.ChildNodes;
                    string name = item.Attributes["value"].Value;
                    string defaultValue = item.Attributes["defalut"].Value;
                    typeConfig.CategoryName = name;
                    typeConfig.Default = defaultValue;
                    if (objNodes != null && objNodes.Count > 0)
                    {
                        foreach (var objItem in objNodes)
                        {
                            XmlElement objXmlElement = objItem as XmlElement;
                            if (objXmlElement != null)
                            {
                                string objName = objXmlElement.Attributes["value"].Value;
                                typeConfig.NORMERIXTypes.Add(objName);
                            }
                        }
                    }
                    // A config that the table's Contains already reports is not added again.
                    if (!RevitModel.Current().DORLETORTypeConfigTable.Contains(typeConfig))
                    {
                        RevitModel.Current().DORLETORTypeConfigTable.Add(typeConfig);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 读取带过滤器的图元
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool ReadCategories(XmlDocument doc)
        {
            XmlNodeList categoryNodes = doc.SelectNodes("/ProductConfig/Categorys/Category");
            if (categoryNodes != null && categoryNodes.Count > 0)
            {
                foreach (XmlElement item in categoryNodes)
                {
                    // The map is fetched once per node. Names that are not keys in it are skipped,
                    // and matches are appended to Categories with no duplicate check.
                    var map = MultiVersionFunctions.GetCategoryMap();
                    if (map.ContainsKey(item.Attributes["value"].Value))
                    {
                        RevitModel.Current().Categories.Add(map[item.Attributes["value"].Value]);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the user copy of Keywords.xml, creating the folder only when the default path is
        /// used. The GTJ type groups, EditWords and sub keywords are written too, as ReadKeywords
        /// reads them.
        /// </summary>
        public static bool WriteKeywords(string path = "")
        {
            // With no path given, the user folder is created when needed and the file goes there.
            // An explicit path is used as the full file name, and Save throws if its folder does
            // not exist.
            if (string.IsNullOrEmpty(path))
            {
                if (!Directory.Exists(Global.Current().UserPath))
                {
                    Directory.CreateDirectory(Global.Current().UserPath);
                }
                path = Global.Current().UserPath + "\\Keywords.xml";
            }
            if (File.Exists(path))
            {
                // The old file is removed before the document is built, so the save below writes a
                // fresh file.
                File.Delete(path);
            }
            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            // All sections are built under this root, which is attached to the document only at
            // the end.
            XmlNode rootNode = doc.CreateElement("KeywordConfig");

            XmlNode keyNodesNode = doc.CreateElement("ElementKeyword");
            // GTJ groups are written as Type elements inside ElementKeyword, each holding KeyNode
            // children with ValueNode keywords. ReadKeywords reads them back through its
            // ElementKeyword/Type path.
            foreach (var typeGroup in RevitModel.Current().KeywordTableGTJ)
            {
                XmlNode typeNode = doc.CreateElement("Type");
                XmlAttribute typeAttribute = doc.CreateAttribute("value");
                typeAttribute.Value = typeGroup.Key;
                typeNode.Attributes.Append(typeAttribute);
                keyNodesNode.AppendChild(typeNode);
                foreach (KeywordConfig item in typeGroup.Value)
                {
                    XmlNode keyNode = doc.CreateElement("KeyNode");
                    XmlAttribute attribute = doc.CreateAttribute("value");
                    attribute.Value = item.NORMERIXType;
                    keyNode.Attributes.Append(attribute);
                    typeNode.AppendChild(keyNode);
                    foreach (var keyword in item.Keywords)
                    {
                        XmlNode valueNode = doc.CreateElement("ValueNode");
                        XmlAttribute valueAttribute = doc.CreateAttribute("value");
                        valueAttribute.Value = keyword;
                        valueNode.Attributes.Append(valueAttribute);
                        keyNode.AppendChild(valueNode);
                    }
                }
            }
            // Plain element keywords follow the Type groups inside the same ElementKeyword
            // element, matching the ElementKeyword/KeyNode path that both readers use.
            foreach (KeywordConfig item in RevitModel.Current().KeywordTable)
            {
                XmlNode keyNode = doc.CreateElement("KeyNode");
                XmlAttribute attribute = doc.CreateAttribute("value");
                attribute.Value = item.NORMERIXType;
                keyNode.Attributes.Append(attribute);
                keyNodesNode.AppendChild(keyNode);
                foreach (var keyword in item.Keywords)
                {
                    XmlNode valueNode = doc.CreateElement("ValueNode");
                    XmlAttribute valueAttribute = doc.CreateAttribute("value");
                    valueAttribute.Value = keyword;
                    valueNode.Attributes.Append(valueAttribute);
                    // IsEditable is written only for editable keywords, which is all the
                    // presence-only check in the readers needs.
                    if (item.EditWords.Contains(keyword))
                    {
                        XmlAttribute editAttribute = doc.CreateAttribute("IsEditable");
                        editAttribute.Value = "true";
                        valueNode.Attributes.Append(editAttribute);
                    }
                    keyNode.AppendChild(valueNode);
                }
            }
            rootNode.AppendChild(keyNodesNode);

            // SubKeyword and ProfessionKeyword are written only when their tables hold entries; a
            // missing section reads back as no entries.
            if (RevitModel.Current().SubKeywordTable.Count > 0)
            {
                XmlNode subNodesNode = doc.CreateElement("SubKeyword");
                foreach (SubKeywordConfig item in RevitModel.Current().SubKeywordTable)
                {
                    XmlNode keyNode = doc.CreateElement("KeyNode");
                    XmlAttribute attribute = doc.CreateAttribute("value");
                    attribute.Value = item.NORMERIXType;
                    keyNode.Attributes.Append(attribute);
                    subNodesNode.AppendChild(keyNode);
                    foreach (var keyword in item.Keywords)
                    {
                        XmlNode valueNode = doc.CreateElement("ValueNode");
                        XmlAttribute valueAttribute = doc.CreateAttribute("value");
                        // The dictionary key goes to the value attribute and the mapped text goes
                        // to key. This is the same pairing ReadKeywords uses, so a round trip
                        // keeps each pair.
                        valueAttribute.Value = keyword.Key;
                        valueNode.Attributes.Append(valueAttribute);
                        XmlAttribute keyAttribute = doc.CreateAttribute("key");
                        keyAttribute.Value = keyword.Value;
                        valueNode.Attributes.Append(keyAttribute);
                        if (item.EditWords.Contains(keyword.Key))
                        {
                            XmlAttribute editAttribute = doc.CreateAttribute("IsEditable");
                            editAttribute.Value = "true";
                            valueNode.Attributes.Append(editAttribute);
                        }
                        keyNode.AppendChild(valueNode);
                    }
                }
                rootNode.AppendChild(subNodesNode);
            }

            // Profession groups are written only when ProfessionKeywordTable has entries.
            if (RevitModel.Current().ProfessionKeywordTable.Count > 0)
            {
                XmlNode profNodesNode = doc.CreateElement("ProfessionKeyword");
                foreach (ProfessionKeywordConfig item in RevitModel.Current().ProfessionKeywordTable)
                {
                    XmlNode keyNode = doc.CreateElement("Profession");
                    XmlAttribute attribute = doc.CreateAttribute("value");
                    attribute.Value = item.Profession;
                    keyNode.Attributes.Append(attribute);
                    profNodesNode.AppendChild(keyNode);
                    foreach (var keyword in item.Keywords)
                    {
                        // Profession keywords use the TypeNode tag. ReadKeywords accepts any
                        // element child, so the tag name does not affect reading them back.
                        XmlNode valueNode = doc.CreateElement("TypeNode");
                        XmlAttribute valueAttribute = doc.CreateAttribute("value");
                        valueAttribute.Value = keyword;
                        valueNode.Attributes.Append(valueAttribute);
                        keyNode.AppendChild(valueNode);
                    }
                }
                rootNode.AppendChild(profNodesNode);
            }

            doc.AppendChild(rootNode);
            // Save writes the whole tree to path, replacing the file deleted above.
            doc.Save(path);
            return true;
        }
    }
}
