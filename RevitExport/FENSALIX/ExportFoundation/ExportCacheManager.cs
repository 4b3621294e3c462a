/*
 * Holds the lookup tables that an export run shares: the entities of each floor key with their
 * ids, GFC entity to GFC id, object id to GFC id, and object id to floor. A single lazily created
 * instance serves the process. GfcExporter.Export resets it before and after each run, so ids from
 * one file do not carry into the next.
 */
using System.Collections.Generic;
using Revit2GFCModel.Floor;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ExportFoundation
{
    public class ExportCacheManager
    {
        private static ExportCacheManager _cacheManager;

        private Dictionary<int, Dictionary<NGfc2Entity, int>> _floorToGfcEntityCache =
            new Dictionary<int, Dictionary<NGfc2Entity, int>>();

        public Dictionary<int, Dictionary<NGfc2Entity, int>> FloorToGfcEntityCache
        {
            get { return _floorToGfcEntityCache; }
            set { _floorToGfcEntityCache = value; }
        }

        /// <summary>
        /// Entities are keyed with GfcEntityEqualsComparer.Comparer rather than the type's default
        /// comparer. A dictionary assigned through the setter brings its own comparer instead.
        /// </summary>
        private Dictionary<braletor.objectbufnet.Entity, int> _gfcEntityToGfcId =
            new Dictionary<braletor.objectbufnet.Entity, int>(GfcEntityEqualsComparer.Comparer);

        public Dictionary<braletor.objectbufnet.Entity, int> GfcEntityToGfcId
        {
            get { return _gfcEntityToGfcId; }
            set { _gfcEntityToGfcId = value; }
        }

        private Dictionary<string, int> _objectIdToGfcId = new Dictionary<string, int>();

        public Dictionary<string, int> ObjectIdToGfcId
        {
            get { return _objectIdToGfcId; }
            set { _objectIdToGfcId = value; }
        }

        private Dictionary<string, GFloor> _objectIdToFloor = new Dictionary<string, GFloor>();

        public Dictionary<string, GFloor> ObjectIdToFloor
        {
            get { return _objectIdToFloor; }
            set { _objectIdToFloor = value;}
        }

        /// <summary>
        /// The instance is created on first request and returned on every later call.
        /// </summary>
        public static ExportCacheManager GetInstance()
        {
            if (_cacheManager == null)
            {
                _cacheManager = new ExportCacheManager();
            }

            return _cacheManager;
        }

        private ExportCacheManager()
        {

        }

        /// <summary>
        /// ObjectIdToFloor is not cleared here and keeps its entries across resets.
        /// </summary>
        public void Reset()
        {
            _floorToGfcEntityCache.Clear();
            _gfcEntityToGfcId.Clear();
            _objectIdToGfcId.Clear();
        }

    }
}
