using System;
using System.IO;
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
            // The XML is left unclosed so that loading it fails.
            File.WriteAllText(userKeywords, "<KeywordConfig><ElementKeyword>");

            // A failed read returns false and deletes the user's copy.
            Assert.False(ConfigUtil.ReadKeywords(userFolder));
            Assert.False(File.Exists(userKeywords));

            // With the user file gone, the next read takes the work path's copy, which stays in
            // place.
            Assert.True(ConfigUtil.ReadKeywords(userFolder));
            Assert.Contains("墙", RevitModel.Current().KeywordTableGTJ.Keys);
            Assert.True(File.Exists(Path.Combine(TestModels.WorkPath, "Keywords.xml")));
        }
    }
}
