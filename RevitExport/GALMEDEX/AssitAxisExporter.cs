/*
 * Keeps one shared registry of entity exporters so that their element maps can be cleared
 * together. It holds at most one exporter of each concrete runtime type. Register skips an
 * exporter whose type is already present. Clear tells each registered exporter to clear its map,
 * then empties the registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using Revit2GFCModel;
using ModelCheck;
namespace RevitExport.GALMEDEX
{
    class ExporterComparer : IEqualityComparer<GfcEntityExporter>
    {
        public bool Equals(GfcEntityExporter left, GfcEntityExporter right)
        {
            if (left.GetType() == right.GetType())
                return true;
            else
                return false;
        }

        public int GetHashCode(GfcEntityExporter obj)
        {
            // The constant hash puts every exporter in one bucket, so membership is decided by
            // Equals alone, which compares runtime types. Two separate instances of the same class
            // therefore count as duplicates.
            return -1;
        }
    }

    static class NGfcEdoElementManager
    {
        /// <summary>
        /// 添加子类Exporter
        /// </summary>
        /// <param name="exporter"></param>
        public static void Register(GfcEntityExporter exporter)
        {
            if (!setExporters.Contains(exporter))
                setExporters.Add(exporter);
        }


        /// <summary>
        /// 清除每个子类Exporter的字典
        /// </summary>
        public static void Clear()
        {
            foreach (var exporter in setExporters)
            {
                exporter.ClearEdoMap();
            }

            setExporters.Clear();
        }

        private static ExporterComparer comparer = new ExporterComparer();
        private static HashSet<GfcEntityExporter> setExporters = new HashSet<GfcEntityExporter>(comparer);

    }
}
