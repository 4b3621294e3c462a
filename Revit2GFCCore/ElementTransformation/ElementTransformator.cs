/*
 * Maps one Revit element to a GLD type, a sub GLD type and a profession, using the configuration
 * tables reached through RevitModel.Current(). The constructor reads the element's category,
 * family and type tags and gathers the candidate GLD types configured for its category.
 * PreliminaryTrans narrows those candidates by keyword and by profession keyword, and settles on a
 * result when exactly one fits; otherwise it leaves a shortlist in PreliminaryTransGldTable.
 * Transformation runs that step, then tries each shortlisted type through the per-kind profession
 * rules, and finally forces the accessory profession on accessory types. The three subclasses only
 * forward to the base constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCModel;

namespace Revit2GFCCore.ElementTransformation
{
    /// <summary>
    /// 构建的新模型的Element转换类，需要知道当前需求的数据，与被转换的元业那个
    /// </summary>
    public class ElementTransformator
    {
        public FamilyTag CategoryNameTag{get;set;}
        public FamilyTag FamilyNameTag { get; set; }
        /// <summary>
        /// Set in the constructor and possibly replaced in GetProfessionOfDevice with a tag that
        /// keeps Name and ID, so later name-based matching still sees the same name.
        /// </summary>
        public FamilyTag ElementTypeNameTag { get; set; }

        /// <summary>
        /// Candidate GLD types for the element's category, filled once in the constructor; stays
        /// empty when no configuration row names this category.
        /// </summary>
        public HashSet<string> PossibleGldTable { get; set; }
        /// <summary>
        /// Stays null unless PreliminaryTrans ends without a single answer, in which case it holds
        /// the shortlist that Transformation works through.
        /// </summary>
        public List<string> PreliminaryTransGldTable { get; set; }

        public Element TransElement { get; set; }
        /// <summary>
        /// Read only by GetProfessionOfDevice, which looks up the profession already recorded for a
        /// connected pipe's type.
        /// </summary>
        public RevitData CurData { get; set; }

        /// <summary>
        /// 当构件类别为机械设备、常规模型和专用设备时 按设备匹配专业
        /// </summary>
        public static List<string> DeviceName = new List<string>() { "机械设备", "常规模型","专用设备"};
        /// <summary>
        /// 当编码类别为管件和阀门法兰时
        /// </summary>
        public static List<string> NoProfessionElements = new List<string>() { "阀门法兰", "管道附件", "通头管件", "桥架通头","水管部件" };
        /// <summary>
        /// 当转换为这些类型时 其固定对应的专业为通风空调
        /// </summary>
        public static List<string> VentAccessories = new List<string>() { "水管通头", "风管通头", "风管部件" };

        /// <summary>
        /// 当编码类别为 导线 或 导管时
        /// </summary>
        public static List<string> CableConduitName = new List<string> { "电线导管", "电缆导管", "UPS不间断配电屏", "低压配电柜", "事故照明切换屏", "照明配电箱", "控制箱",  "动力配电箱" };
        /// <summary>
        /// 当编码类别为 管道时
        /// </summary>
        public static List<string> PipeName = new List<string>{ "管道" };
        /// <summary>
        /// 管件和阀门法兰等附件对应的专业
        /// </summary>
        public const string AccessoriesProfession = "随管道";

        #region 构造函数
        /// <summary>
        /// 输入为 当前的转换数据和Revit项目中的构件
        /// </summary>
        /// <param name="curData"></param>
        /// <param name="element"></param>
        public ElementTransformator(RevitData curData, Element element)
        {
            this.CurData = curData;
            this.TransElement = element;

            // The three tags are resolved once here; every later name lookup in this class reads
            // their Name values.
            CategoryNameTag = RevitController.Category(TransElement);
            FamilyNameTag = RevitController.Family(TransElement);
            ElementTypeNameTag = RevitController.ElementType(TransElement);

            PossibleGldTable = new HashSet<string>();
            // Rows are scanned in table order, and the break below stops after the first row whose
            // category matches, so later rows for the same category add nothing.
            foreach(var gldTypeConfig in RevitModel.Current().DORLETORTypeConfigTable)
            {
                // Compared case-insensitively (the third argument is ignoreCase), so category
                // names that differ only in letter case still match.
                if (string.Compare(gldTypeConfig.CategoryName, CategoryNameTag.Name, true) == 0)
                {
                    PossibleGldTable.UnionWith(gldTypeConfig.GLDTypes);
                    break;
                }
            }
        }
        #endregion

        #region 专业的关键词匹配方法
        /// <summary>
        /// 根据name是否匹配其某专业的关键词返回 其匹配的专业名称
        /// </summary>
        /// <returns></returns>
        public string MatchProfession(string name)
        {
            // Table order sets the priority: the first profession whose keyword occurs anywhere in
            // name wins, even when later professions would also match.
            foreach (var professionConfig in RevitModel.Current().ProfessionKeywordTable)
            {
                foreach(var keyword in professionConfig.Keywords)
                {
                    // Empty keywords are skipped because every string contains the empty string,
                    // so one would match any name and capture the first profession in the table.
                    if(!string.IsNullOrEmpty(keyword))
                    {
                        if(name.Contains(keyword))
                        {
                            return professionConfig.Profession;
                        }
                    }
                }
            }
            // An empty string, not null, means no match; callers test the result with
            // IsNullOrEmpty.
            return "";
        }

        /// <summary>
        /// Like MatchProfession, but a keyword hit counts only when its profession equals the one
        /// the profession table gives gldType. If name hits a keyword of profession A while gldType
        /// belongs to B, scanning continues, and the result is empty unless some keyword of B also
        /// occurs in name.
        /// </summary>
        public string MatchProfessionByGldType(string name, string gldType)
        {
            // Guards callers that pass parameter strings or tag names that may be null or blank.
            if(string.IsNullOrEmpty(name))
            {
                return "";
            }
            foreach (var professionConfig in RevitModel.Current().ProfessionKeywordTable)
            {
                foreach (var keyword in professionConfig.Keywords)
                {
                    if (!string.IsNullOrEmpty(keyword))
                    {
                        if (name.Contains(keyword))
                        {
                            // The profession for gldType does not depend on the keyword, so every
                            // hit yields the same value; it only decides whether this keyword's
                            // profession is accepted.
                            string realProfession = GetProfessionByArbitraryGldType(gldType);
                            if(realProfession.CompareTo(professionConfig.Profession) == 0)
                            {
                                return realProfession;
                            }
                        }
                    }
                }
            }
            return "";
        }
        #endregion

        #region GldType关键词匹配方法
        /// <summary>
        /// 根据专业名称匹配专资中可能的专业类别
        /// </summary>
        /// <param name="possibleTypes"></param>
        /// <param name="professionName"></param>
        /// <returns></returns>
        public string MatchGldTypeByProfession(List<string> possibleTypes, string professionName)
        {
            // Looks for category rows whose Category equals the profession name. Within each, it
            // returns the first candidate in possibleTypes order that is a key of SubCategory, so
            // list order breaks ties.
            foreach (var gldTypeConfig in RevitModel.Current().GLDElementCategoryTable)
            {
                if (gldTypeConfig.Category.CompareTo(professionName) == 0)
                {
                    // Candidates are tried in the caller's list order, which for a list built from
                    // PossibleGldTable is the hash set's enumeration order.
                    foreach (var possibleType in possibleTypes)
                    {
                        if (!string.IsNullOrEmpty(possibleType))
                        {
                            if (gldTypeConfig.SubCategory.ContainsKey(possibleType))
                            {
                                return possibleType;
                            }
                        }
                    }
                }
            }
            return "";
        }
        #endregion

        #region 针对不同GldType的专业匹配方法 以及对Gld关键词库的匹配方法
        /// <summary>
        /// 获取GLD类型 不管电气阀门还是阀门的实际GLD闸阀
        /// </summary>
        /// <param name="gldType"></param>
        /// <returns></returns>
        public static string GetSimpleGldTypeName(string gldType)
        {
            // Strips a trailing parenthesised qualifier: "X(Y)" and "X（Y）" both become "X". The
            // ASCII "(" is searched first, and the full-width form only when no ASCII one exists.
            var trimGldType = gldType;
            int index = gldType.IndexOf("(");
            if (index == -1)
            {
                index = gldType.IndexOf("（");
            }

            // Without any parenthesis the input is returned unchanged; with one, everything from
            // it to the end is dropped.
            if (index != -1)
            {
                trimGldType = gldType.Remove(index);
            }
            return trimGldType;
        }
        /// <summary>
        /// 对 计算出的关键词子类和构件类型（可能为名称、类型名称、类别名称）相匹配
        /// 注意 电气阀门和 阀门两个字符串的问题
        /// 当专资类型为'阀门'时 只要构件为 Revit类中开头相同对应即为匹配，因为Revit中阀门自带阀门开头 如 Revit中'阀门法兰'对应专资的'阀门法兰'
        /// 当专资类型不为'阀门'须完全匹配，因专资中阀门类型亦有类似 电气阀门的定义 与 Revit中阀门开头的定义想违背
        /// </summary>
        /// <param name="gldType"></param>
        /// <param name="compareKeyWordTitle"></param>
        /// <returns></returns>
        public static bool IsSubKeyWordMatched(string gldType, string compareKeyWordTitle)
        {
            // For accessory and vent-accessory types, both sides are compared after trimming their
            // qualifiers, so "T(a)" matches a table entry "T(b)". Every other type needs the full
            // strings, qualifiers included, to be equal.
            bool isMatched = false;
            string gldSimpleName = GetSimpleGldTypeName(gldType);
            // The lists are checked against the trimmed name because their entries carry no
            // qualifier.
            if (NoProfessionElements.Contains(gldSimpleName) || VentAccessories.Contains(gldSimpleName))
            {
                string compareSimpleName = GetSimpleGldTypeName(compareKeyWordTitle);
                if (compareSimpleName.CompareTo(gldSimpleName) == 0)
                {
                    isMatched = true; 
                }
            }
            else if (compareKeyWordTitle.CompareTo(gldType) == 0)
            {
                isMatched = true;
            }

            return isMatched;
        }
        /// <summary>
        /// 根据构件类型（可能是名称、类型名称、类别名称）和gldType匹配sidgld文件中的该类型下的子类以及其可能的关键词表单，选择最合适的GLDType
        /// </summary>
        /// <param name="gldType"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetSubGldTypeByName(string gldType, string name)
        {
            // Uses the first SubKeywordTable entry that matches gldType and has at least one
            // keyword hit in name. An entry with no hits lets the scan move on to later matching
            // entries.
            foreach (var keywordConfig in RevitModel.Current().SubKeywordTable)
            {
                bool isMatched = IsSubKeyWordMatched(gldType, keywordConfig.GLDType);
                if (isMatched)
                {
                    // Maps each sub type key to the keywords of that key found in name; only keys
                    // with at least one hit are added.
                    Dictionary<string, List<string>> matchKeywordSubGldTypes = new Dictionary<string, List<string>>();
                    foreach (var keyValuePair in keywordConfig.Keywords)
                    {
                        //以关键词设计初衷 如果建构件中名称等与该子GLD类型下的关键词有匹配 那么用最强数量的匹配关键词下的子GLD类型
                        var keyList = keyValuePair.Value.Split('、');
                        for (int i = 0; i < keyList.Count(); i++)
                        {
                            // Plain substring test, so a short keyword also hits inside a longer
                            // word in the name.
                            if (name.Contains(keyList[i]))
                            {
                                // Each hit is appended, so the list length is the number of this
                                // key's keywords found in name, which is the first ranking measure
                                // below.
                                if(matchKeywordSubGldTypes.ContainsKey(keyValuePair.Key))
                                {
                                    matchKeywordSubGldTypes[keyValuePair.Key].Add(keyList[i]);
                                }
                                else
                                {
                                    var tempStringList = new List<string>() { keyList[i] };
                                    matchKeywordSubGldTypes[keyValuePair.Key] = tempStringList;
                                }
                            }
                        }
                    }
                    if (matchKeywordSubGldTypes.Count > 0)
                    {
                        //先从字符串的数量上进行选择 再根据字符串的长度进行选择 同时加上个数限制
                        var resultDic = matchKeywordSubGldTypes.OrderByDescending(s => s.Value.Count).ToDictionary(s => s.Key, s => s.Value);
                        string finalResultGldType = "";
                        int finalCount = 0;
                        int finalStringLength = 0;
                        // The first entry sets the hit count to beat. Only later entries with the
                        // same count are compared, and one replaces it only if its matched
                        // keywords are longer in total. Example: A hits "ab" (1 hit, length 2), B
                        // hits "cde" (1, length 3): B wins. If C hits "x" and "y" (2 hits), C is
                        // first and A and B are skipped.
                        for (int i = 0; i < resultDic.Count; i++)
                        {
                            if (i == 0)
                            {
                                finalResultGldType = resultDic.ElementAt(i).Key;
                                finalCount = resultDic.ElementAt(i).Value.Count;
                                foreach (var valueStr in resultDic.ElementAt(i).Value)
                                {
                                    finalStringLength += valueStr.Length;
                                }
                            }
                            else
                            {
                                if (finalCount == resultDic.ElementAt(i).Value.Count)
                                {
                                    int length = 0;
                                    foreach (var valueStr in resultDic.ElementAt(i).Value)
                                    {
                                        length += valueStr.Length;
                                    }

                                    // Strictly greater, so on equal total length the earlier entry
                                    // is kept.
                                    if (length > finalStringLength)
                                    {
                                        finalResultGldType = resultDic.ElementAt(i).Key;
                                        finalStringLength = length;
                                    }
                                }
                            }
                        }

                        return finalResultGldType;
                    }
                }
            }
            // Empty when no table entry matches gldType or none of its keywords occur in name.
            return "";
        }

        /// <summary>
        /// ElementType 对应的专业
        /// </summary>
        /// <param name="gldType"></param>
        /// <returns></returns>
        public string GetProfessionOfDevice(string gldType)
        {
            // Tries the profession of a connected pipe first, then keyword matching on the
            // element's names and parameters. Every fallback must agree with the profession the
            // table gives gldType.
            string matchProfession = "";

            //需求编码类别 应该由其端口对应的供排水、暖通、电气设备等 若无再另寻它法
            //假设多个端口时 获取最先连接端口的专业
            HashSet<MEPCurve> connectPipes = new HashSet<MEPCurve>(ElementComparer.Comparer);
            HashSet<FamilyInstance> connectPorts = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            HashSet<FamilyInstance> singlePorts = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            // Fills the three sets by reference; only the connected pipes are used below.
            EdoCommonOperation.GetPipeOfDevice(TransElement, ref connectPipes, ref connectPorts, ref singlePorts);

            // With several connected pipes, the one with the lowest element id is chosen.
            if (connectPipes.Count > 0)
            {
                MEPCurve mpCurve = connectPipes.First();
                int initialID = connectPipes.First().Id.IntegerValue;
                foreach (var pipe in connectPipes)
                {
                    if (pipe.Id.IntegerValue < initialID)
                    {
                        initialID = pipe.Id.IntegerValue;
                        mpCurve = pipe;
                    }
                }
                // The profession comes from what CurData already holds for that pipe's type. If
                // the type is not there yet, matchProfession stays empty and the name-based
                // fallbacks below run.
                var elementType = RevitController.ElementType(mpCurve);
                if (CurData.ElementTransData.ContainsKey(elementType))
                {
                    matchProfession = CurData.ElementTransData[elementType].NormerixCategory;
                }

                // Once a pipe profession is known, the result is decided here. A mismatch with
                // gldType's profession returns empty without trying the name fallbacks.
                if (!string.IsNullOrEmpty(matchProfession))
                {
                    string professionByGldType = GetProfessionByArbitraryGldType(gldType);
                    if (professionByGldType.CompareTo(matchProfession) == 0)
                    {
                        string typeName = "";
                        if (!string.IsNullOrEmpty(elementType.SystemTypeName))
                        {
                            // The system type name is added after a comma only when present, for
                            // example "TypeA,SystemB".
                            typeName = elementType.Name + "," + elementType.SystemTypeName;
                        }
                        else
                        {
                            typeName = elementType.Name;
                        }
                        var jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        // Appends "[" and the JSON form of the pipe's type to the text, which
                        // becomes the third constructor argument of the new tag below.
                        typeName = typeName + "[" + jss.Serialize(elementType);

                        // Replaces the tag but keeps its Name and ID, so GetSubGldType and other
                        // name lookups are unaffected.
                        ElementTypeNameTag = new FamilyTag(ElementTypeNameTag.Name, ElementTypeNameTag.ID, typeName);
                        return matchProfession;
                    }
                    // The pipe gave a profession that does not match gldType, so this candidate
                    // type is rejected for the device.
                    return "";
                }
            }
            // Fallback order: type name, family name, category name, then the element's
            // family-and-type parameter, then its family parameter; the first non-empty match
            // stops the chain.
            matchProfession = MatchProfessionByGldType(ElementTypeNameTag.Name, gldType);

            if (string.IsNullOrEmpty(matchProfession))
            {
                matchProfession = MatchProfessionByGldType(FamilyNameTag.Name, gldType);

                if (string.IsNullOrEmpty(matchProfession))
                {
                    matchProfession = MatchProfessionByGldType(CategoryNameTag.Name, gldType);
                    
                    if (string.IsNullOrEmpty(matchProfession))
                    {
                        // Instance parameters are read only after all three tag names fail; a
                        // missing parameter leaves the result empty.
                        Parameter instanceFamilyTypeNameParam = TransElement.get_Parameter(BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM);

                        if (instanceFamilyTypeNameParam != null)
                        {
                            string instanceFamilyTypeName = instanceFamilyTypeNameParam.AsString();
                            matchProfession = MatchProfessionByGldType(instanceFamilyTypeName, gldType);
                        }

                        if(string.IsNullOrEmpty(matchProfession))
                        {
                            Parameter instanceFamilyParam = TransElement.get_Parameter(BuiltInParameter.ELEM_FAMILY_PARAM);
                            if(instanceFamilyParam!=null)
                            {
                                string instanceFamilyName = instanceFamilyParam.AsString();
                                matchProfession = MatchProfessionByGldType(instanceFamilyName, gldType);
                            }
                        }
                    }
                }
            }
            return matchProfession;
        }
        public string GetProfessionOfPipe(string gldType)
        {
            // Same type, family and category chain as for devices, with the element's system type
            // name as the last resort instead of the family parameters.
            string matchProfession = "";
            matchProfession = MatchProfessionByGldType(ElementTypeNameTag.Name, gldType);

            if (string.IsNullOrEmpty(matchProfession))
            {
                matchProfession = MatchProfessionByGldType(FamilyNameTag.Name, gldType);

                if (string.IsNullOrEmpty(matchProfession))
                {
                    matchProfession = MatchProfessionByGldType(CategoryNameTag.Name, gldType);
                    if (string.IsNullOrEmpty(matchProfession))
                    {
                        // An empty or null system name is skipped and the result stays empty.
                        string systemName = RevitModel.GetSystemTypeName(TransElement);
                        if (!string.IsNullOrEmpty(systemName))
                        {
                            matchProfession = MatchProfessionByGldType(systemName, gldType);
                        }
                    }
                }
            }
            return matchProfession;
        }

        public string GetProfessionOfCableConduit(string gldType)
        {
            // Tries only the type, family and category names, each checked against gldType's
            // profession.
            string matchProfession = "";
            matchProfession = MatchProfessionByGldType(ElementTypeNameTag.Name, gldType);

            if (string.IsNullOrEmpty(matchProfession))
            {
                matchProfession = MatchProfessionByGldType(FamilyNameTag.Name, gldType);

                if (string.IsNullOrEmpty(matchProfession))
                {
                    matchProfession = MatchProfessionByGldType(CategoryNameTag.Name, gldType);
                }
            }
            return matchProfession;
        }

        /// <summary>
        /// 当编码类别为管件和阀门法兰时
        /// </summary>
        /// <param name="gldType"></param>
        /// <returns></returns>
        public string GetProfessionOfAccessories(string gldType)
        {
            // Every accessory gets the same fixed profession; gldType is not looked at.
            return AccessoriesProfession;
        }

        public string GetProfessionOfOther(string gldType)
        {
            string matchProfession = "";
            // Takes the profession straight from the profession table, with no name check; empty
            // when gldType is in no row.
            matchProfession = GetProfessionByArbitraryGldType(gldType);

            return matchProfession;
        }

        /// <summary>
        /// 根据构件类别、GLD类型与子GLD类型匹配构件的专业
        /// </summary>
        /// <param name="gldType"></param>
        /// <param name="subGldType"></param>
        /// <returns></returns>
        public string GetProfessionByGldType(string gldType, string subGldType)
        {
            // Picks the rule by kind. The element's Revit category is tested first, so a device
            // category overrides any GLD type. Next the cable and conduit list is tested with the
            // sub type or the trimmed type, then accessories, vent accessories (fixed profession),
            // pipes, and everything else.
            string simpleGldType = GetSimpleGldTypeName(gldType);
            // Reads the element's live category name, not CategoryNameTag, for the device test.
            string elementCategoryName = TransElement.Category.Name;
            string matchProfession = "";

            //先判断构件类别 再判断GLDType
            if (DeviceName.Contains(elementCategoryName))
            {
                matchProfession = GetProfessionOfDevice(gldType);
            }
            else if (CableConduitName.Contains(subGldType)|| CableConduitName.Contains(simpleGldType))
            {
                matchProfession = GetProfessionOfCableConduit(gldType);
            }
            else if (NoProfessionElements.Contains(simpleGldType))
            {
                matchProfession = GetProfessionOfAccessories(gldType);
            }
            else if (VentAccessories.Contains(simpleGldType))
            {
                // Vent accessories always get this fixed profession, with no lookup.
                matchProfession = "通风空调";
            }
            else if (PipeName.Contains(simpleGldType))
            {
                matchProfession = GetProfessionOfPipe(gldType);
            }
            else
            {
                matchProfession = GetProfessionOfOther(gldType);
            }

            return matchProfession;
        }

        public string GetSubGldType(string gldType)
        {
            // Tries type, family, then category name, stopping at the first name that yields a sub
            // type.
            string subGldType = GetSubGldTypeByName(gldType, ElementTypeNameTag.Name);

            if (string.IsNullOrEmpty(subGldType))
            {
                subGldType = GetSubGldTypeByName(gldType, FamilyNameTag.Name);

                if (string.IsNullOrEmpty(subGldType))
                {
                    subGldType = GetSubGldTypeByName(gldType, CategoryNameTag.Name);
                }
            }

            // When no name gives a keyword hit, the first key of the first matching table entry
            // that has keywords is used as a general default.
            if (string.IsNullOrEmpty(subGldType))
            {
                foreach (var keywordConfig in RevitModel.Current().SubKeywordTable)
                {
                    //那么 所有名称无匹配的构件 均取该Gldtype下排在第一的广义类型
                    bool isMatched = IsSubKeyWordMatched(gldType, keywordConfig.GLDType);
                    if (isMatched)
                    {
                        if (keywordConfig.Keywords.Count > 0)
                        {
                            // First key in the Keywords enumeration order, which is how the table
                            // lists it.
                            subGldType = keywordConfig.Keywords.First().Key;
                            break;
                        }
                    }
                }
            }

            if(string.IsNullOrEmpty(subGldType))
            {
                // Last resort: the GLD type itself. So the result is empty only when gldType is
                // empty.
                subGldType = gldType;
            }

            return subGldType;
        }

        //在专业表中查找包含该gldType的专业 不存在则为空
        public static string GetProfessionByArbitraryGldType(string gldType)
        {
            // Exact membership test on the untrimmed type, so a qualified type such as "X(Y)" must
            // appear in that form. The first row in table order wins, and the result is empty when
            // no row lists the type.
            string matchedProfession = "";
            //不管电气阀门还是阀门的实际GLD闸阀构件只在专资中完全匹配就可以 可以匹配则返回
            foreach (var partition in RevitModel.Current().ProfessionTable)
            {
                // Even when a type appears in several rows, only the earliest row's profession is
                // returned.
                if (partition.GLDTypes.Contains(gldType))
                {
                    return partition.Profession;
                }
            }
            return matchedProfession;
        }
        #endregion


        #region 转换接口
        //多层CategoryName Gldtype 转换 如阀门 包含多个SubGldType
        /// <summary>
        /// 粗判断 筛选出可能的KG_GLDType以及判断其大概所属的专业
        /// </summary>
        public void PreliminaryTrans(ref string transedProfession, ref string transedGldType, ref string transedSubGldType)
        {
            // A single candidate is taken as the answer, with its profession from the profession
            // table and its sub type from GetSubGldType.
            if (PossibleGldTable.Count == 1)
            {
                transedGldType = PossibleGldTable.First();
                transedProfession = GetProfessionByArbitraryGldType(transedGldType);

                transedSubGldType = GetSubGldType(transedGldType);
                return;
            }

            // No candidates: returns leaving the ref values as the caller passed them and
            // PreliminaryTransGldTable untouched.
            if (PossibleGldTable.Count == 0)
            {              
                return;        
            }

            //构件按类型关键词Element进字典匹配
            List<string> tempTransTable = KeywordUtil.GetGLDTypesByKeyword(PossibleGldTable, ElementTypeNameTag.Name);
            // Keyword lookup on the type name resolved exactly one candidate. More than one keeps
            // that narrowed list as the shortlist; none falls through to the family name.
            if (tempTransTable.Count == 1)
            {              
                transedGldType = tempTransTable.First();
                transedProfession = GetProfessionByArbitraryGldType(transedGldType);

                transedSubGldType = GetSubGldType(transedGldType);
                return;
            }

            // The type name gave no keyword hit, so the family name is tried against the same
            // candidates.
            if (tempTransTable.Count == 0)
            {
                //构件按类别关键词Familiy进字典匹配
                tempTransTable = KeywordUtil.GetGLDTypesByKeyword(PossibleGldTable, FamilyNameTag.Name);


                // A unique hit on the family name resolves the result the same way as a unique hit
                // on the type name.
                if (tempTransTable.Count == 1)
                {
                    transedGldType = tempTransTable.First();
                    transedProfession = GetProfessionByArbitraryGldType(transedGldType);

                    transedSubGldType = GetSubGldType(transedGldType);
                    return;
                }


                //设备归属
                if (tempTransTable.Count == 0)
                {
                    //按专资中的GldType匹配构件的类型名称TypeName、类别名称ClassName
                    List<string> oneTable = new List<string>(PossibleGldTable);
                    // Profession keywords are tried on type, family, then category name. The first
                    // name that gives any profession is final: if that profession lists none of
                    // the candidates, the later names are not tried.
                    string tempType = MatchProfession(ElementTypeNameTag.Name);

                    string sortTempType = "";
                    // Empty means the type name matched no profession keyword, so the family name
                    // is tried next.
                    if (string.IsNullOrEmpty(tempType))
                    {
                        tempType = MatchProfession(FamilyNameTag.Name);



                        if (string.IsNullOrEmpty(tempType))
                        {
                            tempType = MatchProfession(CategoryNameTag.Name);

                            if (string.IsNullOrEmpty(tempType))
                            {
                                // No name matched any profession, so every candidate goes to the
                                // shortlist for Transformation.
                                PreliminaryTransGldTable = oneTable;
                                return;
                            }
                            else
                            {
                                // The profession found from the name is used as the result
                                // directly. The type is the first candidate listed under that
                                // profession's category.
                                sortTempType = MatchGldTypeByProfession(oneTable, tempType);

                                if (!string.IsNullOrEmpty(sortTempType))
                                {
                                    transedGldType = sortTempType;
                                    transedProfession = tempType;
                                    transedSubGldType = GetSubGldType(transedGldType);
                                    return;
                                }
                                else
                                {
                                    PreliminaryTransGldTable = oneTable;
                                    return;
                                }

                            }

                        }
                        else//按类别matchType
                        {

                            // Same resolution as below, with the profession found from the family
                            // name.
                            sortTempType = MatchGldTypeByProfession(oneTable, tempType);

                            if (!string.IsNullOrEmpty(sortTempType))
                            {
                                transedGldType = sortTempType;
                                transedProfession = tempType;
                                transedSubGldType = GetSubGldType(transedGldType);
                                return;
                            }
                            else
                            {
                                PreliminaryTransGldTable = oneTable;
                                return;
                            }

                        }

                    }
                    else
                    {
                        //按类型matchType  主要是类型名称
                        sortTempType = MatchGldTypeByProfession(oneTable, tempType);


                        // A candidate under the profession from the type name resolves everything;
                        // otherwise all candidates go to the shortlist.
                        if (!string.IsNullOrEmpty(sortTempType))
                        {
                            transedGldType = sortTempType;
                            transedProfession = tempType;
                            transedSubGldType = GetSubGldType(transedGldType);
                            return;
                        }
                        else
                        {
                            PreliminaryTransGldTable = oneTable;
                            return;
                        }

                    }
                }
                else
                {
                    //构件族型Familiy先按字典少范围收缩
                    PreliminaryTransGldTable = tempTransTable;
                    return;
                }
            }
            else
            {
                //构件类型类型TypeName先按字典少范围收缩
                PreliminaryTransGldTable = tempTransTable;
                // Several candidates matched the type name, and this narrowed list becomes the
                // shortlist.
                return;
            }

        }
        /// <summary>
        /// 为粗判断PreliminaryTrans方法提供备选思路，其实为其方法的补充，无后续操作
        /// 这两个方法没有什么重要性 只不过是在那个大判断中构件和gld类型都有了确切转换项的中途转换地位
        /// </summary>
        public void Transformation(ref string transedProfession, ref string transedGldType,ref  string transedSubGldType)
        {
            //首先判断是否有明确结果
            PreliminaryTrans(ref transedProfession, ref transedGldType, ref transedSubGldType);
            // Runs only when the preliminary step gave no profession. That includes a resolved
            // type that appears in no profession table row.
            if (string.IsNullOrEmpty(transedProfession))
            {
                // Shortlisted types are tried in order. The first one for which
                // GetProfessionByGldType gives a non-empty profession becomes the result.
                if (PreliminaryTransGldTable != null && PreliminaryTransGldTable.Count > 0)
                {
                    //在由关键词粗犷确定的GLD类型集中 再细判断 该构件实例的必然专业
                    foreach (var item in PreliminaryTransGldTable)
                    {
                        // Overwritten on every pass; if no candidate matches, it ends holding the
                        // last candidate's sub type until the fallback below resets it.
                        transedSubGldType = GetSubGldType(item);

                        // For devices this call can replace ElementTypeNameTag as a side effect;
                        // its Name is preserved.
                        string matchProfession = GetProfessionByGldType(item, transedSubGldType);
                        //只要存在与GLD类型表有匹配构件则返回该GLD类型
                        if (!string.IsNullOrEmpty(matchProfession))
                        {                         
                            transedProfession = matchProfession;
                            transedGldType = item;
                            return; 
                        }
                    }
                }
                //上方方法还返回不了 说明粗判断筛选中字典的关键词匹配无能为力 只能上Gld和专资库
                if (string.IsNullOrEmpty(transedProfession) && PreliminaryTransGldTable != null && PreliminaryTransGldTable.Count > 0)
                {
                    // Last resort: the first shortlisted type with its profession from the table,
                    // which may still be empty.
                    transedGldType = PreliminaryTransGldTable.First();
                    transedSubGldType = GetSubGldType(transedGldType);
                    //按专资表无条件匹配
                    transedProfession =GetProfessionByArbitraryGldType(transedGldType);
                }
            }

            //最后在结果中如果查到为管件和阀门法兰 那么专业为随管道，这便是我的向导思路
            {
                // Runs on every path, including resolved ones. The type is trimmed first, so a
                // qualified accessory type such as "X(Y)" is still caught.
                string realGldType = GetSimpleGldTypeName(transedGldType);
                if(NoProfessionElements.Contains(realGldType))
                {
                    // Accessory types always end with the fixed accessory profession, overriding
                    // whatever was found above.
                    transedProfession = AccessoriesProfession;
                }
            }
        }


        #endregion
    }

    /// <summary>
    /// Adds nothing beyond the base constructor, so it behaves exactly like ElementTransformator.
    /// </summary>
    public class DeviceTransformator : ElementTransformator
    {
        public DeviceTransformator(RevitData curData, Element element) : base(curData, element)
        {
        }
    }

    /// <summary>
    /// Only forwards to the base constructor; all matching logic is inherited unchanged.
    /// </summary>
    public class CableConduitTransformator : ElementTransformator
    {
        public CableConduitTransformator(RevitData curData, Element element) : base(curData, element)
        {
        }
    }

    /// <summary>
    /// 变为随管道的种种
    /// </summary>
    public class AccessoriesTransformator : ElementTransformator
    {
        /// <summary>
        /// Forwards to the base constructor; no member is overridden, so results match the base
        /// class.
        /// </summary>
        public AccessoriesTransformator(RevitData curData, Element element) : base(curData, element)
        {
        }
    }
}
