// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>A pipe, duct or other MEP run along its location line, with its connectors.</summary>
    public class MEPCurve : HostObject
    {
        internal ElementId systemId = ElementId.InvalidElementId;

        public MEPSystem MEPSystem => doc.GetElement(systemId) as MEPSystem;
    }
}
