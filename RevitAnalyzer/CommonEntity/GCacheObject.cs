/*
 * Wraps a Revit element with its document id, element type and a placement transform, and lazily
 * derives its geometry and an axis-aligned outline. GetOutline calls GetGeometryObjects. That
 * method either flattens the preset Geometry or, when none is set, calls CollectSolidAndMesh to
 * read fine-detail geometry from the element or its curtain panels and mullions, moved by
 * Transform. Both results are cached on first call, so Geometry, RvtEle and Transform should be
 * set before either runs.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCOperation;
using Revit2GFCModel;
using System.Linq;
using RevitAnalyzer.RevitMonitor.Entity;
using RevitAnalyzer.RevitConverter.Entity;

namespace RevitAnalyzer.CommonEntity
{
    public class GCacheObject
    {
        #region 成员变量

        private Outline _outline = null;
        /// <summary>
        /// Each instance gets its own copy of the identity transform, so geometry is collected
        /// unmoved unless a transform is assigned.
        /// </summary>
        private Transform _transform = new Transform(Transform.Identity);
        private UniqueIdentifier _identify = null;
        private List<GeometryObject> _GeObjects = null;

        #endregion 成员变量

        #region 构造函数

        public GCacheObject(GElementType elementType)
        {
            ElementType = elementType;
        }

        public GCacheObject()
        {
        }
        #endregion 构造函数

        public Element RvtEle { set; get; }
        public GElementType ElementType { set; get; }
        /// <summary>
        /// IsValid treats -1 as "skip the document lookup".
        /// </summary>
        public int DocId { set; get; }

        /// <summary>
        /// When set, GetGeometryObjects reads solids and meshes from it directly, and Transform is
        /// not applied to them.
        /// </summary>
        public GeometryElement Geometry { set; get; }

        public object Tag { set; get; }

        public Transform Transform { get { return _transform; } set { _transform = value; } }

        /// <summary>
        /// Returns _identify when it is set; otherwise it builds a new UniqueIdentifier from DocId
        /// and RvtEle's integer id on every call.
        /// </summary>
        public virtual UniqueIdentifier GetIdentify()
        {
            if (_identify != null)
            {
                return _identify;
            }
            else
            {
                return new UniqueIdentifier(this);
            }
        }
        /// <summary>
        /// Returns false when DocId is not -1 and no valid element with that id exists in the
        /// current document, or when RvtEle itself is no longer a valid object.
        /// </summary>
        public bool IsValid()
        {
            // 刷新文档后RvtEle失效
            if (DocId != -1)
            {
                ElementId id = new ElementId(DocId);
                Element ele = RevitModel.Current().CurDocument.GetElement(id);
                if (ele == null || ele.IsValidObject == false)
                {
                    return false;
                }
            }
            if (!RvtEle.IsValidObject)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Comparison delegate for List&lt;T&gt;.Sort that orders ascending by ElementType.
        /// </summary>
        public static int CompareByElementType(GCacheObject x, GCacheObject y)
        {
            if (x.ElementType < y.ElementType)
            {
                return -1;
            }
            if (x.ElementType == y.ElementType)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Fills the cache once. Each solid is split with SolidUtils.SplitVolumes, so every
        /// disjoint volume becomes its own entry, and the meshes follow. For example, one solid
        /// with two separate lumps plus one mesh gives three entries. An element with no geometry
        /// caches an empty list.
        /// </summary>
        public List<GeometryObject> GetGeometryObjects()
        {
            if (_GeObjects != null)
            {
                return _GeObjects;
            }
            _GeObjects = new List<GeometryObject>();
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshes = new List<Mesh>();
            if (Geometry != null)
            {
                GeometryUtil.CollectSolidAndMesh(Geometry, ref solids, ref meshes, false);
            }
            else
            {
                CollectSolidAndMesh(this, ref solids, ref meshes);
            }
            foreach (Solid s in solids)
            {
                _GeObjects.AddRange(SolidUtils.SplitVolumes(s));
            }
            _GeObjects.AddRange(meshes);
            return _GeObjects;
        }

        /// <summary>
        /// Collects ids for curtain-grid hosts: every grid's panels and mullions for curtain
        /// systems and for footprint or extrusion roofs with grids, and the wall grid's panels and
        /// mullions for curtain walls. Any other element contributes its own id.
        /// </summary>
        public static void CollectSolidAndMesh(GCacheObject obj, ref List<Solid> solids, ref List<Mesh> meshes)
        {
            List<ElementId> idList = new List<ElementId>();
            if (obj.RvtEle is CurtainSystem)
            {
                CurtainSystem cs = obj.RvtEle as CurtainSystem;
                foreach (CurtainGrid grid in cs.CurtainGrids)
                {
                    idList.AddRange(grid.GetPanelIds());
                    idList.AddRange(grid.GetMullionIds());
                }
            }
            else if (obj.RvtEle is Wall)
            {
                Wall wall = obj.RvtEle as Wall;
                if (wall.WallType.Kind == WallKind.Curtain)
                {
                    idList.AddRange(wall.CurtainGrid.GetPanelIds());
                    idList.AddRange(wall.CurtainGrid.GetMullionIds());
                }
            }
            else if (obj.RvtEle is FootPrintRoof)
            {
                var roof = obj.RvtEle as FootPrintRoof;
                if (roof.CurtainGrids != null && roof.CurtainGrids.Size > 0)
                {
                    foreach (CurtainGrid grid in roof.CurtainGrids)
                    {
                        idList.AddRange(grid.GetPanelIds());
                        idList.AddRange(grid.GetMullionIds());
                    }
                }
            }
            else if (obj.RvtEle is ExtrusionRoof)
            {
                var roof = obj.RvtEle as ExtrusionRoof;
                if (roof.CurtainGrids != null && roof.CurtainGrids.Size > 0)
                {
                    foreach (CurtainGrid grid in roof.CurtainGrids)
                    {
                        idList.AddRange(grid.GetPanelIds());
                        idList.AddRange(grid.GetMullionIds());
                    }
                }
            }
            else
            {
                idList.Add(obj.RvtEle.Id);
            }

            IList<Element> refPanelEleList = new List<Element>();
            foreach (ElementId id in idList)
            {
                refPanelEleList.Add(obj.RvtEle.Document.GetElement(id));
            }
            // Hosts that contributed no ids fall back to the element's own geometry, for example a
            // non-curtain wall, a roof without grids or a curtain system with no grids.
            if (refPanelEleList.Count == 0)
            {
                refPanelEleList.Add(obj.RvtEle);
            }
            foreach (Element panelEle in refPanelEleList)
            {
                // Each element gets fresh fine-detail options, and non-visible objects are
                // included for openings, doors and windows.
                Options op = new Options();
                op.DetailLevel = ViewDetailLevel.Fine;
                if (panelEle is Opening || obj.ElementType == GElementType.Openning || 
                    obj.ElementType == GElementType.Door || obj.ElementType == GElementType.Window)
                {
                    op.IncludeNonVisibleObjects = true;
                }
                GeometryElement geoObj = panelEle.get_Geometry(op);
                // For family instances, the get_Geometry result is replaced by the family's
                // original geometry placed with the instance's total transform.
                if (panelEle is FamilyInstance)
                {
                    FamilyInstance fi = panelEle as FamilyInstance;
                    geoObj = fi.GetOriginalGeometry(op);
                    geoObj = geoObj.GetTransformed(fi.GetTotalTransform());
                }
                if (geoObj != null)
                {
                    // obj.Transform is applied last, on top of any instance transform, before
                    // appending to the caller's lists.
                    GeometryElement transObj = geoObj.GetTransformed(obj.Transform);
                    GeometryUtil.CollectSolidAndMesh(transObj, ref solids, ref meshes, false);
                }
            }
        }

        /// <summary>
        /// Builds an axis-aligned box over every solid from GetGeometryObjects and caches it on
        /// first call; meshes do not contribute.
        /// </summary>
        public Outline GetOutline()
        {
            if( _outline != null )
            {
                return _outline;
            }
            IList<GeometryObject> geos = GetGeometryObjects();
            if (_outline != null)
            {
                return _outline;
            }

            List<double> xList = new List<double>();
            List<double> yList = new List<double>();
            List<double> zList = new List<double>();
            // 调用solid.GetBoundingBox()可以得到一个体的整体包围盒，
            // 但是如果是多个体组合而成的复杂构件，会导致包围盒过大
            foreach (GeometryObject geo in geos)
            {
                if (geo is Solid)
                {
                    Solid solid = geo as Solid;
                    BoundingBoxXYZ boundingBox = solid.GetBoundingBox();
                    // A solid's box is expressed in its own frame, so Min and Max are mapped
                    // through its Transform into model coordinates.
                    XYZ min = boundingBox.Transform.OfPoint(boundingBox.Min);
                    XYZ max = boundingBox.Transform.OfPoint(boundingBox.Max);
                    xList.Add(min.X);
                    yList.Add(min.Y);
                    zList.Add(min.Z);
                    xList.Add(max.X);
                    yList.Add(max.Y);
                    zList.Add(max.Z);
                    boundingBox.Dispose();
                }
            }
            // With no solids (meshes only, or no geometry), the outline falls back to the
            // element's model bounding box (null view), moved by Transform.
            if (xList.Count < 1)
            {
                BoundingBoxXYZ da = RvtEle.get_BoundingBox(null);
                _outline = new Outline(Transform.OfPoint(da.Min), Transform.OfPoint(da.Max));
            }
            else
            {
                // Sorting makes First the minimum and Last the maximum per axis. For example,
                // solids spanning x 0..2 and 5..7 give 0,2,5,7 and an outline from x 0 to 7.
                xList.Sort();
                yList.Sort();
                zList.Sort();
                _outline = new Outline(new XYZ(xList.First(), yList.First(), zList.First()),
                    new XYZ(xList.Last(), yList.Last(), zList.Last()));
            }
            
            return _outline;
        }
    }

}
