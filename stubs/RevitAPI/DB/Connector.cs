// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A connector of an MEP element: origin, direction, profile and size, and the connectors of
    /// other elements it is joined to (the model file's "connectedTo", kept both ways).
    /// </summary>
    public class Connector : APIObject
    {
        internal Element owner;
        internal List<KeyValuePair<int, int>> connectedTo = new List<KeyValuePair<int, int>>();

        internal Connector()
        {
        }

        public int Id { get; internal set; }

        public XYZ Origin { get; internal set; }

        internal XYZ Direction { get; set; }

        public ConnectorProfileType Shape { get; internal set; }

        public double Radius { get; internal set; }

        public double Width { get; internal set; }

        public double Height { get; internal set; }

        public ConnectorType ConnectorType { get; internal set; } = ConnectorType.End;

        public Element Owner => owner;

        public ConnectorManager ConnectorManager => new ConnectorManager(owner);

        public bool IsConnected => connectedTo.Count > 0;

        public ConnectorSet AllRefs
        {
            get
            {
                var refs = connectedTo.Select(c => owner.doc.GetElement(new ElementId(c.Key))?.connectors.FirstOrDefault(x => x.Id == c.Value));
                return new ConnectorSet(refs.Where(c => c != null));
            }
        }
    }
}
