/*
 * Tests GfcWriter, which writes a FILE_SCHEMA line and a PRODUCT_CODE line when opened, then one
 * "#n=Type(...)" line per entity. WriteEntity returns the entity's number, and other entities use
 * that number to refer to it. The tests check three things: the order Open, WriteEntity, Close;
 * that writing outside that window is refused; and that numbering starts again with each Open.
 */
using System;
using System.IO;
using Revit2GFCWriter;
using Xunit;

namespace Revit2GFC.Tests
{
    public class GfcWriterTests
    {
        /// <summary>
        /// Each call gives a new path in the temp folder, so tests never share a file; each test
        /// deletes its own file at the end.
        /// </summary>
        private static string NewFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gfc2");
        }

        [Fact]
        public void WrittenEntitiesReadBackWithTheirIdsAndReferences()
        {
            string path = NewFile();
            GfcWriter writer = new GfcWriter();
            Assert.True(writer.Open(path, false, "GFC2X0", "P1"));
            NGfc2String name = new NGfc2String();
            name.setValue("1F");
            // This is the first entity after the header, so nameId is 1; the floor stores it, and
            // its line reads Name=1.
            int nameId = writer.WriteEntity(name);
            NGfc2Floor floor = new NGfc2Floor();
            floor.setName(nameId);
            floor.setHeight(3000.5);
            int floorId = writer.WriteEntity(floor);
            NGfc2RelAggregates relation = new NGfc2RelAggregates();
            relation.setRelatingObject(floorId);
            writer.WriteEntity(relation);
            writer.Close();

            // The floor shows ID=0 although no ID was set, while the relation's unset attributes
            // are left out entirely; the height is written as 3000.5, unrounded.
            Assert.Equal(new[]
            {
                "FILE_SCHEMA('GFC2X0');",
                "PRODUCT_CODE('P1');",
                "#1=NGfc2String(Value='1F');",
                "#2=NGfc2Floor(ID=0,Name=1,Height=3000.5);",
                "#3=NGfc2RelAggregates(RelatingObject=2);"
            }, File.ReadAllLines(path));
            File.Delete(path);
        }

        [Fact]
        public void WritingBeforeOpenOrAfterCloseThrows()
        {
            string path = NewFile();
            GfcWriter writer = new GfcWriter();
            // This is the same exception type as after Close, and the asserts below require the
            // same message in both cases.
            Exception before = Assert.Throws<InvalidOperationException>(() => writer.WriteEntity(new NGfc2Floor()));
            writer.Open(path, false, "GFC2X0", "P1");
            writer.Close();
            Exception after = Assert.Throws<InvalidOperationException>(() => writer.WriteEntity(new NGfc2Floor()));
            Assert.Equal("Writer处于非打开状态,禁止写入!", before.Message);
            Assert.Equal(before.Message, after.Message);
            File.Delete(path);
        }

        [Fact]
        public void IdsRestartAfterANewOpen()
        {
            string first = NewFile();
            string second = NewFile();
            GfcWriter writer = new GfcWriter();
            writer.Open(first, false, "GFC2X0", "P1");
            writer.WriteEntity(new NGfc2Floor());
            writer.WriteEntity(new NGfc2Floor());
            writer.Close();
            writer.Open(second, false, "GFC2X0", "P1");
            NGfc2Floor floor = new NGfc2Floor();
            writer.WriteEntity(floor);
            writer.Close();

            // In the second file the floor is #1, not #3, because the count starts over on Open;
            // getID still returns 0, since the # number is not stored in the ID attribute.
            Assert.Equal(0, floor.getID());
            Assert.Equal("#1=NGfc2Floor(ID=0);", File.ReadAllLines(second)[2]);
            File.Delete(first);
            File.Delete(second);
        }
    }
}
