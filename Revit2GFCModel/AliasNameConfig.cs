/*
 * Defines configuration records and equality comparers that identify each record by one string
 * field, ignoring case. Each comparer hashes that field and leaves equality to the record's own
 * Equals, so hashed collections group records the same way Equals does. QCElementInfo keeps its
 * details in a HashSet built with QCElementDetailComparer, so duplicate details collapse through
 * that comparer. Every comparer exposes a shared static instance and keeps no other state.
 */
using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    /// <summary>
    /// The hash reads only Name, ignoring case, so any two details that QCElementDetail.Equals
    /// calls equal must have Names that match ignoring case, or a hash set can keep both.
    /// </summary>
    public class QCElementDetailComparer : IEqualityComparer<QCElementDetail>
    {
        public static QCElementDetailComparer Comparer = new QCElementDetailComparer();

        #region IEqualityComparer<QCElementDetail> 成员

        /// <summary>
        /// A null lhsData throws NullReferenceException, because Equals is called on it; a null
        /// rhsData is passed on to QCElementDetail.Equals.
        /// </summary>
        public bool Equals(QCElementDetail lhsData, QCElementDetail rhsData)
        {
            if (lhsData.Equals(rhsData))
                return true;
            return false;
        }

        public int GetHashCode(QCElementDetail obj)
        {
            // Every detail with a null Name hashes to 0 and lands in the same bucket, where only
            // Equals tells them apart.
            return obj.Name == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Name);
        }

        #endregion
    }


    public class QCElementInfo
    {
        private string _category;
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// The default set removes duplicate details through QCElementDetailComparer; a set
        /// assigned through the setter keeps whatever comparer it was built with.
        /// </summary>
        private HashSet<QCElementDetail> _detail = new HashSet<QCElementDetail>(QCElementDetailComparer.Comparer);
        public HashSet<QCElementDetail> Detail
        {
            get
            {
                return _detail;
            }

            set
            {
                _detail = value;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is QCElementInfo)
            {
                QCElementInfo lhs = obj as QCElementInfo;
                // String.Compare treats two null categories as equal, so two infos without a
                // category are equal, while a null and a non-null category are not; details never
                // affect the result.
                if (String.Compare(_category, lhs.Category, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Hashing is by category ignoring case, to agree with QCElementInfo.Equals.
    /// </summary>
    public class QCElementInfoComparer : IEqualityComparer<QCElementInfo>
    {
        public static QCElementInfoComparer Comparer = new QCElementInfoComparer();
       
  

        #region IEqualityComparer<QCElementInfo> 成员

        public bool Equals(QCElementInfo lhsData, QCElementInfo rhsData)
        {
            if (lhsData.Equals(rhsData))
                return true;
            return false;
        }

        public int GetHashCode(QCElementInfo obj)
        {
            // "Wall" and "WALL" get the same ordinal ignore-case hash, matching the
            // OrdinalIgnoreCase compare in QCElementInfo.Equals.
            return obj.Category == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Category);
        }

        #endregion
    }

    
    /// <summary>
    /// Equality comes from DetailNameConfig.Equals and the hash from Name alone, so that Equals
    /// must not call two configs equal when their Names differ by more than case.
    /// </summary>
    public class AliasNameConfigComparer : IEqualityComparer<DetailNameConfig>
    {
        public static AliasNameConfigComparer Comparer = new AliasNameConfigComparer();


        #region IEqualityComparer<DetailNameConfig> 成员

        public bool Equals(DetailNameConfig lhsData, DetailNameConfig rhsData)
        {
            if (lhsData.Equals(rhsData))
                return true;
            return false;
        }

        public int GetHashCode(DetailNameConfig obj)
        {
            return obj.Name == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Name);
        }

        #endregion
    }


    public class KeywordConfig
    {
        private string bt;
        public string GLDType
        {
            get { return bt; }
            set { bt = value; }
        }
       

        /// <summary>
        /// Neither set has a setter, so callers add to them in place; both use the default
        /// case-sensitive string comparison.
        /// </summary>
        private HashSet<string> keywords = new HashSet<string>();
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
            
            if (obj is KeywordConfig)
            {
                KeywordConfig lhs = obj as KeywordConfig;
                // Passing true makes the compare ignore case under the current culture, the same
                // rule KeywordConfigComparer hashes with.
                if (String.Compare(GLDType, lhs.GLDType, true) == 0)
                    return true;
            }
            return false;
        }

        public void Print()
        {
           
        }
    }

    public class KeywordConfigComparer : IEqualityComparer<KeywordConfig>
    {
        public static KeywordConfigComparer Comparer = new KeywordConfigComparer();



        #region IEqualityComparer<KeywordConfig> 成员

        public bool Equals(KeywordConfig x, KeywordConfig y)
        {
            if (x.Equals(y))
                return true;
            return false;
        }

        public int GetHashCode(KeywordConfig obj)
        {
            return obj.GLDType == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.GLDType);
        }

        #endregion
    }

    /// <summary>
    /// Same identity rule as KeywordConfig, but its keywords are a string-to-string dictionary.
    /// </summary>
    public class SubKeywordConfig
    {
        private string bu;
        public string GLDType
        {
            get { return bu; }
            set { bu = value; }
        }

        private Dictionary<string,string> keywords = new Dictionary<string,string>();
        public Dictionary<string,string> Keywords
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

            if (obj is SubKeywordConfig)
            {
                SubKeywordConfig lhs = obj as SubKeywordConfig;
                if (String.Compare(GLDType, lhs.GLDType, true) == 0)
                    return true;
            }
            return false;
        }
    }

    public class SubKeywordConfigComparer : IEqualityComparer<SubKeywordConfig>
    {
         public static SubKeywordConfigComparer Comparer = new SubKeywordConfigComparer();



         #region IEqualityComparer<SubKeywordConfig> 成员

         public bool Equals(SubKeywordConfig x, SubKeywordConfig y)
         {
             if (x.Equals(y))
                 return true;
             return false;
         }

         public int GetHashCode(SubKeywordConfig obj)
         {
             // A null GLDType hashes to 0; CurrentCultureIgnoreCase matches the culture-sensitive
             // compare in SubKeywordConfig.Equals.
             return obj.GLDType == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.GLDType);
         }

         #endregion
    }
}
