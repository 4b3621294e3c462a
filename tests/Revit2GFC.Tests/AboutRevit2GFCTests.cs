using System.Linq;
using System.Windows.Forms;
using Revit2GFCControls;
using Revit2GFCCore;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The about command after sign-in: the configuration read again from the WorkPath, then the
    /// about window with the product information of ProductConfig.xml and the version of
    /// version.ini. (The help and specification commands open their PDFs by names built inside
    /// their Execute, behind the sign-in check.)
    /// </summary>
    public class AboutRevit2GFCTests
    {
        [Fact]
        public void AboutWindowShowsTheProductInfoOfTheConfiguration()
        {
            TestModels.InitWorkPath();
            ConfigUtil.ReadConfig("");

            AboutRevit2GFC about = AboutRevit2GFC.GetInstance();

            Assert.Equal("关于 Revit2GFC", about.Text);
            Assert.Equal("Revit2GFC  1.0.0\n\n将 Revit 模型导出为 GFC 文件\n\nSoltaVan\nCopyright (C) SoltaVan", about.Controls.OfType<Label>().Single().Text);
        }
    }
}
