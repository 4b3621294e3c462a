using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using Revit2GFCCore.ElementTransformation;

namespace RevitExport.FENSALIX
{
    public abstract partial class GfcEntityExporter<TGfcElement, TGfcShape>
    {
        /// <summary>
        /// Exports the element on the floor a host set through SetFloor, else on each floor it
        /// belongs to; returns the ids of the edos written.
        /// </summary>
        public List<int> Export(Element element)
        {
            if (m_Floor != null)
            {
                return export(element, m_Floor);
            }
            List<int> edoIds = new List<int>();
            foreach (GFloor floor in GetGFloors(element))
            {
                m_Floor = floor;
                edoIds.AddRange(export(element, floor));
            }
            m_Floor = null;
            return edoIds;
        }

        /// <summary>
        /// Unit-based exporters write the units of the element here; returns their ids.
        /// </summary>
        protected virtual List<int> exportUnitElements(Element element, GFloor gFloor)
        {
            return new List<int>();
        }

        /// <summary>
        /// Unit-based exporters write the placed copy of a unit here; returns its id.
        /// </summary>
        protected virtual int exportUnitEdo(Element element, GFloor gFloor, int unitElemID, Transform transform)
        {
            return -1;
        }

        /// <summary>
        /// Starts a new entity for the element, with its type name and material.
        /// </summary>
        protected virtual void initialize(Element element)
        {
            m_GfcElement = (TGfcElement)Activator.CreateInstance(typeof(TGfcElement));
            if (containMethod(m_GfcElement, "setName"))
            {
                invokeMethod(m_GfcElement, "setName", getName(element));
            }
            if (containMethod(m_GfcElement, "setOriginalMaterial"))
            {
                invokeMethod(m_GfcElement, "setOriginalMaterial", GfcCommonExporter.ExportString(m_ModelExporter.Writer, ElementTransUtility.GetMaterial(element)));
            }
        }
    }
}
