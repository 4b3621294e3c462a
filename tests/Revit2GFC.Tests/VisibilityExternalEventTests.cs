using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCControls.ElementVisibility;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The element-visibility pane's apply. The pane (ElementVisibilityPage) is WPF, followed
    /// through the code: it puts the elements of the types, categories or floors it shows into
    /// ShowElements, the others into HideElements, and raises VisibilityExternalEvent, which the
    /// host runs on the active view. Models/Visibility.json holds a curtain wall 100 with a panel
    /// 110 and a mullion 111, and a wall 101 hidden in the 3D view.
    /// </summary>
    public class VisibilityExternalEventTests
    {
        [Fact]
        public void HidesACurtainWallWithItsPanelsAndMullions_AndShowsAHiddenWall()
        {
            UIApplication app = new UIApplication(Autodesk.Revit.ApplicationServices.Application.Current);
            Document doc = app.OpenAndActivateDocument(TestModels.OpenCopy("Visibility.json").PathName).Document;
            VisibilityExternalEvent handler = new VisibilityExternalEvent();
            handler.HideElements.Add(doc.GetElement(new ElementId(100)));
            handler.ShowElements.Add(doc.GetElement(new ElementId(101)));

            handler.Execute(app);

            var shown = new FilteredElementCollector(doc, doc.ActiveView.Id).ToElementIds().Select(id => id.IntegerValue);
            Assert.Equal(new[] { 101 }, shown.Intersect(new[] { 100, 101, 110, 111 }));
            Assert.Empty(handler.HideElements);
            Assert.Empty(handler.ShowElements);
        }
    }
}
