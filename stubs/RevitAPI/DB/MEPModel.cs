// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>The MEP side of a family instance: its connectors.</summary>
    public class MEPModel : APIObject
    {
        private readonly Element owner;

        internal MEPModel(Element owner)
        {
            this.owner = owner;
        }

        public ConnectorManager ConnectorManager => new ConnectorManager(owner);
    }
}
