/*
 * Turns a checked element and its nearby parent-type elements into draw objects, and re-runs one
 * check on them to decide whether a result still holds. Convert resolves the element's document,
 * which is a linked file when the check object carries a document id, and converts the element. It
 * then finds elements of the element's parent types that both touch its bounding box and intersect
 * its geometry. Update builds a private database from that output and repeats only the result's
 * check kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Revit2GFCModel;
using GLDRevitAPI;
using RevitAnalyzer;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter;
using RevitAnalyzer.RevitConverter.Entity;
using RevitAnalyzer.RevitConverter.Converter;
using ModelCheck.GChecker;


namespace ModelCheck
{
    class GRelationshipProcessor : GProcessor
    {
        public override List<GDrawObject> Convert(CheckObject obj)
        {
            List<GDrawObject> drawObjs = new List<GDrawObject>();

            //此函数实现将Element转化为绘制对象
            Document doc = RevitModel.Current().CurDocument;
            // Stays identity for host elements; for linked ones it becomes the link instance's
            // total transform, which is passed to every converter along with the element.
            Transform trans = Transform.Identity;
            Element elem;

            // A positive Document is read as the element id of a RevitLinkInstance in the current
            // document; zero or below means the element lives in the host document.
            if (obj.Document > 0)
            {
                elem = doc.GetElement(new ElementId(obj.Document));
                // The exact type test rejects anything but a RevitLinkInstance; such ids, and
                // links with no loaded document, yield an empty list.
                if(elem == null || elem.GetType() != typeof(RevitLinkInstance))
                {
                    return drawObjs;
                }
                Document linkDoc = (elem as RevitLinkInstance).GetLinkDocument();
                if(linkDoc == null)
                {
                    return drawObjs;
                }
                doc = linkDoc;
                trans = (elem as RevitLinkInstance).GetTotalTransform();
            }

            Element source = doc.GetElement(new ElementId(obj.Id));
            if(source == null)
            {
                return drawObjs;
            }
            GCacheObject objeCache = new GCacheObject();
            // Only the first element type mapped from the GLD type is used, and the source's draw
            // objects go into the list before any neighbour's.
            objeCache.ElementType = GElementTypeConvertor.Current().ToElementType(obj.GLDType).First();
            objeCache.RvtEle = source;
            objeCache.Transform = trans;
            drawObjs.AddRange(GConvertExecutor.Instance().QueryConverter(objeCache.ElementType).Convert(objeCache));

            //添加父类
            IList<GElementType> parents = GCheckerRule.GetInstance().QueryParent(GElementTypeConvertor.Current().ToElementType(obj.GLDType).First());
            // Parent types are turned back into GLD type names because the model data filters
            // elements by those strings.
            IList<String> slParents = new List<String>();
            foreach(GElementType gType in parents)
            {
                slParents.Add(GElementTypeConvertor.Current().ToString(gType));
            }

            // The box is in the coordinates of doc, the same document the collector below
            // searches, so no transform is applied to it.
            BoundingBoxXYZ box = source.get_BoundingBox(null);
           
            //查找附近相关的父类构件。
            var datas = from e in RevitModel.Current().RevitDataCollection where e.UniqueID == obj.Document select e;
            // Neighbours are searched only when the model data holds an entry whose UniqueID
            // equals the element's document id; otherwise only the element itself is returned.
            if (datas.Count() > 0)
            {
                Revit2GFCModel.RevitData revitData = datas.First();
                IList<Element> parentElems = revitData.FilterElementByGLDType(slParents.ToArray());
                var parentIds = parentElems.Select(e => e.Id).ToList();
                FilteredElementCollector collector = new FilteredElementCollector(doc);

                Outline outline = new Outline(box.Min, box.Max);
                BoundingBoxIntersectsFilter boundFilter = new BoundingBoxIntersectsFilter(outline);
                BoundingBoxIsInsideFilter boundInsideFilter = new BoundingBoxIsInsideFilter(outline);

                // The exact geometry test runs after the cheaper bounding-box pass has narrowed
                // the candidates; the final step keeps only the ids of the parent-type elements
                // found above.
                ElementIntersectsElementFilter intersectFilter = new ElementIntersectsElementFilter(source);
                LogicalOrFilter intersectOrFilter = new LogicalOrFilter(new List<ElementFilter>() {
                        boundInsideFilter,
                        boundFilter
                    });
                IList<Element> eParents = 
                        collector.WherePasses(intersectOrFilter).WherePasses(intersectFilter).ToElements().Where(e => parentIds.Contains(e.Id)).ToList();
                // Each neighbour is converted with its own element type.
                foreach (Element parentElem in eParents)
                {
                    GCacheObject objeParentCache = new GCacheObject();
                    // Neighbour caches also carry the document id and the same link transform as
                    // the source.
                    objeParentCache.DocId = obj.Document;
                    objeParentCache.ElementType = GElementTypeConvertor.Current().ToElementType(
                        revitData.GetGLDType(parentElem)).First();
                    objeParentCache.RvtEle = parentElem;
                    objeParentCache.Transform = trans;
                    GConverter converterParent = GConvertExecutor.Instance().QueryConverter(objeParentCache.ElementType);
                    drawObjs.AddRange(converterParent.Convert(objeParentCache));
                }              

            }           

            return drawObjs;
        }

        public override bool Update(CheckResult result)
        {
            if (result.Perfect)
            {
                return true;
            }
            // A new database holding only this element and its neighbours keeps the re-check
            // limited to them.
            GDatabase cacheDb = new GDatabase();
            cacheDb.AddDrawObject(Convert(result.CurElement));
            // An element that is gone or yields nothing to draw has nothing left to check.
            if (cacheDb.DrawObjects.Count == 0)
            {
                return true;
            }
            // Convert lists the source's objects first, so index 0 is the source element whenever
            // its own conversion produced something.
            GDrawObject cacheDrawObj = cacheDb.DrawObjects[0];

            GObjectChecker objectChecker = GCheckerExecutor.Current().QueryChecker(cacheDrawObj.ElementType);
            // Only the result's own check kind is repeated; any finding means the problem remains
            // and Update returns false, while true means it is gone.
            IList<CheckResult> results = objectChecker.Check(cacheDrawObj, cacheDb, new CheckKind[] { result.CheckKind });

            if(results != null && results.Count > 0)
            {
                return false;
            }

            return true;
        }

    }
}
