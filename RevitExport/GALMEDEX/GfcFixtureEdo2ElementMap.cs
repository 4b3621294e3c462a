/*
 * Deduplicates fixture entities on export. The first fixture with each name/material/class/stander
 * combination is written through RevitWriter and its returned index is cached, and later matching
 * fixtures reuse that index instead of being written again. The cache is static and shared by all
 * calls, and Clear empties it so a new export starts fresh.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFixtureEdo2ElementMap
    {
        private static GfcFixtureComparer gfcFixtureComparer = new GfcFixtureComparer();
        private static Dictionary<NGfc2Fixture, int> dicFixture2Index = new Dictionary<NGfc2Fixture, int>(gfcFixtureComparer);
        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Non-fixture entities are neither written nor cached, and -1 signals that.
            if (!(entity is NGfc2Fixture))
            {
                return -1;
            }
            NGfc2Fixture objFixture = entity as NGfc2Fixture;
            if (dicFixture2Index.ContainsKey(objFixture))
            {
                return dicFixture2Index[objFixture];
            }
            else
            {
                // Only a cache miss writes the entity, so the stored index always belongs to the
                // first fixture seen with those values.
                int index = RevitWriter.WriteEntity(objFixture);
                dicFixture2Index.Add(objFixture, index);
                return index;
            }
        }
        //清空字典
        public static void Clear()
        {
            dicFixture2Index.Clear();

        }
    }
}
