using System;
using System.Collections.Generic;
using RevitAnalyzer.CommonEntity;
using RevitGeometryUtil;
using RevitAnalyzer;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;

namespace ModelCheck.GChecker
{
    public class GCheckerExecutor
    {
        /// <summary>
        /// Maps each element type to its checker, and several types share one checker instance. A
        /// type that is missing here falls back to the default checker.
        /// </summary>
        protected Dictionary<GElementType, GObjectChecker> _table = new Dictionary<GElementType, GObjectChecker>();
        private static GCheckerExecutor g_CheckerExecutor;
        /// <summary>
        /// This lazy singleton has no locking, so the first call is expected to come from a single
        /// thread such as the Revit API thread.
        /// </summary>
        public static GCheckerExecutor Current()
        {
            if (g_CheckerExecutor == null)
            {
                g_CheckerExecutor = new GCheckerExecutor();
            }
            return g_CheckerExecutor;
        }

        private GDefaultChecker _defaultChecker = new GDefaultChecker();
        private GDatabaseChecker _databaseChecker = new GDatabaseChecker();
        private GCheckerExecutor()
        {
            registerChecker();
        }
        private void registerChecker()
        {
            GObjectChecker wallChecker = new GWallChecker();
            _table[GElementType.SysWallType] = wallChecker;
            _table[GElementType.BasicWallType] = wallChecker;
            _table[GElementType.CurtainWallType] = wallChecker;


            GObjectChecker sectionChecker = new GSectionWallChecker();
            _table[GElementType.WallSectionType] = sectionChecker;
            _table[GElementType.WallSectionTypeOfContainLayer] = sectionChecker;

            GObjectChecker openingChecker = new GOpeningChecker();
            _table[GElementType.DoorType] = openingChecker;
            _table[GElementType.WindowType] = openingChecker;
            // DoorType is assigned a second time to the same checker, so it has no effect.
            _table[GElementType.DoorType] = openingChecker;

            GObjectChecker wallDecorationChecker = new GWallDecorationChecker();
            _table[GElementType.WindowCurtainGridType] = wallDecorationChecker;
            _table[GElementType.CurtainWallVerticalMullionType] = wallDecorationChecker;
            _table[GElementType.StairsHandrailType] = wallDecorationChecker;
            _table[GElementType.StairsRunType] = wallDecorationChecker;

            GObjectChecker hungCeilingChecker = new GHungCeilingChecker();
            _table[GElementType.CeilingType] = hungCeilingChecker;

            GObjectChecker faceChecker = new GFaceChecker();
            _table[GElementType.FloorType] = faceChecker;
            _table[GElementType.OutlineType] = faceChecker;
            _table[GElementType.HoleType] = faceChecker;
            _table[GElementType.TableType] = faceChecker;
            _table[GElementType.DividingType] = faceChecker;
            _table[GElementType.GridType] = faceChecker;
            _table[GElementType.WallHoleType] = faceChecker;

            GObjectChecker beamChecker = new GBeamChecker();
            _table[GElementType.BeamOnLevelType] = beamChecker;
            _table[GElementType.BeamVerticalType] = beamChecker;
            _table[GElementType.BeamDiagitalType] = beamChecker;
            _table[GElementType.ColumnType] = beamChecker;
            _table[GElementType.PillarLightBlockType] = beamChecker;
            _table[GElementType.RailType] = beamChecker;
            _table[GElementType.PilerType] = beamChecker;
            _table[GElementType.PileDirectionType] = beamChecker;
            // The horizontal mullion is checked like a beam, while the vertical mullion is
            // registered with the wall decoration checker above.
            _table[GElementType.CurtainWallHorizontalMullionType] = beamChecker;
        }

        public GObjectChecker QueryChecker(GElementType elementType)
        {
            if (_table.ContainsKey(elementType))
            {
                return _table[elementType];
            }
            return _defaultChecker;
        }

        /// <summary>
        /// Model-wide checks, such as wall type material, run here instead of per element.
        /// </summary>
        public List<CheckResult> Execute(GDatabase database, params CheckKind[] kinds)
        {
            return _databaseChecker.Check(database, kinds);
        }

        public List<CheckResult> Execute(GDrawObject obj, GDatabase database, params CheckKind[] kinds)
        {
            List<CheckResult> results = new List<CheckResult>();
            // Any exception thrown by a checker is swallowed, and the call then returns the
            // results gathered so far, which may be an empty list.
            try
            {
                // Plain Element types are never checked.
                if (obj.ElementType == GElementType.Element)
                {
                    return results;
                }
                GObjectChecker checker = QueryChecker(obj.ElementType);
                results.AddRange(checker.Check(obj, database, kinds));
            }
            catch (Exception)
            {
            }
            return results;
        }
    }
}
