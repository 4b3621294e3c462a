/*
 * Runs checks over the whole database rather than one object, dispatching each requested CheckKind
 * through a table of check functions. The only registered function reports wall types whose first
 * core layer has no material. It queries normal and section force and brick walls and groups them
 * first by document id, then by Revit type id. For document id -1 it emits one result per
 * offending type, listing every wall of that type. The two comparers let Distinct keep one object
 * per document and one per type.
 */
using System.Collections.Generic;
using System.Linq;
using RevitAnalyzer;
using RevitAnalyzer.CommonEntity;
using RevitGeometryUtil;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;

namespace ModelCheck.GChecker
{
    /// <summary>
    /// Two draw objects are equal when they come from the same document id.
    /// </summary>
    class GDrawObjectDocumentComparer : IEqualityComparer<GDrawObject>
    {
        public static GDrawObjectDocumentComparer Comparer = new GDrawObjectDocumentComparer();

        public bool Equals(GDrawObject x, GDrawObject y)
        {
            return x.Origin.DocId == y.Origin.DocId;
        }

        /// <summary>
        /// Returns the comparer's own hash code, which is the same for every object, so Distinct
        /// decides by Equals alone.
        /// </summary>
        public int GetHashCode(GDrawObject obj)
        {
            return base.GetHashCode();
        }
    }

    class GDrawObjectElementTypeComparer : IEqualityComparer<GDrawObject>
    {
        public static GDrawObjectElementTypeComparer Comparer = new GDrawObjectElementTypeComparer();

        /// <summary>
        /// Two draw objects are equal when their Revit elements share a type id.
        /// </summary>
        public bool Equals(GDrawObject x, GDrawObject y)
        {
            return x.Origin.RvtEle.GetTypeId().IntegerValue == y.Origin.RvtEle.GetTypeId().IntegerValue;
        }

        public int GetHashCode(GDrawObject obj)
        {
            return base.GetHashCode();
        }
    }
    public class GDatabaseChecker
    {
        /// <summary>
        /// Keyed by CheckKind. registerCheckFun is virtual and is called from the constructor, so a
        /// subclass can add or replace entries.
        /// </summary>
        protected IDictionary<CheckKind, CheckDatabase> _checkFunTable = new Dictionary<CheckKind, CheckDatabase>();
        public delegate IList<CheckResult> CheckDatabase(GDatabase database);
        public GDatabaseChecker()
        {
            registerCheckFun();
        }
        protected virtual void registerCheckFun()
        {
            _checkFunTable[CheckKind.WallMaterialIsNull] = checkMateial;
        }

        /// <summary>
        /// Runs kinds in the given order. A kind with no function is skipped, and a kind listed
        /// twice runs twice and adds its results twice.
        /// </summary>
        public List<CheckResult> Check(GDatabase database, params CheckKind[] kinds)
        {
            List<CheckResult> results = new List<CheckResult>();
            foreach (CheckKind kind in kinds)
            {
                if (_checkFunTable.ContainsKey(kind))
                {
                    results.AddRange(_checkFunTable[kind](database));
                }
            }
            return results;
        }

        protected List<CheckResult> checkMateial(GDatabase database)
        {
            // Curtain walls are not queried, so their types are never reported by this check.
            IList<GElementType> types = new List<GElementType>();
            types.Add(GElementType.Normal_ForceWall);
            types.Add(GElementType.Normal_BrickWall);
            types.Add(GElementType.Section_ForceWall);
            types.Add(GElementType.Section_BrickWall);

            IList<GDrawObject> objects = database.Query(types.ToArray());
            IEnumerable<int> docIds = from e
                                          in objects.Distinct(GDrawObjectDocumentComparer.Comparer)
                                      select e.Origin.DocId;

            Dictionary<int, Dictionary<int, List<GDrawObject>>> docElementTypes = new Dictionary<int, Dictionary<int, List<GDrawObject>>>();
            foreach (int doc in docIds)
            {
                IEnumerable<GDrawObject> drawObjectsForDocument = objects.Where(item => item.Origin.DocId == doc);
                Dictionary<int, List<GDrawObject>> eltypes = new Dictionary<int, List<GDrawObject>>();
                IEnumerable<int> elementTypeIds = from item
                                                      in drawObjectsForDocument.Distinct(GDrawObjectElementTypeComparer.Comparer)
                                                  select item.Origin.RvtEle.GetTypeId().IntegerValue;

                foreach (int eleType in elementTypeIds)
                {
                    eltypes[eleType] = drawObjectsForDocument.Where(item
                                                                        => item.Origin.RvtEle.GetTypeId().IntegerValue == eleType).ToList();
                }
                docElementTypes[doc] = eltypes;
            }
            List<CheckResult> results = new List<CheckResult>();
            
            // Only the group under document id -1 is examined. If the query returned no walls with
            // that id, the result is empty.
            if (!docElementTypes.ContainsKey(-1))
            {
                //合模链接不用检查
                return results;
            }
            //只处理自己的模型
            Dictionary<int, List<GDrawObject>> elementTypes = docElementTypes[-1];
            foreach (KeyValuePair<int, List<GDrawObject>> pair in elementTypes)
            {
                // Each group was built from at least one wall, so obj is never null here. That
                // wall's document resolves the type id into its element type.
                GDrawObject obj = pair.Value.FirstOrDefault();
                Document doc = obj.Origin.RvtEle.Document;
                ElementType elementType = doc.GetElement(new ElementId(pair.Key)) as ElementType;
                string elementTypeString = GElementTypeConvertor.Current().ToString(obj.ElementType);

                if (elementType is WallType)
                {
                    WallType wallType = elementType as WallType;
                    // Wall types without a compound structure are skipped.
                    CompoundStructure cs = wallType.GetCompoundStructure();
                    if (cs != null)
                    {
                        int index = cs.GetFirstCoreLayerIndex();
                        ElementId id = cs.GetMaterialId(index);

                        //如果材质是空,需要检查
                        if (id.IntegerValue == ElementId.InvalidElementId.IntegerValue)
                        {
                            CheckResult result = new CheckResult();
                            result.CheckKind = CheckKind.WallMaterialIsNull;
                            result.State = RepairState.Manual;
                            result.GLDType = elementTypeString;
                            // The current element is the type itself, keyed by the type id.
                            // Relations holds every wall instance of that type.
                            result.CurElement = new CheckObject(pair.Key, obj.Origin.DocId, result.GLDType);
                            foreach (GDrawObject item in pair.Value)
                            {
                                CheckObject checkObject = new CheckObject(item.Origin.RvtEle.Id.IntegerValue,
                                                                                    item.Origin.DocId, result.GLDType);
                                result.Relations.Add(checkObject);
                            }
                            result.Perfect = false;
                            result.Content = CheckKindUtil.ToString(result.CheckKind);
                            // Example: a type string "Brick wall" and a first instance named "W1"
                            // give "(Brick wall/W1)" followed by the content text.
                            result.Descript = string.Format("({0}/{1}){2}", elementTypeString, obj.Origin.RvtEle.Name, result.Content);
                            results.Add(result);

                        }
                    }
                }
            }
            return results;
        }
    }
}
