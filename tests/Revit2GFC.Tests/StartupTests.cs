using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Revit2GFCLogin;
using Revit2GFCModel;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The main add-in started once, as the host starts it (a session's ribbon holds each tab
    /// once), with its saved-login files in a temporary folder, and shut down again.
    /// </summary>
    internal static class AddIn
    {
        public static readonly UIControlledApplication Ribbon = new UIControlledApplication();
        public static readonly Result Started = Start();

        private static Result Start()
        {
            using (new TemporaryUserFolder())
            {
                global::Revit2GFCUI.Revit2GFCUI app = new global::Revit2GFCUI.Revit2GFCUI();
                try
                {
                    return app.OnStartup(Ribbon);
                }
                finally
                {
                    app.OnShutdown(Ribbon);
                }
            }
        }
    }

    public class StartupTests
    {
        private static IEnumerable<PushButton> PushButtons(IEnumerable<RibbonItem> items)
        {
            foreach (RibbonItem item in items)
            {
                if (item is PushButton push) yield return push;
                if (item is PulldownButton pulldown)
                {
                    foreach (PushButton sub in PushButtons(pulldown.GetItems())) yield return sub;
                }
            }
        }

        /// <summary>
        /// The start as the host runs it. The login and help panels are built by steps whose
        /// methods name WPF types, which do not load under Mono: those steps fail alone, and the
        /// start goes on to the main panel, whose buttons MenuData holds for the document events.
        /// </summary>
        [Fact]
        public void OnStartup_BuildsTheTabAndTheMainPanel_WithEachButtonInItsMenuDataSlot()
        {
            UIControlledApplication application = AddIn.Ribbon;
            Assert.Equal(Result.Succeeded, AddIn.Started);

            Assert.Same(application, global::Revit2GFCUI.Revit2GFCUI.uiApp);
            List<RibbonPanel> panels = application.GetRibbonPanels(LoginUtil.tabName);
            IList<RibbonItem> items = panels.Single(p => p.Name == LoginUtil.panelGTJ).GetItems();
            Assert.Equal(new[] { MenuData.ProjectSetBtn.Item, MenuData.ExportBtn.Item, MenuData.ModelCheckBtn.Item, MenuData.ElementVisibilityBtn.Item, MenuData.ExportReport.Item }, items);
            Assert.Equal("Revit2GFCUI.ProjectSetCommand", ((PushButton)MenuData.ProjectSetBtn.Item).ClassName);
            Assert.Equal(new[] { "Revit2GFCUI.ExportCommand", "Revit2GFCUI.ExportVisibleCommand" },
                ((PulldownButton)MenuData.ExportBtn.Item).GetItems().Cast<PushButton>().Select(b => b.ClassName));
            Assert.Equal("Revit2GFCUI.MCDockablePane", ((PushButton)MenuData.ModelCheckBtn.Item).ClassName);
            Assert.Equal(new[] { MenuData.ExportReport1.Item, MenuData.ExportReport2.Item, MenuData.ExportReport3.Item },
                ((PulldownButton)MenuData.ExportReport.Item).GetItems());
            Assert.Equal(new[] { "Revit2GFCUI.ExportReportCommand1", "Revit2GFCUI.ExportReportCommand2", "Revit2GFCUI.ExportReportCommand3" },
                new[] { MenuData.ExportReport1, MenuData.ExportReport2, MenuData.ExportReport3 }.Select(d => ((PushButton)d.Item).ClassName));

            // Every button on the tab runs a command of the add-in's dll.
            foreach (PushButton button in PushButtons(panels.SelectMany(p => p.GetItems())))
            {
                Type command = typeof(global::Revit2GFCUI.Revit2GFCUI).Assembly.GetType(button.ClassName);
                Assert.True(command != null && typeof(IExternalCommand).IsAssignableFrom(command), button.ClassName);
                Assert.Equal(typeof(global::Revit2GFCUI.Revit2GFCUI).Assembly.Location, button.AssemblyName);
            }
        }
    }
}
