// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The grid of a curtain wall, roof or system: its panels and mullions are the elements hosted by it.</summary>
    public class CurtainGrid : APIObject
    {
        private readonly Element host;

        internal CurtainGrid(Element host)
        {
            this.host = host;
        }

        public ICollection<ElementId> GetPanelIds()
        {
            return host.doc.elements.Values.OfType<Panel>().Where(p => p.hostId.IntegerValue == host.id).Select(p => p.Id).ToList();
        }

        /// <summary>One cell per panel, bounded by the loops of the panel's shape.</summary>
        public ICollection<CurtainCell> GetCurtainCells()
        {
            return host.doc.elements.Values.OfType<Panel>().Where(p => p.hostId.IntegerValue == host.id && p.shape != null)
                .Select(p => new CurtainCell(p.ShapeLoops())).ToList();
        }

        public ICollection<ElementId> GetMullionIds()
        {
            return host.doc.elements.Values.OfType<Mullion>().Where(m => m.hostId.IntegerValue == host.id).Select(m => m.Id).ToList();
        }
    }
}
