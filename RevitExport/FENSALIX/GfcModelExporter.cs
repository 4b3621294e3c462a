/*
 * Writes the loaded Revit data to a GFC file. Export first clears earlier caches and report
 * entries, then loads the floor list saved with the project into both floor stores. It opens the
 * writer, writes a world coordinate system and hands the writer and the coordinate id to the
 * project exporter through a TempPassValueClass. Afterwards, each element that
 * FilterElementByGLDType returns for an empty type name is recorded in the export report as
 * unmapped. Any exception is shown in a message box and makes Export return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using ModelCheck;
using Revit2GFCControls;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;
using RevitAnalyzer.RevitConverter.Converter;

namespace RevitExport.FENSALIX
{
    public class GfcModelExporter
    {
        /// <summary>
        /// Created anew by each Export call and exposed through PassValueClass; it carries the
        /// writer and the coordinate id.
        /// </summary>
        private TempPassValueClass _tempClass;
        string m_FileName;
        string m_PuductName;
        bool m_IsBinary;
        public DateTime startTime;
        public int m_ChildNum;

        public TempPassValueClass PassValueClass
        {
            get { return _tempClass; }
            set { _tempClass = value; }
        }

        public GfcWriter Writer { get; set; }
        public RevitData CurData { get; set; }

        /// <summary>
        /// Stays -1 until Export has written the coordinate system, so GetCoordinateId returns -1
        /// before that.
        /// </summary>
        int m_CoordinateId = -1;

        public List<RevitData> ListData = new List<RevitData>();
        public string memoryDesc = "";
        public string m_HostRevitId = "-1";

        public GfcModelExporter(string fileName, string strPuductName, bool isBinary = false)
        {
            m_FileName = fileName;
            m_PuductName = strPuductName;
            m_IsBinary = isBinary;
            Writer = new GfcWriter();
            // ListData starts as the current RevitModel's data collection. Export needs at least
            // one entry, because it reads ListData[0].
            ListData = RevitModel.Current().RevitDataCollection;
        }
        #region CONSTRUCTOR
        public int GetCoordinateId()
        {
            return m_CoordinateId;
        }

        #endregion

        #region MISC
        /// <summary>
        /// Looks up the element's FamilyTag in the data's translation table; an element without an
        /// entry gives an empty string.
        /// </summary>
        public static string GetConcGradeName(RevitData data, Element elem)
        {
            string name = "";
            FamilyTag tag = RevitController.ElementType(elem);
            if (data.ElementTransData.ContainsKey(tag))
            {
                name = data.ElementTransData[tag].ConcGrade;
            }
            return name;
        }

        public static int GetConcGrade(RevitData data, Element elem)
        {
            return -1;
        }
        #endregion

        #region Export
        public bool Export()
        {
            bool bret = true;
            try
            {
                // Report, relationship caches and column helper state are cleared first so results
                // from an earlier export do not carry into this file; the parent-child map is then
                // read again from the project setup stored in the document.
                ExportReportUtil.Reset();
                RelationshipCenter.GetInstance().ReleaseCaches();
                RelationshipCenter.GetInstance().BuildParent2ChildMap(ListData, this);
                //缓存清理
                GColumnConverterHelper.Instance().Clear();
                //更新楼层列表
                List<GFloor> lstFloor = Revit2GFCControls.NavigationPage.Utility.GetSavedFloors();
                // Both floor stores get the same saved list, so they agree before
                // GFloorManager.Init runs on it below.
                GFloorManager.Instance().GFloors.Clear();
                GFloorManager.Instance().GFloors.AddRange(lstFloor);

                FloorModel.Current().GFloors.Clear();
                FloorModel.Current().GFloors.AddRange(lstFloor);

                // Joins the given name and the project id, each followed by '$': name "ABC" with
                // id P1 gives "ABC$P1$".
                string sPuductName = m_PuductName + "$" + ProjectSetting.ProjectId + "$"  ;

                Writer.Open(m_FileName, m_IsBinary, "GFC2X0", sPuductName);
                ExportProgressBar.instanceSingle().Show(new RevitWindow(Autodesk.Windows.ComponentManager.ApplicationWindow));

                // Writes an identity frame (unit X, Y and Z axes at the origin). Its id is kept in
                // m_CoordinateId and passed on through _tempClass.
                m_CoordinateId = GfcGeometryExporter.ExportCoordinates3d(Writer, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ, XYZ.Zero);

                GFloorManager.Instance().Init(FloorModel.Current().GFloors);
                _tempClass = new TempPassValueClass();
                _tempClass.GfcFileWriter = Writer;
                _tempClass.CoordinateId = m_CoordinateId;
                ProjectExporter projectExporter = new ProjectExporter(this);
                // The project record comes from the first data set's document. An empty ListData
                // throws here, and the catch below handles it.
                projectExporter.Export(ListData[0].Document);

                List<Element> list = new List<Element>();
                foreach (RevitData revitDataItem in ListData)
                {
                    // Collects the elements matched by an empty type name from every data set.
                    list.AddRange(revitDataItem.FilterElementByGLDType(new string[] { string.Empty }));
                }

                foreach (Element item in list)
                {
                    CheckResult log = new CheckResult();
                    log.Content = "未映射构件";
                    log.GLDType = "-";
                    // Marks elements from linked documents as not locatable. The recorded id is
                    // the element's integer id within its own document.
                    log.CanLocation = !item.Document.IsLinked;
                    log.Descript = "该构件没有对应的算量模型";
                    log.CurElement = new CheckObject(item.Id.IntegerValue, -1, log.GLDType);
                    ExportReportUtil.AddResult(log);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                bret = false;
            }

            return bret;
        }

        #endregion
    }
}
