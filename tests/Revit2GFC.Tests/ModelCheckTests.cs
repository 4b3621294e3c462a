using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelCheck;
using ModelCheck.GChecker;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Revit2GFCControls.ModelCheck;
using Revit2GFCCore;
using Revit2GFCModel;
using RevitAnalyzer.RevitMonitor;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// The model check behind the ribbon's model-check button. Models/ModelCheckModel.json holds
    /// two walls of one type overlapping in part (100, 101), a wall inside another (103 in 102), a
    /// door taller than its host wall (105 in 104) and a wall (106) of a type whose core layer has
    /// no material. The tests do what ModelCheckExecutor.Execute does once ModelCheckForm closes
    /// with everything chosen: its execute runs the check and stores the results (the report pane
    /// it then shows is WPF).
    /// </summary>
    public class ModelCheckTests
    {
        /// <summary>Opens the model as the button's command does; the project setup has been written to it.</summary>
        private static Document Open()
        {
            Document doc = new UIApplication(Autodesk.Revit.ApplicationServices.Application.Current).OpenAndActivateDocument(TestModels.OpenCopy("ModelCheckModel.json").PathName).Document;
            GMonitorDatabase.Instance().Clear();
            TestModels.InitWorkPath();
            RevitController.Start(doc, true);
            RevitModel.Current().DocStorager.WriteUniversalExtendData();
            return doc;
        }

        private static CheckResultModel Check()
        {
            foreach (RevitData data in RevitModel.Current().RevitDataCollection)
            {
                data.SelectElement.Clear();
                data.SelectElement.AddRange(data.Elements);
            }
            GCheckSetting setting = new GCheckSetting();
            setting.IgnorePrevious = true;
            setting.Contents.AddRange(CheckContent.CreateContents(RevitModel.Current().CheckContents));
            setting.ResultModel = ResourceManager.MCModel();
            setting.ResultModel.Resert();
            setting.ResultModel.CurRevitData = RevitModel.Current().CurRevitData;
            Assert.True(ModelCheckExecutor.GetInstance().execute(new UIApplication(Autodesk.Revit.ApplicationServices.Application.Current), setting));
            return setting.ResultModel;
        }

        /// <summary>Kind and the ids of the element and its relations, e.g. "SameKindInside:102,103".</summary>
        private static string Key(CheckResult r)
        {
            var ids = new[] { r.CurElement.Id }.Concat(r.Relations.Select(o => o.Id)).OrderBy(i => i);
            return r.CheckKind + ":" + string.Join(",", ids);
        }

        [Fact]
        public void Check_FindsExactlyTheOverlapsTheOpeningBeyondItsHostAndTheWallTypeWithoutMaterial()
        {
            Open();

            CheckResultModel model = Check();

            Assert.Equal(new[]
            {
                "OpenningAndHost:104,105",
                "SameKindInside:102,103",
                "SameKindIntersects:100,101",
                "WallMaterialIsNull:11,106",
            }, model.Total.Select(Key).OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal(105, model.Total.Single(r => r.CheckKind == CheckKind.OpenningAndHost).CurElement.Id);
            Assert.Equal(11, model.Total.Single(r => r.CheckKind == CheckKind.WallMaterialIsNull).CurElement.Id);
            Assert.Equal(RepairState.Auto, model.Total.Single(r => r.CheckKind == CheckKind.SameKindInside).State);
            Assert.Equal(new[] { "剪力墙", "门" }, model.FilterNORMERIXType().OrderBy(t => t, StringComparer.Ordinal));
        }

        [Fact]
        public void StoredResults_AreReadBackAfterTheModelFileIsSavedAndReloaded()
        {
            Document doc = Open();
            CheckResultModel model = Check();
            List<CheckResult> found = model.Total.ToList();

            // What ModelCheckDataManager.WriteData does when the document is saved.
            CheckResultController.WriteData2Document(model);
            RevitModel.Current().DocStorager.WriteUniversalExtendData();
            doc.Save();
            doc.Close(false);

            Document reloaded = TestModels.Open(doc.PathName);
            RevitController.Start(reloaded, false);
            CheckResultModel read = new CheckResultModel();
            CheckResultController.ReadDataFromDocument(read);

            Assert.Equal(found, read.Total);
            Assert.Equal(found.Select(r => r.Descript), read.Total.Select(r => r.Descript));
            Assert.Equal(found.Select(r => r.State), read.Total.Select(r => r.State));
        }

        /// <summary>The report pane's auto-correct of a wall inside another, and its refresh of an overlap.</summary>
        [Fact]
        public void Repair_DeletesTheInnerWall_AndARefreshStillFindsTheOverlapLeft()
        {
            Document doc = Open();
            CheckResultModel model = Check();
            CheckResult inside = model.Total.Single(r => r.CheckKind == CheckKind.SameKindInside);
            CheckResult intersects = model.Total.Single(r => r.CheckKind == CheckKind.SameKindIntersects);

            Transaction t = new Transaction(doc, "AutoCorrectModel");
            t.Start();
            Assert.True(CheckResultController.Repair(model, inside));
            Assert.False(CheckResultController.Update(model, intersects));
            t.Commit();

            Assert.Equal(RepairState.OK, inside.State);
            Assert.True(inside.Perfect);
            Assert.Null(doc.GetElement(new ElementId(103)));
            Assert.NotNull(doc.GetElement(new ElementId(102)));
            Assert.False(intersects.Perfect);
        }

        /// <summary>The report pane's refresh of the door beyond its host, before and after the door is deleted.</summary>
        [Fact]
        public void Refresh_OfTheOpeningBeyondItsHost_IsDoneOnceTheDoorIsDeleted()
        {
            Document doc = Open();
            CheckResultModel model = Check();
            CheckResult opening = model.Total.Single(r => r.CheckKind == CheckKind.OpenningAndHost);

            Transaction t = new Transaction(doc, "delete");
            t.Start();
            Assert.False(CheckResultController.Update(model, opening));
            doc.Delete(new ElementId(105));
            Assert.True(CheckResultController.Update(model, opening));
            t.Commit();

            Assert.True(opening.Perfect);
        }

        [Fact]
        public void ExcelExport_HoldsOneRowPerResult()
        {
            Open();
            CheckResultModel model = Check();
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");

            Assert.True(ExportExcelUtil.ExportExcel(xls, model, 0));

            using (FileStream stream = File.OpenRead(xls))
            {
                ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                Assert.Equal("图元ID", sheet.GetRow(1).GetCell(1).StringCellValue);
                Assert.Equal(model.Total.Count + 1, sheet.LastRowNum);
                for (int i = 0; i < model.Total.Count; i++)
                {
                    IRow row = sheet.GetRow(i + 2);
                    Assert.Equal(model.Total[i].CurElement.ToString(), row.GetCell(1).StringCellValue);
                    Assert.Equal(model.Total[i].Content, row.GetCell(2).StringCellValue);
                    Assert.Equal(model.Total[i].Descript, row.GetCell(5).StringCellValue);
                }
            }
            File.Delete(xls);
        }
    }
}
