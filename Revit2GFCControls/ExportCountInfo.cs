/*
 * Holds one row of export results: a source category, a target category name, and three counts
 * (total, failed, abnormal). Equality depends only on the two names, so rows with different counts
 * still compare equal.
 */
using System;

namespace Revit2GFCControls
{
    /// <summary>
    /// 导出结果的计数信息
    /// </summary>
    public class ExportCountInfo
    {
        /// <summary>
        /// Strings start as "" so that Equals, which calls CompareTo on both Category and Name,
        /// does not hit a null reference on an instance nobody has filled in.
        /// </summary>
        public ExportCountInfo()
        {
            category = "";
            name = "";
            count = 0;
            failedCount = 0;
            abnormalityCount = 0;
        }

        private string category;
        /// <summary>
        /// 实现构件类别
        /// </summary>
        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        private string name;
        /// <summary>
        /// GFC构件类别
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private int count;
        /// <summary>
        /// 构件转化总个数
        /// </summary>
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        private int failedCount;
        /// <summary>
        /// 没转化的构件个数
        /// </summary>
        public int FailedCount
        {
            get { return failedCount; }
            set { failedCount = value; }
        }

        private int abnormalityCount;
        /// <summary>
        /// 异常的构件的个数
        /// </summary>
        public int AbnormalityCount
        {
            get { return abnormalityCount; }
            set { abnormalityCount = value; }
        }

        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

            if (!(obj is ExportCountInfo))
            {
                return false;
            }

            ExportCountInfo right = obj as ExportCountInfo;
            // The counts are ignored. For example, ("墙", "墙") with Count 5 equals ("墙", "墙") with
            // Count 9. CompareTo is a culture-aware string comparison, and 0 on both fields means
            // equal.
            if (right.Category.CompareTo(category) == 0 && right.Name.CompareTo(name) == 0)
            {
               return true;
            }

            return false;
        }
    }
}
