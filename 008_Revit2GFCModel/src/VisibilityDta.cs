/*
 * Collects, for one Revit document, the elements that visibility handling works with, in four
 * tables keyed by FamilyTag: annotation categories, analytical-model categories, loaded Revit link
 * instances and CAD import instances. FilterData rebuilds all four from the document. AddEvent,
 * DeleteEvent and PropertyChangedEvent then keep them current as the model changes, and
 * DeleteEvent reports which keys vanished. FilterElements and Contains read the tables by tag.
 * SymbolVisibleTable and FloorVisibleTable hold caller-set integers per tag or floor, and AddEvent
 * writes 2 into SymbolVisibleTable when a tracked category gains an element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Revit2GFCModel.Floor;

namespace Revit2GFCModel
{
    public class VisibilityDta
    {
        /// <summary>
        /// Integer per family tag, keyed with FamilyTagComparer so lookups use that comparer's
        /// equality. The setter replaces the whole dictionary, so a replacement keeps whatever
        /// comparer it was built with.
        /// </summary>
        private Dictionary<FamilyTag, int> _SymbolVisibleTable = new Dictionary<FamilyTag, int>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, int> SymbolVisibleTable
        {
            get { return _SymbolVisibleTable; }
            set { _SymbolVisibleTable = value; }
        }

        /// <summary>
        /// Integer per floor, keyed with GFloorInfoComparer; no method in this class reads or
        /// writes it.
        /// </summary>
        private Dictionary<GFloor, int> _FloorVisibleTable = new Dictionary<GFloor, int>(GFloorInfoComparer.Comparer);
        public Dictionary<GFloor, int> FloorVisibleTable { get { return _FloorVisibleTable; } set { _FloorVisibleTable = value; } }


        /// <summary>
        /// Maps a root annotation category tag to the placed (non-type) elements in it; filled by
        /// FilterAnnotationCat and AddEvent, pruned by DeleteEvent.
        /// </summary>
        private Dictionary<FamilyTag, HashSet<Element>> annotationCatTable = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, HashSet<Element>> AnnotationCatTable { get { return annotationCatTable; } }

        /// <summary>
        /// Maps a link type tag to one ImportInstance; when several instances share a type, the
        /// last one stored replaces the others.
        /// </summary>
        private Dictionary<FamilyTag, Element> cadLinkTable = new Dictionary<FamilyTag, Element>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, Element> CADLinkTable { get { return cadLinkTable; } }
        /// <summary>
        /// Maps a link type tag to one loaded RevitLinkInstance, with the same
        /// one-instance-per-type rule as the CAD table.
        /// </summary>
        private Dictionary<FamilyTag, Element> revitLinkTable = new Dictionary<FamilyTag, Element>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, Element> RevitLinkTable { get { return revitLinkTable; } }

        /// <summary>
        /// Maps a root analytical-model category tag to its placed elements, built the same way as
        /// the annotation table.
        /// </summary>
        private Dictionary<FamilyTag, HashSet<Element>> analyticalModelCatTable = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, HashSet<Element>> AnalyticalModelCatTable { get { return analyticalModelCatTable; } }



        /// <summary>
        /// Rebuilds the annotation table from scratch. Each annotation category is climbed to its
        /// top-level parent, and all instances of that parent are stored under the parent's name
        /// and id, so subcategories of one parent write the same key with the same set. Categories
        /// with no instances get no entry.
        /// </summary>
        void FilterAnnotationCat(Document doc)
        {
            annotationCatTable.Clear();
            foreach (Category elemCateg in doc.Settings.Categories)
            {
                Category item = elemCateg;
                if (item.CategoryType != CategoryType.Annotation) continue;
                // One category is left out by its integer id.
                if (item.Id.IntegerValue == -2000301) continue;

                while (item.Parent != null)
                {
                    item = item.Parent;
                }
                if (item == null) continue;
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                // The root category id is cast to BuiltInCategory for the collector, and type
                // elements are excluded so only placed instances are counted.
                collector.OfCategory((BuiltInCategory)item.Id.IntegerValue).WhereElementIsNotElementType();
                HashSet<Element> HashElementInCat = new HashSet<Element>(ElementComparer.Comparer);
                HashElementInCat.UnionWith(collector.ToElements());
                if (HashElementInCat.Count > 0)
                {
                    FamilyTag akey = new FamilyTag(item.Name, item.Id.IntegerValue);
                    annotationCatTable[akey] = HashElementInCat;
                }
            }
            //for elevation
            Category cat = doc.Settings.Categories.get_Item(BuiltInCategory.OST_ElevationMarks);
            // Elevation marks are collected on their own after the loop and stored under their
            // category's name and id, replacing any entry the loop wrote for the same tag.
            FilteredElementCollector collector2 = new FilteredElementCollector(doc);
            collector2.OfCategory(BuiltInCategory.OST_ElevationMarks).WhereElementIsNotElementType();
            HashSet<Element> HashElement2 = new HashSet<Element>(ElementComparer.Comparer);
            HashElement2.UnionWith(collector2.ToElements());
            if (HashElement2.Count > 0)
            {
                FamilyTag akey2 = new FamilyTag(cat.Name, cat.Id.IntegerValue);
                annotationCatTable[akey2] = HashElement2;
            }
        }
        /// <summary>
        /// Rebuilds the CAD table from every ImportInstance, skipping those without a category, and
        /// keys each by its type's name and id.
        /// </summary>
        void FilterCADLink(Document doc)
        {
            cadLinkTable.Clear();
            List<Element> elems = new FilteredElementCollector(doc)
                .OfClass(typeof(ImportInstance)).WhereElementIsNotElementType().ToElements()
                .ToList();
            // Passing the list through a HashSet with ElementComparer drops elements that comparer
            // treats as equal before they are keyed.
            HashSet<Element> AllCADLinkElem = new HashSet<Element>(ElementComparer.Comparer);
            AllCADLinkElem.UnionWith(elems);
            foreach (Element elem in AllCADLinkElem)
            {
                if (elem.Category == null) { continue; }
                Element link_type = doc.GetElement(elem.GetTypeId());
                cadLinkTable[new FamilyTag(link_type.Name, link_type.Id.IntegerValue)] = elem;
            }
        }
        /// <summary>
        /// Rebuilds the Revit link table; instances with no link document, as when the link is
        /// unloaded, are skipped.
        /// </summary>
        void FilterRevitLink(Document doc)
        {
            revitLinkTable.Clear();
            List<Element> elems = new FilteredElementCollector(doc)
                .OfClass(typeof(RevitLinkInstance)).WhereElementIsNotElementType().ToElements()
                .ToList();
            HashSet<Element> AllRevitLinkElem = new HashSet<Element>(ElementComparer.Comparer);
            AllRevitLinkElem.UnionWith(elems);
            foreach (Element elem in AllRevitLinkElem)
            {
                if ((elem as RevitLinkInstance).GetLinkDocument() == null) { continue; }
                RevitLinkType link_type = doc.GetElement(elem.GetTypeId()) as RevitLinkType;
                revitLinkTable[new FamilyTag(link_type.Name, link_type.Id.IntegerValue)] = elem;
            }
        }
        /// <summary>
        /// Follows the same steps as FilterAnnotationCat for analytical-model categories, without
        /// the skipped id or the extra elevation step.
        /// </summary>
        void FilterAnalyticalModel(Document doc)
        {
            analyticalModelCatTable.Clear();
            foreach (Category elemCateg in doc.Settings.Categories)
            {
                Category item = elemCateg;

                if (item.CategoryType != CategoryType.AnalyticalModel) { continue; }
                while (item.Parent != null)
                {
                    item = item.Parent;
                }
                if (item == null) continue;
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                collector.OfCategory((BuiltInCategory)item.Id.IntegerValue).WhereElementIsNotElementType();
                HashSet<Element> HashElementInCat = new HashSet<Element>(ElementComparer.Comparer);
                HashElementInCat.UnionWith(collector.ToElements());
                if (HashElementInCat.Count > 0)
                {
                    FamilyTag akey = new FamilyTag(item.Name, item.Id.IntegerValue);
                    analyticalModelCatTable[akey] = HashElementInCat;
                }
            }
        }

        /// <summary>
        /// Each call clears and refills only its own table, so the four steps do not depend on each
        /// other and FilterData can be run again to resync all tables.
        /// </summary>
        public void FilterData(Document doc)
        {
            FilterAnnotationCat(doc);
            FilterCADLink(doc);
            FilterAnalyticalModel(doc);
            FilterRevitLink(doc);
        }
        /// <summary>
        /// Looks the tag up in a fixed order (Revit link, CAD, annotation, analytical) and returns
        /// only the first hit, as a new set: link tables give one element, category tables all of
        /// theirs. An unknown tag yields an empty set, never null. Example: a tag present in both
        /// the CAD and annotation tables returns just the one CAD instance.
        /// </summary>
        public HashSet<Element> FilterElements(FamilyTag tag)
        {
            HashSet<Element> ResultHashSet = new HashSet<Element>(ElementComparer.Comparer);
            if (revitLinkTable.ContainsKey(tag))
            {
                ResultHashSet.Add(revitLinkTable[tag]);
            }
            else if (cadLinkTable.ContainsKey(tag))
            {
                ResultHashSet.Add(cadLinkTable[tag]);
            }
            else if (annotationCatTable.ContainsKey(tag))
            {
                ResultHashSet.UnionWith(annotationCatTable[tag]);
            }
            else if (analyticalModelCatTable.ContainsKey(tag))
            {
                ResultHashSet.UnionWith(analyticalModelCatTable[tag]);
            }

            return ResultHashSet;
        }

        public void NameChangedEvent(IList<ElementId> ids, Document doc)
        {
        }
        /// <summary>
        /// Drops Revit link entries whose instance is no longer a valid object or whose link
        /// document is gone; the other tables are untouched.
        /// </summary>
        public void PropertyChangedEvent(IList<ElementId> ids, Document doc)
        {
            // Keys are gathered first and removed afterward because removing from a Dictionary
            // while enumerating it throws InvalidOperationException.
            HashSet<FamilyTag> hashRemoveTag = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (var kv in revitLinkTable)
            {
                if (!kv.Value.IsValidObject)
                {
                    hashRemoveTag.Add(kv.Key);
                }
                else
                {
                    if (kv.Value is RevitLinkInstance)
                    {
                    RevitLinkInstance ins = kv.Value as RevitLinkInstance;
                        if (ins.GetLinkDocument() == null)
                        {
                            hashRemoveTag.Add(kv.Key);
                        }
                    }
                }
            }
            foreach (var v in hashRemoveTag)
            {
                this.revitLinkTable.Remove(v);
            }
        }
        /// <summary>
        /// Prunes all four tables of entries that no longer resolve and returns each removed tag
        /// once; e.g. a deleted link plus an emptied annotation category give a two-item list. Link
        /// entries go when the instance is invalid, or, for Revit links, has no link document, or,
        /// for CAD links, has no category. Category entries go only when none of their elements is
        /// valid; otherwise the set is kept as is.
        /// </summary>
        public List<FamilyTag> DeleteEvent(IList<ElementId> ids, Document doc, bool bModify = false)
        {

            //deleted elements within Revit Link        
            HashSet<FamilyTag> hashRemoveTag = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            // Gathers the tags removed in all four passes, with FamilyTagComparer so a tag removed
            // from two tables is listed once.
            HashSet<FamilyTag> hashUnion = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (var kv in revitLinkTable)
            {
                if (!kv.Value.IsValidObject)
                {
                    hashRemoveTag.Add(kv.Key);
                }
                else
                {
                    if (kv.Value is RevitLinkInstance)
                    {
                        RevitLinkInstance ins = kv.Value as RevitLinkInstance;
                        if (ins.GetLinkDocument() == null)
                        {
                            hashRemoveTag.Add(kv.Key);
                        }
                    }
                }
            }
            foreach (var v in hashRemoveTag)
            {
                this.revitLinkTable.Remove(v);
            }
            hashUnion.UnionWith(hashRemoveTag);

            //delete CadLink
            hashRemoveTag = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (var kv in cadLinkTable)
            {
                if (!kv.Value.IsValidObject || kv.Value.Category == null)
                {
                    hashRemoveTag.Add(kv.Key);
                }
            }
            foreach (var v in hashRemoveTag)
            {
                this.cadLinkTable.Remove(v);
            }
            hashUnion.UnionWith(hashRemoveTag);

            //deleted elements within Annotation category            
            hashRemoveTag = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (var kv in annotationCatTable)
            {
                // Only the count of valid elements is used; the stored set itself is not filtered.
                var elemlist = kv.Value.Where(p => p.IsValidObject).ToList();
                if (elemlist.Count < 1)
                {
                    hashRemoveTag.Add(kv.Key);
                }
            }
            foreach (var v in hashRemoveTag)
            {
                this.annotationCatTable.Remove(v);
            }
            hashUnion.UnionWith(hashRemoveTag);

            //deleted elements within Analytical Model category            
            hashRemoveTag = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (var kv in analyticalModelCatTable)
            {
                var elemlist = kv.Value.Where(p => p.IsValidObject).ToList();
                if (elemlist.Count < 1)
                {
                    hashRemoveTag.Add(kv.Key);
                }
            }
            foreach (var v in hashRemoveTag)
            {
                this.analyticalModelCatTable.Remove(v);
            }
            hashUnion.UnionWith(hashRemoveTag);

            var ResultList = hashUnion.ToList();
            return ResultList;
        }
        /// <summary>
        /// Files each new element by its runtime type. Loaded Revit link instances and categorized
        /// CAD imports are keyed by their type, replacing any instance already stored for that
        /// type. Other elements go under their top-level category if that root is annotation or
        /// analytical-model; elements of any other category type, or with no category, are ignored.
        /// </summary>
        public void AddEvent(IList<ElementId> ids, Document doc)
        {
            foreach (ElementId id in ids)
            {
                var elem = doc.GetElement(id);
                if (elem is RevitLinkInstance)
                {
                    if ((elem as RevitLinkInstance).GetLinkDocument() == null)
                    {
                        continue;
                    }
                    RevitLinkType link_type = doc.GetElement(elem.GetTypeId()) as RevitLinkType;
                    this.revitLinkTable[new FamilyTag(link_type.Name, link_type.Id.IntegerValue)] = elem;
                }
                else if (elem is ImportInstance)
                {
                    if (elem.Category == null)
                    {
                        continue;
                    }
                    Element link_type = doc.GetElement(elem.GetTypeId());
                    this.cadLinkTable[new FamilyTag(link_type.Name, link_type.Id.IntegerValue)] = elem;
                }
                else
                {
                    Category cat = elem.Category;
                    if (cat == null)
                    {
                        continue;
                    }
                    // Climbing to the root makes the key match the one the Filter methods store,
                    // so an element of a subcategory joins its parent's set.
                    while (cat.Parent != null)
                    {
                        cat = cat.Parent;
                    }
                    FamilyTag keytag = new FamilyTag(cat.Name, cat.Id.IntegerValue);
                    if (cat.CategoryType == CategoryType.AnalyticalModel)
                    {
                        if (this.analyticalModelCatTable.ContainsKey(keytag))
                        {
                            this.analyticalModelCatTable[keytag].Add(elem);
                            // Only when the category already had an entry is an existing
                            // SymbolVisibleTable value overwritten with 2; a newly created
                            // category entry leaves SymbolVisibleTable alone, and a missing key is
                            // never added.
                            if (this.SymbolVisibleTable.ContainsKey(keytag))
                            {
                                this.SymbolVisibleTable[keytag] = 2;
                            }
                        }
                        else
                        {
                            var hashset = new HashSet<Element>(ElementComparer.Comparer);
                            hashset.Add(elem);
                            this.analyticalModelCatTable.Add(keytag, hashset);
                        }
                    }
                    else if (cat.CategoryType == CategoryType.Annotation)
                    {
                        if (this.annotationCatTable.ContainsKey(keytag))
                        {
                            this.annotationCatTable[keytag].Add(elem);
                            if (this.SymbolVisibleTable.ContainsKey(keytag))
                            {
                                this.SymbolVisibleTable[keytag] = 2;
                            }
                        }
                        else
                        {
                            var hashset = new HashSet<Element>(ElementComparer.Comparer);
                            hashset.Add(elem);
                            this.annotationCatTable.Add(keytag, hashset);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// A null tag gives false; otherwise the result is true when any of the four tables holds
        /// the tag, whatever order they are checked in.
        /// </summary>
        public bool Contains(FamilyTag tag)
        {
            if (tag == null) return false;
            if (this.cadLinkTable.ContainsKey(tag)) return true;
            if (this.analyticalModelCatTable.ContainsKey(tag)) return true;
            if (this.revitLinkTable.ContainsKey(tag)) return true;
            if (this.annotationCatTable.ContainsKey(tag)) return true;
            return false;
        }

    }
}
