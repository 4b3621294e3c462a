using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Xml;
using System.IO;
using GLDRevitAPI;

namespace Revit2GFCCore
{
    public static class ConfigUtil
    {
        #region Read Config

        /// <summary>
        /// Loads ProductConfig.xml from path, or from the work folder when path is null or empty,
        /// and fills the shared model in a fixed order. Tables are appended to, not cleared, so
        /// calling this twice duplicates entries in lists that do not reject them.
        /// </summary>
        public static bool ReadConfig(string path = "")
        {
            try
            {
                // The version is read first and its own failure does not stop the config load,
                // because ReadVersion catches internally and its result is ignored.
                ReadVersion();
                if (String.IsNullOrEmpty(path))
                {
                    path = Global.Current().WorkPath;
                }

                // The product type is captured before the config is parsed so that ChangeProduct
                // can report whether this load switched products; the comparison ignores case.
                string oldProductType = Revit2GFCModel.RevitModel.Current().ProductType;
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities are never fetched while loading.
                doc.XmlResolver = null;
                string pathName = path + "\\" + "ProductConfig.xml";
                doc.Load(pathName);
                ReadProductType(doc);
                // UserPath depends on the product type just read, so ReadProductType must run
                // before this line and before any later reader that falls back to UserPath.
                Global.Current().UserPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\SoltaVan\\Revit2GFC For " + Revit2GFCModel.RevitModel.Current().ProductType;
                ReadCategories(doc);
                ReadPressionPartition(doc);
                ReadCheckContent(doc);
                ReadGLDType(doc);
                readFloorSetting(doc);
                // ChangeProduct is true only when the newly read product type differs, ignoring
                // case, from the one held before this call.
                if (string.Compare(oldProductType, Revit2GFCModel.RevitModel.Current().ProductType, true) == 0)
                {
                    Revit2GFCModel.RevitModel.Current().ChangeProduct = false;
                }
                else
                {
                    Revit2GFCModel.RevitModel.Current().ChangeProduct = true;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Joins every line of version.ini with dots, e.g. lines "3", "0", "12" give "3.0.12"; an
        /// empty file gives an empty version. Returns false on any read error, leaving the previous
        /// Version in place.
        /// </summary>
        public static bool ReadVersion()
        {
            try
            {
                string workPath = Global.Current().WorkPath;
                string pathName = Global.Current().WorkPath + "\\version.ini";
                ArrayList resultList = new ArrayList();
                StreamReader sr = new StreamReader(pathName);
                string line = string.Empty;
                while ((line = sr.ReadLine()) != null)
                {
                    resultList.Add(line);
                }
                string strVersion = string.Empty;
                for (int i = 0; i < resultList.Count; i++)
                {
                    if (i == resultList.Count - 1)
                    {
                        strVersion = strVersion + (resultList[i]);
                    }
                    else
                    {
                        strVersion = strVersion + (resultList[i]) + ".";
                    }
                }
                Revit2GFCModel.RevitModel.Current().Version = strVersion;
                // The reader is closed only on success; an exception thrown while reading skips
                // this line.
                sr.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads slab column layout, concrete grade codes, protective-layer thickness rules and
        /// per-element settings. The thickness rules must be loaded before the element nodes,
        /// because each element node looks them up.
        /// </summary>
        private static void readFloorSetting(XmlDocument oDoc)
        {
            //添加楼板设置;
            XmlNodeList floorColums = oDoc.SelectNodes("/ProductConfig/FloorSeting/Columns/Node");
            if (floorColums != null && floorColums.Count > 0)
            {
                foreach (var colum in floorColums)
                {
                    XmlElement element = colum as XmlElement;
                    if (element != null)
                    {
                        Revit2GFCModel.Floor.ColumnInfo column = new Revit2GFCModel.Floor.ColumnInfo();
                        var ss = element.Attributes["Name"];
                        // Every listed attribute is required; a missing one throws and aborts the
                        // whole ReadConfig.
                        column.Name = element.Attributes["Name"].Value;
                        column.ColumnType = element.Attributes["ColumnType"].Value;
                        column.HeaderText = element.Attributes["HeaderText"].Value;
                        column.Alignment = Convert.ToInt32(element.Attributes["Alignment"].Value);
                        column.AutoSizeMode = Convert.ToInt32(element.Attributes["AutoSizeMode"].Value);
                        column.SortMode = Convert.ToInt32(element.Attributes["SortMode"].Value);
                        column.MinimumWidth = Convert.ToInt32(element.Attributes["MinimumWidth"].Value);
                        column.Width = Convert.ToInt32(element.Attributes["Width"].Value);
                        column.ReadOnly = Convert.ToBoolean(element.Attributes["ReadOnly"].Value);
                        column.Visible = Convert.ToBoolean(element.Attributes["Visible"].Value);
                        // Widths below 5 are raised to 5, so a configured 0 or negative width
                        // still leaves a visible column.
                        if (column.MinimumWidth < 5) column.MinimumWidth = 5;
                        if (column.Width < 5) column.Width = 5;
                        Revit2GFCModel.Floor.FloorModel.Current().ColumInfos.Add(column);
                    }
                }
            }
            //添加混凝土等级;
            XmlNodeList ns = oDoc.SelectNodes("/ProductConfig/FloorSeting/Sfrcs");
            if (ns != null && ns.Count > 0)
            {
                List<int> ids = new List<int>();
                foreach (var colum in ns)
                {
                    XmlElement element = colum as XmlElement;
                    if (element != null)
                    {
                        var a = element.Attributes["Value"].Value;
                        // A value like "20/25/30" yields the three codes 20, 25 and 30; any
                        // non-numeric part throws.
                        var sa = a.Split('/');
                        for (int i = 0; i < sa.Length; i++)
                        {
                            ids.Add(Convert.ToInt32(sa[i]));
                        }
                    }
                }
                Revit2GFCModel.Floor.FloorModel.Current().ConcreteCode.AddRange(ids);
            }
            //添加楼板厚度设置;
            XmlNodeList proLaysers = oDoc.SelectNodes("/ProductConfig/FloorSeting/ProLayerThicknes/Node");
            if (proLaysers != null && proLaysers.Count > 0)
            {
                foreach (var proLay in proLaysers)
                {
                    XmlElement element = proLay as XmlElement;
                    if (element != null)
                    {
                        Revit2GFCModel.Floor.ProLayerThickness proLayerT = new Revit2GFCModel.Floor.ProLayerThickness();
                        proLayerT.TypeIds = element.Attributes["TypeIds"].Value;
                        proLayerT.MaxSfrc = Convert.ToInt32(element.Attributes["MaxSfrc"].Value);
                        proLayerT.MinSfrc = Convert.ToInt32(element.Attributes["MinSfrc"].Value);
                        proLayerT.Thickness = Convert.ToInt32(element.Attributes["Value"].Value);
                        Revit2GFCModel.Floor.FloorModel.Current().ProLayers.Add(proLayerT);
                    }
                }
            }
            //添加构件设置;
            XmlNodeList elementList = oDoc.SelectNodes("/ProductConfig/FloorSeting/Elements/Node");
            if (elementList != null && elementList.Count > 0)
            {
                foreach (var colum in elementList)
                {
                    XmlElement element = colum as XmlElement;
                    if (element != null)
                    {
                        Revit2GFCModel.Floor.ElementSetNode lementSetNode = new Revit2GFCModel.Floor.ElementSetNode();
                        // Every attribute of the node is kept as a property, so new attributes
                        // need no code change here.
                        foreach (XmlAttribute item in element.Attributes)
                        {
                            lementSetNode.AddProperty(item.Name, item.Value);
                        }
                        object idObj= lementSetNode.GetProperty("TypeId");
                        object sfrcObj= lementSetNode.GetProperty("Sfrc");
                        // A thickness is attached only when both TypeId and Sfrc are present; Sfrc
                        // must parse as an integer.
                        if (idObj != null && sfrcObj != null)
                        {
                            string typeId = idObj.ToString();
                            int  sfrc=Convert.ToInt32(sfrcObj);
                            foreach (var pr in Revit2GFCModel.Floor.FloorModel.Current().ProLayers)
                            {
                                // Each rule returns -1 when it does not match; if several rules
                                // match, each adds ProLayerThickne again in list order.
                                int th = pr.TestThickne(typeId, sfrc);
                                if (th != -1)
                                {
                                    lementSetNode.AddProperty("ProLayerThickne",th);
                                }
                            }
                        }
                        Revit2GFCModel.Floor.FloorModel.Current().ElementSetNodes.Add(lementSetNode);
                    }
                }
            }
        }

        public static bool ReadProductType(XmlDocument doc)
        {
            // The product name is read only when ProductInfo has children; a ProductInfo without a
            // Name child throws here.
            XmlNode node = doc.SelectSingleNode("/ProductConfig/ProductInfo");
            if (node != null && node.ChildNodes != null && node.ChildNodes.Count > 0)
            {
                var productType = node.SelectSingleNode("Name");
                Revit2GFCModel.RevitModel.Current().ProductType = productType.Attributes["value"].Value;
            }

            // The About fields are optional; any missing child leaves the current model value
            // unchanged.
            XmlNode aboutNode = doc.SelectSingleNode("ProductConfig/AboutInfo");
            if (aboutNode != null && aboutNode.ChildNodes != null && aboutNode.ChildNodes.Count > 0)
            {
                XmlNode tmpNode = aboutNode.SelectSingleNode("Title");
                if (tmpNode != null)
                    Revit2GFCModel.RevitModel.Current().Title = tmpNode.InnerText;
                tmpNode = aboutNode.SelectSingleNode("CopyRight");
                if (tmpNode != null)
                    Revit2GFCModel.RevitModel.Current().CopyRight = tmpNode.InnerText;
                tmpNode = aboutNode.SelectSingleNode("CompanyName");
                if (tmpNode != null)
                    Revit2GFCModel.RevitModel.Current().Company = tmpNode.InnerText;
                tmpNode = aboutNode.SelectSingleNode("ProductName");
                if (tmpNode != null)
                    Revit2GFCModel.RevitModel.Current().ProductName = tmpNode.InnerText;
                tmpNode = aboutNode.SelectSingleNode("Descript");
                if (tmpNode != null)
                    Revit2GFCModel.RevitModel.Current().Descript = tmpNode.InnerText;
            }

            return true;
        }

        /// <summary>
        /// Each SystemNode becomes one profession with the values of its child elements as its type
        /// list; partitions are appended without a duplicate check.
        /// </summary>
        public static bool ReadPressionPartition(XmlDocument doc)
        {
            XmlNodeList nodeList = doc.SelectNodes("ProductConfig/ProfessionContrast/SystemNode");
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (var node in nodeList)
                {
                    Revit2GFCModel.PressionPartition partition = new Revit2GFCModel.PressionPartition();
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        string pro = element.Attributes["value"].Value;
                        partition.Profession = pro;
                        if (element.ChildNodes != null)
                        {
                            foreach (var childNode in element.ChildNodes)
                            {
                                XmlElement childElement = childNode as XmlElement;
                                if (childElement != null)
                                {
                                    string gldType = childElement.Attributes["value"].Value;
                                    partition.GLDTypes.Add(gldType);
                                }
                            }
                        }
                        Revit2GFCModel.RevitModel.Current().ProfessionTable.Add(partition);
                    }
                }
            }
            return true;
        }

        public static bool ReadCheckContent(XmlDocument doc)
        {
            string checkContent = "";

            XmlNode node = doc.SelectSingleNode("ProductConfig/CheckContent");
            if (node != null)
            {
                checkContent = node.InnerText;
            }
            if(!string.IsNullOrEmpty(checkContent))
            {
                // Entries that do not parse as integers are skipped silently, e.g. "1, x,3" gives
                // 1 and 3, since int.TryParse accepts the leading space.
                string[] stringArr = checkContent.Split(',');
                int intCheckContent = -1;
                foreach (var str in stringArr)
                {
                    intCheckContent = -1;
                    if(int.TryParse(str, out intCheckContent))
                    {
                        Revit2GFCModel.RevitModel.Current().CheckContents.Add(intCheckContent);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Clears the keyword tables and reloads them from the user folder, falling back to the
        /// work folder when no user copy exists. SubKeywordTable is not cleared here, so repeated
        /// calls rely on its Contains check to avoid duplicates.
        /// </summary>
        public static bool ReadKeywords(string path = "")
        {
            //清空已读取的关键词;
            Revit2GFCModel.RevitModel.Current().KeywordTable.Clear();
            Revit2GFCModel.RevitModel.Current().KeywordTableGTJ.Clear();
            Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable.Clear();

            if (string.IsNullOrEmpty(path))
                path = Global.Current().UserPath;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            string pathName = path + "\\" + "Keywords.xml";
            if (!File.Exists(pathName))
            {
                pathName = Global.Current().WorkPath + "\\" + "Keywords.xml";
            }
            try
            {
                doc.Load(pathName);
                //GMP早期版本关键词没有构件类型，删除以前保存的关键词;
                if (Revit2GFCModel.RevitModel.Current().ProductType == "GMP")
                {
                    XmlNodeList nodeList = doc.SelectNodes("KeywordConfig/ElementKeyword/Type");
                    if ((nodeList == null || nodeList.Count == 0) && string.Compare(pathName, Global.Current().WorkPath + "\\" + "Keywords.xml", true) != 0)
                    {
                        File.Delete(pathName);                        
                    }
                    pathName = Global.Current().WorkPath + "\\" + "Keywords.xml";
                }
            }
            catch (Exception)
            {
                // A file that fails to load is deleted before returning false, so a corrupt user
                // copy is removed and the next call falls back to the work-folder Keywords.xml; if
                // the failing file was the work-folder copy itself, that copy is kept.
                if (string.Compare(pathName, Global.Current().WorkPath + "\\" + "Keywords.xml", true) != 0)
                {
                    File.Delete(pathName);
                }
                return false;
            }

            XmlNodeList nodelist = doc.SelectNodes("KeywordConfig/ElementKeyword/Type");
            if (nodelist != null && nodelist.Count > 0)
            {
                foreach (var item in nodelist)
                {
                    XmlElement itemElement = item as XmlElement;
                    if (itemElement != null)
                    {
                        XmlNodeList zoneNodes = itemElement.ChildNodes;
                        // Duplicate configs within one Type are dropped according to
                        // KeywordConfigComparer rather than by reference.
                        HashSet<Revit2GFCModel.KeywordConfig> zoneList = new HashSet<Revit2GFCModel.KeywordConfig>(Revit2GFCModel.KeywordConfigComparer.Comparer);
                        //存放楼层关键词集合
                        foreach (var node in zoneNodes)
                        {
                            XmlElement element = node as XmlElement;
                            if (element != null)
                            {
                                Revit2GFCModel.KeywordConfig config = new Revit2GFCModel.KeywordConfig();
                                XmlNodeList nodeList = element.ChildNodes;
                                string gldType = element.Attributes["value"].Value;
                                config.GLDType = gldType;
                                if (nodeList != null && nodeList.Count > 0)
                                {
                                    foreach (var n in nodeList)
                                    {
                                        XmlElement e = n as XmlElement;
                                        if (e != null)
                                        {
                                            string keyword = e.Attributes["value"].Value;
                                            config.Keywords.Add(keyword);
                                        }
                                    }
                                }

                                if (!zoneList.Contains(config))
                                {
                                    zoneList.Add(config);
                                }
                            }
                        }

                        // When several Type nodes share a value, only the first is kept.
                        if(!Revit2GFCModel.RevitModel.Current().KeywordTableGTJ.ContainsKey(itemElement.Attributes["value"].Value))
                             Revit2GFCModel.RevitModel.Current().KeywordTableGTJ.Add(itemElement.Attributes["value"].Value, zoneList);
                    }
                }
            }

            #region 构件关键字

            XmlNodeList structureList = doc.SelectNodes("KeywordConfig/ElementKeyword/KeyNode");
            if (structureList != null && structureList.Count > 0)
            {
                foreach (var node in structureList)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        Revit2GFCModel.KeywordConfig config = new Revit2GFCModel.KeywordConfig();
                        XmlNodeList nodeList = element.ChildNodes;
                        string gldType = element.Attributes["value"].Value;
                        config.GLDType = gldType;
                        if (nodeList != null && nodeList.Count > 0)
                        {
                            foreach (var n in nodeList)
                            {
                                XmlElement e = n as XmlElement;
                                if (e != null)
                                {
                                    string keyword = e.Attributes["value"].Value;
                                    config.Keywords.Add(keyword);
                                    if (e.HasAttribute("IsEditable"))
                                    {
                                        config.EditWords.Add(keyword);
                                    }
                                }
                            }
                        }
                        // Whether this Contains check catches duplicates depends on KeywordConfig
                        // equality, which the code does not define here.
                        if (!Revit2GFCModel.RevitModel.Current().KeywordTable.Contains(config))
                        {
                            Revit2GFCModel.RevitModel.Current().KeywordTable.Add(config);
                        }
                    }
                } 
            }
            #endregion

            #region 构件子类关键字

            XmlNodeList subKeywordList = doc.SelectNodes("KeywordConfig/SubKeyword/KeyNode");
            if (subKeywordList != null && subKeywordList.Count > 0)
            {
                foreach (var node in subKeywordList)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        Revit2GFCModel.SubKeywordConfig config = new Revit2GFCModel.SubKeywordConfig();
                        XmlNodeList nodeList = element.ChildNodes;
                        string revitCategory = element.Attributes["value"].Value;
                        config.GLDType = revitCategory;
                        if (nodeList != null && nodeList.Count > 0)
                        {
                            foreach (var n in nodeList)
                            {
                                XmlElement e = n as XmlElement;
                                if (e != null)
                                {
                                    string keyword = e.Attributes["value"].Value;
                                    string gldCategory = e.Attributes["key"].Value;
                                    // The first occurrence of a keyword wins; a later repeat with
                                    // a different key is ignored, and so is its IsEditable flag.
                                    if (!config.Keywords.ContainsKey(keyword))
                                    {
                                        config.Keywords.Add(keyword, gldCategory);

                                        if (e.HasAttribute("IsEditable"))
                                        {
                                            config.EditWords.Add(keyword);
                                        }
                                    }    
                                }
                            }
                        }

                        if (!Revit2GFCModel.RevitModel.Current().SubKeywordTable.Contains(config))
                        {
                            Revit2GFCModel.RevitModel.Current().SubKeywordTable.Add(config);
                        }
                    }
                }
            }
            #endregion

            #region 专业关键词

            XmlNodeList professionNodeList = doc.SelectNodes("KeywordConfig/ProfessionKeyword/Profession");
            if (professionNodeList != null && professionNodeList.Count > 0)
            {
                foreach (var node in professionNodeList)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        Revit2GFCModel.ProfessionKeywordConfig config = new Revit2GFCModel.ProfessionKeywordConfig();
                        XmlNodeList nodeList = element.ChildNodes;
                        string gldType = element.Attributes["value"].Value;
                        config.Profession = gldType;
                        if (nodeList != null && nodeList.Count > 0)
                        {
                            foreach (var n in nodeList)
                            {
                                XmlElement e = n as XmlElement;
                                if (e != null)
                                {
                                    string keyword = e.Attributes["value"].Value;
                                    config.Keywords.Add(keyword);
                                }
                            }
                        }

                        if (!Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable.Contains(config))
                        {
                            Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable.Add(config);
                        }
                    }
                } 
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Loads element and profession keywords from an explicit file. The tables are cleared
        /// before the path is checked, so an empty path leaves them empty and returns false. Load
        /// errors are not caught and reach the caller.
        /// </summary>
        public static bool ReadExistKeywords(string filePath)
        {
            //清空已读取的关键词;
            Revit2GFCModel.RevitModel.Current().KeywordTable.Clear();
            Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable.Clear();

            if (string.IsNullOrEmpty(filePath))
                return false;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filePath);

            #region 构件关键字

            XmlNodeList structureList = doc.SelectNodes("KeywordConfig/ElementKeyword/KeyNode");
            if (structureList != null && structureList.Count > 0)
            {
                foreach (var node in structureList)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        Revit2GFCModel.KeywordConfig config = new Revit2GFCModel.KeywordConfig();
                        XmlNodeList nodeList = element.ChildNodes;
                        string gldType = element.Attributes["value"].Value;
                        config.GLDType = gldType;
                        if (nodeList != null && nodeList.Count > 0)
                        {
                            foreach (var n in nodeList)
                            {
                                XmlElement e = n as XmlElement;
                                if (e != null)
                                {
                                    string keyword = e.Attributes["value"].Value;
                                    config.Keywords.Add(keyword);

                                    if (e.HasAttribute("IsEditable"))
                                    {
                                        config.EditWords.Add(keyword);
                                    }
                                }
                            }
                        }

                        if (!Revit2GFCModel.RevitModel.Current().KeywordTable.Contains(config))
                        {
                            Revit2GFCModel.RevitModel.Current().KeywordTable.Add(config);
                        }
                    }
                } 
            }
            #endregion

            #region 专业关键词

            XmlNodeList professionNodeList = doc.SelectNodes("KeywordConfig/ProfessionKeyword/Profession");
            if (professionNodeList != null && professionNodeList.Count > 0)
            {
                foreach (var node in professionNodeList)
                {
                    XmlElement element = node as XmlElement;
                    if (element != null)
                    {
                        Revit2GFCModel.ProfessionKeywordConfig config = new Revit2GFCModel.ProfessionKeywordConfig();
                        XmlNodeList nodeList = element.ChildNodes;
                        string gldType = element.Attributes["value"].Value;
                        config.Profession = gldType;
                        if (nodeList != null && nodeList.Count > 0)
                        {
                            foreach (var n in nodeList)
                            {
                                XmlElement e = n as XmlElement;
                                if (e != null)
                                {
                                    string keyword = e.Attributes["value"].Value;
                                    config.Keywords.Add(keyword);
                                }
                            }
                        }

                        if (!Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable.Contains(config))
                        {
                            Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable.Add(config);
                        }
                    }
                } 
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Returns true only when the file contains at least one Category; an empty list or any
        /// error gives false, with the table already cleared.
        /// </summary>
        public static bool ReadGQIElementCategory(string path = "")
        {
            bool bSuccess=false;
            try
            {
                //清空已读的参数;
                Revit2GFCModel.RevitModel.Current().GLDElementCategoryTable.Clear();

                if (string.IsNullOrEmpty(path))
                    path = Global.Current().UserPath;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                string pathName = path + "\\" + "GQIElementCategory.xml";
                if (!File.Exists(pathName))
                {
                    pathName = Global.Current().WorkPath + "\\" + "GQIElementCategory.xml";
                }
                doc.Load(pathName);
                XmlNodeList nodelist = doc.SelectNodes("ElementConfig/ElementList/Category");
                if (nodelist != null && nodelist.Count > 0)
                {
                    foreach (var item in nodelist)
                    {
                        XmlElement itemElement = item as XmlElement;
                        if (itemElement != null)
                        {
                            Revit2GFCModel.GLDElementConfig config = new Revit2GFCModel.GLDElementConfig();
                            string category = itemElement.Attributes["value"].Value;
                            config.Category = category;
                            XmlNodeList subItems = itemElement.ChildNodes;
                            if (subItems != null && subItems.Count > 0)
                            {
                                foreach (var subItem in subItems)
                                {
                                    XmlElement element = subItem as XmlElement;
                                    if (element != null)
                                    {
                                        string subCategory = element.Attributes["value"].Value;
                                        bool hasMater = false;
                                        if (element.HasAttribute("HasMaterial"))
                                        {
                                            hasMater = true;
                                        }
                                        // Indexer assignment lets a repeated sub-category
                                        // overwrite the earlier entry instead of throwing; the
                                        // mere presence of HasMaterial, whatever its value, sets
                                        // the flag.
                                        config.SubCategory[subCategory] = hasMater;
                                    }
                                }
                            }
                            if (!Revit2GFCModel.RevitModel.Current().GLDElementCategoryTable.Contains(config))
                            {
                                Revit2GFCModel.RevitModel.Current().GLDElementCategoryTable.Add(config);
                            }
                        }
                    }

                    bSuccess = true;
                }
            }
            catch (Exception )
            {
            }
            return bSuccess;
        }

        /// <summary>
        /// Same layout and rules as the GQI reader, but reads GMPElementCategory.xml.
        /// </summary>
        public static bool ReadGMPElementCategory(string path = "")
        {
            bool bSuccess = false;
            try
            {
                //清空已读的参数;
                Revit2GFCModel.RevitModel.Current().GLDElementCategoryTable.Clear();

                if (string.IsNullOrEmpty(path))
                    path = Global.Current().UserPath;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                string pathName = path + "\\" + "GMPElementCategory.xml";
                if (!File.Exists(pathName))
                {
                    pathName = Global.Current().WorkPath + "\\" + "GMPElementCategory.xml";
                }
                doc.Load(pathName);
                XmlNodeList nodelist = doc.SelectNodes("ElementConfig/ElementList/Category");
                if (nodelist != null && nodelist.Count > 0)
                {
                    foreach (var item in nodelist)
                    {
                        XmlElement itemElement = item as XmlElement;
                        if (itemElement != null)
                        {
                            Revit2GFCModel.GLDElementConfig config = new Revit2GFCModel.GLDElementConfig();
                            string category = itemElement.Attributes["value"].Value;
                            config.Category = category;
                            XmlNodeList subItems = itemElement.ChildNodes;
                            if (subItems != null && subItems.Count > 0)
                            {
                                foreach (var subItem in subItems)
                                {
                                    XmlElement element = subItem as XmlElement;
                                    if (element != null)
                                    {
                                        string subCategory = element.Attributes["value"].Value;
                                        bool hasMater = false;
                                        if (element.HasAttribute("HasMaterial"))
                                        {
                                            hasMater = true;
                                        }
                                        config.SubCategory[subCategory] = hasMater;
                                    }
                                }
                            }
                            if (!Revit2GFCModel.RevitModel.Current().GLDElementCategoryTable.Contains(config))
                            {
                                Revit2GFCModel.RevitModel.Current().GLDElementCategoryTable.Add(config);
                            }
                        }
                    }

                    bSuccess = true;
                }
            }
            catch (Exception)
            {
            }
            return bSuccess;
        }

        public static bool ReadGLDType(XmlDocument doc)
        {
            XmlNodeList nodelist = doc.SelectNodes("ProductConfig/ElementExportContrast/SourceElement");
            if (nodelist != null && nodelist.Count > 0)
            {
                // The foreach casts each node to XmlElement, so a non-element match would throw
                // instead of being skipped.
                foreach (XmlElement item in nodelist)
                {
                    Revit2GFCModel.GLDTypeConfig config = new Revit2GFCModel.GLDTypeConfig();
                    XmlNodeList subItems = item.ChildNodes;
                    string category = item.Attributes["value"].Value;
                    // The attribute name is spelled "defalut" in the config files, and it is
                    // required.
                    string defaultType = item.Attributes["defalut"].Value;
                    config.CategoryName = category;
                    config.Default = defaultType;
                    if (subItems != null && subItems.Count > 0)
                    {
                        foreach (var subItem in subItems)
                        {
                            XmlElement element = subItem as XmlElement;
                            if (element != null)
                            {
                                string gldType = element.Attributes["value"].Value;
                                config.GLDTypes.Add(gldType);
                            }
                        }
                    }
                    if (!Revit2GFCModel.RevitModel.Current().DORLETORTypeConfigTable.Contains(config))
                    {
                        Revit2GFCModel.RevitModel.Current().DORLETORTypeConfigTable.Add(config);
                    }
                }
            }
            return true;
        }

        public static bool ReadCategories(XmlDocument doc)
        {
            XmlNodeList categories = doc.SelectNodes("/ProductConfig/Categorys/Category");
            if(categories!=null && categories.Count>0)
            {
                foreach (XmlElement element in categories)
                {
                    // The category map is fetched on every iteration; names missing from it are
                    // skipped without an error.
                    Dictionary<string, Autodesk.Revit.DB.BuiltInCategory> oMap = MultiVersionFunctions.GetCategoryMap();
                    if (oMap.ContainsKey(element.Attributes["value"].Value))
                    {
                        Revit2GFCModel.RevitModel.Current().Categories.Add(oMap[element.Attributes["value"].Value]);
                    }
                }
            }
            return true;
        }

        #endregion

        #region Write Config
        /// <summary>
        /// Rewrites the keyword file, by default in the user folder, which is created if needed.
        /// The Type groups, element keywords with their IsEditable flags, sub-keywords and
        /// profession keywords are written in the layout ReadKeywords reads back.
        /// </summary>
        public static bool WriteKeywords(string path="")
        {
            if (String.IsNullOrEmpty(path))
            {
                if (!System.IO.Directory.Exists(Global.Current().UserPath))
                {
                    System.IO.Directory.CreateDirectory(Global.Current().UserPath);
                }
                path = Global.Current().UserPath + "\\" + "Keywords.xml";
            }

            if (File.Exists(path))
            {
                // The old file is deleted before the new document is built, so a failure during
                // saving leaves no file and ReadKeywords falls back to the work-folder copy.
                File.Delete(path);
            }
            XmlDocument xmldoc = new XmlDocument();
            // The declaration is created but never appended, so the saved file has no declaration
            // of its own.
            xmldoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            XmlNode keyRoot = xmldoc.CreateElement("KeywordConfig");

            #region 构件关键字

            XmlNode keyStructure = xmldoc.CreateElement("ElementKeyword");
            foreach (var typeKeyword in Revit2GFCModel.RevitModel.Current().KeywordTableGTJ)
            {
                XmlNode typeNode = xmldoc.CreateElement("Type");
                XmlAttribute typeAttr = xmldoc.CreateAttribute("value");
                typeAttr.Value = typeKeyword.Key;
                typeNode.Attributes.Append(typeAttr);
                keyStructure.AppendChild(typeNode);
                foreach (var keyword in typeKeyword.Value)
                {
                    XmlNode keyNode = xmldoc.CreateElement("KeyNode");
                    XmlAttribute catAttr = xmldoc.CreateAttribute("value");
                    catAttr.Value = keyword.GLDType;
                    keyNode.Attributes.Append(catAttr);
                    typeNode.AppendChild(keyNode);
                    foreach (string key in keyword.Keywords)
                    {
                        XmlNode valueNode = xmldoc.CreateElement("ValueNode");
                        XmlAttribute nameAttr = xmldoc.CreateAttribute("value");
                        nameAttr.Value = key;
                        valueNode.Attributes.Append(nameAttr);
                        keyNode.AppendChild(valueNode);
                    }
                }
            }
            foreach (var keyword in Revit2GFCModel.RevitModel.Current().KeywordTable)
            {
                XmlNode keyNode = xmldoc.CreateElement("KeyNode");
                XmlAttribute catAttr = xmldoc.CreateAttribute("value");
                catAttr.Value = keyword.GLDType;
                keyNode.Attributes.Append(catAttr);
                keyStructure.AppendChild(keyNode);
                foreach (string key in keyword.Keywords)
                {
                    XmlNode valueNode = xmldoc.CreateElement("ValueNode");
                    XmlAttribute nameAttr = xmldoc.CreateAttribute("value");
                    nameAttr.Value = key;
                    valueNode.Attributes.Append(nameAttr);
                    if (keyword.EditWords.Contains(key))
                    {
                        XmlAttribute editAttr = xmldoc.CreateAttribute("IsEditable");
                        editAttr.Value = "true";
                        valueNode.Attributes.Append(editAttr);
                    }
                    keyNode.AppendChild(valueNode);
                }
            }
            keyRoot.AppendChild(keyStructure);
            #endregion

            #region 构件子类关键字

            if (Revit2GFCModel.RevitModel.Current().SubKeywordTable.Count > 0)
            {
                XmlNode subKey = xmldoc.CreateElement("SubKeyword");
                foreach (var subKeyword in Revit2GFCModel.RevitModel.Current().SubKeywordTable)
                {
                    XmlNode keyNode = xmldoc.CreateElement("KeyNode");
                    XmlAttribute catAttr = xmldoc.CreateAttribute("value");
                    catAttr.Value = subKeyword.GLDType;
                    keyNode.Attributes.Append(catAttr);
                    subKey.AppendChild(keyNode);
                    foreach (var key in subKeyword.Keywords)
                    {
                        XmlNode valueNode = xmldoc.CreateElement("ValueNode");
                        XmlAttribute nameAttr = xmldoc.CreateAttribute("value");
                        nameAttr.Value = key.Key;
                        valueNode.Attributes.Append(nameAttr);
                        XmlAttribute keyAttr = xmldoc.CreateAttribute("key");
                        keyAttr.Value = key.Value;
                        valueNode.Attributes.Append(keyAttr);
                        if (subKeyword.EditWords.Contains(key.Key))
                        {
                            XmlAttribute editAttr = xmldoc.CreateAttribute("IsEditable");
                            editAttr.Value = "true";
                            valueNode.Attributes.Append(editAttr);
                        }
                        keyNode.AppendChild(valueNode);
                    }
                }
                keyRoot.AppendChild(subKey);
            }
            #endregion

            #region 专业关键词

            // The profession section is written only when there are entries; the element section
            // is always written, even when empty.
            if (Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable.Count > 0)
            {
                XmlNode professionKey = xmldoc.CreateElement("ProfessionKeyword");
                foreach (var zoneKeyword in Revit2GFCModel.RevitModel.Current().ProfessionKeywordTable)
                {
                    XmlNode keyNode = xmldoc.CreateElement("Profession");
                    XmlAttribute catAttr = xmldoc.CreateAttribute("value");
                    catAttr.Value = zoneKeyword.Profession;
                    keyNode.Attributes.Append(catAttr);
                    professionKey.AppendChild(keyNode);
                    foreach (string key in zoneKeyword.Keywords)
                    {
                        XmlNode valueNode = xmldoc.CreateElement("TypeNode");
                        XmlAttribute nameAttr = xmldoc.CreateAttribute("value");
                        nameAttr.Value = key;
                        valueNode.Attributes.Append(nameAttr);
                        keyNode.AppendChild(valueNode);
                    } 
                }
                keyRoot.AppendChild(professionKey);
            }
            #endregion

            xmldoc.AppendChild(keyRoot);
            xmldoc.Save(path);
            return true;
        } 
        #endregion
    }
}
