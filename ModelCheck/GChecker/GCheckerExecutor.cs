/*
 * Routes model checks to the checker registered for each element type. Current lazily creates one
 * shared executor, and its constructor fills a table that maps element types to checker instances.
 * Several types share one instance, so each checker must handle every type mapped to it.
 * Per-object Execute finds the checker through QueryChecker, with a default checker for unmapped
 * types. Database-wide Execute hands the requested kinds to a GDatabaseChecker.
 */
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
        /// Filled once by registerChecker. A later assignment to the same key replaces the earlier
        /// checker.
        /// </summary>
        protected Dictionary<GElementType, GObjectChecker> _table = new Dictionary<GElementType, GObjectChecker>();
        private static GCheckerExecutor g_CheckerExecutor;
        /// <summary>
        /// The instance is created on the first call and reused afterwards. The constructor is
        /// private, so this is the only way to obtain an executor.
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
            _table[GElementType.Normal_ForceWall] = wallChecker;
            _table[GElementType.Normal_BrickWall] = wallChecker;
            _table[GElementType.Normal_CurtainWall] = wallChecker;


            GObjectChecker sectionChecker = new GSectionWallChecker();
            _table[GElementType.Section_ForceWall] = sectionChecker;
            _table[GElementType.Section_BrickWall] = sectionChecker;

            GObjectChecker openingChecker = new GOpeningChecker();
            _table[GElementType.Normal_Door] = openingChecker;
            _table[GElementType.Normal_Window] = openingChecker;
            // Normal_Door is assigned a second time to the same checker, so it has no effect.
            _table[GElementType.Normal_Door] = openingChecker;

            GObjectChecker wallDecorationChecker = new GWallDecorationChecker();
            _table[GElementType.Normal_WallFaceFinish] = wallDecorationChecker;
            _table[GElementType.Normal_Dado] = wallDecorationChecker;
            _table[GElementType.Normal_Skirt] = wallDecorationChecker;
            _table[GElementType.Normal_InsulatingLayer] = wallDecorationChecker;

            GObjectChecker hungCeilingChecker = new GHungCeilingChecker();
            _table[GElementType.Normal_Ceiling] = hungCeilingChecker;

            GObjectChecker faceChecker = new GFaceChecker();
            _table[GElementType.Normal_BeamSlab] = faceChecker;
            _table[GElementType.Normal_NoBeamSlab] = faceChecker;
            _table[GElementType.Normal_FlatSlab] = faceChecker;
            _table[GElementType.Normal_ArchSlab] = faceChecker;
            _table[GElementType.Normal_CantileverSlab] = faceChecker;
            _table[GElementType.Normal_AirSlab] = faceChecker;
            _table[GElementType.Normal_RaftFD] = faceChecker;
            _table[GElementType.Normal_Bedding] = faceChecker;

            GObjectChecker beamChecker = new GBeamChecker();
            _table[GElementType.Normal_WMBeam] = beamChecker;
            _table[GElementType.Normal_KZBeam] = beamChecker;
            _table[GElementType.Normal_FKJBeam] = beamChecker;
            _table[GElementType.Normal_JZBeam] = beamChecker;
            _table[GElementType.Normal_LCBeam] = beamChecker;
            _table[GElementType.Normal_LinkBeam] = beamChecker;
            _table[GElementType.Normal_TieBeam] = beamChecker;
            _table[GElementType.Normal_FDLXBeam] = beamChecker;
            _table[GElementType.Normal_FDBeam] = beamChecker;
        }

        /// <summary>
        /// Types absent from the table, such as Normal_Opening or Normal_Roof, get the default
        /// checker rather than null.
        /// </summary>
        public GObjectChecker QueryChecker(GElementType elementType)
        {
            if (_table.ContainsKey(elementType))
            {
                return _table[elementType];
            }
            return _defaultChecker;
        }

        /// <summary>
        /// Whole-database checks. Kinds that the database checker has no function for are skipped
        /// there.
        /// </summary>
        public List<CheckResult> Execute(GDatabase database, params CheckKind[] kinds)
        {
            return _databaseChecker.Check(database, kinds);
        }

        /// <summary>
        /// Any exception from lookup or checking, including one from a null obj, is swallowed.
        /// AddRange runs only after Check returns, so a failing check yields an empty list rather
        /// than partial results.
        /// </summary>
        public List<CheckResult> Execute(GDrawObject obj, GDatabase database, params CheckKind[] kinds)
        {
            List<CheckResult> results = new List<CheckResult>();
            try
            {
                // Objects of no element type are never checked.
                if (obj.ElementType == GElementType.None)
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
