/*
 * Holds a profession name and its keyword set, and treats two configs as the same profession when
 * their names match ignoring case, so hashed sets can merge them through the shared comparer.
 */
using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    public class ProfessionKeywordConfig
    {
        public string Profession
        {
            get { return profession; }
            set { profession = value; }
        }
        string profession;
        public HashSet<string> Keywords
        {
            // There is no setter, so callers fill the returned set in place.
            get { return keywordTable; }
        }
        HashSet<string> keywordTable = new HashSet<string>();
        public override bool Equals(object obj)
        {
            if (!(obj is ProfessionKeywordConfig)) 
                return false;
            ProfessionKeywordConfig other = obj as ProfessionKeywordConfig;
            // Keywords are not compared: configs named "MEP" and "mep" are equal even when their
            // sets differ, and two null names also compare equal.
            if (string.Compare(this.Profession, other.Profession, ignoreCase: true) == 0)
                return true;
            return false;
        }
    }
    class ProfessionKeywordConfigComparer : IEqualityComparer<ProfessionKeywordConfig>
    {
        public static ProfessionKeywordConfigComparer Comparer = new ProfessionKeywordConfigComparer();
        public bool Equals(ProfessionKeywordConfig x, ProfessionKeywordConfig y)
        {
            if (x.Equals(y)) return true;
            return false;
        }

        public int GetHashCode(ProfessionKeywordConfig obj)
        {
            // Null names hash to 0, which fits Equals treating two null names as equal.
            if (obj.Profession == null) return 0;
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.Profession);
        }
    }
}
