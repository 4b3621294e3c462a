/*
 * Sorts a Revit element into a profession, a NORMERIX type and a sub-type, using the keyword and
 * mapping tables from RevitModel.Current(). The constructor reads the element's category, family
 * and type tags and collects the candidate types configured for its category. Transformation calls
 * PreliminaryTrans, which either sets all three ref outputs itself or leaves a shortlist in
 * PreliminaryTransNormerixTable. Transformation then walks that shortlist through
 * GetProfessionByNormerixType. Name lookups fall back from the type name to the family name and
 * then to the category name. GetProfessionOfDevice reads results already stored in
 * CurData.ElementTransData for connected pipes, and it can replace ElementTypeNameTag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Revit2GFCModel;


namespace Revit2GFCCore.ElementTransformation
{
    public class ElementTransformator
    {
        /// <summary>
        /// Profession given to every type whose simplified name is in NoProfessionElements, both by
        /// GetProfessionOfAccessories and by the final override in Transformation.
        /// </summary>
        public const string AccessoriesProfession = "随管道";

        #region Property
        public FamilyTag CategoryNameTag { get; set; }
        public FamilyTag FamilyNameTag { get; set; }
        public FamilyTag ElementTypeNameTag { get; set; }
        /// <summary>
        /// Candidate NORMERIX types for the element's category. The constructor fills it once, and
        /// its size (0, 1 or more) decides which path PreliminaryTrans takes.
        /// </summary>
        public HashSet<string> PossibleNormerixTable { get; set; }
        /// <summary>
        /// Stays null unless PreliminaryTrans leaves a shortlist. Transformation reads null to mean
        /// the outputs were already settled.
        /// </summary>
        public List<string> PreliminaryTransNormerixTable { get; set; }

        public Element TransElement { get; set; }
        public RevitData CurData { get; set; }
        #endregion
        #region Common
        /// <summary>
        /// Compared with the element's Revit category name, not with a NORMERIX type. Elements in
        /// these categories take their profession from connected pipes.
        /// </summary>
        public static List<string> DeviceName = new List<string> { "机械设备", "常规模型", "专用设备" };
        /// <summary>
        /// Matched against simplified type names, with any bracketed suffix removed.
        /// IsSubKeyWordMatched also compares these types by simplified name on both sides.
        /// </summary>
        public static List<string> NoProfessionElements = new List<string> { "阀门法兰", "Valve_Flange", "管道附件", "Pipe Ancillaries", "通头管件", "桥架通头", "Pipe Fittings", "Cable Tray Fittings", "Air Duct Fittings", "水管部件" , "Pipe Accessory" };
        /// <summary>
        /// "Pipe Fittings" and "Air Duct Fittings" are also in NoProfessionElements.
        /// GetProfessionByNormerixType checks that list first, so those two get
        /// AccessoriesProfession instead of "ACMV".
        /// </summary>
        public static List<string> VentAccessories = new List<string> { "水管通头", "风管通头", "风管部件", "Pipe Fittings", "Air Duct Fittings" , "Duct Component"};
        /// <summary>
        /// GetProfessionByNormerixType checks this list against both the sub-type and the
        /// simplified type name.
        /// </summary>
        public static List<string> CableConduitName = new List<string> { "电线导管", "Wire Conduit", "电缆导管", "Cable Conduit" , "UPS不间断配电屏", "低压配电柜", "事故照明切换屏", "照明配电箱", "控制箱", "动力配电箱" };
        public static List<string> PipeName = new List<string> { "管道", "Pipe" };

        public ElementTransformator(RevitData curData ,Element element)
        {
            this.CurData = curData;
            TransElement = element;
            CategoryNameTag = RevitController.Category(TransElement);
            FamilyNameTag = RevitController.Family(TransElement);
            ElementTypeNameTag = RevitController.ElementType(TransElement);

            PossibleNormerixTable = new HashSet<string>();
            // Only the first config whose CategoryName equals the category name, ignoring case,
            // contributes types. If no config matches, the set stays empty and PreliminaryTrans
            // returns false.
            foreach (NORMERIXTypeConfig it in RevitModel.Current().DORLETORTypeConfigTable)
            {
                if (string.Compare(it.CategoryName,CategoryNameTag.Name, true) == 0)
                {
                    PossibleNormerixTable.UnionWith(it.NORMERIXTypes);
                    break;
                }
            }

        }

        /// <summary>
        /// Returns the profession of the first config that has a non-empty keyword found as a
        /// substring of name. Table order breaks ties, and the method returns "" when nothing
        /// matches.
        /// </summary>
        public string MatchProfession(string name)
        {
            foreach (ProfessionKeywordConfig mp in RevitModel.Current().ProfessionKeywordTable)
            {
                foreach (string key in mp.Keywords)
                {
                    if (!string.IsNullOrEmpty(key) && name.Contains(key))
                    {
                        return mp.Profession;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Works like MatchProfession, but a keyword hit counts only if normerixType belongs to
        /// that same profession in ProfessionTable. For example, if the name hits a keyword of
        /// profession A but the type belongs to B, the search goes on to the next keyword and
        /// config.
        /// </summary>
        public string MatchProfessionByNormerixType(string name, string normerixType)
        {
            if(string.IsNullOrEmpty(name))
            {
                return "";
            }

            foreach (ProfessionKeywordConfig pp in RevitModel.Current().ProfessionKeywordTable)
            {
                foreach (string key in pp.Keywords)
                {
                    if (!string.IsNullOrEmpty(key) && name.Contains(key))
                    {
                        string normerixProfession = GetProfessionByArbitraryNormerixType(normerixType);
                        if (normerixProfession.CompareTo(pp.Profession) == 0)
                        {
                            return normerixProfession;
                        }
                        
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Takes the first config whose Category equals professionName. It returns the earliest
        /// entry of possibleTypes, in list order, that is a key of that config's SubCategory, or ""
        /// if there is none.
        /// </summary>
        public string MatchNormerixTypeByProfession(List<string> possibleTypes, string professionName)
        {
            foreach(NORMERIXElementConfig normerixElemt in RevitModel.Current().NORMERIXElementCategoryTable)
            {
                if(normerixElemt.Category.CompareTo(professionName) == 0)
                {
                    foreach(string pt in possibleTypes)
                    {
                        if (!string.IsNullOrEmpty(pt) && normerixElemt.SubCategory.ContainsKey(pt))
                        {
                            return pt;
                        }
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Cuts the string at the first ASCII "(" and looks for the full-width "（" only when no
        /// ASCII bracket exists. For example, "Pipe(Steel)" gives "Pipe", and a name with no
        /// bracket comes back unchanged.
        /// </summary>
        public static string GetSimpleNormerixTypeName(string normerixType)
        {
            string typeName = normerixType;
            int firstKuohao = normerixType.IndexOf("(");
            if (firstKuohao == -1)
            {
                firstKuohao = normerixType.IndexOf("（");
            }

            if(firstKuohao != -1)
            {
                typeName = normerixType.Remove(firstKuohao);
            }

            return typeName;
        }
        /// <summary>
        /// Accessory and vent types match by simplified name on both sides, so the same base type
        /// with different bracket suffixes matches. All other types need the full strings to be
        /// equal.
        /// </summary>
        public static bool IsSubKeyWordMatched(string normerixType,string compareKeyWordTitle)
        {
            bool isMatched = false;
            string typeName = GetSimpleNormerixTypeName(normerixType);
            if (NoProfessionElements.Contains(typeName) || VentAccessories.Contains(typeName))
            {
                if(GetSimpleNormerixTypeName(compareKeyWordTitle).CompareTo(typeName) == 0)
                {
                    isMatched = true;
                }
            }
            else if (compareKeyWordTitle.CompareTo(normerixType) == 0)
            {
                isMatched = true;
            }

            return isMatched;
        }
        /// <summary>
        /// Goes through sub-keyword configs whose type matches normerixType. Each config value is a
        /// comma-separated word list, and the method records, per key, which words name contains. A
        /// config with no hits is skipped, so a later matching config can still answer. The method
        /// returns "" only when no matching config has any hit.
        /// </summary>
        private string GetSubNormerixTypeByName(string normerixType, string name)
        {
            foreach (SubKeywordConfig subConfig in RevitModel.Current().SubKeywordTable)
            {
                if (IsSubKeyWordMatched(normerixType,subConfig.NORMERIXType))
                {
                    var matchedWordDic = new Dictionary<string, List<string>>();
                    foreach(var kv in subConfig.Keywords)
                    {
                        
                        var vs = kv.Value.Split(new char[]{ ',' });
                        for (int i = 0; i < vs.Count(); i++)
                        {
                            if (name.Contains(vs[i]))
                            {
                                if(matchedWordDic.ContainsKey(kv.Key))
                                {
                                    matchedWordDic[kv.Key].Add(vs[i]);
                                }
                                else
                                {
                                    List<string> vList = new List<string> { vs[i] };
                                    matchedWordDic[kv.Key] = vList;
                                }
                            }
                        }
                        
                    }

                    // 取匹配度最大的值
                    if(matchedWordDic.Count > 0)
                    {
                        // Orders keys by hit count, highest first. Only keys whose count equals
                        // the first key's count can replace it below.
                        var sortedDic = matchedWordDic.OrderByDescending(s => s.Value.Count).ToDictionary(s => s.Key, s => s.Value);

                        string bestMatchTitle = "";
                        int bestMatchcount = 0;
                        int bestMatchWordTotalLength = 0;
                        for (int i = 0; i < sortedDic.Count; i++)
                        {
                            if(i == 0)
                            {
                                bestMatchTitle = sortedDic.ElementAt(i).Key;
                                bestMatchcount = sortedDic.ElementAt(i).Value.Count;
                                foreach (string matchedWord in sortedDic.ElementAt(i).Value)
                                {
                                    bestMatchWordTotalLength += matchedWord.Length;

                                }
                            }
                            else
                            {
                                // top matched count are same, then we compare the matched word length to pick up the best.
                                int otherMatchCount = bestMatchcount;
                                if (otherMatchCount == sortedDic.ElementAt(i).Value.Count)
                                {
                                    int totalLength = 0;
                                    foreach (string matchedWord in sortedDic.ElementAt(i).Value)
                                    {
                                        totalLength += matchedWord.Length;

                                    }

                                    if(totalLength > bestMatchWordTotalLength) 
                                    {
                                        bestMatchTitle = sortedDic.ElementAt(i).Key;
                                        bestMatchWordTotalLength = totalLength;
                                    }
                                }

                            }
                        }

                        return bestMatchTitle;
                    }

                }
            }
            return "";
        }
        #endregion

        #region Separate NormerixCategoryType
        public string GetProfessionOfDevice(string normerixType)
        {
            string tmpProfession = "";
            HashSet<MEPCurve> pipes = new HashSet<MEPCurve>(ElementComparer.Comparer);
            HashSet<FamilyInstance> pipeAccsesories = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            HashSet<FamilyInstance> ductAccsesories = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            //GetPipeOfDevice
            EdoCommonOperation.GetPipeOfDevice(TransElement, ref pipes, ref pipeAccsesories, ref ductAccsesories);
            // Of the connected pipes, the one with the smallest element id is used, so the result
            // does not depend on the order of the set.
            if (pipes.Count > 0)
            {
                MEPCurve minIdComponent = pipes.First();
                int minId = pipes.First().Id.IntegerValue;
                foreach (var p in pipes)
                {
                    if (p.Id.IntegerValue < minId)
                    {
                        minId = p.Id.IntegerValue;
                        minIdComponent = p;
                    }
                }

                FamilyTag elementType = RevitController.ElementType(minIdComponent);
                // This branch relies on the pipe's type already having a NormerixCategory in
                // CurData.ElementTransData, so it applies only if that pipe type was transformed
                // earlier. If it is missing or empty, the name-based fallback below runs instead.
                if (CurData.ElementTransData.ContainsKey(elementType))
                {
                    tmpProfession = CurData.ElementTransData[elementType].NormerixCategory;
                    if (!string.IsNullOrEmpty(tmpProfession))
                    {
                        if(GetProfessionByArbitraryNormerixType(normerixType).CompareTo(tmpProfession) != 0)
                        {
                            // 一个设备连到了不同专业的管道上，只取管道图上用于绘图的对应专业。
                            return "";
                        }
                        // Builds a tag from the pipe type name, adds ",SystemTypeName" when one
                        // exists, then "[" and the JSON of the pipe's FamilyTag. The device's
                        // ElementTypeNameTag keeps its Name and ID, so later name matching is not
                        // affected.
                        string tag = "";
                        if (!string.IsNullOrEmpty(elementType.SystemTypeName))
                        {
                            tag = (elementType.Name + "," + elementType.SystemTypeName);
                        }
                        else
                        {
                            tag = elementType.Name;
                        }

                        JavaScriptSerializer js = new JavaScriptSerializer();
                        tag = tag + "[" + js.Serialize(elementType);
                        ElementTypeNameTag = new FamilyTag(ElementTypeNameTag.Name, ElementTypeNameTag.ID, tag);
                        return tmpProfession;
                    }
                }
            }
            // Each step runs only if the one before gave "". The order is type name, family name,
            // category name, then the duct system type parameter, then the piping system type
            // parameter.
            tmpProfession = MatchProfessionByNormerixType(ElementTypeNameTag.Name,normerixType);
            if (string.IsNullOrEmpty(tmpProfession))
            {
                tmpProfession = MatchProfessionByNormerixType(FamilyNameTag.Name, normerixType);
                if (string.IsNullOrEmpty(tmpProfession))
                {
                    tmpProfession = MatchProfessionByNormerixType(CategoryNameTag.Name, normerixType);
                    if (string.IsNullOrEmpty(tmpProfession))
                    {
                        Parameter ductParamter = TransElement.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);
                        if(ductParamter is object)
                        {
                            // AsString can give a null or empty value.
                            // MatchProfessionByNormerixType then returns "", and the piping
                            // parameter is tried next.
                            string sysName1 = ductParamter.AsString();
                            tmpProfession = MatchProfessionByNormerixType(sysName1, normerixType);
                        }
                        if (string.IsNullOrEmpty(tmpProfession))
                        {
                            Parameter pipeParamter = TransElement.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM);
                            if (pipeParamter is object)
                            {
                                string sysName2 = pipeParamter.AsString();
                                tmpProfession = MatchProfessionByNormerixType(sysName2, normerixType);
                            }
                        }
                    }
                }
            }
            return tmpProfession;
        }

        /// <summary>
        /// Uses the same name chain as devices, but the last step uses RevitModel.GetSystemTypeName
        /// instead of reading system type parameters directly.
        /// </summary>
        public string GetProfessionOfPipe(string normerixType)
        {
            string tmpProfession = "";
            tmpProfession = MatchProfessionByNormerixType(ElementTypeNameTag.Name, normerixType);
            if (string.IsNullOrEmpty(tmpProfession))
            {
                tmpProfession = MatchProfessionByNormerixType(FamilyNameTag.Name, normerixType);
                if (string.IsNullOrEmpty(tmpProfession))
                {
                    tmpProfession = MatchProfessionByNormerixType(CategoryNameTag.Name, normerixType);
                    if (string.IsNullOrEmpty(tmpProfession))
                    {
                        string typeName = RevitModel.GetSystemTypeName(TransElement);
                        if (!string.IsNullOrEmpty(typeName) )
                        {
                            tmpProfession = MatchProfessionByNormerixType(typeName, normerixType);
                        }
                    }
                }
            }

            return tmpProfession;
        }

        /// <summary>
        /// Cable conduits use only the three name tags. No system type is consulted, so an
        /// unmatched conduit returns "".
        /// </summary>
        public string GetProfessionOfCableConduit(string normerixType)
        {
            string tmpProfession = "";
            tmpProfession = MatchProfessionByNormerixType(ElementTypeNameTag.Name, normerixType);
            if (string.IsNullOrEmpty(tmpProfession))
            {
                tmpProfession = MatchProfessionByNormerixType(FamilyNameTag.Name, normerixType);
                if (string.IsNullOrEmpty(tmpProfession))
                {
                    tmpProfession = MatchProfessionByNormerixType(CategoryNameTag.Name, normerixType);
                }
            }

            return tmpProfession;
        }
        public string GetProfessionOfAccessories(string normerixType)
        {
            return AccessoriesProfession;
        }

        /// <summary>
        /// Gives the profession that ProfessionTable lists for the full type name, or "".
        /// </summary>
        public string GetProfessionOfOther(string normerixType)
        {
            return GetProfessionByArbitraryNormerixType(normerixType);
        }
        #endregion

        #region New Code
        /// <summary>
        /// The branch order decides the result. The element's category is checked first, so a
        /// device is never routed by its type name. For a type simplified to "Pipe Fittings", the
        /// accessories branch comes before the vent branch and wins.
        /// </summary>
        public string GetProfessionByNormerixType(string normerixType, string subNormerixType)
        {
            string vaildNormerixTypeName = GetSimpleNormerixTypeName(normerixType);
            string curCategory = this.TransElement.Category.Name;
            string autoTransProfession = "";
            if (DeviceName.Contains(curCategory))
            {
                autoTransProfession = GetProfessionOfDevice(normerixType);
            }
            else if (CableConduitName.Contains(subNormerixType) || CableConduitName.Contains(vaildNormerixTypeName))
            {
                autoTransProfession = GetProfessionOfCableConduit(normerixType);
            }
            else if (NoProfessionElements.Contains(vaildNormerixTypeName))
            {
                autoTransProfession = GetProfessionOfAccessories(normerixType);
            }
            else if (VentAccessories.Contains(vaildNormerixTypeName))
            {
                autoTransProfession = "ACMV";
            }
            else if (PipeName.Contains(vaildNormerixTypeName))
            {
                autoTransProfession = GetProfessionOfPipe(normerixType);
            }
            else
            {
                autoTransProfession = GetProfessionOfOther(normerixType);
            }
            return autoTransProfession;
        }

        /// <summary>
        /// Tries the type name, then the family name, then the category name. After that it falls
        /// back to the first key of the first matching config and finally to normerixType itself,
        /// so the result is empty only if normerixType is empty.
        /// </summary>
        public string GetSubNormerixType(string normerixType)
        {
            string subNormerixType = GetSubNormerixTypeByName(normerixType, ElementTypeNameTag.Name);
            if (string.IsNullOrEmpty(subNormerixType))
            {
                subNormerixType = GetSubNormerixTypeByName(normerixType, FamilyNameTag.Name);
                if (string.IsNullOrEmpty(subNormerixType))
                {
                    subNormerixType = GetSubNormerixTypeByName(normerixType, CategoryNameTag.Name);
                }
            }
            if (string.IsNullOrEmpty(subNormerixType))
            {
                //采用 Revit2GFCModel\Enums\SubKeywordConfig.cs 中第一个组合为子类型
                foreach (SubKeywordConfig subConfig in RevitModel.Current().SubKeywordTable)
                {
                    if (IsSubKeyWordMatched(normerixType, subConfig.NORMERIXType) && subConfig.Keywords.Count > 0)
                    {
                        subNormerixType = subConfig.Keywords.First().Key;
                        break;
                    }
                }
            }

            if (string.IsNullOrEmpty(subNormerixType))
            {
                subNormerixType = normerixType;
            }

            return subNormerixType;
        }

        /// <summary>
        /// Compares against the full type name, brackets included. The first PressionPartition
        /// listing it wins, and the method returns "" when none does.
        /// </summary>
        public static string GetProfessionByArbitraryNormerixType(string normerixType)
        {
            string professionName = "";
            foreach (PressionPartition ep in RevitModel.Current().ProfessionTable)
            {
                if (ep.NORMERIXTypes.Contains(normerixType))
                {
                    return ep.Profession;
                }
            }
            return professionName;
        }

        /// <summary>
        /// Returns false only when the category has no candidate types. With one candidate, all
        /// three outputs are set directly. Otherwise a single keyword hit on the type name, or
        /// failing that on the family name, settles the type. Several hits are left as a shortlist.
        /// If there are no hits, a profession found from the names picks the first candidate of
        /// that profession, and if none is found all candidates become the shortlist.
        /// </summary>
        public bool PreliminaryTrans(ref string transedProfession, ref string transedNormerixType, ref string transedSubNormerixType)
        {
            if (PossibleNormerixTable.Count == 1)
            {
                transedNormerixType = PossibleNormerixTable.First();
                transedProfession = GetProfessionByArbitraryNormerixType(transedNormerixType);
                transedSubNormerixType = GetSubNormerixType(transedNormerixType);
                return true;
            }
            else if (PossibleNormerixTable.Count == 0)
            {
                return false;
            }

            //根据名称
            List<string> MatchedTable = KeywordUtil.GetNORMERIXTypesByKeyword(PossibleNormerixTable, ElementTypeNameTag.Name);
            if (MatchedTable.Count == 1)
            {
                transedNormerixType = MatchedTable.First();
                transedProfession = GetProfessionByArbitraryNormerixType(transedNormerixType);
                transedSubNormerixType = GetSubNormerixType(transedNormerixType);
                return true;

            }
            else if (MatchedTable.Count == 0)
            {
                MatchedTable = KeywordUtil.GetNORMERIXTypesByKeyword(PossibleNormerixTable, FamilyNameTag.Name);
                if (MatchedTable.Count == 1)
                {
                    transedNormerixType = MatchedTable.First();
                    transedProfession = GetProfessionByArbitraryNormerixType(transedNormerixType);
                    transedSubNormerixType = GetSubNormerixType(transedNormerixType);
                    return true;
                }

                if (MatchedTable.Count == 0)
                {
                    // The list order follows the HashSet's enumeration, and that order decides
                    // which candidate MatchNormerixTypeByProfession and Transformation try first.
                    List<string> curNormerixTable = new List<string>(PossibleNormerixTable);
                    string reconizedProfession = MatchProfession(ElementTypeNameTag.Name);
                    string normerixType = "";
                    if (string.IsNullOrEmpty(reconizedProfession))
                    {
                        reconizedProfession = MatchProfession(FamilyNameTag.Name);
                        if (string.IsNullOrEmpty(reconizedProfession))
                        {
                            reconizedProfession = MatchProfession(CategoryNameTag.Name);
                            if (string.IsNullOrEmpty(reconizedProfession))
                            {
                                // No name gives a profession, so every candidate goes to the
                                // shortlist and the ref outputs stay as the caller passed them.
                                PreliminaryTransNormerixTable = curNormerixTable;
                                return true;
                            }
                            else
                            {
                                normerixType = MatchNormerixTypeByProfession(curNormerixTable, reconizedProfession);
                                if (!string.IsNullOrEmpty(normerixType))
                                {
                                    transedNormerixType = normerixType;
                                    transedProfession = reconizedProfession;
                                    transedSubNormerixType = GetSubNormerixType(transedNormerixType);
                                    return true;
                                }
                                else
                                {
                                    PreliminaryTransNormerixTable = curNormerixTable;
                                    return true;
                                }

                            }
                        }
                        else
                        {
                            normerixType = MatchNormerixTypeByProfession(curNormerixTable, reconizedProfession);
                            if (!string.IsNullOrEmpty(normerixType))
                            {
                                transedNormerixType = normerixType;
                                transedProfession = reconizedProfession;
                                transedSubNormerixType = GetSubNormerixType(transedNormerixType);
                                return true;
                            }
                            else
                            {
                                PreliminaryTransNormerixTable = curNormerixTable;
                                return true;
                            }
                        }
                    }
                    else
                    {
                        normerixType = MatchNormerixTypeByProfession(curNormerixTable, reconizedProfession);
                        if (!string.IsNullOrEmpty(normerixType))
                        {
                            transedNormerixType = normerixType;
                            transedProfession = reconizedProfession;
                            transedSubNormerixType = GetSubNormerixType(transedNormerixType);
                            return true;
                        }
                        else
                        {
                            PreliminaryTransNormerixTable = curNormerixTable;
                            return true;
                        }
                    }
                }
                else
                {
                    // The family name matched several candidates, so those candidates become the
                    // shortlist.
                    PreliminaryTransNormerixTable = MatchedTable;
                }
            }
            else
            {
                // The type name matched several candidates. The family name is not consulted on
                // this path.
                PreliminaryTransNormerixTable = MatchedTable;
            }
            return true;

        }

        /// <summary>
        /// When the category has no candidates, the method returns with the ref outputs exactly as
        /// the caller passed them.
        /// </summary>
        public void Transformation(ref string transedProfession, ref string transedNormerixType, ref string transedSubNormerixType)
        {
            if (!PreliminaryTrans(ref transedProfession, ref transedNormerixType, ref transedSubNormerixType))
            {
                return;
            }
            // Null means PreliminaryTrans already settled the result, so the outputs are left
            // untouched apart from the accessory marker.
            if(PreliminaryTransNormerixTable == null)
            {
                if (NoProfessionElements.Contains(GetSimpleNormerixTypeName(transedNormerixType)))
                {
                    transedProfession = AccessoriesProfession;
                }
                return;
            }
            // The shortlist is used only when transedProfession arrives empty. A non-empty value
            // from the caller is kept, and transedNormerixType is used as given for the accessory
            // check below.
            if (string.IsNullOrEmpty(transedProfession))
            {
                if (PreliminaryTransNormerixTable.Count > 0)
                {
                    // The first shortlisted type whose profession resolves wins.
                    // transedSubNormerixType is rewritten on each try so it matches the returned
                    // type. The early return skips the accessory override further down.
                    foreach (string normerixType in PreliminaryTransNormerixTable)
                    {
                        transedSubNormerixType = GetSubNormerixType(normerixType);
                        string professionName = GetProfessionByNormerixType(normerixType, transedSubNormerixType);
                        if (!string.IsNullOrEmpty(professionName))
                        {
                            transedProfession = professionName;
                            transedNormerixType = normerixType;
                            return;
                        }
                    }
                }

                if (string.IsNullOrEmpty(transedProfession))
                {
                    // No shortlisted type gave a profession, so the first one is used with its
                    // ProfessionTable profession, which may be "".
                    transedNormerixType = PreliminaryTransNormerixTable.First();
                    transedSubNormerixType = GetSubNormerixType(transedNormerixType);
                    transedProfession = GetProfessionByArbitraryNormerixType(transedNormerixType);
                }
            }

            // Whatever path set transedNormerixType, an accessory type always ends with
            // AccessoriesProfession.
            string normerixTypeValid = GetSimpleNormerixTypeName(transedNormerixType);

            if (NoProfessionElements.Contains(normerixTypeValid))
            {
                transedProfession = AccessoriesProfession;
            }
        }

        #endregion
    }
}
