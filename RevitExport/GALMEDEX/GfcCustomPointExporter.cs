/*
 * Exports Revit elements as custom point entities that carry a solid body, an insertion point and
 * a rotation. createEntity names each point from elementTypeID, the family name and the element
 * name. exportElement sends it through GfcCustomPointEdo2ElementMap, a static cache keyed by
 * GfcCustomPointComparer, so points with equal names share one written index. exportShape builds
 * the body from the element's fine-detail solids after moving them by the RevitData transform, and
 * ClearEdoMap resets the cache.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;


using System.Windows;

using Revit2GFCModel;
using Revit2GFCWriterGQI;
using RevitGeometryUtil;


namespace RevitExport.GALMEDEX
{
    class GfcCustomPointEdo2ElementMap
    {
        private static GfcCustomPointComparer GfcCustomPointComparer = new GfcCustomPointComparer();

        private static Dictionary<NGfc2CustomPoint, int> dicCustomPointIndex = new Dictionary<NGfc2CustomPoint, int>(GfcCustomPointComparer);

        /// <summary>
        /// Looks the point up through the name comparer. On a miss it writes the point and stores
        /// the index, so repeats return the first index without another write.
        /// </summary>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            NGfc2CustomPoint curEntity = entity as NGfc2CustomPoint;
            if (dicCustomPointIndex.ContainsKey(curEntity))
            {
                return dicCustomPointIndex[curEntity];
            }
            else
            {
                int index = RevitWriter.WriteEntity(curEntity);
                dicCustomPointIndex.Add(curEntity, index);
                return index;
            }
        }

        public static void Clear()
        {
            dicCustomPointIndex.Clear();
        }
    }

    class GfcCustomPointExporter : GfcHostRelaionPointExporter
    {
        /// <summary>
        /// Supplies the transform that exportShape applies. Only the RevitData constructor sets it,
        /// so exportShape needs an exporter built that way.
        /// </summary>
        protected RevitData curData;

        public int elementTypeID { get; set; }

        public string strNORMERIXType { get; set; }

         public override string NORMERIXType 
         {
             get
             {
                 return strNORMERIXType;
             }
         }

        static Dictionary<string, int> oElementNames = new Dictionary<string, int>();

        public GfcCustomPointExporter(RevitData oData)
        {
            curData = oData;
        }

        /// <summary>
        /// Passes the extend and host index to the base exporter; curData stays unset on this path.
        /// </summary>
        public GfcCustomPointExporter(MEPCurveExtend element, int host)
            :base(element,host)
        {

        }

        protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
        {
            if (element == null) return null;

            NGfc2CustomPoint customPoint = new NGfc2CustomPoint();

            string elementCategory = element.Category.Name;
            string elementFamily = RevitModel.Family(element).Name;
            string elementName = element.Name;
            // The parts are joined by "@$&": elementTypeID 5, family "Desk" and name "Large" give
            // "5@$&Desk@$&Large". Because the cache compares names, elements that agree in all
            // three map to one point entity.
            customPoint.setName(RevitWriter.WriteString(elementTypeID + "@$&" + elementFamily + "@$&" + elementName));
            // The Revit element id is stored as the owner of the point.
            customPoint.setOwnerID(element.Id.IntegerValue);

            return customPoint;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcCustomPointEdo2ElementMap.FindEdoElement(entity);
        }

        protected override int exportShape(Autodesk.Revit.DB.Element element)
        {
            NGfc2CustomPointShape customPointShape = new NGfc2CustomPointShape();
            Options options = new Options();
            options.DetailLevel = ViewDetailLevel.Fine;

            // For openings, non-visible geometry is requested too, so hidden solids are collected
            // as well.
            if (element is Opening)
            {
                options.IncludeNonVisibleObjects = true;
            }

            // Geometry is moved by curData.Transform before collection, so the body is built in
            // the transformed coordinates.
            GeometryElement geomElement = element.get_Geometry(options).GetTransformed(curData.Transform);

            List<Solid> vecSolid = new List<Solid>();
            List<Mesh> vecMesh = new List<Mesh>();

            GeometryUtil.CollectSolidAndMesh(geomElement, ref vecSolid, ref vecMesh);

            // Only solids feed the body. When there are none, or GetBrepBody returns -1, the shape
            // is written without a body.
            if (vecSolid.Count > 0)
            {
                int nFamilyTempleteBody = BrepGQI.BrepGeometry.GetBrepBody(new GfcWriter() { m_Writer = RevitWriter.g_Writer }, vecSolid);
                if (nFamilyTempleteBody != -1)
                    customPointShape.setBody(nFamilyTempleteBody);
            }

            double dAngle = 0;
            Location location = element.Location;
            if (location is LocationPoint)
            {
                // The angle stays 0 when the element has no point location or when reading
                // Rotation throws.
                try
                {
                    dAngle = (location as LocationPoint).Rotation;
                }
                catch
                {
                }
            }
            XYZ oInsertPt = GetInsetPt(element);
            customPointShape.setAngle(dAngle);
            customPointShape.setLocalCoordinate(RevitWriter.GetCoordinate3d());
            customPointShape.setInsertPt(RevitWriter.WritePoint2d(oInsertPt));
            // The shape is written unmirrored, with the insertion point from the base class's
            // GetInsetPt.
            customPointShape.setMirrorFlag(false);

            return RevitWriter.WriteEntity(customPointShape);
        }

        public override void ClearEdoMap()
        {
            GfcCustomPointEdo2ElementMap.Clear();
        }
    }
}
