/*
 * Hosts the model-check report page as a dockable pane. The constructor publishes the page's view
 * model in the static MCReportMainViewModel and ties one external event to a
 * ModelCheckReportViewHelper. Each toolbar button stores the selected row and an action flag on
 * that helper and raises the event, and the host later runs the helper, which reads both.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using ModelCheck;
using Revit2GFCControls.ModelCheckReport.Helper;
using Revit2GFCControls.ModelCheckReport.ViewModels;

namespace Revit2GFCControls.ModelCheckReport.Views
{
    /// <summary>
    /// The model-check report pane: the problems found, and the actions on the selected one or on
    /// all. Each action runs in the host's API context through an external event.
    /// </summary>
    public partial class ModelCheckReportView : Page, IDockablePaneProvider
    {
        /// <summary>
        /// The view model of the one report pane; the check and the document events refresh it.
        /// </summary>
        public static ModelCheckReportViewModel MCReportMainViewModel;

        private ModelCheckReportViewHelper m_helper;
        private ExternalEvent m_event;

        public ModelCheckReportView()
        {
            InitializeComponent();
            // The callback lets the view model replace the page's data context with whatever view
            // model it passes.
            MCReportMainViewModel = new ModelCheckReportViewModel(viewModel => DataContext = viewModel);
            DataContext = MCReportMainViewModel;
            m_helper = new ModelCheckReportViewHelper(this);
            m_event = ExternalEvent.Create(m_helper);
        }

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            // The page fills the pane, which first opens docked on the right.
            data.FrameworkElement = this;
            data.InitialState = new DockablePaneState();
            data.InitialState.DockPosition = DockPosition.Right;
        }

        private void Raise(ModelCheckReportViewHelper.EventFlag flag)
        {
            // The selection is read at click time and is null when no row is selected. Both fields
            // must be set before Raise, because the helper reads them only when the host runs the
            // event, and a second click before then overwrites them.
            m_helper.CurrentResult = dg_error.SelectedItem as CheckResult;
            m_helper.EventIdentify = flag;
            m_event.Raise();
        }

        private void Locate_Click(object sender, RoutedEventArgs e) { Raise(ModelCheckReportViewHelper.EventFlag.eLocate); }

        private void Refresh_Click(object sender, RoutedEventArgs e) { Raise(ModelCheckReportViewHelper.EventFlag.eRefresh); }

        private void Ignore_Click(object sender, RoutedEventArgs e) { Raise(ModelCheckReportViewHelper.EventFlag.eIgnore); }

        private void AutoCorrect_Click(object sender, RoutedEventArgs e) { Raise(ModelCheckReportViewHelper.EventFlag.eAutoCorrect); }

        private void BatchRefresh_Click(object sender, RoutedEventArgs e) { Raise(ModelCheckReportViewHelper.EventFlag.eBatchRefresh); }

        private void BatchCorrect_Click(object sender, RoutedEventArgs e) { Raise(ModelCheckReportViewHelper.EventFlag.eBatchCorrect); }

        private void ReModelCheck_Click(object sender, RoutedEventArgs e) { Raise(ModelCheckReportViewHelper.EventFlag.eReModelCheck); }

        private void ExportToExcel_Click(object sender, RoutedEventArgs e) { Raise(ModelCheckReportViewHelper.EventFlag.eExportToExcel); }
    }
}
