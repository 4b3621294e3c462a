/*
 * Holds the shared state of one Revit export and provides static helpers that turn Revit elements
 * into FamilyTag values. A single instance, created lazily by Current, keeps the collected
 * RevitData, the selection lists, the keyword and type configuration tables, the export options
 * and the product metadata. ElementType is the central helper: it applies product-specific naming
 * rules based on Current().ProductName and handles wall sweeps. For some device categories it
 * calls GetDevicePosfix, which finds the connected pipes and calls ElementType back on one of
 * them. The helpers catch exceptions and return null, so callers must check their results.
 * ProfessionKeywordConfig and its comparer match profession entries by name, ignoring case.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GLDRevitAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Revit2GFCModel
{
    public class RevitModel
    {
        /// <summary>
        /// Backing field for the single instance; the constructor is private, so Current is the
        /// only way to obtain a RevitModel.
        /// </summary>
        private static RevitModel currentModel = null;

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call,
        /// so the static helpers below and all callers share one set of tables and options.
        /// </summary>
        public static RevitModel Current()
        {
            if (currentModel == null)
                currentModel = new RevitModel();
            return currentModel;
        }

        private List<RevitData> revitDataCollection = new List<RevitData>();
        /// <summary>
        /// Returns the live list, not a copy; callers add to it directly, FindRevtiDataById
        /// searches it and Clear empties it.
        /// </summary>
        public List<RevitData> RevitDataCollection
        {
            get { return revitDataCollection; }
        }

        private List<FamilyTag> m_SelectFamilyTag = new List<FamilyTag>();

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller are seen here.
        /// </summary>
        public List<FamilyTag> getSelFailyTag()
        {
            return m_SelectFamilyTag;
        }

        public void setSelFailyTag(List<FamilyTag> oList)
        {
            // Stores the reference instead of copying it, so later changes to oList by the caller
            // also show up through getSelFailyTag; Clear does not reset this list.
            this.m_SelectFamilyTag = oList;
        }

        private List<int> contents = new List<int>();
        public List<int> CheckContents
        {
            get { return contents; }
        }

        private List<BuiltInCategory> categories = new List<BuiltInCategory>();
        public List<BuiltInCategory> Categories
        {
            get { return categories; }
        }

        /// <summary>
        /// 专业关键字表
        /// </summary>
        private HashSet<ProfessionKeywordConfig> professionKeywordTable = new HashSet<ProfessionKeywordConfig>(ProfessionKeywordConfigComparer.Comparer);
        /// <summary>
        /// Built with ProfessionKeywordConfigComparer, so Add refuses a second config whose
        /// profession name matches an existing one, ignoring case, and the first entry stays.
        /// </summary>
        public HashSet<ProfessionKeywordConfig> ProfessionKeywordTable
        {
            get { return professionKeywordTable; }
        }
        /// <summary>
        /// 构件达结配置表
        /// </summary>
        private HashSet<KeywordConfig> elementKeywordTable = new HashSet<KeywordConfig>(KeywordConfigComparer.Comparer);
        public HashSet<KeywordConfig> KeywordTable
        {
            get { return elementKeywordTable; }
        }
        /// <summary>
        /// 构件关键字表-广联达服务新版二次开发 默认值就是官方的
        /// </summary>
        private Dictionary<string, HashSet<KeywordConfig>> elementKeywordTableGTJ = new Dictionary<string, HashSet<KeywordConfig>>();
        /// <summary>
        /// Not emptied by Clear, unlike KeywordTable.
        /// </summary>
        public Dictionary<string, HashSet<KeywordConfig>> KeywordTableGTJ
        {
            get { return elementKeywordTableGTJ; }
        }
        /// <summary>
        /// GLD构件类型表
        /// </summary>
        private HashSet<GLDTypeConfig> gldTypeConfigTable = new HashSet<GLDTypeConfig>(GLDTypeConfigComparer.Comparer);
        public HashSet<GLDTypeConfig> DORLETORTypeConfigTable
        {
            get { return gldTypeConfigTable; }
        }
        /// <summary>
        /// 专业构件表
        /// </summary>
        private HashSet<PressionPartition> professionTable = new HashSet<PressionPartition>(PressionPartitionComparer.Comparer);
        public HashSet<PressionPartition> ProfessionTable
        {
            get { return professionTable; }
        }
        /// <summary>
        /// GLD构件类型表
        /// </summary>
        private HashSet<GLDElementConfig> gldElementCategoryTable = new HashSet<GLDElementConfig>(GLDElementConfigComparer.Comparer);
        /// <summary>
        /// Also not emptied by Clear.
        /// </summary>
        public HashSet<GLDElementConfig> GLDElementCategoryTable
        {
            get { return gldElementCategoryTable; }
        }
        /// <summary>
        /// 专业子构件属性
        /// </summary>
        private HashSet<SubKeywordConfig> subKeywordTable = new HashSet<SubKeywordConfig>(SubKeywordConfigComparer.Comparer);
        public HashSet<SubKeywordConfig> SubKeywordTable
        {
            get { return subKeywordTable; }
            // The only table with a setter; an assigned set keeps whatever comparer the caller
            // built it with, not necessarily SubKeywordConfigComparer.
            set { subKeywordTable = value; }
        }


        /// <summary>
        /// GGJ classId 对应 类型属性【名字】
        /// </summary>
        public Dictionary<int, string> GGJPropertyTable
        {
            get { return ggjPropertyTable; }
        }
        /// <summary>
        /// Keys are category id integer values, matched against element.Category.Id.IntegerValue in
        /// ElementType when ProductName is "GGJ"; each value is the name of the parameter whose
        /// text becomes the element's name.
        /// </summary>
        private Dictionary<int, string> ggjPropertyTable = new Dictionary<int, string>()
        {
            { -2001330, "柱名"}, //结构柱名
            { -2000100, "柱名"}, //柱名
            { -2000011, "名称"}, //墙名
            { -2001320, "梁名"} //结构梁名
        };
        /// <summary>
        /// 墙挂构件的墙ID与挂件列表对应表 目前用于加总钢筋工程量
        /// </summary>
        public Dictionary<string, IList<string>> WallAttchElementTable = new Dictionary<string, IList<string>>();
        /// <summary>
        /// 构件的子父构件表
        /// </summary>
        public Dictionary<string, string> ChildParentTable = new Dictionary<string, string>();
        /// <summary>
        /// 工程信息设置表
        /// </summary>
        public IDictionary<string, string> ProjectInfoSettingTable = new Dictionary<string, string>();
        /// <summary>
        /// 无归属构件表（构件导出，没有归属的标高）
        /// </summary>
        public Dictionary<string, List<int>> NoParentElemTable = new Dictionary<string, List<int>>();


        /// <summary>
        /// 是否按楼层分割
        /// </summary>
        private bool _breakByFLoor = true;
        /// <summary>
        /// 按楼层分割
        /// </summary>
        public bool BreakByFloor
        {
            get { return _breakByFLoor; }
            set { _breakByFLoor = value; }
        }

        /// <summary>
        /// 当前是否在修改文档
        /// </summary>
        public bool DocumentChanged { get; set; }

        /// <summary>
        /// 当前分割选择的连接构件
        /// </summary>
        public List<ElementId> _revitLinks = new List<ElementId>();
        /// <summary>
        /// The public field _revitLinks and this property expose the same list object.
        /// </summary>
        public List<ElementId> RevitLinks
        {
            get { return _revitLinks; }
        }

        /// <summary>
        /// 楼层归属值[0 - 1]
        /// </summary>
        private double _floorBelongValue = 0.5;

        public double FloorBelongValue
        {
            get { return _floorBelongValue; }
            set { _floorBelongValue = value; }
        }

        /// <summary>
        /// 是否首次设置属性
        /// </summary>
        private bool _isFirstSetProject = true;
        public bool IsFirstSetProject
        {
            get { return _isFirstSetProject; }
            set { _isFirstSetProject = value; }
        }

        /// <summary>
        /// 墙顶,墙底的偏移值
        /// </summary>
        private double wallRefValue = 100;
        public double WallRefValue
        {
            get { return wallRefValue; }
            set { wallRefValue = value; }
        }

        /// <summary>
        /// 底板顶和距离底板底的偏移值
        /// </summary>
        private double groundRefValue = 80;
        public double GroundRefValue
        {
            get { return groundRefValue; }
            set { groundRefValue = value; }
        }

        /// <summary>
        /// 导出是否已更换产品
        /// </summary>
        public bool ChangeProduct { get; set; }
        public string CopyRight { get; set; }
        public string Company { get; set; }
        public string Title { get; set; }
        public string Descript { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// ProductName is compared with "GGJ" and "DORLETOR" in ElementType, so it must be set
        /// before that method is used.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 当前打开的Revit文档
        /// </summary>
        public Document CurDocument { get; set; }

        /// <summary>
        /// 当前已经查找到的属性
        /// </summary>
        public RevitData CurRevitData { get; set; }

        /// <summary>
        /// Private, so instances come only from Current.
        /// </summary>
        private RevitModel()
        {
        }

        /// <summary>
        /// Empties the collected RevitData, the check contents, the categories and the profession,
        /// keyword, GLD type, profession part and sub-keyword tables; the selected family tags,
        /// KeywordTableGTJ, GLDElementCategoryTable, the public dictionaries and all option values
        /// keep their contents.
        /// </summary>
        public void Clear()
        {
            revitDataCollection.Clear();
            contents.Clear();
            categories.Clear();
            professionKeywordTable.Clear();
            elementKeywordTable.Clear();
            gldTypeConfigTable.Clear();
            professionTable.Clear();
            subKeywordTable.Clear();
        }

        //根据ID号查找RevitData
        public static RevitData FindRevtiDataById(int id)
        {
            // Searches the shared collection linearly and returns the first entry whose UniqueID
            // equals id, or the default value of RevitData when none matches.
            return Current().revitDataCollection.Find(e => e.UniqueID == id);
        }

        /// <summary>
        /// 指定ELement的Category
        /// </summary>
        /// <param name="element"></param>
        public static FamilyTag Category(Element element)
        {
            // Any exception, such as one from an element without a category, is caught and the
            // method returns null, so callers must check the result.
            try
            {
                return new FamilyTag(element.Category.Name, element.Category.Id.IntegerValue);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// 系统类型
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetSystemTypeName(Element element)
        {
            if (element is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                // Looks up the parameter by its English name first, then by the Chinese name used
                // in metric templates.
                var param = MultiVersionFunctions.GetElementParameter(element, "System Type"); // 英制
                if (param == null)
                {
                    param = MultiVersionFunctions.GetElementParameter(element, "系统类型"); // 公制
                }

                if (param != null)
                {
                    string systemTypeName = param.AsValueString();
                    return systemTypeName;
                }
            }

            // Returned for every element that is not a pipe and for pipes that have neither
            // parameter, so the result is never null.
            return "";
        }

        /// <summary>
        /// Builds a naming suffix for a device from the pipes connected to it, and returns an empty
        /// string when no pipe is found.
        /// </summary>
        public static string GetDevicePosfix(Element TransElement)
        {
            string oAddPosfix = "";
            var oPipeList = new HashSet<MEPCurve>(ElementComparer.Comparer);
            var oEquipSet = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            var oPipFittingSet = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            // Fills the three sets passed by reference; only oPipeList is read afterwards.
            EdoCommonOperation.GetPipeOfDevice(TransElement, ref oPipeList, ref oEquipSet, ref oPipFittingSet);
            if (oPipeList.Count > 0)
            {
                // Picks the pipe with the smallest element id so the suffix does not depend on set
                // order; for example, pipes with ids 812 and 405 yield the one with 405.
                var minId = oPipeList.First();
                int minElementId = oPipeList.First().Id.IntegerValue;
                foreach (var item in oPipeList)  // 找到最小ID
                {
                    if (item.Id.IntegerValue < minElementId)
                    {
                        minElementId = item.Id.IntegerValue;
                        minId = item;
                    }
                }
                var otempMin = minId;
                // ElementType calls back into this method only for elements in the three device
                // categories listed there.
                var ItemFaimyTag = ElementType((Element)otempMin);  // 找到ItemFaimyTag 作为后缀返回
                if (!string.IsNullOrEmpty(ItemFaimyTag.SystemTypeName))
                {
                    // Joins the type name and the system type name with a comma when the pipe has
                    // a system type; for example, type "T1" with system "S1" gives "T1,S1".
                    oAddPosfix = ItemFaimyTag.Name + "," + ItemFaimyTag.SystemTypeName;
                }
                else
                {
                    oAddPosfix = ItemFaimyTag.Name;
                }

                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Appends an opening bracket and the JSON text of the whole tag, which
                // JavaScriptSerializer builds from the tag's public properties.
                oAddPosfix += "[" + serializer.Serialize(ItemFaimyTag);
            }

            return oAddPosfix;
        }

        /// <summary>
        /// 指定Element的类型名
        /// </summary>
        /// <param name="element"></param>
        public static FamilyTag ElementType(Element element)
        {
            // Every failure inside, including an unset ProductName or a missing Category, ends in
            // the catch below and gives a null result.
            try
            {
                string name = string.Empty;
                if (element == null)
                    return null;

                // 手动增加 GGJ文件的构件属性为其关键属性
                if (Current().ProductName.Equals("GGJ"))
                {
                    // For GGJ exports only, a non-empty text value of the category's configured
                    // parameter overrides every later rule and is returned with id -1.
                    if (Current().GGJPropertyTable.ContainsKey(element.Category.Id.IntegerValue))
                    {
                        var d_val = Current().GGJPropertyTable[element.Category.Id.IntegerValue];
                        var objp = MultiVersionFunctions.GetElementParameter(element, d_val);
                        if (objp != null)
                        {
                            name = objp.AsString();
                            if (!string.IsNullOrEmpty(name))
                            {
                                return new FamilyTag(name, -1);
                            }
                        }
                    }
                }

                if (element is WallSweep)
                {
                    name = "默认";
                    WallSweep o_ws = element as WallSweep;
                    WallSweepInfo wsi = o_ws.GetWallSweepInfo();
                    // Uses the profile element's name when the sweep has a profile; otherwise the
                    // name stays "默认".
                    if (wsi.ProfileId != ElementId.InvalidElementId)
                    {
                        name = element.Document.GetElement(wsi.ProfileId).Name;
                    }

                    // 去掉构件名中的引号
                    if (Current().ProductName.Equals("DORLETOR") && name.Contains('\'')) name = name.Replace('\'', ' ');
                    return new FamilyTag(name, -1);
                }

                var idType = element.GetTypeId();
                var doc = element.Document;
                Element typeElement = doc.GetElement(idType);

                // Read before the category check; elements that are not pipes get an empty string
                // here.
                string systemTypeName = GetSystemTypeName(element);  // 系统类型名称
                // Elements without a category return null instead of a tag.
                if (element.Category == null)
                {
                    return null;
                }

                string aBackUpElementCateName = element.Category.Name;
                // For these three categories, matched by their Chinese display names, the system
                // type name is replaced by the suffix from GetDevicePosfix, so two instances of
                // one type connected to different piping can carry different suffixes.
                List<string> oAddList = new List<string>() { "机械设备", "常规模型", "专用设备" };
                if (oAddList.Contains(aBackUpElementCateName))// 对没有类型名称的族增加一个后缀，增加族后缀
                {
                    systemTypeName = GetDevicePosfix(element);
                }

                // Elements without a usable type fall back to the category name and id -1.
                if (null == typeElement || !(typeElement is Autodesk.Revit.DB.ElementType))
                {
                    return new FamilyTag(element.Category.Name, -1, systemTypeName); //默认值
                }
                else
                {
                    var elementType = typeElement as Autodesk.Revit.DB.ElementType;

                    name = elementType.Name;

                    // 去掉构件名中的引号
                    if (Current().ProductName.Equals("DORLETOR") && name.Contains('\'')) name = name.Replace('\'', ' ');
                    // The tag carries the type element's id; every fallback path above uses -1
                    // instead.
                    return new FamilyTag(name, elementType.Id.IntegerValue, systemTypeName);
                }
            }
            catch
            {
            }
            // Reached only after an exception.
            return null;
        }

        /// <summary>
        /// 指定Element的族名
        /// </summary>
        /// <param name="element"></param>
        public static FamilyTag Family(Element element)
        {
            // Returns null for a null element or on any exception, like the other helpers.
            try
            {
                if (element == null)
                    return null;

                var idType = element.GetTypeId();
                var doc = element.Document;
                Element typeElement = doc.GetElement(idType);
                // Checks run in this order: an element with no usable type gets the category name;
                // a family instance is handled below; any other typed element gets its name from
                // MultiVersionFunctions.FilterFamilyName, with id -1.
                if (null == typeElement || !(typeElement is Autodesk.Revit.DB.ElementType))
                {
                    return new FamilyTag(element.Category.Name, -1);
                }
                else if (element is FamilyInstance)
                {
                    // A family instance is tagged with its family's name and id when its type is a
                    // FamilySymbol; otherwise it gets the category name and -1.
                    if (typeElement is FamilySymbol)
                    {
                        var fs = (typeElement as FamilySymbol).Family;
                        return new FamilyTag(fs.Name, fs.Id.IntegerValue);
                    }

                    return new FamilyTag(element.Category.Name, -1);
                }
                // 只返回族名
                return new FamilyTag(MultiVersionFunctions.FilterFamilyName(element), -1);
            }
            catch
            {
            }
            return null;
        }
    }

    /// <summary>
    /// 专业关键字配置
    /// </summary>
    public class ProfessionKeywordConfig
    {
        /// <summary>
        /// 专业名称
        /// </summary>
        public string Profession { get; set; }
        /// <summary>
        /// 关键字
        /// </summary>
        private HashSet<string> keywordTable = new HashSet<string>();
        public HashSet<string> Keywords
        {
            get { return keywordTable; }
        }
        /// <summary>
        /// Two configs are equal when their Profession strings match, ignoring case under the
        /// current culture; keywords are not compared. Hashing comes from
        /// ProfessionKeywordConfigComparer, as used by ProfessionKeywordTable.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ProfessionKeywordConfig))
                return false;

            ProfessionKeywordConfig o = obj as ProfessionKeywordConfig;
            // Two null Profession values compare as equal here.
            if (string.Compare(this.Profession, o.Profession, true) == 0)
                return true;
            return false;
        }
    }

    /// <summary>
    /// 专业关键字配置比较
    /// </summary>
    internal class ProfessionKeywordConfigComparer : IEqualityComparer<ProfessionKeywordConfig>
    {
        public bool Equals(ProfessionKeywordConfig x, ProfessionKeywordConfig y)
        {
            if (x.Equals(y)) return true;

            return false;
        }
        public int GetHashCode(ProfessionKeywordConfig obj)
        {
            // Uses the same culture and case rule as Equals, so equal names hash alike; a null
            // name hashes like the empty string.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.Profession ?? string.Empty);
        }
        public static ProfessionKeywordConfigComparer Comparer = new ProfessionKeywordConfigComparer();
    }
}
