using System;
using System.IO;
using Revit2GFCControls.ElementTransRule.ViewModels;
using Revit2GFCCore;
using Revit2GFCModel;
using Xunit;

namespace Revit2GFC.Tests
{
    public class ConfigUtilTests
    {
        [Fact]
        public void KeywordsThatFailToLoadAreDeletedAndTheWorkPathCopyIsReadNext()
        {
            TestModels.InitWorkPath();
            Assert.True(ConfigUtil.ReadConfig());
            string userFolder = Path.Combine(Path.GetTempPath(), "Revit2GFC.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(userFolder);
            string userKeywords = Path.Combine(userFolder, "Keywords.xml");
            File.WriteAllText(userKeywords, "<KeywordConfig><ElementKeyword>");

            Assert.False(ConfigUtil.ReadKeywords(userFolder));
            Assert.False(File.Exists(userKeywords));

            Assert.True(ConfigUtil.ReadKeywords(userFolder));
            Assert.Contains("墙", RevitModel.Current().KeywordTableGTJ.Keys);
            Assert.True(File.Exists(Path.Combine(TestModels.WorkPath, "Keywords.xml")));
        }

        [Fact]
        public void WrittenKeywordsReadBackWithTypeGroupsEditMarksAndSubKeywords()
        {
            TestModels.InitWorkPath();
            Assert.True(ConfigUtil.ReadConfig());
            string userFolder = Path.Combine(Path.GetTempPath(), "Revit2GFC.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(userFolder);
            Assert.True(ConfigUtil.ReadKeywords(userFolder));
            string userKeywords = Path.Combine(userFolder, "Keywords.xml");

            Assert.True(ConfigUtil.WriteKeywords(userKeywords));
            RevitModel.Current().SubKeywordTable.Clear();
            Assert.True(ConfigUtil.ReadKeywords(userFolder));

            Assert.True(File.Exists(userKeywords));
            Assert.Contains("墙", RevitModel.Current().KeywordTableGTJ.Keys);
            Assert.Contains(RevitModel.Current().KeywordTable, k => k.GLDType == "剪力墙" && k.EditWords.Contains("剪力墙"));
            Assert.Contains(RevitModel.Current().SubKeywordTable, k => k.GLDType == "墙" && k.EditWords.Contains("保温"));
        }

        /// <summary>
        /// Saving the keyword rules with no Keywords.xml in the user folder yet: every type counts
        /// as new, and the file is written.
        /// </summary>
        [Fact]
        public void KeywordRulesAreSavedWhenTheUserFolderHasNoKeywordsYet()
        {
            TestModels.InitWorkPath();
            Assert.True(ConfigUtil.ReadConfig());
            string userFolder = Path.Combine(Path.GetTempPath(), "Revit2GFC.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(userFolder);
            Assert.True(ConfigUtil.ReadKeywords(userFolder));
            Global.Current().UserPath = userFolder;
            TransRuleViewModel viewModel = new TransRuleViewModel();

            viewModel.Updata();
            string saved = Path.Combine(userFolder, "Saved.xml");
            viewModel.WriteXML(saved);

            Assert.Contains("KeyNode", File.ReadAllText(saved));
        }
    }
}
