// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An instance of a family type. Its geometry is a GeometryInstance: the shape in the
    /// instance's own coordinates, with the instance's transform.
    /// </summary>
    public class FamilyInstance : Instance
    {
        internal bool mirrored;
        internal bool handFlipped;
        internal bool canFlipHand;
        internal StructuralType structuralType = StructuralType.NonStructural;
        internal ElementId structuralMaterialId = ElementId.InvalidElementId;
        internal List<ElementId> subComponents = new List<ElementId>();

        public FamilySymbol Symbol => doc.GetElement(typeId) as FamilySymbol;

        public Element Host => doc.GetElement(hostId);

        public bool Mirrored => mirrored;

        public bool HandFlipped => handFlipped;

        public bool CanFlipHand => canFlipHand;

        public StructuralType StructuralType => structuralType;

        public ElementId StructuralMaterialId => structuralMaterialId;

        public MEPModel MEPModel => connectors.Count > 0 ? new MEPModel(this) : null;

        public ICollection<ElementId> GetSubComponentIds()
        {
            return new List<ElementId>(subComponents);
        }

        internal override GeometryElement Geometry(Options options)
        {
            GeometryElement symbolGeometry = GetOriginalGeometry(options);
            return symbolGeometry == null ? null : new GeometryElement(new GeometryObject[] { new GeometryInstance(symbolGeometry, GetTotalTransform()) });
        }

        /// <summary>The shape in the instance's own coordinates, before joins and cuts.</summary>
        public GeometryElement GetOriginalGeometry(Options options)
        {
            Solid solid = CreateSolid(GetTotalTransform().Inverse);
            return solid == null ? null : new GeometryElement(new GeometryObject[] { solid });
        }
    }
}
