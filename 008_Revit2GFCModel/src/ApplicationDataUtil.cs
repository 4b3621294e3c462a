/*
 * Holds configuration records for quality-check categories, keyword groups and sub-keyword groups,
 * plus IEqualityComparer classes so the records can sit in hash-based collections keyed by one
 * string. For QCElementInfo, KeywordConfig and SubKeywordConfig, two records are equal when their
 * key strings match without regard to case, and the comparer hashes that key with a matching
 * case-insensitive StringComparer. Records differing only in key case therefore count as
 * duplicates, and a null key hashes like an empty string. Each comparer's Equals calls the first
 * argument's own Equals.
 */
using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    /// <summary>
    /// Groups check details under one category; equality looks only at Category and ignores the
    /// contents of Detail.
    /// </summary>
    public class QCElementInfo
    {
        /// <summary>
        /// 检查种类
        /// </summary>
        private string _category = null;
        /// <summary>
        /// 检查类别
        /// </summary>
        public string Category
        {
            get
            {
                return _category;
            }
            set { _category = value; }
        }
        /// <summary>
        /// 检查细则
        /// </summary>
        private HashSet<QCElementDetail> _detail = new HashSet<QCElementDetail>(QCElementDetailComparer.Comparer);
        /// <summary>
        /// 检查细则
        /// </summary>
        public HashSet<QCElementDetail> Detail
        {
            get
            {
                return _detail;
            }
            // The default set uses QCElementDetailComparer to decide duplicate details; a set
            // assigned here keeps whatever comparer it was built with.
            set { _detail = value; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is QCElementInfo)) return false;
            else
            {
                QCElementInfo ele = obj as QCElementInfo;
                // Ordinal and case-insensitive, so "Wall" and "WALL" match; two null categories
                // also compare equal, because Compare returns 0.
                if (string.Compare(_category, ele.Category, StringComparison.OrdinalIgnoreCase) == 0) return true;
                else return false;
            }
        }
    }
    /// <summary>
    /// 检查分类
    /// </summary>
    public class QCElementInfoComparer : IEqualityComparer<QCElementInfo>
    {
        /// <summary>
        /// The comparer holds no state, so this single shared instance can serve every collection.
        /// </summary>
        public static QCElementInfoComparer Comparer = new QCElementInfoComparer();

        public bool Equals(QCElementInfo lhsData, QCElementInfo rhsData)
        {
            if (lhsData.Equals(rhsData)) return true;
            else return false;
        }

        public int GetHashCode(QCElementInfo obj)
        {
            // Uses the same ordinal ignore-case rule as Equals, so records that compare equal
            // always produce the same hash.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Category ?? string.Empty);
        }
    }

    /// <summary>
    /// Hashes a DetailNameConfig by Name ignoring case; whether two configs are equal is left to
    /// DetailNameConfig.Equals.
    /// </summary>
    public class AliasNameConfigComparer : IEqualityComparer<DetailNameConfig>
    {
        public static AliasNameConfigComparer Comparer = new AliasNameConfigComparer();
        public bool Equals(DetailNameConfig lhsData, DetailNameConfig rhsData)
        {
            if (lhsData.Equals(rhsData)) return true;
            else return false;
        }

        public int GetHashCode(DetailNameConfig obj)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Name ?? string.Empty);
        }
    }

    /// <summary>
    /// Keyword groups keyed by NORMERIXType; the sets are exposed read-only, so callers fill them
    /// in place.
    /// </summary>
    public class KeywordConfig
    {
        public string NORMERIXType { get; set; }
        private HashSet<string> keywords = new HashSet<string>();
        /// <summary>
        /// There is no setter, so the set object is fixed for the instance's lifetime and callers
        /// add or remove words on it directly.
        /// </summary>
        public HashSet<string> Keywords 
        {
            get { return keywords; }
        }
        private HashSet<string> editWords = new HashSet<string>();
        public HashSet<string> EditWords
        {
            get { return editWords; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is KeywordConfig)) return false;
            else
            {
                KeywordConfig eq = obj as KeywordConfig;
                // With ignoreCase true, string.Compare uses the current culture, which matches the
                // CurrentCultureIgnoreCase hash in KeywordConfigComparer.
                if (string.Compare(NORMERIXType, eq.NORMERIXType, true) == 0) return true;
                else return false;
            }
        }

        public void Print()
        {
        }
    }

    public class KeywordConfigComparer : IEqualityComparer<KeywordConfig>
    {
        public static KeywordConfigComparer Comparer = new KeywordConfigComparer();

        public bool Equals(KeywordConfig x, KeywordConfig y)
        {
            if (x.Equals(y)) return true;
            else return false;
        }

        public int GetHashCode(KeywordConfig obj)
        {
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.NORMERIXType ?? string.Empty);
        }
    }

    public class SubKeywordConfig
    {
        public string NORMERIXType { get; set; }
        /// <summary>
        /// Maps each keyword to a string value using the default comparer, so keys here are
        /// case-sensitive, unlike NORMERIXType.
        /// </summary>
        private Dictionary<string, string> keywords = new Dictionary<string, string>();
        public Dictionary<string, string> Keywords
        {
            get { return keywords; }
        }
        private HashSet<string> editWords = new HashSet<string>();
        public HashSet<string> EditWords
        {
            get { return editWords; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SubKeywordConfig)) return false;
            else
            {
                SubKeywordConfig eq = obj as SubKeywordConfig;
                if (string.Compare(NORMERIXType, eq.NORMERIXType, true) == 0) return true;
                else return false;
            }
        }
    }

    public class SubKeywordConfigComparer : IEqualityComparer<SubKeywordConfig>
    {
        public static SubKeywordConfigComparer Comparer = new SubKeywordConfigComparer();

        public bool Equals(SubKeywordConfig x, SubKeywordConfig y)
        {
            if (x.Equals(y)) return true;
            else return false;
        }

        public int GetHashCode(SubKeywordConfig obj)
        {
            // This is the same culture-aware ignore-case hashing as KeywordConfigComparer, and it
            // agrees with the Compare call in SubKeywordConfig.Equals.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.NORMERIXType ?? string.Empty);
        }
    }
}
