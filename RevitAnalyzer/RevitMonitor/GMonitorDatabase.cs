/*
 * Holds a single process-wide table of cached elements keyed by UniqueIdentifier, which pairs a
 * document id with an element id. Equality of keys is decided by UniqueIdentifierComparer, so each
 * document/element pair holds at most one entry. Lookups and deletes take the element id first and
 * the document id second.
 */
using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;

namespace RevitAnalyzer.RevitMonitor
{
    public class GMonitorDatabase
    {
        private static GMonitorDatabase g_Database;
        private GMonitorDatabase()
        {

        }
        /// <summary>
        /// The instance is created lazily on first use, with no locking.
        /// </summary>
        public static GMonitorDatabase Instance()
        {
            if (g_Database == null)
            {
                g_Database = new GMonitorDatabase();
            }
            return g_Database;
        }

        private Dictionary<UniqueIdentifier, GCacheObject> _table =
                           new Dictionary<UniqueIdentifier, GCacheObject>(UniqueIdentifierComparer.Comparer);

        #region 数据处理
        public void Add(GCacheObject obj)
        {
            UniqueIdentifier id = new UniqueIdentifier(obj);
           
                // Adding an object whose key already exists replaces the earlier entry.
                _table[id] = obj;
        }

        public void Add(IEnumerable<GCacheObject> objects)
        {
            foreach (var it in objects)
            {
                Add(it);
            }
        }
        /// <summary>
        /// The arguments come in the order element, then doc, but UniqueIdentifier is built as
        /// (doc, element).
        /// </summary>
        public GCacheObject Query(int element, int doc)
        {
            UniqueIdentifier id = new UniqueIdentifier(doc, element);
            if (_table.ContainsKey(id))
            {
                return _table[id];
            }
            return null;
        }
        /// <summary>
        /// Deleting a key that is not present does nothing.
        /// </summary>
        public void Delete(int element, int doc)
        {
            UniqueIdentifier id = new UniqueIdentifier(doc, element);
            if (_table.ContainsKey(id))
            {
                _table.Remove(id);
            }
        }

        /// <summary>
        /// Keys are collected first and removed afterwards, because removing from a Dictionary
        /// while enumerating its Keys throws.
        /// </summary>
        public void Delete(int doc)
        {
            List<UniqueIdentifier> keys = new List<UniqueIdentifier>();
            foreach(var id in _table.Keys)
            {
                if(id.DocId == doc)
                {
                    keys.Add(id);
                }
            }
            foreach(var key in keys)
            {
                _table.Remove(key);
            }
        }

        public void Clear()
        {
            _table.Clear();
        }
        #endregion
    }
}
