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
        /// This lazy singleton is created on first use without locking.
        /// </summary>
        private static GCheckerRule g_CheckRule;

        /// <summary>
        /// Maps an element type to the types it is compared against when looking for overlaps. A
        /// type that is missing from the table is compared only with its own type, as
        /// QueryOverlapRelation shows.
        /// </summary>
        protected Dictionary<GElementType, List<GElementType>> _overlapTable = new Dictionary<GElementType, List<GElementType>>();

        /// <summary>
        /// 防止顶盖规则时的父出构件
        /// </summary>
        protected Dictionary<GElementType, List<GElementType>> _parentTable = new Dictionary<GElementType, List<GElementType>>();

        private GCheckerRule()
        {
            // This single list object is shared by all four wall keys. Editing it changes the rule
            // for every wall type at once.
            List<GElementType> wallElementTypes = new List<GElementType>(){GElementType.SysWallType, GElementType.BasicWallType, 
                                        GElementType.WallSectionTypeOfContainLayer, GElementType.WallSectionType};
            _overlapTable[GElementType.SysWallType] = wallElementTypes;
            _overlapTable[GElementType.BasicWallType] = wallElementTypes;
            _overlapTable[GElementType.WallSectionTypeOfContainLayer] = wallElementTypes;
            _overlapTable[GElementType.WallSectionType] = wallElementTypes;

            List<GElementType> faceElementTypes = new List<GElementType>() { GElementType.FloorType,
                                                    GElementType.OutlineType, GElementType.HoleType, 
                                                    GElementType.TableType, GElementType.DividingType,
                                                                    GElementType.GridType};
            _overlapTable[GElementType.FloorType] = faceElementTypes;
            _overlapTable[GElementType.OutlineType] = faceElementTypes;
            _overlapTable[GElementType.HoleType] = faceElementTypes;
            _overlapTable[GElementType.TableType] = faceElementTypes;
            _overlapTable[GElementType.DividingType] = faceElementTypes;
            _overlapTable[GElementType.GridType] = faceElementTypes;

            // Roof-like and edge types map to an empty list, so they have no overlap partners at
            // all, not even their own type.
            List<GElementType> noneOverlapElementTypes = new List<GElementType>();
            _overlapTable[GElementType.BuildingPadType] = noneOverlapElementTypes;
            _overlapTable[GElementType.RoofType] = noneOverlapElementTypes;
            _overlapTable[GElementType.SoffitType] = noneOverlapElementTypes;
            _overlapTable[GElementType.FasciaType] = noneOverlapElementTypes;
            _overlapTable[GElementType.GutterType] = noneOverlapElementTypes;
            _overlapTable[GElementType.SlabTypeEdgeType] = noneOverlapElementTypes;

            // RailType and PilerType use the beam checker but are not listed here, so they fall
            // back to overlapping only with their own type.
            List<GElementType> columnElementTypes = new List<GElementType>() { GElementType.BeamOnLevelType, GElementType.BeamVerticalType,
                                                                GElementType.BeamDiagitalType, GElementType.ColumnType,
                                                                GElementType.PillarLightBlockType, GElementType.PileDirectionType };
            _overlapTable[GElementType.BeamOnLevelType] = columnElementTypes;
            _overlapTable[GElementType.BeamVerticalType] = columnElementTypes;
            _overlapTable[GElementType.BeamDiagitalType] = columnElementTypes;
            _overlapTable[GElementType.ColumnType] = columnElementTypes;
            _overlapTable[GElementType.PillarLightBlockType] = columnElementTypes;
            _overlapTable[GElementType.PileDirectionType] = columnElementTypes;

            List<GElementType> wallTopCapCheckElement = new List<GElementType>() { GElementType.SysWallType, GElementType.BasicWallType, 
                                                                    GElementType.WallSectionTypeOfContainLayer, GElementType.WallSectionType, 
                                                                    GElementType.FoundationWallType, GElementType.CurtainSystemType,
                                                                    GElementType.StackedWallType, GElementType.CurtainWallType};

            // Openings, stairs and curtain grids must sit on one of these wall-like parents.
            _parentTable[GElementType.StairsHandrailType] = wallTopCapCheckElement;
            _parentTable[GElementType.StairsRunType] = wallTopCapCheckElement;
            _parentTable[GElementType.WindowCurtainGridType] = wallTopCapCheckElement;
            _parentTable[GElementType.CurtainWallVerticalMullionType] = wallTopCapCheckElement;
            _parentTable[GElementType.DoorType] = wallTopCapCheckElement;
            _parentTable[GElementType.GateType] = wallTopCapCheckElement;
            _parentTable[GElementType.WindowType] = wallTopCapCheckElement;

            // A ceiling's parent must be a face or roof-like element.
            _parentTable[GElementType.CeilingType] = new List<GElementType>(){
                                                                    GElementType.FloorType,GElementType.OutlineType,
                                                                    GElementType.HoleType,GElementType.TableType,
                                                                    GElementType.DividingType,GElementType.GridType,
                                                                    GElementType.BuildingPadType,GElementType.RoofType,
                                                                    GElementType.SoffitType,GElementType.FasciaType,
                                                                    GElementType.GutterType,GElementType.SlabTypeEdgeType};
        _parentTable[GElementType.StairsRailingRampBaluster] = new List<GElementType>() { GElementType.StairsRailingRampHandRailType, GElementType.StairsRailingRampTopRailType};
        }
        public static GCheckerRule GetInstance()
        {
            if (g_CheckRule == null)
            {
                g_CheckRule = new GCheckerRule();
            }
            return g_CheckRule;
        }
        /// <summary>
        /// Returns a new copy of the list, so callers may change it without affecting the table.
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
        /// Returns an empty list for a type that has no parent rule.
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
