// Part of the stand-in for the host's API (Autodesk Revit).
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>Passes elements that hold an entity of the schema.</summary>
    public class ExtensibleStorageFilter : ElementQuickFilter
    {
        private readonly Guid schemaGuid;

        public ExtensibleStorageFilter(Guid schemaGuid)
        {
            this.schemaGuid = schemaGuid;
        }

        internal override bool Passes(Element element)
        {
            return element.entities.ContainsKey(schemaGuid);
        }
    }
}
