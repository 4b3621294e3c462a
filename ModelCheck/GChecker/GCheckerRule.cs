/*
 * Holds the fixed relation tables used by the checks: which element types are compared with one
 * another for overlap, and which types may act as parent of a hosted element. GetInstance builds a
 * single shared instance lazily, and its private constructor fills both tables. All types in one
 * group share one list object, so every member maps to the same set, which includes the type
 * itself. The query methods return fresh copies, so callers cannot change the shared lists.
 */
using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;

namespace ModelCheck.GChecker
{
    /// <summary>
    /// 检查项规则:如重叠构件碰撞项、墙顶盖等
    /// </summary>
    class GCheckerRule
    {
        /// <summary>
        /// Created on the first GetInstance call and reused for every later query.
        /// </summary>
        private static GCheckerRule g_CheckRule;

        /// <summary>
        /// Maps an element type to the types it is compared with for overlap. QueryOverlapRelation
        /// falls back to the type itself when there is no entry.
        /// </summary>
        protected Dictionary<GElementType, List<GElementType>> _overlapTable = new Dictionary<GElementType, List<GElementType>>();

        /// <summary>
        /// 防止顶盖规则时的父出构件
        /// </summary>
        protected Dictionary<GElementType, List<GElementType>> _parentTable = new Dictionary<GElementType, List<GElementType>>();

        private GCheckerRule()
        {
            // Normal and section variants of force and brick walls form one group, so a normal
            // force wall is also compared with section brick walls. Curtain walls have no entry
            // and so are compared only with other curtain walls.
            List<GElementType> wallElementTypes = new List<GElementType>(){GElementType.Normal_ForceWall, GElementType.Normal_BrickWall, 
                                        GElementType.Section_ForceWall, GElementType.Section_BrickWall};
            _overlapTable[GElementType.Normal_ForceWall] = wallElementTypes;
            _overlapTable[GElementType.Normal_BrickWall] = wallElementTypes;
            _overlapTable[GElementType.Section_ForceWall] = wallElementTypes;
            _overlapTable[GElementType.Section_BrickWall] = wallElementTypes;

            // This group holds the same slab and foundation types that the executor routes to its
            // face checker.
            List<GElementType> faceElementTypes = new List<GElementType>() { GElementType.Normal_BeamSlab,
                                                    GElementType.Normal_NoBeamSlab, GElementType.Normal_FlatSlab, 
                                                    GElementType.Normal_ArchSlab, GElementType.Normal_CantileverSlab,
                                                                    GElementType.Normal_AirSlab, GElementType.Normal_RaftFD, GElementType.Normal_Bedding};
            _overlapTable[GElementType.Normal_BeamSlab] = faceElementTypes;
            _overlapTable[GElementType.Normal_NoBeamSlab] = faceElementTypes;
            _overlapTable[GElementType.Normal_FlatSlab] = faceElementTypes;
            _overlapTable[GElementType.Normal_ArchSlab] = faceElementTypes;
            _overlapTable[GElementType.Normal_CantileverSlab] = faceElementTypes;
            _overlapTable[GElementType.Normal_AirSlab] = faceElementTypes;
            _overlapTable[GElementType.Normal_RaftFD] = faceElementTypes;
            _overlapTable[GElementType.Normal_Bedding] = faceElementTypes;

            // Roofs map to an empty list, so they have no overlap partners at all, not even their
            // own type.
            List<GElementType> noneOverlapElementTypes = new List<GElementType>();
            _overlapTable[GElementType.Normal_Roof] = noneOverlapElementTypes;

            // This list holds the same nine beam types that the executor sends to the beam
            // checker, so any of these beams may be compared with any other.
            List<GElementType> columnElementTypes = new List<GElementType>() { GElementType.Normal_WMBeam, GElementType.Normal_KZBeam,
                                                                GElementType.Normal_FKJBeam, GElementType.Normal_JZBeam,
                                                                GElementType.Normal_LCBeam, GElementType.Normal_LinkBeam,
                                                                GElementType.Normal_TieBeam, GElementType.Normal_FDLXBeam, GElementType.Normal_FDBeam };
            _overlapTable[GElementType.Normal_WMBeam] = columnElementTypes;
            _overlapTable[GElementType.Normal_KZBeam] = columnElementTypes;
            _overlapTable[GElementType.Normal_FKJBeam] = columnElementTypes;
            _overlapTable[GElementType.Normal_JZBeam] = columnElementTypes;
            _overlapTable[GElementType.Normal_LCBeam] = columnElementTypes;
            _overlapTable[GElementType.Normal_LinkBeam] = columnElementTypes;
            _overlapTable[GElementType.Normal_TieBeam] = columnElementTypes;
            _overlapTable[GElementType.Normal_FDLXBeam] = columnElementTypes;
            _overlapTable[GElementType.Normal_FDBeam] = columnElementTypes;

            // Curtain walls are valid parents here even though they belong to no overlap group.
            List<GElementType> wallTopCapCheckElement = new List<GElementType>() { GElementType.Normal_ForceWall, GElementType.Normal_BrickWall, 
                                                                    GElementType.Section_ForceWall, GElementType.Section_BrickWall, 
                                                                    GElementType.Normal_CurtainWall};

            // Wall finishes, doors, windows and wall openings must sit on one of these wall-like
            // parents.
            _parentTable[GElementType.Normal_WallFaceFinish] = wallTopCapCheckElement;
            _parentTable[GElementType.Normal_Dado] = wallTopCapCheckElement;
            _parentTable[GElementType.Normal_Skirt] = wallTopCapCheckElement;
            _parentTable[GElementType.Normal_InsulatingLayer] = wallTopCapCheckElement;
            _parentTable[GElementType.Normal_Door] = wallTopCapCheckElement;
            _parentTable[GElementType.Normal_Opening] = wallTopCapCheckElement;
            _parentTable[GElementType.Normal_Window] = wallTopCapCheckElement;

            // A ceiling's parent must be a slab or a roof.
            _parentTable[GElementType.Normal_Ceiling] = new List<GElementType>(){
                                                                    GElementType.Normal_BeamSlab,GElementType.Normal_NoBeamSlab,
                                                                    GElementType.Normal_FlatSlab,GElementType.Normal_ArchSlab,
                                                                    GElementType.Normal_CantileverSlab,GElementType.Normal_AirSlab,
                                                                    GElementType.Normal_RaftFD,GElementType.Normal_Bedding,
                                                                    GElementType.Normal_Roof};
        }
        /// <summary>
        /// Lazily creates the shared instance on first use and returns the same one after that.
        /// </summary>
        public static GCheckerRule GetInstance()
        {
            if (g_CheckRule == null)
            {
                g_CheckRule = new GCheckerRule();
            }
            return g_CheckRule;
        }
        /// <summary>
        /// Returns a new list on each call. Example: Normal_Dado has no overlap entry, so the
        /// result is [Normal_Dado]. Normal_Roof has an empty entry, so the result is empty.
        /// Normal_KZBeam gives all nine beam types.
        /// </summary>
        public List<GElementType> QueryOverlapRelation(GElementType elementType)
        {
            List<GElementType> types = new List<GElementType>();
            if (_overlapTable.ContainsKey(elementType))
            {
                types.AddRange(_overlapTable[elementType]);
            }
            else
            {
                types.Add(elementType);
            }
            return types;
        }
        /// <summary>
        /// Unlike QueryOverlapRelation, an unmapped type yields an empty list rather than itself.
        /// For instance, Normal_Roof has no parent entry and gets no parent types.
        /// </summary>
        public List<GElementType> QueryParent(GElementType elementType)
        {
            List<GElementType> types = new List<GElementType>();
            if (_parentTable.ContainsKey(elementType))
            {
                types.AddRange(_parentTable[elementType]);
            }
            return types;
        }
    }
}
