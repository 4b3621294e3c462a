/*
 * Keeps an in-memory index of Revit elements as a three-level hierarchy: category tag to family
 * tags, family tag to type tags, and type tag to elements. Side tables keyed by type tag hold a
 * NORMERIX type string, transfer settings, detail and part groupings and per-floor element sets.
 * AddEvent inserts top-down and creates missing levels, while DeleteEvent and NameChangedEvent
 * remove from the bottom, prune any type, family or category left empty, and forward the ids to
 * the visibility data. NameChangedEvent unhooks elements from their old type and then calls
 * AddEvent to file them under their current one. Document must be set before any event runs, since
 * AddEvent and NameChangedEvent resolve ids through it; the filter methods read the tables to pick
 * elements by NORMERIX type.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Revit2GFCModel
{
    public class RevitData
    {
        readonly List<Element> elements = new List<Element>();
        readonly List<RFloor> levels = new List<RFloor>();

        


        /// <summary>
        /// Top level of the index: each category tag maps to the family tags filed under it.
        /// AddEvent creates an entry only when a new family appears, and the delete and rename
        /// cascades remove it once its set is empty.
        /// </summary>
        readonly Dictionary<FamilyTag, HashSet<FamilyTag>> categoryTable = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);
        /// <summary>
        /// Middle level: family tag to the type tags of that family. The cascades search it
        /// linearly and stop at the first family holding a type, so a type is expected under a
        /// single family.
        /// </summary>
        readonly Dictionary<FamilyTag, HashSet<FamilyTag>> familyTable = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);
        /// <summary>
        /// Bottom level: type tag from RevitModel.ElementType to its elements, compared with
        /// ElementComparer. A type left with no elements is removed rather than kept empty.
        /// </summary>
        readonly Dictionary<FamilyTag, HashSet<Element>> symbolTable = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);

        /// <summary>
        /// NORMERIX type string per type tag. AddEvent seeds new types with an empty string, so in
        /// GetNORMERIXType an unassigned type reads the same as a missing entry.
        /// </summary>
        readonly Dictionary<FamilyTag, string> normerixTypeTable = new Dictionary<FamilyTag, string>(FamilyTagComparer.Comparer);

        /// <summary>
        /// FilterElementByNORMERIXType intersects its result with this list, so only elements
        /// placed here can be returned by it.
        /// </summary>
        readonly List<Element> selectElement = new List<Element>();

        readonly Dictionary<FamilyTag, HashSet<string>> additionalTable = new Dictionary<FamilyTag, HashSet<string>>(FamilyTagComparer.Comparer);

        readonly Dictionary<FamilyTag, string> normerixTypeTableStorage = new Dictionary<FamilyTag, string>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, string> NORMERIXTypeTableStorage
        {
            get
            {
                return normerixTypeTableStorage;
            }
        }

        public Dictionary<FamilyTag, HashSet<FamilyTag>> DetailSymbolTable
        {
            get
            {
                return detailSymbolTable;
            }
        }


        public Dictionary<FamilyTag, HashSet<Element>> PartSymbolTable
        {
            get
            {
                return partSymbolTable;
            }
        }

        /// <summary>
        /// Built by Update, which groups each incoming tag under a reduced tag made from its Name
        /// and ID. When a type is dropped, transfer data for every tag in its group is dropped too.
        /// </summary>
        readonly Dictionary<FamilyTag, HashSet<FamilyTag>> detailSymbolTable = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);

        /// <summary>
        /// Built by Update from its argument's entries. FilterElementByNORMERIXType reads elements
        /// from here for types that have a detail group.
        /// </summary>
        readonly Dictionary<FamilyTag, HashSet<Element>> partSymbolTable = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);


        VisibilityDta visibilityData = new VisibilityDta();

        public VisibilityDta VData
        {
            get
            {
                return visibilityData;
            }
        }

        /// <summary>
        /// Elements per floor, filled by AddEvent from GfcFloorRangeManager ranges. DeleteEvent and
        /// NameChangedEvent only take elements out and never remove a floor key, so a floor can
        /// remain with an empty set.
        /// </summary>
        Dictionary<GFloor, HashSet<Element>> floorBelongTable = new Dictionary<GFloor, HashSet<Element>>(GFloorInfoComparer.Comparer);
        /// <summary>
        /// Transfer settings per tag. In AddEvent, whether a type has an entry here also decides if
        /// its newly added elements get floor assignments.
        /// </summary>
        Dictionary<FamilyTag, ElementTransInfo> elementTransData = new Dictionary<FamilyTag, ElementTransInfo>(FamilyTagComparer.Comparer);

        public Dictionary<FamilyTag, ElementTransInfo> ElementTransData
        {
            get { return elementTransData; }
            set { elementTransData = value; }
        }

        public List<Element> SelectElement
        {
            get
            {
                return selectElement;
            }
        }

        public Transform Transform { get; set; } = null;

        public RevitData(int uniqeID = -1)
        {
            this.UniqueID = uniqeID;
        }

        public int UniqueID { get; set; } = -1;
        public List<RFloor> Levels
        {
            get
            {
                return levels;
            }
        }
        public List<Element> Elements
        {
            get
            {
                return elements;
            }
        }
        public Dictionary<FamilyTag, HashSet<FamilyTag>> CategoryTable
        {
            get
            {
                return categoryTable;
            }
        }
        public Dictionary<FamilyTag, HashSet<FamilyTag>> FamilyTable
        {
            get
            {
                return familyTable;
            }
        }

        public Dictionary<FamilyTag, HashSet<Element>> SymbolTable
        {
            get
            {
                return symbolTable;
            }
        }
        public Dictionary<FamilyTag, string> NORMERIXTypeTable
        {
            get
            {
                return normerixTypeTable;
            }
        }

        public Dictionary<FamilyTag, HashSet<string>> AdditionalTable
        {
            get
            {
                return additionalTable;
            }
        }

        public Dictionary<GFloor, HashSet<Element>> FloorBelongTable { get => floorBelongTable; set => floorBelongTable = value; }


        /// <summary>
        /// Must be set before AddEvent or NameChangedEvent runs, because both resolve every id
        /// through it; DeleteEvent passes it on to the visibility data.
        /// </summary>
        public Document Document { get; set; } = null;
        public void PropertyChangedEvent(IList<ElementId> ids)
        {
        }

        public void NameChangedEvent(IList<ElementId> ids)
        {
            // Groups the changed elements by their current type tag, so each group is matched
            // against the old symbol sets in one pass.
            Dictionary<FamilyTag, HashSet<Element>> dic = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);
            foreach (var id in ids)
            {
                var element = Document.GetElement(id);
                var key = RevitModel.ElementType(element);
                if (dic.ContainsKey(key))
                {
                    dic[key].Add(element);
                }
                else
                {
                    var set = new HashSet<Element>(ElementComparer.Comparer);
                    set.Add(element);
                    dic.Add(key, set);
                }
            }

            foreach (var kv in dic)
            {
                // Only the first element of a group is looked up, and when an old type set holds
                // it the whole group is removed from that set. Example: A and B renamed, both
                // previously in type S holding A, B and C, leaves S with C only. Had S held just A
                // and B, it becomes empty and the cascade below runs.
                for (int i = 0; i < symbolTable.Count; i++)
                {
                    var entry = symbolTable.ElementAt(i);
                    if (entry.Value.Contains(kv.Value.ElementAt(0)))
                    {
                        entry.Value.ExceptWith(kv.Value);
                        if (entry.Value.Count < 1)
                        {
                            // Cascade for an emptied type: remove it from the first family that
                            // lists it. If that family is now empty, remove the family from the
                            // first category listing it, and remove the category too if it is left
                            // empty.
                            for (int j = 0; j < familyTable.Count; j++)
                            {
                                var entry2 = familyTable.ElementAt(j);
                                if (entry2.Value.Contains(entry.Key))
                                {
                                    entry2.Value.Remove(entry.Key);
                                    if (entry2.Value.Count < 1)
                                    {
                                        for (int k = 0; k < categoryTable.Count; k++)
                                        {
                                            var entry3 = categoryTable.ElementAt(k);
                                            if (entry3.Value.Contains(entry2.Key))
                                            {
                                                entry3.Value.Remove(entry2.Key);
                                                if (entry3.Value.Count < 1)
                                                {
                                                    categoryTable.Remove(entry3.Key);
                                                }

                                                break;
                                            }
                                        }
                                        familyTable.Remove(entry2.Key);
                                    }
                                    break;
                                }

                            }

                            // Side tables keyed by the old type are cleared along with it,
                            // including transfer data for each tag in its detail group.
                            symbolTable.Remove(entry.Key);


                            if (detailSymbolTable.ContainsKey(entry.Key))
                            {
                                foreach (var item in detailSymbolTable[entry.Key])
                                {
                                    if (elementTransData.ContainsKey(item))
                                    {
                                        elementTransData.Remove(item);
                                    }
                                }
                                detailSymbolTable.Remove(entry.Key);
                            }

                            if (normerixTypeTable.ContainsKey(entry.Key)) normerixTypeTable.Remove(entry.Key);
                            if (elementTransData.ContainsKey(entry.Key))
                            {
                                elementTransData.Remove(entry.Key);
                            }
                            // Steps back because the entry at i has just been removed from the
                            // dictionary that ElementAt walks.
                            i--;
                        }
                    }
                }

                // Renamed elements are taken out of every floor set. AddEvent puts them back only
                // if their new type has transfer data.
                foreach (var item in kv.Value)
                {
                    foreach (var subkv in floorBelongTable)
                    {
                        if (subkv.Value.Contains(item))
                        {
                            subkv.Value.Remove(item);
                        }
                    }
                }

            }

            //! 这个名称检查交给addEvent去做
            AddEvent(ids);
        }

        /// <summary>
        /// Finds deletions by validity rather than by the given ids: every type set and floor set
        /// is rescanned for elements whose IsValidObject is false, and the ids themselves only
        /// reach the visibility data. Returns, without duplicates, the tags of types removed
        /// entirely together with the tags reported by VData.DeleteEvent.
        /// </summary>
        public List<FamilyTag> DeleteEvent(IList<ElementId> ids)
        {
            HashSet<FamilyTag> deleteList = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);


            for (int i = 0; i < symbolTable.Count; i++)
            {
                var entry = symbolTable.ElementAt(i);
                // A type is dropped only when none of its elements are valid. A partly deleted
                // type keeps only its valid elements in its set.
                var temp = entry.Value.Where(p =>
                {
                    return p.IsValidObject;
                }).ToList();

                // All elements are invalid, so this runs the same type, family and category
                // cascade as NameChangedEvent. It then drops the type's side tables and records
                // its tag for the caller.
                if (temp.Count < 1)
                {
                    for (int j = 0; j < familyTable.Count; j++)
                    {
                        var entry2 = familyTable.ElementAt(j);
                        if (entry2.Value.Contains(entry.Key))
                        {
                            entry2.Value.Remove(entry.Key);
                            if (entry2.Value.Count < 1)
                            {
                                for (int k = 0; k < categoryTable.Count; k++)
                                {
                                    var entry3 = categoryTable.ElementAt(k);
                                    if (entry3.Value.Contains(entry2.Key))
                                    {
                                        entry3.Value.Remove(entry2.Key);
                                        if (entry3.Value.Count < 1)
                                        {
                                            categoryTable.Remove(entry3.Key);
                                        }

                                        break;
                                    }
                                }
                                familyTable.Remove(entry2.Key);
                            }
                            break;
                        }

                    }

                    symbolTable.Remove(entry.Key);
                    if (elementTransData.ContainsKey(entry.Key))
                    {
                        elementTransData.Remove(entry.Key);
                    }
                    if (detailSymbolTable.ContainsKey(entry.Key))
                    {
                        foreach (var item in detailSymbolTable[entry.Key])
                        {
                            if (elementTransData.ContainsKey(item))
                            {
                                elementTransData.Remove(item);
                            }
                        }
                        detailSymbolTable.Remove(entry.Key);
                    }


                    deleteList.Add(entry.Key);

                    if (normerixTypeTable.ContainsKey(entry.Key)) normerixTypeTable.Remove(entry.Key);

                    // Steps back after removing the entry at i, as in NameChangedEvent.
                    i--;
                }
                else if (temp.Count < entry.Value.Count)
                {
                    symbolTable[entry.Key] = new HashSet<Element>(temp, ElementComparer.Comparer);
                }
            }

            // Rebuilds each floor's set from its valid elements; the key is kept even when its set
            // ends up empty.
            for (int i = 0; i < floorBelongTable.Count; i++)
            {
                var entry = floorBelongTable.ElementAt(i);
                HashSet<Element> temp = new HashSet<Element>(ElementComparer.Comparer);
                var tryCatch = entry.Value.Where(e =>
                {
                    return e.IsValidObject;
                });
                temp.UnionWith(tryCatch);
                floorBelongTable[entry.Key] = temp;

            }

            deleteList.UnionWith(VData.DeleteEvent(ids, this.Document, false));



            var result = deleteList.ToList();
            return result;
        }

        /// <summary>
        /// Elements whose category is not in RevitModel.Current().Categories are skipped, as are
        /// elements with no Category.
        /// </summary>
        public void AddEvent(IList<ElementId> ids)
        {
            foreach (var id in ids)
            {
                var element = Document.GetElement(id);
                if (element.Category == null || !RevitModel.Current().Categories.Contains((BuiltInCategory)element.Category.Id.IntegerValue)) continue;
                var key = RevitModel.ElementType(element);
                // Known type: the element joins the existing set. The family and category tables
                // already hold the chain, so they are left untouched.
                if (symbolTable.ContainsKey(key))
                {
                    symbolTable[key].Add(element);

                    // Floor membership is worked out only for types that already have transfer
                    // data.
                    if (elementTransData.ContainsKey(key))
                    {
                        List<GFloor> floors = null;
                        floors = GfcFloorRangeManager.GetRanges(element, this, RevitModel.Current().FloorBelongValue);

                        foreach (var floor in floors)
                        {
                            if (FloorBelongTable.ContainsKey(floor))
                            {
                                FloorBelongTable[floor].Add(element);
                            }
                            else
                            {
                                var set = new HashSet<Element>(ElementComparer.Comparer);
                                set.Add(element);
                                FloorBelongTable[floor] = set;
                            }
                        }
                    }

                    // A type whose visibility value is 0 is set to 2 once it gains an element; any
                    // other value is kept.
                    if (VData.SymbolVisibleTable.ContainsKey(key))
                    {
                        if (VData.SymbolVisibleTable[key] == 0) VData.SymbolVisibleTable[key] = 2;
                    }


                }
                else
                {
                    // New type: it is added under its family. The category table is touched only
                    // when the family itself is new, since an existing family is already filed
                    // under its category.
                    var family = RevitModel.Family(element);
                    if (familyTable.ContainsKey(family))
                    {
                        familyTable[family].Add(key);
                    }
                    else
                    {
                        var hess = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        hess.Add(key);
                        familyTable[family] = hess;

                        var category = RevitModel.Category(element);
                        if (categoryTable.ContainsKey(category))
                        {
                            categoryTable[category].Add(family);
                        }
                        else
                        {
                            var hash = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                            hash.Add(family);
                            categoryTable[category] = hash;
                        }
                    }


                    var set = new HashSet<Element>(ElementComparer.Comparer);
                    set.Add(element);
                    symbolTable[key] = set;


                    // A new type starts with an empty NORMERIX type and gets no floor assignment
                    // or transfer data here.
                    normerixTypeTable[key] = string.Empty;

                }
            }
            // The visibility data receives the full id list, including ids skipped above because
            // of their category.
            VData.AddEvent(ids, this.Document);
        }

        /// <summary>
        /// Rebuilds the detail and part tables from the given tag-to-elements map and carries
        /// existing transfer settings over to the incoming tags. A null map leaves every table
        /// unchanged.
        /// </summary>
        public void Update(Dictionary<FamilyTag, HashSet<Element>> argu)
        {
            if (argu == null) return;
            detailSymbolTable.Clear();
            PartSymbolTable.Clear();


            HashSet<FamilyTag> shouldBeDetail = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);

            foreach (var kv in argu)
            {
                // The reduced tag is built from Name and ID only. The loop below groups under it
                // every incoming tag that AlmostEqual reports as matching.
                shouldBeDetail.Add(new FamilyTag(kv.Key.Name, kv.Key.ID));
            }


            foreach (var shouldKey in shouldBeDetail)
            {
                foreach (var kv in argu)
                {
                    if (!kv.Key.AlmostEqual(shouldKey)) continue;
                    if (detailSymbolTable.ContainsKey(shouldKey))
                    {
                        detailSymbolTable[shouldKey].Add(kv.Key);
                    }
                    else
                    {
                        HashSet<FamilyTag> hash = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        hash.Add(kv.Key);
                        detailSymbolTable[shouldKey] = hash;
                    }
                }
            }


            foreach (var kv in argu)
            {
                // The element sets are stored by reference, so later changes to the argument's
                // sets show up in this table.
                partSymbolTable.Add(kv.Key, kv.Value);
            }

            Dictionary<FamilyTag, ElementTransInfo> tempData = new Dictionary<FamilyTag, ElementTransInfo>(FamilyTagComparer.Comparer);
            HashSet<FamilyTag> newKeys = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);

            // Existing transfer data is copied onto each matching new key, with NormerixCategory
            // set from that key's SystemTypeName. The old entries are left in place.
            foreach (var kvA in argu)
            {
                // When several old keys match one incoming tag, the match enumerated last sets its
                // entry.
                foreach (var OldKV in elementTransData)
                {
                    if (OldKV.Key.AlmostEqual(kvA.Key))
                    {
                        var ctaky = new ElementTransInfo(elementTransData[OldKV.Key]);
                        ctaky.NormerixCategory = kvA.Key.SystemTypeName;
                        tempData[kvA.Key] = ctaky;
                        newKeys.Add(OldKV.Key);
                    }
                }
            }

            // The write-back happens after the loop because elementTransData is being enumerated
            // above, and a dictionary cannot be modified during enumeration.
            foreach (var kvA in tempData)
            {
                elementTransData[kvA.Key] = kvA.Value;
            }
        }

        /// <summary>
        /// Returns false instead of throwing when reading IsValidObject fails, for example on a
        /// null element.
        /// </summary>
        public bool ExistInDocument(Element element)
        {
            try
            {
                if (element.IsValidObject) return true;
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Looks up the element's type tag. A null element, an unknown type, and a type that
        /// AddEvent added but that was never assigned a value all give an empty string.
        /// </summary>
        public string GetNORMERIXType(Element element)
        {
            string normerixType = string.Empty;
            if (element == null) return string.Empty;

            var key = RevitModel.ElementType(element);
            if (NORMERIXTypeTable.ContainsKey(key))
            {
                return NORMERIXTypeTable[key];
            }
            else return string.Empty;
        }

        /// <summary>
        /// Returns every element of each type whose NORMERIX string is among the arguments,
        /// ignoring the selection and the detail groups. Example: with T1 mapped to "x" and T2 to
        /// "y", asking for "x" returns all of T1's elements and none of T2's.
        /// </summary>
        public List<Element> FilterElementByNORMERIXType_All(params string[] normerixTypes)
        {
            List<Element> result = new List<Element>();

            foreach (var kv in SymbolTable)
            {
                if (normerixTypeTable.ContainsKey(kv.Key))
                {
                    if (normerixTypes.ToList().Contains(normerixTypeTable[kv.Key]))
                    {
                        result.AddRange(kv.Value);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the _All variant, this takes part elements from a matching type's detail group in
        /// preference to its own symbol set. It keeps only elements that are also in SelectElement,
        /// merges duplicates, and returns them in no defined order.
        /// </summary>
        public List<Element> FilterElementByNORMERIXType(params string[] normerixTypes)
        {
            HashSet<Element> set = new HashSet<Element>(ElementComparer.Comparer);
            HashSet<FamilyTag> targetFamilys = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);


            foreach (var kv in normerixTypeTable)
            {
                if (normerixTypes.ToList().Contains(kv.Value))
                {
                    targetFamilys.Add(kv.Key);
                }
            }

            // A type with a detail group contributes nothing from symbolTable, even when none of
            // its detail tags has part elements.
            foreach (var family in targetFamilys)
            {
                if (detailSymbolTable.ContainsKey(family))
                {
                    foreach (var detail in detailSymbolTable[family])
                    {
                        if (partSymbolTable.ContainsKey(detail))
                        {
                            set.UnionWith(partSymbolTable[detail]);
                        }
                    }
                }
                else if (symbolTable.ContainsKey(family))
                {
                    set.UnionWith(symbolTable[family]);
                }
            }


            set.IntersectWith(SelectElement);

            return set.ToList();

        }

        public void Print()
        {
            foreach (var item in categoryTable)
            {
                foreach (var item2 in item.Value)
                {

                }
            }

            foreach (var item in familyTable)
            {
                foreach (var itme2 in item.Value)
                {

                }
            }

            foreach (var item in symbolTable)
            {
                foreach (var item2 in item.Value)
                {

                }
            }
        }
    }
}
