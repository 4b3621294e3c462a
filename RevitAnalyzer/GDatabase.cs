/*
 * Keeps the analysis data in memory: cached source objects, converted draw objects and monitor
 * objects, with one shared instance created on first use by Instance(). Draw objects are held
 * twice, as a flat list that the queries scan and as a table that groups them by UniqueIdentifier.
 * AddDrawObject and both RemoveDrawObject overloads update both views, so writes should go through
 * these methods rather than the exposed collections. The nearby queries first filter candidates by
 * element type, then test whether bounding outlines overlap or contain each other within a
 * tolerance. Clone and Clear work on the containers only, never on the objects inside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitMonitor.Entity;

namespace RevitAnalyzer
{
    /// <summary>
    /// The constructor is public, so Instance() is not the only way to get a database; Clone relies
    /// on this to build a separate one.
    /// </summary>
    public class GDatabase
    {
        /// <summary>
        /// 当前实例
        /// </summary>
        private static GDatabase g_Database;

        /// <summary>
        /// Source objects before conversion; only the GCacheObject QueryNearby overload and
        /// SortCacheObjByElementType read this list.
        /// </summary>
        private List<GCacheObject> _originObjects = new List<GCacheObject>();

        /// <summary>
        /// 绘制对象集(这些对象已经是分析类型转化后的对象)
        /// </summary>
        private List<GDrawObject> _drawObjects = new List<GDrawObject>();

        /// <summary>
        /// 监控对象表
        /// </summary>
        private Dictionary<UniqueIdentifier, GMonitorObject> _monitorObjectTable = new Dictionary<UniqueIdentifier, GMonitorObject>(UniqueIdentifierComparer.Comparer);

        /// <summary>
        /// 绘制对象集
        /// </summary>
        private Dictionary<UniqueIdentifier, IList<GDrawObject>> _drawObjectTable = new Dictionary<UniqueIdentifier, IList<GDrawObject>>(UniqueIdentifierComparer.Comparer);

        public GDatabase()
        {
        }

        /// <summary>
        /// The shared instance is made on the first call and returned on every later call; Clear
        /// empties it but never replaces it.
        /// </summary>
        public static GDatabase Instance()
        {
            if (g_Database == null)
            {
                g_Database = new GDatabase();
            }
            return g_Database;
        }

        /// <summary>
        /// 原始对象
        /// </summary>
        public List<GCacheObject> OriginObjects 
        {
            get { return _originObjects; }
            // The setter swaps the list reference, and later queries read the field, so they see
            // the new list.
            set { _originObjects = value; }
        }

        /// <summary>
        /// 绘制对象集(这些对象已经是分析类型转化后的对象)
        /// </summary>
        public List<GDrawObject> DrawObjects 
        { 
            get { return _drawObjects; } 
        }

        /// <summary>
        /// 监控对象表
        /// </summary>
        public Dictionary<UniqueIdentifier, GMonitorObject> MonitorObjectTable
        {
            get { return _monitorObjectTable; }
            set { _monitorObjectTable = value; }
        }

        /// <summary>
        /// 绘制对象集
        /// </summary>
        public Dictionary<UniqueIdentifier, IList<GDrawObject>> DrawObjectTable
        {
            get { return _drawObjectTable; }
            set { _drawObjectTable = value; }
        }

        /// <summary>
        /// 添加监控对象
        /// </summary>
        /// <param name="mointorObj"></param>
        public void AddMonitorObject(GMonitorObject mointorObj)
        {
            if (mointorObj == null)
            {
                return;
            }
            // Indexer assignment overwrites an existing entry, so the last monitor object added
            // for an identifier wins; null is ignored.
            _monitorObjectTable[mointorObj.GetIdentify()] = mointorObj;
        }

        /// <summary>
        /// 添加绘制对象
        /// </summary>
        /// <param name="drawObjs"></param>
        public void AddDrawObject(IList<GDrawObject> drawObjs)
        {
            if (drawObjs == null || drawObjs.Count == 0)
            {
                return;
            }
            // The whole group is filed under the identifier of its first element, so every object
            // in the list is expected to share it.
            var uniqueId = drawObjs.First().GetIdentify();
            _drawObjectTable[uniqueId] = drawObjs;
            DrawObjects.AddRange(drawObjs);
        }

        public void SortDrawObject()
        {
            // Sorts the flat list in place; the per-identifier groups in the table keep their
            // insertion order.
            DrawObjects.Sort(GDrawObject.CompareByElementType);
        }

        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="uniqueId"></param>
        public void RemoveDrawObject(UniqueIdentifier uniqueId)
        {
            if (DrawObjectTable.ContainsKey(uniqueId))
            {
                DrawObjectTable.Remove(uniqueId);
            }

            // The flat list is matched on document id and Revit element integer id, not through
            // the table. For example, DocId 3 with RevitElementId 1201 removes every draw object
            // made from element 1201 of document 3.
            DrawObjects.RemoveAll(e => e.Origin.DocId == uniqueId.DocId && e.Origin.RvtEle.Id.IntegerValue == uniqueId.RevitElementId);
        }

        public void RemoveDrawObject(GDrawObject drawObj)
        {
            if (drawObj == null)
            {
                return;
            }
            var uniqueId = drawObj.GetIdentify();
            if (_drawObjectTable.ContainsKey(uniqueId))
            {
                // Only the first group entry with the same UniqueId is removed; the group stays in
                // the table even if it becomes empty.
                for (int i = 0; i < _drawObjectTable[uniqueId].Count; i++)
                {
                    if(_drawObjectTable[uniqueId][i].UniqueId == drawObj.UniqueId)
                    {
                        _drawObjectTable[uniqueId].RemoveAt(i);
                        break;
                    }
                }
            }

            // List.Remove drops only the first occurrence, found through the object's equality.
            _drawObjects.Remove(drawObj);
        }

        public IList<GDrawObject> Query(UniqueIdentifier uniqueId)
        {
            var result = new List<GDrawObject>();
            if (DrawObjectTable.ContainsKey(uniqueId))
            {
                // Copies the group into a new list, so callers can change the result without
                // touching the table; an unknown key gives an empty list.
                result.AddRange(DrawObjectTable[uniqueId]);
            }
            return result;
        }

        /// <summary>
        /// Containers are emptied in place, so references taken earlier from the properties see the
        /// empty state.
        /// </summary>
        public void Clear()
        {
            _originObjects.Clear();
            _monitorObjectTable.Clear();
            _drawObjectTable.Clear();
            _drawObjects.Clear();
        }

        /// <summary>
        /// New containers hold the same objects; table values are the same IList instances, so
        /// changing a group in one database also changes it in the clone.
        /// </summary>
        public GDatabase Clone()
        {
            var cloneDatabase = new GDatabase();
            cloneDatabase.DrawObjects.AddRange(this._drawObjects);
            foreach (var item in this.DrawObjectTable)
            {
                cloneDatabase.DrawObjectTable.Add(item.Key, item.Value);
            }
            foreach (var item in this.MonitorObjectTable)
            {
                cloneDatabase.MonitorObjectTable.Add(item.Key, item.Value);
            }
            cloneDatabase.OriginObjects.AddRange(this._originObjects);
            return cloneDatabase;
        }

        public void SortCacheObjByElementType()
        {
            this._originObjects.Sort(GCacheObject.CompareByElementType);
        }

        /// <summary>
        /// 查询附近对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="elementTypes"></param>
        /// <returns></returns>
        public List<GDrawObject> QueryNearby(GDrawObject obj, params GElementType[] elementTypes)
        {
            // Zero tolerance means the outlines must actually touch or contain each other.
            return QueryNearby(obj, 0, elementTypes);
        }

        public List<GDrawObject> QueryNearby(GDrawObject obj, double tolerance, params GElementType[] elementTypes)
        {
            var result = new List<GDrawObject>();
            // Type filtering happens first through Query; calling with no element types gives an
            // empty result, because Contains never matches.
            result.AddRange(Query(elementTypes).Where(e => IsNearby(obj, e, tolerance)));
            return result;
        }

        public List<GCacheObject> QueryNearby(GCacheObject obj, double tolerance, params GElementType[] elementTypes)
        {
            var result = new List<GCacheObject>();
            // Same as the draw-object version, but it scans the source objects, and an empty type
            // list again yields nothing.
            result.AddRange(_originObjects.Where(e => elementTypes.Contains(e.ElementType)).Where(e => IsNearby(obj, e, tolerance)));
            return result;
        }

        private bool IsNearby(GCacheObject obj, GCacheObject current, double tolerance)
        {
            // An object is never reported as near itself, where identity means the same document
            // and the same Revit element id.
            if (obj.DocId == current.DocId && obj.RvtEle.Id.IntegerValue == current.RvtEle.Id.IntegerValue)
            {
                return false;
            }
            Outline outlineSlave = obj.GetOutline();
            Outline outline = current.GetOutline();
            // Nearby means the outlines intersect or either one contains the other, each test
            // using the same tolerance.
            if (outlineSlave.Intersects(outline, tolerance) || outlineSlave.ContainsOtherOutline(outline, tolerance) || outline.ContainsOtherOutline(outlineSlave, tolerance))
            {
                return true;
            }

            return false;
        }

        private bool IsNearby(GDrawObject obj, GDrawObject current, double tolerance)
        {
            if (current.UniqueId == obj.UniqueId)
            {
                return false;
            }
            // Draw objects made from the same Revit element in the same document are skipped, not
            // only the object itself.
            if (current.Origin.RvtEle.Id.IntegerValue == obj.Origin.RvtEle.Id.IntegerValue && current.Origin.DocId == obj.Origin.DocId)
            {
                return false;
            }
            Outline outlineSlave = obj.GetOutline();
            Outline outline = current.GetOutline();
            if (outlineSlave.Intersects(outline, tolerance) || outlineSlave.ContainsOtherOutline(outline, tolerance) || outline.ContainsOtherOutline(outlineSlave, tolerance))
            {
                return true;
            }

            return false;
        }

        private bool IsNearby(GDrawObject obj, GDrawObject current)
        {
            return IsNearby(obj, current, 0);
        }

        public List<GDrawObject> Query(params GElementType[] elementTypes)
        {
            var result = new List<GDrawObject>();
            // Scans the flat list, so the result follows its current order, for example after
            // SortDrawObject.
            result.AddRange(_drawObjects.Where(e => elementTypes.Contains(e.ElementType)));
            return result;
        }

        /// <summary>
        /// 查询绘制子对象
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public List<GDrawObject> QueryChilren(GDrawObject obj)
        {
            var result = new List<GDrawObject>();
            // Children are the objects whose Parent equals this object's UniqueId, ignoring case;
            // objects with no Parent are skipped.
            result.AddRange(_drawObjects.Where(e => !string.IsNullOrEmpty(e.Parent) && string.Compare(obj.UniqueId, e.Parent, true) == 0));
            return result;
        }

        /// <summary>
        /// 查询绘制父对象
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public List<GDrawObject> QueryParent(GDrawObject obj)
        {
            var result = new List<GDrawObject>();
            // An object with no Parent has no parent to look up, so an empty list is returned.
            if (string.IsNullOrEmpty(obj.Parent))
            {
                return result;
            }
            // A list is returned because nothing here stops several draw objects from sharing a
            // UniqueId.
            result.AddRange(_drawObjects.Where(e => string.Compare(obj.Parent, e.UniqueId, true) == 0));
            return result;
        }

        public List<GDrawObject> Query(Element element, int docId)
        {
            var query = from e in _drawObjects
                        where e.Origin.RvtEle.Id.IntegerValue == element.Id.IntegerValue && e.Origin.DocId == docId
                        select e;

            return query.ToList();
        }

        public List<GDrawObject> Query(int id,int docId)
        {
            var query = from e in _drawObjects
                        where e.Origin.RvtEle.Id.IntegerValue == id && e.Origin.DocId == docId
                        select e;

            return query.ToList();
        }

        public List<GDrawObject> Query(string guid)
        {
            var query = from e in _drawObjects
                        where string.Compare(guid, e.UniqueId, true) == 0
                        select e;
            return query.ToList();
        }
    }
}
