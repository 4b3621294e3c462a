/*
 * Holds ribbon UI state and discipline groupings. ControlData pairs a Revit RibbonItem with an
 * IsSetted flag, and MenuData exposes static slots for the export button and three report entries,
 * so all code in the process shares the same instances. PressionPartition gathers NORMERIXType
 * strings under a Profession name, and PressionPartitionComparer lets it be stored in hash-based
 * collections keyed by Profession without regard to case.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace Revit2GFCModel
{
    public class ControlData
    {
        public RibbonItem Item = null;
        /// <summary>
        /// Item starts null and this flag starts false until a caller fills them in.
        /// </summary>
        public bool IsSetted = false;
    }
    public class MenuData
    {
        /// <summary>
        /// These static auto-properties start null, so a ControlData must be assigned before its
        /// Item or IsSetted is read.
        /// </summary>
        public static ControlData ExportBtn { get; set; }
        /// <summary>
        /// 导出报告
        /// </summary>
        public static ControlData ExportReport { get; set; }
        /// <summary>
        /// 导出报告-概要信息
        /// </summary>
        public static ControlData ExportReport1 { get; set; }
        /// <summary>
        /// 导出报告-工程统计信息
        /// </summary>
        public static ControlData ExportReport2 {  get; set; }
        /// <summary>
        /// 导出报告-简要报告
        /// </summary>
        public static ControlData ExportReport3 { get; set; }
    }
    /// <summary>
    /// A discipline and the NORMERIXType values grouped under it, compared by Profession without
    /// regard to case.
    /// </summary>
    public class PressionPartition
    {
        public string Profession { get; set; }
        private HashSet<string> normerixTypes = new HashSet<string>();
        public HashSet<string> NORMERIXTypes
        {
            get { return normerixTypes; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PressionPartition)) return false;
            else
            {
                PressionPartition eq = obj as PressionPartition;
                if (string.Compare(Profession, eq.Profession, true) == 0) return true;
                else return false;
            }
        }
    }

    public class PressionPartitionComparer : IEqualityComparer<PressionPartition>
    {
        public static PressionPartitionComparer Comparer = new PressionPartitionComparer();

        public bool Equals(PressionPartition x, PressionPartition y)
        {
            if (x.Equals(y)) return true;
            else return false;
        }

        public int GetHashCode(PressionPartition obj)
        {
            // Culture-aware ignore-case hash that matches string.Compare with ignoreCase true in
            // Equals; a null Profession hashes like an empty string.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.Profession ?? string.Empty);
        }
    }
}
