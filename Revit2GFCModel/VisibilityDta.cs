/*
 * Builds four lookup tables from a Revit document, each keyed by FamilyTag: top-level annotation
 * categories, CAD import instances, Revit link instances whose documents are loaded, and top-level
 * analytical model categories. FilterData rebuilds all four from scratch, and FilterElements and
 * Contains only read them, so FilterData must run before either gives useful answers. After that,
 * AddEvent inserts newly added elements, while DeleteEvent and PropertyChangedEvent drop entries
 * whose elements no longer hold. SymbolVisibleTable and FloorVisibleTable are integer maps that
 * callers fill; within this class only AddEvent writes to SymbolVisibleTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCModel.Floor;
namespace Revit2GFCModel
{
    public class VisibilityDta
    {
        /// <summary>
        /// Annotation category that FilterAnnotationCat skips, compared by its raw integer id.
        /// </summary>
        private const int ExcludedAnnotationCategoryId = -2000301;
        /// <summary>
        /// Category collected after the annotation loop and stored under a tag built from its own
        /// name and id.
        /// </summary>
        private const int RevisionCategoryId = -2000051;

        /// <summary>
        /// AddEvent sets a value of 2 here when an element joins an existing category entry. The
        /// setter replaces the whole dictionary, so a dictionary supplied by a caller keeps its own
        /// comparer rather than FamilyTagComparer.
        /// </summary>
        private Dictionary<FamilyTag, int> _SymbolVisibleTable = new Dictionary<FamilyTag, int>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, int> SymbolVisibleTable
        {
            set { _SymbolVisibleTable = value; }
            get { return _SymbolVisibleTable; }
        }
        /// <summary>
        /// Integer per floor, with keys matched through GFloorInfoComparer; this class never reads
        /// or writes it.
        /// </summary>
        private Dictionary<GFloor, int> _FloorVisibleTable = new Dictionary<GFloor, int>(GFloorInfoComparer.Comparer);
        public Dictionary<GFloor, int> FloorVisibleTable
        {
            set { _FloorVisibleTable = value; }
            get { return _FloorVisibleTable; }
        }


        /// <summary>
        /// Maps a top-level annotation category to its non-type elements. An entry exists only
        /// while FilterData or AddEvent has placed at least one element in it.
        /// </summary>
        private Dictionary<FamilyTag, HashSet<Element>> annotationCatTable = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, HashSet<Element>> AnnotationCatTable { get { return annotationCatTable; } }

        /// <summary>
        /// Key is the import's type (type name plus type id). Several instances of one type
        /// collapse into one entry that holds whichever instance was stored last.
        /// </summary>
        private Dictionary<FamilyTag, Element> cadLinkTable = new Dictionary<FamilyTag, Element>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, Element> CADLinkTable { get { return cadLinkTable; } }

        /// <summary>
        /// Key is the link's type. As with CAD imports, each type keeps only one instance.
        /// </summary>
        private Dictionary<FamilyTag, Element> revitLinkTable = new Dictionary<FamilyTag, Element>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, Element> RevitLinkTable { get { return revitLinkTable; } }

        private Dictionary<FamilyTag, HashSet<Element>> analyticalModelCatTable = new Dictionary<FamilyTag, HashSet<Element>>(FamilyTagComparer.Comparer);
        public Dictionary<FamilyTag, HashSet<Element>> AnalyticalModelCatTable { get { return analyticalModelCatTable; } }

        /// <summary>
        /// Clears and refills annotationCatTable by visiting every category in the document
        /// settings and collecting the instances of each category's top-level parent.
        /// </summary>
        private void FilterAnnotationCat(Document doc)
        {
            annotationCatTable.Clear();
            foreach (Category objCate in doc.Settings.Categories)
            {
                Category annotation = objCate;
                if (annotation.CategoryType != CategoryType.Annotation)
                    continue;
                if (annotation.Id.IntegerValue == ExcludedAnnotationCategoryId) 
                    continue;
                // Climbs to the root category so that subcategories collapse onto their parent. A
                // parent with several subcategories is collected again for each one, and each pass
                // overwrites the same entry with the same set.
                while (annotation.Parent != null)
                {
                    annotation = annotation.Parent;
                }
                if (annotation == null)
                    continue;
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                // The cast assumes the category id equals a BuiltInCategory value.
                collector.OfCategory((BuiltInCategory)annotation.Id.IntegerValue).WhereElementIsNotElementType();
                // ElementComparer removes duplicate elements that the collector returns.
                HashSet<Element> elements = new HashSet<Element>(ElementComparer.Comparer);
                elements.UnionWith(collector.ToElements());
                // Categories without instances get no entry, so Contains returns false for them.
                if (elements.Count > 0)
                {
                    FamilyTag tag = new FamilyTag(annotation.Name, annotation.Id.IntegerValue);
                    annotationCatTable[tag] = elements;
                }
            }
            // The revision category is collected directly by its id rather than through the
            // category loop.
            Category revisionCat = doc.Settings.Categories.get_Item((BuiltInCategory)RevisionCategoryId);
            FilteredElementCollector setCollector = new FilteredElementCollector(doc);
            setCollector.OfCategory((BuiltInCategory)RevisionCategoryId).WhereElementIsNotElementType();
            HashSet<Element> clouds = new HashSet<Element>(ElementComparer.Comparer);
            clouds.UnionWith(setCollector.ToElements());
            if (clouds.Count > 0)
            {
                FamilyTag tag = new FamilyTag(revisionCat.Name, revisionCat.Id.IntegerValue);
                annotationCatTable[tag] = clouds;
            }
        }
        /// <summary>
        /// Clears and refills cadLinkTable with ImportInstance elements, keyed by their type
        /// element.
        /// </summary>
        private void FilterCADLink(Document doc)
        {
            cadLinkTable.Clear();
            FilteredElementCollector setcollector = new FilteredElementCollector(doc);
            setcollector.OfClass(typeof(ImportInstance)).WhereElementIsNotElementType();
            HashSet<Element> cadElements = new HashSet<Element>(ElementComparer.Comparer);
            cadElements.UnionWith(setcollector.ToElements());
            foreach (Element obj in cadElements)
            {
                // Imports that have no category are left out of the table.
                if (obj.Category == null)
                    continue;
                // The key comes from the type element, not the instance, so instances that share a
                // type share a key.
                Element typeObj = doc.GetElement(obj.GetTypeId());
                cadLinkTable[new FamilyTag(typeObj.Name, typeObj.Id.IntegerValue)] = obj;
            }
        }

        /// <summary>
        /// Clears and refills revitLinkTable with RevitLinkInstance elements, keyed by their type
        /// element.
        /// </summary>
        private void FilterRevitLink(Document doc)
        {
            revitLinkTable.Clear();
            FilteredElementCollector setcollector = new FilteredElementCollector(doc);
            setcollector.OfClass(typeof(RevitLinkInstance)).WhereElementIsNotElementType();
            HashSet<Element> revitElements = new HashSet<Element>(ElementComparer.Comparer);
            revitElements.UnionWith(setcollector.ToElements());
            foreach (Element obj in revitElements)
            {
                // Links whose linked document is not loaded are skipped.
                if ((obj as RevitLinkInstance).GetLinkDocument() == null)
                    continue;
                Element typeObj = doc.GetElement(obj.GetTypeId());
                revitLinkTable[new FamilyTag(typeObj.Name, typeObj.Id.IntegerValue)] = obj;
            }
        }

        /// <summary>
        /// Works like FilterAnnotationCat for analytical model categories, but with no excluded id
        /// and no extra category added after the loop.
        /// </summary>
        private void FilterAnalyticalModel(Document doc)
        {
            analyticalModelCatTable.Clear();
            foreach (Category objCate in doc.Settings.Categories)
            {
                Category annotation = objCate;
                if (annotation.CategoryType != CategoryType.AnalyticalModel)
                    continue;
                while (annotation.Parent != null)
                {
                    annotation = annotation.Parent;
                }
                if (annotation == null)
                    continue;
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                collector.OfCategory((BuiltInCategory)annotation.Id.IntegerValue).WhereElementIsNotElementType();
                HashSet<Element> elements = new HashSet<Element>(ElementComparer.Comparer);
                elements.UnionWith(collector.ToElements());
                if (elements.Count > 0)
                {
                    FamilyTag tag = new FamilyTag(annotation.Name, annotation.Id.IntegerValue);
                    analyticalModelCatTable[tag] = elements;
                }
            }
        }

        /// <summary>
        /// Each helper clears its own table first, so every call replaces all earlier content.
        /// SymbolVisibleTable and FloorVisibleTable are left untouched.
        /// </summary>
        public void FilterData(Document doc)
        {
            FilterAnnotationCat(doc);
            FilterCADLink(doc);
            FilterAnalyticalModel(doc);
            FilterRevitLink(doc);
        }
        /// <summary>
        /// Returns a new set, empty when the tag appears in no table. When a tag appears in more
        /// than one table, the first match wins, in this order: Revit link, CAD link, annotation,
        /// analytical model. Link tables yield one element and category tables yield all of theirs.
        /// </summary>
        public HashSet<Element> FilterElements(FamilyTag tag)
        {
            HashSet<Element> elements = new HashSet<Element>(ElementComparer.Comparer);
            if (revitLinkTable.ContainsKey(tag))
            {
                elements.Add(revitLinkTable[tag]);
            }
            else if (cadLinkTable.ContainsKey(tag))
            {
                elements.Add(cadLinkTable[tag]);
            }
            else if (annotationCatTable.ContainsKey(tag))
            {
                elements.UnionWith(annotationCatTable[tag]);
            }
            else if (analyticalModelCatTable.ContainsKey(tag))
            {
                elements.UnionWith(analyticalModelCatTable[tag]);
            }
            return elements;
        }
        public void NameChangedEvent(IList<ElementId> ids, Document doc)
        {
        }
        /// <summary>
        /// Ignores ids and rescans the whole revitLinkTable. Tags are gathered first and removed
        /// afterwards because removing from a Dictionary while enumerating it throws
        /// InvalidOperationException.
        /// </summary>
        public void PropertyChangedEvent(IList<ElementId> ids, Document doc)
        {
            //For now only check al revit link instance
            HashSet<FamilyTag> errorset = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (KeyValuePair<FamilyTag, Element> pair in revitLinkTable)
            {
                // IsValidObject is false once the element has been deleted from the document.
                if (!pair.Value.IsValidObject)
                {
                    errorset.Add(pair.Key);
                }
                else if (pair.Value is RevitLinkInstance)
                {
                    RevitLinkInstance instance = pair.Value as RevitLinkInstance;
                    if (instance.GetLinkDocument() == null)
                    {
                        errorset.Add(pair.Key);
                    }
                }
            }
            foreach (FamilyTag tag in errorset)
            {
                revitLinkTable.Remove(tag);
            }
        }
        /// <summary>
        /// Applies the same validity test to all four tables in turn and returns every tag it
        /// removed. For example, a deleted link plus an emptied annotation category yields two
        /// tags.
        /// </summary>
        public List<FamilyTag> DeleteEvent(IList<ElementId> ids, Document doc, bool bModify = false)
        {
            //For now only check revit link, cad link, analyticalmodel category and annotation category
            HashSet<FamilyTag> errorset = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            HashSet<FamilyTag> innerErrorset = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (KeyValuePair<FamilyTag, Element> pair in revitLinkTable)
            {
                if (!pair.Value.IsValidObject)
                {
                    innerErrorset.Add(pair.Key);
                }
                else if (pair.Value is RevitLinkInstance)
                {
                    RevitLinkInstance instance = pair.Value as RevitLinkInstance;
                    if (instance.GetLinkDocument() == null)
                    {
                        innerErrorset.Add(pair.Key);
                    }
                }
            }

            foreach (FamilyTag tag in innerErrorset)
            {
                revitLinkTable.Remove(tag);
            }
            errorset.UnionWith(innerErrorset);
            // A fresh set for each table ensures that removals only touch the table that was
            // checked. Otherwise a CAD tag equal to a removed link tag would also be dropped.
            innerErrorset = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (KeyValuePair<FamilyTag, Element> pair in cadLinkTable)
            {
                // A CAD entry is also dropped once its category becomes null, which matches the
                // filter used when the table was built.
                if (!pair.Value.IsValidObject || pair.Value.Category == null)
                {
                    innerErrorset.Add(pair.Key);
                }
            }
            foreach (FamilyTag tag in innerErrorset)
            {
                cadLinkTable.Remove(tag);
            }
            errorset.UnionWith(innerErrorset);
            innerErrorset = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (KeyValuePair<FamilyTag, HashSet<Element>> pair in annotationCatTable)
            {
                // A category entry survives while at least one of its elements is valid, and
                // invalid members stay in its set. For example, a set of 3 elements with 2 deleted
                // is kept with all 3.
                List<Element> elements = pair.Value.Where(p=>p.IsValidObject).ToList();
                if(elements.Count<1)
                {
                    innerErrorset.Add(pair.Key);
                }
            }
            foreach (FamilyTag tag in innerErrorset)
            {
                annotationCatTable.Remove(tag);
            }
            errorset.UnionWith(innerErrorset);

            innerErrorset = new HashSet<FamilyTag>(FamilyTagComparer.Comparer);
            foreach (KeyValuePair<FamilyTag, HashSet<Element>> pair in analyticalModelCatTable)
            {
                List<Element> elements = pair.Value.Where(p => p.IsValidObject).ToList();
                if (elements.Count < 1)
                {
                    innerErrorset.Add(pair.Key);
                }
            }
            foreach (FamilyTag tag in innerErrorset)
            {
                analyticalModelCatTable.Remove(tag);
            }
            errorset.UnionWith(innerErrorset);

            return errorset.ToList();
        }
        /// <summary>
        /// Sorts each new element into a table using the same rules as the Filter methods. An entry
        /// for the same link or import type is overwritten.
        /// </summary>
        public void AddEvent(IList<ElementId> ids, Document doc)
        {
            foreach(ElementId id in ids)
            {
                Element element = doc.GetElement(id);
                if(element is RevitLinkInstance)
                {
                    if ((element as RevitLinkInstance).GetLinkDocument() == null)
                        continue;
                    Element typeObj = doc.GetElement(element.GetTypeId());
                    revitLinkTable[new FamilyTag(typeObj.Name, typeObj.Id.IntegerValue)] = element;
                }
                else if(element is ImportInstance)
                {
                    if (element.Category == null)
                        continue;
                    Element typeObj = doc.GetElement(element.GetTypeId());
                    cadLinkTable[new FamilyTag(typeObj.Name, typeObj.Id.IntegerValue)] = element;
                }
                else
                {
                    // Elements of any other kind are grouped by their root category, and only
                    // analytical model and annotation categories are stored.
                    Category category = element.Category;
                    if (category == null)
                        continue;
                    while(category.Parent!=null)
                    {
                        category = category.Parent;
                    }
                    FamilyTag tag = new FamilyTag(category.Name, category.Id.IntegerValue);
                    if(category.CategoryType == CategoryType.AnalyticalModel)
                    {
                        if(analyticalModelCatTable.ContainsKey(tag))
                        {
                            analyticalModelCatTable[tag].Add(element);
                            // Growing an existing entry resets the symbol value to 2. A newly
                            // created entry leaves SymbolVisibleTable unchanged.
                            if(SymbolVisibleTable.ContainsKey(tag))
                            {
                                SymbolVisibleTable[tag] = 2;
                            }
                        }
                        else
                        {
                            HashSet<Element> elements = new HashSet<Element>(ElementComparer.Comparer);
                            elements.Add(element);
                            analyticalModelCatTable.Add(tag,elements);
                        }
                    }
                    else if(category.CategoryType == CategoryType.Annotation)
                    {
                        if (annotationCatTable.ContainsKey(tag))
                        {
                            annotationCatTable[tag].Add(element);
                            if (SymbolVisibleTable.ContainsKey(tag))
                            {
                                SymbolVisibleTable[tag] = 2;
                            }
                        }
                        else
                        {
                            HashSet<Element> elements = new HashSet<Element>(ElementComparer.Comparer);
                            elements.Add(element);
                            annotationCatTable.Add(tag, elements);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A null tag returns false before any dictionary lookup, which would throw on a null key.
        /// Otherwise the result is true if any of the four tables holds the tag.
        /// </summary>
        public bool Contains(FamilyTag tag) 
        {
            if (tag == null)
                return false;
            if (cadLinkTable.ContainsKey(tag))
                return true;
            if (analyticalModelCatTable.ContainsKey(tag))
                return true;
            if (revitLinkTable.ContainsKey(tag))
                return true;
            if (annotationCatTable.ContainsKey(tag))
                return true;
            return false;
        }
    }
}
