/*
 * Base for exporters that turn one Revit element into GFC entities. Export runs a fixed sequence
 * of overridable steps: createEntity builds the entity, exportElement writes the element
 * definition, exportShape writes geometry whose index goes onto the entity, and exportEdo writes
 * the entity and ties it to a floor. A RelDefinesByElement then links the element and edo indices.
 * Any exception becomes an entry in the export report, and each run is counted per NORMERIXType in
 * a table shared by all exporters. Static helpers read in-place family status, insert points, sub
 * types and dash-separated name parts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCControls;
using ModelCheck;
namespace RevitExport.GALMEDEX
{
    public class GfcEntityExporter
    {
        /// <summary>
        /// Stays -1 until exportEdo runs; GetEdoIndex returns it.
        /// </summary>
        protected int edoIndex = -1;
        /// <summary>
        /// Static, so counts from every exporter instance accumulate in one table keyed by
        /// NORMERIXType.
        /// </summary>
        public static Dictionary<string, int> normerixTypeCountTable = new Dictionary<string, int>();
        public GfcEntityExporter()
        {
            NGfcEdoElementManager.Register(this);
        }
        public virtual string NORMERIXType
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Follows element, type, family symbol and family; a missing type, a type that is not a
        /// family symbol, or any exception gives false.
        /// </summary>
        public static bool IsInPlaceModel(Element element)
        {
            bool bRet = false;
            try
            {
                ElementId eletypeId = element.GetTypeId();
                if (ElementId.InvalidElementId != eletypeId)
                {
                    ElementType pElemType = element.Document.GetElement(eletypeId) as ElementType;
                    if (null != pElemType && (pElemType is FamilySymbol))
                    {
                        Family pFamily = (pElemType as FamilySymbol).Family;
                        if (null != pFamily)
                        {
                            bRet = pFamily.IsInPlace;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return bRet;
        }

        /// <summary>
        /// 获取GLDType的次级分类
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetSubNormerixType(Revit2GFCModel.RevitData data, Element element)
        {
            string subNormerixType = "";
            //族类型名，而非族名

            Revit2GFCModel.FamilyTag tag = Revit2GFCCore.ElementTransformation.ElementTransUtility.GetFamilyTag(data, element);
            // Returns empty when the element has no family tag or the tag has no entry in the
            // transformation data; otherwise returns that entry's OriginalMaterial.
            if (tag != null && data.ElementTransData.ContainsKey(tag))
            {
                subNormerixType = data.ElementTransData[tag].OriginalMaterial;
            }
            return subNormerixType;
        }

        public static bool GetInPlaceModelInsertPoint(Element element, ref XYZ insertPt)
        {
            bool bRet = false;
            try
            {
                // Passing null asks for the model bounding box. The point takes the box centre in
                // X and Y but the box bottom in Z: a box from (0,0,1) to (4,2,3) gives (2,1,1).
                // With no box, insertPt keeps its input and false is returned.
                BoundingBoxXYZ curBox = element.get_BoundingBox(null);
                if (null != curBox)
                {
                    XYZ insertXYZ = GeometryUtil.MidPoint(curBox.Max, curBox.Min);
                    insertPt = new XYZ(insertXYZ.X, insertXYZ.Y, curBox.Min.Z);
                    bRet = true;
                }
            }
            catch (Exception)
            {
            }
            return bRet;
        }

        public void Export(Element element)
        {
            // Built before the try so the failure report can name the category, family and type of
            // the element.
            string sElemTypePath = Revit2GFCCore.RevitController.Category(element).Name + "\\" + Revit2GFCCore.RevitController.Family(element).Name + "\\"
                + Revit2GFCCore.RevitController.ElementType(element).Name;//元素的3d路径    
            initialize();
            try
            {
                NGfc2Entity entity = createEntity(element);
                // Returning here still runs the finally block, so the type is counted, but
                // finalize below is skipped.
                if (entity == null) return;
                int elementIndex = exportElement(entity);
                int shapeIndex = exportShape(element);
                // The shape index is set before exportEdo, which is where the base writes the
                // entity, so the written entity carries it.
                entity.setShape(shapeIndex);
                int edoElementIndex = exportEdo(element, entity);
                NGfc2RelDefinesByElement elementRel = new NGfc2RelDefinesByElement();
                elementRel.setRelatingElement(elementIndex);
                elementRel.addRelatedObjects(edoElementIndex);
                RevitWriter.WriteEntity(elementRel);
            }
            catch (Exception e)
            {
                CheckResult checkResult = new CheckResult();
                checkResult.Content = "The element body does not meet the conversion requirements";
                checkResult.GLDType = this.NORMERIXType;
                // Elements from linked documents are reported as not locatable.
                checkResult.CanLocation = element.Document.IsLinked == false;
                checkResult.Descript = "RevitID:" + element.Id.ToString() + "(" + sElemTypePath + ")" + e.Message;
                checkResult.CurElement = new CheckObject(element.Id.IntegerValue, -1, checkResult.GLDType);
                ExportReportUtil.AddResult(checkResult);

                Trace.TraceWarning("exporter::Type Name = {0}", this.GetType().Name);
                Trace.TraceWarning("exporter::{0},{1}", e.Message, element.Id.IntegerValue);
            }
            finally
            {
                // Counts every attempt, failed ones included.
                if (normerixTypeCountTable.ContainsKey(this.NORMERIXType))
                    ++normerixTypeCountTable[this.NORMERIXType];
                else
                    normerixTypeCountTable[this.NORMERIXType] = 1;
            }
            finalize();
        }
        public virtual NGfc2EdgeInfo createEdgeInfo(string sParam)
        {
            return null;
        }
        public virtual void initialize() { }
        public virtual void finalize() { }
        protected virtual NGfc2Entity createEntity(Element element)
        {
            return null;
        }
        protected virtual int exportElement(NGfc2Entity entity)
        {
            return -1;
        }
        protected virtual int exportEdo(Element element, NGfc2Entity entity)
        {
            // Writes the entity, aggregates it under the floor found for the element, and keeps
            // the index for GetEdoIndex.
            if (element == null) return -1;
            int edoFloorType = NGFCFloorManager.FindFloor(element);
            int edoIndex = RevitWriter.WriteEntity(entity);
            NGfc2RelAggregates edo2FloorRel = new NGfc2RelAggregates();
            edo2FloorRel.setRelatingObject(edoFloorType);
            edo2FloorRel.addRelatedObjects(edoIndex);
            RevitWriter.WriteEntity(edo2FloorRel);
            this.edoIndex = edoIndex;
            return edoIndex;
        }
        protected virtual int exportShape(Element pElement)
        {
            return -1;
        }
        public int GetEdoIndex()
        {
            return edoIndex;
        }
        public virtual void ClearEdoMap()
        {

        }

        const char DIVISION = '-';
        /// <summary>
        /// Splits on '-' and returns the part at index, or empty when index is past the end:
        /// "A-B-C" with 1 gives "B", with 5 gives empty. A negative index makes the list indexer
        /// throw.
        /// </summary>
        public static string FindString(string strIn, int index)
        {
            string[] strRet = strIn.Split(DIVISION);
            IList<string> strFam = new List<string>();
            foreach (string str in strRet)
            {
                strFam.Add(str);
            }
            if (index > strFam.Count - 1)
                return "";
            return strFam[index];
        }

        /// <summary>
        /// Rejoins the parts from index to the end with '-': "A-B-C" with 1 gives "B-C"; an index
        /// past the end gives empty.
        /// </summary>
        public static string FindStringLast(string strIn, int index)
        {
            string[] strRet = strIn.Split(DIVISION);
            IList<string> strFam = new List<string>();
            foreach (string str in strRet)
            {
                strFam.Add(str);
            }
            if (index > strFam.Count - 1)
                return "";
            string strReturn = "";
            for (int i = index; i < strFam.Count; i++)
            {
                if (i == index)
                    strReturn = strFam[i];
                else
                    strReturn = strReturn + DIVISION + strFam[i];
            }
            return strReturn;
        }
    }
}
