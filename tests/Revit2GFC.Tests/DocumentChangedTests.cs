/*
 * Checks that the document-change responses keep RevitData's SymbolTable (type keys, each with its
 * elements) and FloorBelongTable in step with deletions, undos and type renames. It also checks
 * that rewriting one element's monitor storage leaves another element's record alone. Each test
 * opens a document through WizardTests and edits it in a Transaction, then calls Respond, which
 * has ChangedResponseFactory build a response for one changed id and runs it. Assertions read the
 * first RevitData of the shared RevitModel. In every test the document edit is made before Respond
 * is called.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Revit2GFCControls.DocumentChanged;
using Revit2GFCControls.NavigationPage;
using Revit2GFCModel;
using Revit2GFCModel.DataStorager;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The responses ApplicationEventResponse makes for a document change, run on the model data
    /// (their factory's Run also refreshes the WPF visibility pane, which does not run under Mono).
    /// The door 104 of Models/AnalyzerModel.json is of type 25 "门 M0921".
    /// </summary>
    public class DocumentChangedTests
    {
        private static readonly ElementId Door = new ElementId(104);

        private static void Respond(DocumentChangedType type, ElementId id)
        {
            // Wraps the id in a one-item list and runs the response at once, so each call handles
            // exactly one changed element.
            new ChangedResponseFactory().CreateResponse(type, new List<ElementId> { id }).Run();
        }

        /// <summary>
        /// Returns the names of the SymbolTable keys whose element list contains id. An empty
        /// result means no type holds it; more than one name means it is listed under several
        /// types.
        /// </summary>
        private static IEnumerable<string> TypesHolding(ElementId id)
        {
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            return data.SymbolTable.Where(x => x.Value.Any(e => e.Id == id)).Select(x => x.Key.Name);
        }

        [Fact]
        public void DeletedElementLeavesItsTypeAndAddedElementComesBack()
        {
            Document doc = WizardTests.OpenCopy(out string path);
            Assert.Equal(new[] { "门 M0921" }, TypesHolding(Door));

            Transaction t = new Transaction(doc, "delete");
            t.Start();
            doc.Delete(Door);
            // The response runs while the transaction is still open, after the door is gone from
            // the document.
            Respond(DocumentChangedType.Delete, Door);
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            // Type 25 held only the door, so the whole key is removed, not left with an empty
            // list.
            Assert.DoesNotContain(data.SymbolTable.Keys, x => x.Name == "门 M0921");

            // Undoing the deletion adds the door to the document again.
            t.RollBack();
            // The Add response must put the door back under its type name as exactly one entry.
            Respond(DocumentChangedType.Add, Door);
            Assert.Equal(new[] { "门 M0921" }, TypesHolding(Door));
        }

        [Fact]
        public void RenamedTypeMovesItsElementsToTheNewName()
        {
            Document doc = WizardTests.OpenCopy(out string path);
            Transaction t = new Transaction(doc, "rename");
            t.Start();
            // Renames the door's type; the response below is given the door's id, not the type's.
            doc.GetElement(new ElementId(25)).Name = "门 M1021";
            t.Commit();
            Respond(DocumentChangedType.NameChanged, Door);

            // After the rename the door is listed only under the new name, and the old key is
            // removed rather than left empty.
            Assert.Equal(new[] { "门 M1021" }, TypesHolding(Door));
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            Assert.DoesNotContain(data.SymbolTable.Keys, x => x.Name == "门 M0921");
        }

        [Fact]
        public void DeletedElementLeavesItsTypeWhileAnotherInstanceStays()
        {
            // The walls 100 and 110 of Models/Export.json are both of type 10 "剪力墙 150".
            Document doc = WizardTests.Open(TestModels.OpenCopy("Export.json").PathName);
            Transaction t = new Transaction(doc, "delete");
            t.Start();
            doc.Delete(new ElementId(110));
            t.Commit();
            Respond(DocumentChangedType.Delete, new ElementId(110));

            // Deleting one of two instances removes only that id; the type entry stays with wall
            // 100.
            Assert.Empty(TypesHolding(new ElementId(110)));
            Assert.Equal(new[] { "剪力墙 150" }, TypesHolding(new ElementId(100)));
        }

        [Fact]
        public void RenamedTypeKeepsItsElementsOnTheirFloor()
        {
            Document doc = WizardTests.OpenCopy(out string path);
            // Loading Step1 and confirming Step3 fill FloorBelongTable, so the door belongs to a
            // floor before the rename.
            Step1 floors = new Step1();
            floors.Step1_Load(floors, System.EventArgs.Empty);
            new Step3().ConfirmOperation();
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            Assert.Contains(data.FloorBelongTable, x => x.Value.Contains(Door.IntegerValue));

            Transaction t = new Transaction(doc, "rename");
            t.Start();
            doc.GetElement(new ElementId(25)).Name = "门 M1021";
            t.Commit();
            Respond(DocumentChangedType.NameChanged, Door);

            // The same RevitData is checked after the rename: the rename response must keep the
            // door's floor membership.
            Assert.Contains(data.FloorBelongTable, x => x.Value.Contains(Door.IntegerValue));
        }

        /// <summary>
        /// The monitor records the responses read, as an earlier version stored them on the wall
        /// 100 and the door: under the same schema name, with another field.
        /// </summary>
        [Fact]
        public void RewritingOneElementsMonitorRecordKeepsTheOtherElementsRecords()
        {
            Document doc = WizardTests.OpenCopy(out string path);
            // A fresh GUID gives a separate schema that shares only its name with the one
            // ElementStoragerManager reads, and has a different field.
            SchemaBuilder older = new SchemaBuilder(System.Guid.NewGuid()).SetSchemaName("模型监控数据");
            older.AddMapField("获取的监控数据", typeof(string), typeof(string));
            Schema schema = older.Finish();
            Transaction t = new Transaction(doc, "older");
            t.Start();
            foreach (Element element in new[] { doc.GetElement(new ElementId(100)), doc.GetElement(Door) })
            {
                Entity record = new Entity(schema);
                // Each record holds key "0" with a JSON string whose Version is 0.9.
                record.Set<IDictionary<string, string>>("获取的监控数据", new Dictionary<string, string> { { "0", "{\"Version\":\"0.9\"}" } });
                element.SetEntity(record);
            }
            t.Commit();

            var wall = new ElementStoragerManager(doc, doc.GetElement(new ElementId(100)), StoreDataType.MonitorAnalysisData);
            // Only the wall's record is rewritten, with Version 1.0.0; the door keeps the record
            // written above.
            wall.WriteModelAnalysisData(new Dictionary<string, Dictionary<string, string>> { { "0", new Dictionary<string, string> { { "Version", "1.0.0" } } } }, true);

            Assert.Equal("1.0.0", wall.ReadModelAnalysisData()["0"]["Version"]);
            var door = new ElementStoragerManager(doc, doc.GetElement(Door), StoreDataType.MonitorAnalysisData);
            // The door's record must still read as 0.9. The null-conditional turns a missing
            // result into null, which fails Equal instead of throwing.
            Assert.Equal("0.9", door.ReadModelAnalysisData()?["0"]["Version"]);
        }
    }
}
