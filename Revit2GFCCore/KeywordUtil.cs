/*
 * Picks a GLD type for a Revit element by keyword matching. GetNORMERIXType narrows the candidates
 * by category through GetGLDTypeByCategory, then scores them with GetGLDTypesByKeyword on the
 * symbol name and then on the family name. Any remaining ties are broken with the professions
 * found by GetProfession and GetProfessionByKeyword. Every lookup reads tables shared through
 * RevitModel.Current(), so the results depend on those tables and on its ProductType.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCCore
{
    public static class KeywordUtil
    {
        /// <summary>
        /// 根据关键字，获取模糊匹配的备选GLDType
        /// </summary>
        /// <param name="inGLDTypes"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static List<string> GetGLDTypesByKeyword(HashSet<string> inGLDTypes, string name)
        {
            HashSet<KeywordConfig> keywordTable = new HashSet<KeywordConfig>(KeywordConfigComparer.Comparer);

            // GGJ, DORLETOR and GQI use KeywordTable as is. GMP merges every list in
            // KeywordTableGTJ into a set deduplicated by KeywordConfigComparer.Comparer. Any other
            // product type leaves the set empty, so the method returns an empty list.
            switch (RevitModel.Current().ProductType)
            {
                case "GGJ":
                case "DORLETOR":
                case "GQI":
                    keywordTable = RevitModel.Current().KeywordTable;
                    break;

                case "GMP":
                    foreach (var item in RevitModel.Current().KeywordTableGTJ)
                    {
                        foreach (var child in item.Value)
                        {
                            keywordTable.Add(child);
                        }
                    }

                    break;
            }

            //统计各个备选GLDType匹配的关键字
            Dictionary<string, List<string>> gldTypeKeywordMap = new Dictionary<string, List<string>>();
            foreach (var item in keywordTable)
            {
                foreach (var keyword in item.Keywords)
                {
                    if (string.IsNullOrEmpty(keyword))
                    {
                        continue;
                    }
                    // A keyword counts only when name contains it as a case-sensitive substring
                    // and its GLD type is one of the candidates in inGLDTypes. Contains is called
                    // on name, so name must not be null.
                    if (!name.Contains(keyword))
                    {
                        continue;
                    }
                    if (!inGLDTypes.Contains(item.GLDType))
                    {
                        continue;
                    }
                    // Several config entries may share a GLD type, so their matched keywords
                    // accumulate in one list.
                    if (gldTypeKeywordMap.ContainsKey(item.GLDType))
                    {
                        gldTypeKeywordMap[item.GLDType].Add(keyword);
                    }
                    else
                    {
                        List<string> value = new List<string>() { keyword };
                        gldTypeKeywordMap[item.GLDType] = value;
                    }
                }
            }
            //获取名称匹配关键字最多的情况
            Dictionary<string, List<string>> typeOrder = gldTypeKeywordMap.OrderByDescending(s => s.Value.Count).ToDictionary(s => s.Key, s => s.Value);

            // Keeps the types with the most matched keywords and, among those, the greatest total
            // keyword length. For name KL1, type A matching [L] and type B matching [KL] both
            // count 1, but B's length 2 beats A's 1, so the list ends up holding only B.
            int maxCount = 0;
            int stringLenght = 0;
            List<string> rtvGldTypes = new List<string>();
            for (int index = 0; index < typeOrder.Count; index++)
            {
                if (index == 0)
                {
                    rtvGldTypes.Add(typeOrder.ElementAt(index).Key);
                    maxCount = typeOrder.ElementAt(index).Value.Count;
                    foreach (string str in typeOrder.ElementAt(index).Value)
                    {
                        stringLenght += str.Length;
                    }
                }
                else
                {
                    // maxCount is never updated after the first entry, so only entries tied with
                    // the first entry's count reach the length check.
                    if (maxCount != typeOrder.ElementAt(index).Value.Count)
                    {
                        continue;
                    }
                    else
                    {
                        int length = 0;
                        foreach (string str in typeOrder.ElementAt(index).Value)
                        {
                            length += str.Length;
                        }
                        if (length == stringLenght)
                        {
                            rtvGldTypes.Add(typeOrder.ElementAt(index).Key);
                        }
                        else if (length > stringLenght)
                        {
                            // A longer tie discards every type kept so far, while a shorter tie is
                            // ignored.
                            rtvGldTypes.Clear();
                            rtvGldTypes.Add(typeOrder.ElementAt(index).Key);
                            stringLenght = length;
                        }
                    }
                }
            }

            return rtvGldTypes;
        }

        public static string GetNORMERIXType(string category, string family, string symbol, params string[] additionals)
        {
            HashSet<string> types = GetGLDTypeByCategory(category, additionals);
            // An empty string comes back when the category has no types, or when intersecting with
            // the additional categories left none.
            if (types == null || types.Count < 1)
            {
                return string.Empty;
            }

            if (types.Count == 1)
            {
                return types.ElementAt(0);
            }
            //先找symbol
            var gldTypes = GetGLDTypesByKeyword(types, symbol);
            // Symbol keywords take precedence, and family keywords are tried only when the symbol
            // matched nothing.
            if (gldTypes.Count == 0)
            {
                gldTypes = GetGLDTypesByKeyword(types, family);
            }

            // With no keyword match, the first element that the candidate set enumerates is
            // returned.
            if (gldTypes.Count == 0)
            {
                return types.ElementAt(0);
            }

            //获取专业
            var profession = GetProfession(category, family, symbol);
            // ProfessionTable order decides the winner. The first entry whose profession matches
            // one of the element's professions, ignoring case, and that lists a matched type
            // returns the first such type in gldTypes order.
            foreach (var item in RevitModel.Current().ProfessionTable)
            {
                if (profession.Exists(e => string.Compare(e, item.Profession, true) == 0))
                {
                    foreach (var p in gldTypes)
                    {
                        if (item.GLDTypes.Contains(p))
                        {
                            return p;
                        }
                    }
                }
            }
            //都不匹配，返回第一个
            return gldTypes[0];
        }

        /// <summary>
        /// 获取专业，依次按symbol、family、category匹配
        /// </summary>
        /// <param name="category"></param>
        /// <param name="family"></param>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static List<string> GetProfession(string category, string family, string symbol)
        {
            // Stops at the first name that yields any profession, so a family match is never
            // combined with a symbol match.
            var profssions = GetProfessionByKeyword(symbol);
            if (profssions.Count == 0)
            {
                profssions = GetProfessionByKeyword(family);
            }
            if (profssions.Count == 0)
            {
                profssions = GetProfessionByKeyword(category);
            }

            return profssions;
        }

        public static List<string> GetProfessionByKeyword(string name)
        {
            Dictionary<string, int> professionKey = new Dictionary<string, int>();
            List<string> rtvGldTypes = new List<string>();

            // Counts, for each ProfessionKeywordTable entry, how many non-empty keywords occur in
            // name. A later entry with the same profession overwrites the earlier count.
            foreach (var item in RevitModel.Current().ProfessionKeywordTable)
            {
                int count = 0;
                foreach (var keyword in item.Keywords)
                {
                    if (string.IsNullOrEmpty(keyword))
                    {
                        continue;
                    }
                    if (name.Contains(keyword))
                    {
                        count++;
                    }
                }
                if (count != 0)
                {
                    professionKey[item.Profession] = count;
                }
            }
            // Returns every profession tied at the highest count: counts A 2, B 2 and C 1 give [A,
            // B], and no match gives an empty list.
            Dictionary<string, int> typeOrder = professionKey.OrderByDescending(s => s.Value).ToDictionary(s => s.Key, s => s.Value);
            int maxCount = 0;
            for (int index = 0; index < typeOrder.Count; index++)
            {
                if (index == 0)
                {
                    rtvGldTypes.Add(typeOrder.ElementAt(index).Key);
                    maxCount = typeOrder.ElementAt(index).Value;
                }
                else
                {
                    if (maxCount == typeOrder.ElementAt(index).Value)
                    {
                        rtvGldTypes.Add(typeOrder.ElementAt(index).Key);
                    }
                }
            }

            return rtvGldTypes;
        }

        /// <summary>
        /// 根据类别获取GLDType，附加类别取交集
        /// </summary>
        /// <returns></returns>
        public static HashSet<string> GetGLDTypeByCategory(string category, params string[] additionals)
        {
            HashSet<string> types = new HashSet<string>();
            foreach (var item in RevitModel.Current().DORLETORTypeConfigTable)
            {
                // Only the first config entry whose category name matches, ignoring case, supplies
                // the base types.
                if (string.Compare(item.CategoryName, category, true) == 0)
                {
                    types.UnionWith(item.GLDTypes);
                    break;
                }
            }
            if (types.Count < 1)
            {
                return types;
            }

            if (additionals != null)
            {
                foreach (var addtional in additionals)
                {
                    foreach (var item in RevitModel.Current().DORLETORTypeConfigTable)
                    {
                        if (string.Compare(item.CategoryName, addtional, true) == 0)
                        {
                            // Every entry matching an additional category narrows the set, while
                            // an additional category with no entry leaves the set unchanged. For
                            // example, {X, Y, Z} intersected with {Y, Z, W} gives {Y, Z}.
                            types.IntersectWith(item.GLDTypes);
                        }
                    }
                }
            }

            return types;
        }
    }
}
