/*
 * Holds a component name and a map from FamilyTag to a per-floor split flag; equality compares
 * names only, ignoring case and ignoring tags.
 */
using System;
using System.Collections.Generic;

namespace Revit2GFCModel
{
    public class QCElementDetail
    {

        private string _name;
        /// <summary>
        /// 构件名称
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set { _name = value; }
        }

        private Dictionary<FamilyTag, bool> _tag = new Dictionary<FamilyTag, bool>(FamilyTagComparer.Comparer);
        /// <summary>
        /// key：工程性质   value:是否按照楼层拆分
        /// </summary>
        public Dictionary<FamilyTag, bool> Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is QCElementDetail)) return false;
            QCElementDetail tmp = obj as QCElementDetail;
            // Two null names also count as equal, since String.Compare treats two nulls as the
            // same; a null obj returns false at the type check.
            if (String.Compare(_name, tmp.Name, StringComparison.OrdinalIgnoreCase) == 0) return true;

            return false;
        }
    }
}
