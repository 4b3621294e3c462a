/*
 * Maps a Revit element's category, family name and symbol name to one NORMERIX type string, using
 * configuration tables held by RevitModel.Current(). GetNORMERIXType narrows the candidates by
 * category, then by keyword hits in the symbol or family name, then breaks ties with the
 * profession table. GetProfession finds those professions by a similar keyword count. Every method
 * reads the shared RevitModel instance, so its tables and ProductName must be loaded before any
 * call.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCCore
{
    /// <summary>
    /// 关键字工具
    /// </summary>
    public static class KeywordUtil
    {
        /// <summary>
        /// 根据名称获取对应的构件类型
        /// </summary>
        /// <param name="inNORMERIXTypes">构件类型</param>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public static List<string> GetNORMERIXTypesByKeyword(HashSet<string> inNORMERIXTypes, string name)
        {
            // For a product name matching no case, the table stays empty and the method returns an
            // empty list.
            HashSet<KeywordConfig> keysTable = new HashSet<KeywordConfig>(KeywordConfigComparer.Comparer);

            switch (RevitModel.Current().ProductName)
            {
                case "GGJ":
                case "DORLETOR":
                case "GQI":
                    keysTable = RevitModel.Current().KeywordTable;
                    break;
                // The per-key GTJ lists are flattened into one set, and KeywordConfigComparer
                // drops duplicate configs.
                case "GMP":
                    foreach (var item in RevitModel.Current().KeywordTableGTJ)
                    {
                        foreach (var item1 in item.Value)
                        {
                            keysTable.Add(item1);
                        }
                    }
                    break;
            }


            Dictionary<string, List<string>> NameKeywords = new Dictionary<string, List<string>>();
            
            List<string> NORMERIXType = new List<string>();

            List<string> special = new List<string>();
            special.Add("Valve_Flange(PS)");
            special.Add("Valve_Flange(Fire)");

            foreach (var item in keysTable)
            {
                foreach (var key in item.Keywords)
                {
                    // Only candidate types are scored, and a type listed in several configs pools
                    // its matched keywords under one entry.
                    if (!string.IsNullOrEmpty(key) && name.Contains(key) && inNORMERIXTypes.Contains(item.NORMERIXType))
                    {
                        if (NameKeywords.ContainsKey(item.NORMERIXType))
                        {
                            NameKeywords[item.NORMERIXType].Add(key);
                        }
                        else
                        {
                            List<string> keys = new List<string>() { key };
                            NameKeywords[item.NORMERIXType] = keys;
                        }
                    }
                }
            }

            // Types are ranked by how many of their keywords occur in the name; the first entry
            // sets the count and the total keyword length to beat.
            var KeyValues = NameKeywords.OrderByDescending(s => s.Value.Count).ToDictionary(s => s.Key, s => s.Value);
            int max = 0;
            int maxLength = 0;

            for (int i = 0; i < KeyValues.Count; i++)
            {
                if (i == 0)
                {
                    NORMERIXType.Add(KeyValues.ElementAt(i).Key);
                    max = KeyValues.ElementAt(i).Value.Count;
                    foreach (var key in KeyValues.ElementAt(i).Value)
                    {
                        maxLength += key.Length;
                    }
                }
                else
                {
                    int KeyLength = 0;
                    // Among types tied on count, the longer total keyword length wins and equal
                    // length is kept too. Example: A matches "Valve" (5) and B matches "Fire" (4).
                    // If B comes first, A's 5 beats 4 and replaces it. If A comes first, B's 4 is
                    // skipped. Either way the result is [A].
                    if(max == KeyValues.ElementAt(i).Value.Count)
                    {
                        foreach (var key in KeyValues.ElementAt(i).Value)
                        {
                            KeyLength += key.Length;
                        }

                        // A shorter tied entry is simply ignored.
                        if (KeyLength == maxLength)
                        {
                            NORMERIXType.Add(KeyValues.ElementAt(i).Key);
                        }else if(KeyLength > maxLength)
                        {
                            NORMERIXType.Clear();
                            NORMERIXType.Add(KeyValues.ElementAt(i).Key);
                            maxLength = KeyLength;
                        }
                    }
                }
            }

            return NORMERIXType;
        }

        /// <summary>
        /// 获取构件类型对应的构件
        /// </summary>
        /// <param name="category">类型名称</param>
        /// <param name="family">族名称</param>
        /// <param name="symbol">构件名称</param>
        /// <param name="additionals">附加类型名称</param>
        /// <returns></returns>
        public static string GetNORMERIXType(string category, string family, string symbol, params string[] additionals)
        {
            // An empty string means the category has no configured types, or the additional
            // categories intersect them away.
            var names = GetNORMERIXTypeByCategory(category, additionals);
            if (names == null || names.Count < 1) { return string.Empty; }

            if (names.Count == 1)
            {
                return names.ElementAt(0);
            }
            // The symbol name is tried first; the family name is used only when the symbol matches
            // no keyword.
            var normerixTypes = GetNORMERIXTypesByKeyword(names, symbol);
            if (normerixTypes.Count == 0)
            {
                normerixTypes = GetNORMERIXTypesByKeyword(names, family);
            }
            if (normerixTypes.Count == 0)
            {
                // With no keyword hits, the first element of the hash set is used, so the choice
                // follows the set's enumeration order.
                return names.ElementAt(0);
            }

            // Profession table rows are checked in order. For each row whose profession matches
            // one found for the element (case-insensitive), the first keyword-ranked type listed
            // in that row is returned.
            var professions = GetProfession(category, family, symbol);
            //优先使用多专业设置
            foreach (var item in RevitModel.Current().ProfessionTable)
            {
                if (professions.Exists(e => string.Compare(e, item.Profession, true) == 0))
                {
                    foreach (var normerix in normerixTypes)
                    {
                        if (item.NORMERIXTypes.Contains(normerix))
                        {
                            return normerix;
                        }
                    }
                }
            }
            // With no profession match, the top keyword-ranked type is used.
            return normerixTypes[0];
        }

        /// <summary>
        /// 获取Profession
        /// </summary>
        /// <param name="category"></param>
        /// <param name="family"></param>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static List<string> GetProfession(string category, string family, string symbol)
        {
            // Fallback runs from the most specific name to the least: symbol, then family, then
            // category.
            var professions = GetProfessionByKeyword(symbol);
            if (professions.Count == 0)
                professions = GetProfessionByKeyword(family);
            if (professions.Count == 0)
                professions = GetProfessionByKeyword(category);
            return professions;
        }

        public static List<string> GetProfessionByKeyword(string name)
        {
            Dictionary<string, int> Profession = new Dictionary<string, int>();
            List<string> ret = new List<string>();

            // The name must not be null once any non-empty keyword exists, because Contains is
            // called on it.
            foreach (var config in RevitModel.Current().ProfessionKeywordTable)
            {
                int count = 0;
                foreach (var key in config.Keywords)
                {
                    if (!string.IsNullOrEmpty(key) && name.Contains(key))
                    {
                        count++;
                    }
                }
                if (count != 0)
                {
                    // If two configs share a profession, the later count overwrites the earlier
                    // one rather than adding to it.
                    Profession[config.Profession] = count;
                }
            }

            var KeyValues = Profession.OrderByDescending(s => s.Value).ToDictionary(s => s.Key, s => s.Value);

            int Max = 0;

            // Every profession tied on the highest count is returned. Example: "Pipe_Fire" with
            // Plumbing ["Pipe"] = 1 and Fire ["Fire","Pipe"] = 2 gives ["Fire"]. No hits gives an
            // empty list.
            for (int i = 0; i < KeyValues.Count; i++)
            {
                if (i == 0)
                {
                    ret.Add(KeyValues.ElementAt(i).Key);
                    Max = KeyValues.ElementAt(i).Value;
                }
                else
                {
                    if (Max == KeyValues.ElementAt(i).Value)
                    {
                        ret.Add(KeyValues.ElementAt(i).Key);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 通过图元类型获取对应的构件类型
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public static HashSet<string> GetNORMERIXTypeByCategory(string category, params string[] additionals)
        {
            HashSet<string> arr = new HashSet<string>();

            foreach (var item in RevitModel.Current().DORLETORTypeConfigTable)
            {
                if (string.Compare(item.CategoryName, category, true) == 0)
                {
                    arr.UnionWith(item.NORMERIXTypes);
                    // Only the first config whose category matches (case-insensitive) supplies the
                    // base set.
                    break;
                }
            }

            // An unknown category returns the empty set before any additional is applied.
            if (arr.Count < 1) { return arr; }

            if (additionals != null)
            {
                foreach (var additional in additionals)
                {
                    foreach (var item in RevitModel.Current().DORLETORTypeConfigTable)
                    {
                        if (string.Compare(item.CategoryName, additional, true) == 0)
                        {
                            // Each matching config for an additional narrows the set, so {A,B,C}
                            // intersected with {B,C,D} gives {B,C}. An additional with no matching
                            // config leaves the set unchanged.
                            arr.IntersectWith(item.NORMERIXTypes);
                        }
                    }
                }
            }
            return arr;
        }
    }
}
