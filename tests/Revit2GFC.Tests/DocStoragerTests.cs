using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Xunit;

namespace Revit2GFC.Tests
{
    public class DocStoragerTests
    {
        [Fact]
        public void ProjectSettingsSurviveSaveAndReload()
        {
            TestModels.InitWorkPath();
            Document doc = TestModels.OpenCopy("TwoStoreys.json");
            RevitController.Start(doc, true);

            // The wizard writes the whole record when it finishes; its first page then stores the
            // project settings alone.
            RevitModel.Current().WallRefValue = 120;
            RevitModel.Current().DocStorager.WriteUniversalExtendData();
            var settings = new Dictionary<string, string>
            {
                { ProjectSetting.ProjectNameConst, "工程A" },
                { ProjectSetting.EavesHeightConst, "35" },
                { ProjectSetting.LinkIdsConst, "" }
            };
            RevitModel.Current().DocStorager.SetProjectSetInfo(settings);
            string path = doc.PathName;
            doc.Save();
            doc.Close(false);

            RevitModel.Current().WallRefValue = 100;
            Document reopened = TestModels.Open(path);
            RevitController.Start(reopened, true);

            Assert.Equal(settings, RevitModel.Current().DocStorager.GetProjectSetInfo());
            Assert.Equal(120, RevitModel.Current().WallRefValue);
        }
    }
}
