using Revit2GFCControls.Public;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The export dialog as ExportCommand opens it after sign-in: with no project setup stored in
    /// the document it has no data, and the command then asks for the setup instead of exporting.
    /// </summary>
    public class ExportFrmTests
    {
        [Fact]
        public void ExportDialogHasNoDataBeforeProjectSetup()
        {
            WizardTests.OpenCopy(out string path);
            Assert.False(new ExportFrm(true).HasData());
        }
    }
}
