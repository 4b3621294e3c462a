using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCControls.DocumentChanged;
using Revit2GFCControls.NavigationPage;
using Revit2GFCModel;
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
            // This is the response the factory picks for the change type, run on the model data
            // alone.
            new ChangedResponseFactory().CreateResponse(type, new List<ElementId> { id }).Run();
        }

        private static IEnumerable<string> TypesHolding(ElementId id)
        {
            // Index 0 is the one document opened in the test.
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            // Gives the names of the types whose element lists hold the id.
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
            // The response comes after the document has changed, as the DocumentChanged event
            // does.
            Respond(DocumentChangedType.Delete, Door);
            RevitData data = RevitModel.Current().RevitDataCollection[0];
            Assert.DoesNotContain(data.SymbolTable.Keys, x => x.Name == "门 M0921");

            // Undoing the deletion adds the door to the document again.
            t.RollBack();
            // The door is back in the document after the rollback, so the Add response files it
            // under its type again.
            Respond(DocumentChangedType.Add, Door);
            Assert.Equal(new[] { "门 M0921" }, TypesHolding(Door));
        }

        [Fact]
        public void RenamedTypeMovesItsElementsToTheNewName()
        {
            Document doc = WizardTests.OpenCopy(out string path);
            Transaction t = new Transaction(doc, "rename");
            t.Start();
            // This renames the door's type; the response below is given the door's id, not the
            // type's.
            doc.GetElement(new ElementId(25)).Name = "门 M1021";
            t.Commit();
            Respond(DocumentChangedType.NameChanged, Door);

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

            Assert.Empty(TypesHolding(new ElementId(110)));
            // The type stays, because wall 100 still holds it.
            Assert.Equal(new[] { "剪力墙 150" }, TypesHolding(new ElementId(100)));
        }

        [Fact]
        public void RenamedTypeKeepsItsElementsOnTheirFloor()
        {
            Document doc = WizardTests.OpenCopy(out string path);
            // Running the wizard's floor steps fills FloorBelongTable, so the door has a floor
            // before the rename.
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

            // data is the same instance as before, so the rename must keep the door in its
            // existing floor entry.
            Assert.Contains(data.FloorBelongTable, x => x.Value.Contains(Door.IntegerValue));
        }
    }
}
