/*
 * Builds the project record and writes it, then exports the building under the new project id, so
 * the project is written before anything BuildingExporter writes. The values come from the
 * document's stored project settings when any exist. Otherwise the name comes from the document
 * title and the rest from the ProjectSetting defaults.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Writes the project record from the saved project settings, then the building under it.
    /// </summary>
    public class ProjectExporter
    {
        private GfcModelExporter m_ModelExporter;

        public ProjectExporter(GfcModelExporter exporter)
        {
            m_ModelExporter = exporter;
        }

        /// <summary>
        /// Without saved settings the project is named after the document and takes the
        /// ProjectSetting defaults. Returns the project id.
        /// </summary>
        public int Export(Document doc)
        {
            NGfc2Project project = new NGfc2Project();
            IDictionary<string, string> info = RevitModel.Current().DocStorager.GetProjectSetInfo();
            // The settings are used as a whole: once the dictionary has any entry, every key read
            // below must be present, or the indexer throws KeyNotFoundException. Each value must
            // also parse as a number, or Convert throws FormatException.
            if (info != null && info.Count != 0)
            {
                project.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, info[ProjectSetting.ProjectNameConst]));
                project.setEavesHeight(Convert.ToDouble(info[ProjectSetting.EavesHeightConst]));
                project.setGroundElev(Convert.ToDouble(info[ProjectSetting.GroundElevConst]));
                // The integers are cast to the enums without a check, so a stored number outside
                // an enum's members passes through as it is.
                project.setStructureType((NGfc2StructureType)Convert.ToInt32(info[ProjectSetting.StructureTypeConst]));
                project.setAseismicGrade((NGfc2AseismicGrade)Convert.ToInt32(info[ProjectSetting.AseismicGradeConst]));
                project.setProtectedIntensity((NGfc2ProtectedIntensity)Convert.ToInt32(info[ProjectSetting.ProtectedIntensityConst]));
            }
            else
            {
                // The extension is dropped from the title, so "Tower.rvt" becomes "Tower".
                project.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, System.IO.Path.GetFileNameWithoutExtension(doc.Title)));
                project.setEavesHeight(ProjectSetting.EavesHeight);
                project.setGroundElev(ProjectSetting.GroundElev);
                project.setStructureType((NGfc2StructureType)ProjectSetting.StructureType);
                project.setAseismicGrade((NGfc2AseismicGrade)ProjectSetting.AseismicGrade);
                project.setProtectedIntensity((NGfc2ProtectedIntensity)ProjectSetting.ProtectedIntensity);
            }
            int projectId = m_ModelExporter.Writer.WriteEntity(project);
            new BuildingExporter(m_ModelExporter).Export(projectId);
            return projectId;
        }
    }
}
