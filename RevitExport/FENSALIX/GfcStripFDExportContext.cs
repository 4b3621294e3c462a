/*
 * Picks the exporter for a strip foundation. It uses a solid exporter when both the section line
 * and the foundation shape test as irregular, and otherwise the line-based strip exporter.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX
{
	public class GfcStripFDExportContext : GfcLineElmentContext
	{
		public static List<PlanarFace> m_ListFace;

		public static List<double> m_ListHeight;

		public GfcStripFDExportContext(Element element, GfcModelExporter modelExporter)
			: base(element, modelExporter)
		{
		}

		protected override IGfcExporter switchExporter()
		{
			if (IsAbnormitySolid())
			{
				return new GfcStripFDExporter(m_ModelExporter);
			}
			return new GfcLineStripFDExporter(m_ModelExporter);
		}

		protected override bool IsAbnormitySolid()
		{
			// The face and height lists are static and shared by every context, so they are
			// emptied before each check to drop the previous element's results.
			if (m_ListFace != null)
			{
				m_ListFace.Clear();
			}
			if (m_ListHeight != null)
			{
				m_ListHeight.Clear();
			}
			m_Property = new LineEdoProperty();
			(m_Property as LineEdoProperty).bTop = false;
			(m_Property as LineEdoProperty).bHermiteSpline = false;
			if (SectionLineOperation.IsSectionLineAbnormity(m_Element, m_Property as LineEdoProperty))
			{
				if (FoundationOperation.IsStripFDAbnormality(m_Element, m_Property as LineEdoProperty, ref m_ListFace, ref m_ListHeight))
				{
					return true;
				}
				return false;
			}
			return false;
		}
	}
}
