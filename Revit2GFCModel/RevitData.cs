/*
 * Keeps an in-memory index of a Revit document's elements as a category → family → type → element
 * hierarchy. Alongside it are per-type type strings, detail and part groupings, transfer data, and
 * floor membership by element id. AddEvent, DeleteEvent and NameChangedEvent keep the hierarchy in
 * step with document changes, and each also forwards to VisibilityDta. Emptying a type cascades
 * upward: the type leaves its family, an empty family leaves its category, and the type's string,
 * detail entry and transfer data go with it. Update rebuilds the detail and part tables from a
 * caller's grouping, and the filter methods then look elements up by type string.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCModel.Floor;
using System.Linq;

namespace Revit2GFCModel
{
    public class RevitData
    {
        /// <summary>
        /// Filled only by Update. Each key is a tag built from an input key's Name and ID, and it
        /// maps to every input key that AlmostEqual matches against it.
        /// </summary>
        public Dictionary<FamilyTag, HashSet<FamilyTag>> DetailSymbolTable
        {
            get { return detailSymbolTable; }
        }

        /// <summary>
        /// Filled by Update with the caller's entries. The element sets stored here are the
        /// caller's own HashSet instances, not copies.
        /// </summary>
        public Dictionary<FamilyTag, HashSet<Element>> PartSymbolTable
        {
            get { return partSymbolTable; }
        }

        List<Element> elements = new List<Element>();

        List<RFloor> levels = new List<RFloor>();
        /// <summary>
        /// Top of the hierarchy: a category tag maps to the family tags seen under it. A family is
        /// added here only when AddEvent first creates it in familyTable, and a category entry is
        /// removed as soon as its last family is removed.
        /// </summary>
        Dictionary<FamilyTag, HashSet<FamilyTag>> categoryTable = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);
        /// <summary>
        /// A family tag maps to its type tags. AddEvent puts each new type under exactly one
        /// family, and the removal code relies on this when it stops at the first family that lists
        /// a type.
        /// </summary>
        Dictionary<FamilyTag, HashSet<FamilyTag>> familyTable = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);
        /// <summary>
        /// A type tag maps to its elements, compared with ElementComparer. The event methods never
        /// leave an entry here with an empty set.
        /// </summary>
        Dictionary<FamilyTag, HashSet<Element>> symbolTable = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);
        /// <summary>
        /// A type tag maps to a type string. AddEvent gives every new type string.Empty, and both
        /// filter methods match on these values.
        /// </summary>
        Dictionary<FamilyTag, string> gldTypeTable = new Dictionary<FamilyTag, string>(FamilyTagComparer.Comparer);
        List<Element> selectElement = new List<Element>();
        Dictionary<FamilyTag, HashSet<string>> additionalTable= new Dictionary<FamilyTag, HashSet<string>>(FamilyTagComparer.Comparer);
        Dictionary<FamilyTag, string> gldTypeTableStorage = new Dictionary<FamilyTag, string>(FamilyTagComparer.Comparer);

        Dictionary<FamilyTag, HashSet<FamilyTag>> detailSymbolTable = new Dictionary<FamilyTag, HashSet<FamilyTag>>(FamilyTagComparer.Comparer);
        Dictionary<FamilyTag, HashSet<Element>> partSymbolTable = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);

        VisibilityDta visibilityData = new VisibilityDta();

        /// <summary>
        /// Floor membership is stored as element ids in ElementId.IntegerValue form. DeleteEvent
        /// strips deleted ids from every set.
        /// </summary>
        Dictionary<GFloor, HashSet<int>> floorBelongTable = new Dictionary<GFloor, HashSet<int>>(GFloorInfoComparer.Comparer);

        /// <summary>
        /// Keyed by both type tags and detail tags from detailSymbolTable. This is why removing a
        /// type also removes the entries of its detail tags.
        /// </summary>
        Dictionary<FamilyTag, ElementTransInfo> elementTransData = new Dictionary<FamilyTag,ElementTransInfo>(FamilyTagComparer.Comparer);
        

        /// <summary>
        /// Without an argument, UniqueID is -1.
        /// </summary>
        public RevitData(int uniqeID = -1)
        {
            UniqueID = uniqeID;
        }

        public VisibilityDta VData
        {
            get { return visibilityData; }
        }

        public Dictionary<FamilyTag, string> NORMERIXTypeTableStorage
        {
            get { return gldTypeTableStorage; }
        }

        public List<Element> SelectElement
        {
            get { return selectElement; }
        }

        public Transform Transform { get; set; }

        int uniqueID;

        public int UniqueID
        {
            get { return uniqueID; }
            set { uniqueID = value; }
        }

        public List<RFloor> Levels
        {
            get { return levels; }
        }

        public List<Element> Elements
        {
            get { return elements; }
        }

        public Dictionary<FamilyTag, HashSet<FamilyTag>> CategoryTable
        {
            get { return categoryTable; }
        }

        public Dictionary<FamilyTag, HashSet<FamilyTag>> FamilyTable
        {
            get { return familyTable; }
        }

        public Dictionary<FamilyTag, HashSet<Element>> SymbolTable
        {
            get { return symbolTable; }
        }

        public Dictionary<FamilyTag, string> NORMERIXTypeTable
        {
            get { return gldTypeTable; }
        }

        public Dictionary<FamilyTag, HashSet<string>> AdditionalTable
        {
            get { return additionalTable; }
        }

        /// <summary>
        /// The setter replaces the dictionary outright, so later event calls edit whichever
        /// dictionary was set last.
        /// </summary>
        public Dictionary<GFloor,HashSet<int>> FloorBelongTable
        {
            get 
            {
                return floorBelongTable;
            }
            set
            {
                floorBelongTable = value;
            }
        }

        public Dictionary<FamilyTag, ElementTransInfo> ElementTransData
        {
            get { return elementTransData; }
            set { elementTransData = value; }
        }

        #region 反应器有关属性和方法

        /// <summary>
        /// Must be set before AddEvent or NameChangedEvent, which resolve every id through it, and
        /// before DeleteEvent, which passes it on to VData.
        /// </summary>
        public Document Document { get; set; }

        public void PropertyChangedEvent(IList<ElementId> ids)
        {
        }

        /// <summary>
        /// Re-files renamed elements under their new type tag. For example, element A moves from
        /// type T1 to T2: A is grouped under T2, taken out of T1's set, T1 is cascaded away if that
        /// leaves it empty, and AddEvent then puts A into T2, creating T2 if needed.
        /// </summary>
        public void NameChangedEvent(IList<ElementId> ids)
        {
            // Groups the renamed elements by the type tag they have now, after the rename.
            Dictionary<FamilyTag, HashSet<Element>> newELoC = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);
            foreach (ElementId nid in ids)
            {
                Element element = Document.GetElement(nid);
                FamilyTag elementType = RevitModel.ElementType(element);
                if (newELoC.ContainsKey(elementType))
                {
                    newELoC[elementType].Add(element);
                }
                else
                {
                    HashSet<Element> tableSet = new HashSet<Element>(ElementComparer.Comparer);
                    tableSet.Add(element);
                    newELoC.Add(elementType, tableSet);
                }
            }
            List<KeyValuePair<HashSet<int>, int>> floorMembers = new List<KeyValuePair<HashSet<int>, int>>();
            foreach (var sp in newELoC)
            {
                // An index loop with ElementAt is used because entries are removed during the
                // scan, and a foreach over the dictionary would throw when it is modified.
                for (int i = 0; i < symbolTable.Count; i++)
                {
                    var cSp = symbolTable.ElementAt(i);
                    // Only the group's first element is tested to find the old type's set, and
                    // then the whole group is removed from it. Elements of the group that are not
                    // in that set are unaffected.
                    if (cSp.Value.Contains(sp.Value.ElementAt(0)))
                    {
                        cSp.Value.ExceptWith(sp.Value);
                        // The old type has no elements left, so it is removed, and its family and
                        // category are removed if they become empty too.
                        if (cSp.Value.Count < 1)
                        {
                            for (int j = 0; j < familyTable.Count; j++)
                            {
                                var cfPp = familyTable.ElementAt(j);
                                if (cfPp.Value.Contains(cSp.Key))
                                {
                                    cfPp.Value.Remove(cSp.Key);
                                    if (cfPp.Value.Count < 1)
                                    {
                                        for (int k = 0; k < categoryTable.Count; k++)
                                        {
                                            var ccPp = categoryTable.ElementAt(k);
                                            if (ccPp.Value.Contains(cfPp.Key))
                                            {
                                                ccPp.Value.Remove(cfPp.Key);
                                                if (ccPp.Value.Count < 1)
                                                {
                                                    categoryTable.Remove(ccPp.Key);
                                                }
                                                break;
                                            }
                                        }
                                        familyTable.Remove(cfPp.Key);
                                    }
                                    break;
                                }
                            }
                            symbolTable.Remove(cSp.Key);
                            if (detailSymbolTable.ContainsKey(cSp.Key))
                            {
                                foreach (var item in detailSymbolTable[cSp.Key])
                                {
                                    if (elementTransData.ContainsKey(item))
                                    {
                                        elementTransData.Remove(item);
                                    }
                                }
                                detailSymbolTable.Remove(cSp.Key);
                            }
                            if (gldTypeTable.ContainsKey(cSp.Key))
                                gldTypeTable.Remove(cSp.Key);
                            if (elementTransData.ContainsKey(cSp.Key))
                            {
                                elementTransData.Remove(cSp.Key);
                            }
                            // Removing an entry shifts the following entries down one place.
                            // Stepping i back lets the same index be visited again, so the entry
                            // that moved into it is not skipped.
                            i--;
                        }
                    }
                }

                // The renamed elements are also taken out of every floor set. A rename does not
                // move an element to another floor, so those sets are restored after AddEvent.
                foreach (var element in sp.Value)
                {
                    Element el = element;
                    foreach (var fbt in floorBelongTable)
                    {
                        if (fbt.Value.Contains(el.Id.IntegerValue))
                        {
                            floorMembers.Add(new KeyValuePair<HashSet<int>, int>(fbt.Value, el.Id.IntegerValue));
                            fbt.Value.Remove(el.Id.IntegerValue);
                        }
                    }
                }
            }

            // Re-adds the renamed elements under their new type tags, resolving each id again
            // through Document and passing the ids to VData.
            AddEvent(ids);
            foreach (var fm in floorMembers)
            {
                fm.Key.Add(fm.Value);
            }
        }

        /// <summary>
        /// Returns the tags of the types this call removed, together with the tags returned by
        /// VData.DeleteEvent, with no duplicates under FamilyTagComparer.
        /// </summary>
        public List<FamilyTag> DeleteEvent(IList<ElementId> ids)
        {
            HashSet<FamilyTag> relatedItemTags = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);

            // Deleted elements are found by IsValidObject, not by matching ids. A type is dropped
            // only when none of its elements is valid any more. If only some are invalid, only
            // those are taken out of the set.
            for (int i = 0; i < symbolTable.Count; i++)
            {
                var cSp = symbolTable.ElementAt(i);
                // Every type is checked, not just those holding the given ids. For example, a type
                // with three elements of which one was deleted keeps a set of two. If all three
                // were deleted, the count is 0, the type is cascaded out, and its tag is returned.
                var validElements = cSp.Value.Where((Element p) => { return p.IsValidObject; }).ToList();
                if (validElements.Count < cSp.Value.Count)
                {
                    cSp.Value.Clear();
                    cSp.Value.UnionWith(validElements);
                }
                if (validElements.Count < 1)
                {
                    for (int j = 0; j < familyTable.Count; j++)
                    {
                        var cfPp = familyTable.ElementAt(j);
                        if (cfPp.Value.Contains(cSp.Key))
                        {
                            cfPp.Value.Remove(cSp.Key);
                            if (cfPp.Value.Count < 1)
                            {
                                for (int k = 0; k < categoryTable.Count; k++)
                                {
                                    var ccPp = categoryTable.ElementAt(k);
                                    if (ccPp.Value.Contains(cfPp.Key))
                                    {
                                        ccPp.Value.Remove(cfPp.Key);
                                        if (ccPp.Value.Count < 1)
                                        {
                                            categoryTable.Remove(ccPp.Key);
                                        }
                                        break;
                                    }
                                }
                                familyTable.Remove(cfPp.Key);
                            }
                            break;
                        }
                    }
                    symbolTable.Remove(cSp.Key);
                    if (elementTransData.ContainsKey(cSp.Key))
                    {
                        elementTransData.Remove(cSp.Key);
                    }
                    if (detailSymbolTable.ContainsKey(cSp.Key))
                    {
                        foreach (var item in detailSymbolTable[cSp.Key])
                        {
                            if (elementTransData.ContainsKey(item))
                            {
                                elementTransData.Remove(item);
                            }
                        }
                        detailSymbolTable.Remove(cSp.Key);
                    }
                    if (gldTypeTable.ContainsKey(cSp.Key))
                        gldTypeTable.Remove(cSp.Key);

                    relatedItemTags.Add(cSp.Key);
                    // Moves the index back after the removal so that the entry now at this
                    // position is not skipped.
                    i--;
                }
            }
            for (int i = 0; i < floorBelongTable.Count; i++)
            {
                var bp = floorBelongTable.ElementAt(i);
                // The given ids are removed from every floor set, whether or not they were found
                // in the type hierarchy.
                bp.Value.ExceptWith(ids.Select((ElementId e) => { return e.IntegerValue; }));
            }

            relatedItemTags.UnionWith(VData.DeleteEvent(ids, Document, false));
            return relatedItemTags.ToList();
        }

        /// <summary>
        /// An element whose type is already known is added to that type's set, and a repeated add
        /// has no effect. An unknown type is first created under its family, and the family is
        /// created under its category if it is new.
        /// </summary>
        public void AddEvent(IList<ElementId> ids)
        {
            foreach (ElementId nid in ids)
            {
                Element element = Document.GetElement(nid);
                // Elements outside the categories tracked by the current model are ignored, as are
                // elements with no Category.
                if (element.Category == null || !RevitModel.Current().Categories.Contains((BuiltInCategory)element.Category.Id.IntegerValue))
                {
                    continue;
                }
                FamilyTag elementType = RevitModel.ElementType(element);
                if (symbolTable.ContainsKey(elementType))
                {
                    symbolTable[elementType].Add(element);
                    // A visibility value of 0 for this type is changed to 2 when an element joins
                    // the type. Any other value is left as it is.
                    if (VData.SymbolVisibleTable.ContainsKey(elementType))
                    {
                        if (VData.SymbolVisibleTable[elementType] == 0)
                            VData.SymbolVisibleTable[elementType] = 2;
                    }
                }
                else
                {
                    FamilyTag eF = RevitModel.Family(element);
                    // When the family is already known, only the type is attached to it, because
                    // the category has listed this family since the family was first created.
                    if (familyTable.ContainsKey(eF))
                    {
                        familyTable[eF].Add(elementType);
                    }
                    else
                    {
                        HashSet<FamilyTag> set = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        set.Add(elementType);
                        familyTable[eF] = set;

                        FamilyTag cF = RevitModel.Category(element);
                        if (categoryTable.ContainsKey(cF))
                        {
                            categoryTable[cF].Add(eF);
                        }
                        else
                        {
                            HashSet<FamilyTag> cSet = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                            cSet.Add(eF);
                            categoryTable[cF] = cSet;
                        }
                    }
                    HashSet<Element> ecSet = new HashSet<Element>(ElementComparer.Comparer);
                    ecSet.Add(element);
                    symbolTable[elementType] = ecSet;
                    // Only new types reach this line, so a type string already assigned to an
                    // existing type is never reset by a later add.
                    gldTypeTable[elementType] = string.Empty;
                }
            }
            // VData receives every id, including those skipped above for having no tracked
            // category.
            VData.AddEvent(ids, Document);
        }
        #endregion

        /// <summary>
        /// Replaces the detail and part tables with ones derived from argu and carries transfer
        /// data over to argu's keys. A null argument leaves all the tables unchanged.
        /// </summary>
        public void Update(Dictionary<FamilyTag, HashSet<Element>> argu)
        {
            if (null == argu) return;
            detailSymbolTable.Clear();
            PartSymbolTable.Clear();

            HashSet<FamilyTag> detailTypes = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (var item in argu)
            {
                // The grouping tag keeps only the Name and ID of each key, so keys that differ in
                // other fields can fall under one detail type.
                detailTypes.Add(new FamilyTag(item.Key.Name, item.Key.ID));
            }

            // Each detail type is compared against every key of argu, so the work grows with the
            // square of argu's size.
            foreach (FamilyTag detailType in detailTypes)
            {
                foreach (var item in argu)
                {
                    if (!item.Key.AlmostEqual(detailType))
                    {
                        continue;
                    }
                    if (detailSymbolTable.ContainsKey(detailType))
                    {
                        detailSymbolTable[detailType].Add(item.Key);
                    }
                    else
                    {
                        HashSet<FamilyTag> d = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
                        d.Add(item.Key);
                        detailSymbolTable[detailType] = d;
                    }
                }
            }

            foreach (var item in argu)
            {
                // The table was cleared above, so Add throws ArgumentException only if two keys of
                // argu are equal under FamilyTagComparer.
                partSymbolTable.Add(item.Key, item.Value);
            }

            // New transfer entries are gathered here first because elementTransData is being
            // enumerated in the loop below and cannot be written to during it.
            Dictionary<FamilyTag, ElementTransInfo> newEt = new Dictionary<FamilyTag, ElementTransInfo>(FamilyTagComparer.Comparer);
            HashSet<FamilyTag> dropTag = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (var item in argu)
            {
                foreach (var oet in elementTransData)
                {
                    if (oet.Key.AlmostEqual(item.Key))
                    {
                        // Matching transfer data is copied, not shared. Only the copy's
                        // NormerixCategory is set, taken from the new key's SystemTypeName.
                        ElementTransInfo det = new ElementTransInfo(elementTransData[oet.Key]);
                        det.NormerixCategory = item.Key.SystemTypeName;
                        newEt[item.Key] = det;
                        dropTag.Add(oet.Key);
                    }
                }
            }
            foreach(var item in newEt)
            {
                // Old entries stay in place and only argu's keys are written. If several old keys
                // AlmostEqual the same new key, the one reached last in enumeration supplies the
                // data.
                elementTransData[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// A null element makes the IsValidObject access throw, and the catch turns that into
        /// false, as it does for any other exception.
        /// </summary>
        public bool ExistInDocument(Element element)
        {
            try
            {
                if (element.IsValidObject)
                    return true;
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A null element and a type with no entry in NORMERIXTypeTable both give the empty string, so
        /// the caller cannot tell them apart.
        /// </summary>
        public string GetGLDType(Element element)
        {
            string gldType = string.Empty;
            if (null == element) return string.Empty;
            else
            {
                FamilyTag elementType = RevitModel.ElementType(element);
                if (NORMERIXTypeTable.ContainsKey(elementType))
                {
                    return NORMERIXTypeTable[elementType];
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns every element of each type whose string is in gldTypes, with no selection filter
        /// and without looking at detail or part groupings. Passing string.Empty also matches every
        /// type AddEvent created and no one has assigned yet.
        /// </summary>
        public List<Element> FilterElementByGLDType_All(params string[] gldTypes)
        {
            List<Element> listElements = new List<Element>();

            foreach (var item in SymbolTable)
            {
                if (gldTypeTable.ContainsKey(item.Key))
                {
                    if (gldTypes.ToList().Contains(gldTypeTable[item.Key]))
                    {
                        listElements.AddRange(item.Value);
                    }
                }
            }

            return listElements;
        }

        /// <summary>
        /// For example, with gldTypes ("A"), every type whose string is "A" is collected. A type
        /// with a detail entry contributes the elements of its part sets, and any other type
        /// contributes its own elements. The result then keeps only the elements that are also in
        /// SelectElement.
        /// </summary>
        public List<Element> FilterElementByGLDType(params string[] gldTypes)
        {
            HashSet<Element> listElements = new HashSet<Element>(ElementComparer.Comparer);

            HashSet<FamilyTag> symbolTags = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (var item in gldTypeTable)
            {
                if (gldTypes.ToList().Contains(item.Value))
                {
                    symbolTags.Add(item.Key);
                }
            }
            foreach (var item in symbolTags)
            {
                // When a type has a detail grouping, the part sets are used in place of the type's
                // own elements, and the symbol table is not consulted for that type.
                if (detailSymbolTable.ContainsKey(item))
                {
                    foreach (var cd in detailSymbolTable[item])
                    {
                        if (partSymbolTable.ContainsKey(cd))
                        {
                            listElements.UnionWith(partSymbolTable[cd]);
                        }
                    }
                }
                else if (symbolTable.ContainsKey(item))
                {
                    listElements.UnionWith(symbolTable[item]);
                }
            }

            // The comparison uses ElementComparer. An empty SelectElement therefore gives an empty
            // result, and the order of the returned list does not follow any input order.
            listElements.IntersectWith(SelectElement);

            return listElements.ToList<Element>();
            
        }

        public void Print()
        {
            foreach (var item in categoryTable)
            {
                var a = item;
                foreach (var cc in a.Value)
                {
                    var q = cc;
                }
            }

            foreach (var item in familyTable)
            {
                var a = item;
                foreach (var cc in a.Value)
                {
                    var q = cc;
                }
            }


            foreach (var item in symbolTable)
            {
                foreach (var e in item.Value)
                {

                }
            }
        }

       


    }
}
