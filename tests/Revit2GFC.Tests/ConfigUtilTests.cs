/*
 * Tests how keyword configuration is loaded, saved and reset through ConfigUtil and
 * TransRuleViewModel. Each test resets the work path, reads the main config, then points
 * ConfigUtil.ReadKeywords at a fresh GUID-named user folder, so no other test's user files apply.
 * Global.Current().UserPath is set to that folder before the view model is built. Results are
 * checked in the shared RevitModel keyword tables or in the files written.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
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
            // The file stops after two opening tags, so it is not well-formed XML and cannot load.
            File.WriteAllText(userKeywords, "<KeywordConfig><ElementKeyword>");

            // The first read fails and deletes the unreadable user file.
            Assert.False(ConfigUtil.ReadKeywords(userFolder));
            Assert.False(File.Exists(userKeywords));

            // The next read finds no user file and loads the work-path copy instead, which fills
            // the keyword table.
            Assert.True(ConfigUtil.ReadKeywords(userFolder));
            Assert.Contains("墙", RevitModel.Current().KeywordTableGTJ.Keys);
            // The work-path Keywords.xml is still there; only the user's copy was deleted.
            Assert.True(File.Exists(Path.Combine(TestModels.WorkPath, "Keywords.xml")));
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
            // With the user folder empty, the read succeeds from the work-path copy.
            Assert.True(ConfigUtil.ReadKeywords(userFolder));
            Global.Current().UserPath = userFolder;
            TransRuleViewModel viewModel = new TransRuleViewModel();

            // Updata runs before WriteXML, and the written file must hold at least one KeyNode.
            viewModel.Updata();
            string saved = Path.Combine(userFolder, "Saved.xml");
            viewModel.WriteXML(saved);

            Assert.Contains("KeyNode", File.ReadAllText(saved));
        }

        /// <summary>
        /// A user file saved earlier, with an editable keyword 排风 from the added row 排风管 (and a
        /// Type group, so that the GMP read keeps the file); then another row of the type is edited.
        /// </summary>
        [Fact]
        public void EditingARowKeepsTheEditableKeywordsOfRowsSavedEarlier()
        {
            TestModels.InitWorkPath();
            Assert.True(ConfigUtil.ReadConfig());
            string userFolder = Path.Combine(Path.GetTempPath(), "Revit2GFC.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(userFolder);
            // The user file pairs an editable keyword with an editable sub-keyword row, alongside
            // a pair that is not editable.
            File.WriteAllText(Path.Combine(userFolder, "Keywords.xml"),
                "<KeywordConfig><ElementKeyword><Type value=\"墙\" /><KeyNode value=\"风管\"><ValueNode value=\"排风\" IsEditable=\"true\" /><ValueNode value=\"送风\" /></KeyNode></ElementKeyword>" +
                "<SubKeyword><KeyNode value=\"风管\"><ValueNode value=\"排风管\" key=\"排风\" IsEditable=\"true\" /><ValueNode value=\"送风管\" key=\"送风\" /></KeyNode></SubKeyword></KeywordConfig>");
            // The sub-keyword table is shared across tests, so it is emptied before this file
            // fills it.
            RevitModel.Current().SubKeywordTable.Clear();
            Assert.True(ConfigUtil.ReadKeywords(userFolder));
            Global.Current().UserPath = userFolder;
            TransRuleViewModel viewModel = new TransRuleViewModel();

            // Edits the second pair of the first GLD item of the first profession to two keywords
            // joined by 、; Updata then rebuilds the keyword tables.
            viewModel.ProfessionItems[0].GldItems[0].Pairs[1].Keyword = "送风、进风";
            viewModel.Updata();

            // Editing one row must not drop 排风, which came from the other, earlier-saved editable
            // row.
            Assert.Contains("排风", RevitModel.Current().KeywordTable.Single(k => k.GLDType == "风管").Keywords);
        }

        [Fact]
        public void ResetWithNoKeywordsFileKeepsTheKeywordRules()
        {
            TestModels.InitWorkPath();
            Assert.True(ConfigUtil.ReadConfig());
            string emptyFolder = Path.Combine(Path.GetTempPath(), "Revit2GFC.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(emptyFolder);
            Assert.True(ConfigUtil.ReadKeywords(emptyFolder));
            Global.Current().UserPath = emptyFolder;
            TransRuleViewModel viewModel = new TransRuleViewModel();
            // WorkPath moves to the empty folder only after the view model is built, so Reset
            // finds no Keywords.xml there and throws.
            Global.Current().WorkPath = emptyFolder;

            Assert.ThrowsAny<Exception>(() => ((ICommand)viewModel.ResetCommand).Execute(null));
            // Restores the work path for later tests; the keyword table must still hold the rules
            // read before the failed reset.
            TestModels.InitWorkPath();

            Assert.NotEmpty(RevitModel.Current().KeywordTable);
        }
    }
}
