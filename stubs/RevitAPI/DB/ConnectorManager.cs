// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class ConnectorManager : APIObject
    {
        internal ConnectorManager(Element owner)
        {
            Owner = owner;
        }

        public Element Owner { get; }

        public ConnectorSet Connectors => new ConnectorSet(Owner.connectors);
    }
}
