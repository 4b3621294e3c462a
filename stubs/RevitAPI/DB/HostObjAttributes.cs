// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>A type of host elements (walls, floors, roofs) with its layers.</summary>
    public class HostObjAttributes : ElementType
    {
        internal CompoundStructure structure;

        public CompoundStructure GetCompoundStructure()
        {
            return structure?.Copy();
        }

        public void SetCompoundStructure(CompoundStructure structure)
        {
            Changing();
            this.structure = structure.Copy();
        }

        /// <summary>The thickness parameters the host works out from the layers.</summary>
        internal override Parameter BuiltInValue(BuiltInParameter parameterId)
        {
            if (structure != null && (parameterId == BuiltInParameter.WALL_ATTR_WIDTH_PARAM
                || parameterId == BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM
                || parameterId == BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM))
            {
                return new Parameter(this, parameterId.ToString(), structure.GetWidth(), null, true);
            }
            return base.BuiltInValue(parameterId);
        }
    }
}
