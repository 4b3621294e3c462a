/*
 * Moves check data between an in-memory CheckResultModel and the storage attached to the current
 * Revit document, and sends update and repair requests to the checker for each result's kind.
 * Reading first calls Resert on the model and then adds three parts, each parsed from JSON: the
 * found results, the graphic table and the ignored results. Writing serializes the same three
 * parts back, storing the graphic table's integer keys as strings. Update and Repair mark a result
 * Perfect only when its checker reports success, and then call Resume.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Revit2GFCModel;
using System.Collections.Generic;
using System.Web.Script.Serialization;



namespace ModelCheck
{
    /// <summary>
    /// 检查结果控制器，负责检查数据的内存和文件读写以及检查结果的修复定位
    /// </summary>
    public class CheckResultController
    {
        /// <summary>
        /// 读取检查数据
        /// </summary>
        /// <param name="model">检查模型</param>
        public static void ReadDataFromDocument(CheckResultModel model)
        {
            model.Resert(true);
            JavaScriptSerializer jss = new JavaScriptSerializer();
            string textInput = StoragerManager.GetInstance(RevitModel.Current().CurDocument).GetCheckResult();
            // JSON is parsed only when stored text is present, so an empty or missing string
            // leaves Total as Resert left it.
            if(!string.IsNullOrEmpty(textInput))
               model.Total.AddRange(jss.Deserialize<List<CheckResult>>(textInput));

            var maps = StoragerManager.GetInstance(RevitModel.Current().CurDocument).GetGraphicTable();
            if (null != maps)
            {
                foreach (KeyValuePair<string, string> pair in maps)
                {
                    int checkKind = 0;
                    // Keys that do not parse as integers are skipped without notice. A key of "3"
                    // fills GraphicTable[3], and a repeated kind overwrites the earlier entry.
                    if (int.TryParse(pair.Key, out checkKind))
                    {
                        CheckGraphic graphic = jss.Deserialize<CheckGraphic>(pair.Value);
                        model.GraphicTable[checkKind] = graphic;
                    }
                }
            }

            textInput = StoragerManager.GetInstance(RevitModel.Current().CurDocument).GetIgnoreCheckResult();
            if (!string.IsNullOrEmpty(textInput))
                model.IgnoreResults.AddRange(jss.Deserialize<List<CheckResult>>(textInput));
        }

        /// <summary>
        /// 将检查数据写入文件
        /// </summary>
        /// <param name="model">检查模型</param>
        public static void WriteData2Document(CheckResultModel model)
        {
            // Total, the graphic table and IgnoreResults are each written as one JSON string, in
            // the same form that ReadDataFromDocument parses.
            JavaScriptSerializer jss = new JavaScriptSerializer();
            StoragerManager.GetInstance(RevitModel.Current().CurDocument).SetCheckResult(jss.Serialize(model.Total));

            Dictionary<string, string> maps = new Dictionary<string, string>();
            foreach (KeyValuePair<int, CheckGraphic> pair in model.GraphicTable)
            {
                // Kind 3, for example, is stored under the key "3", which int.TryParse in the
                // reader turns back into 3.
                maps[pair.Key.ToString()] = jss.Serialize(pair.Value);
            }
            StoragerManager.GetInstance(RevitModel.Current().CurDocument).SetGraphicTable(maps);

            StoragerManager.GetInstance(RevitModel.Current().CurDocument).SetIgnoreCheckResult(jss.Serialize(model.IgnoreResults));
        }

        /// <summary>
        /// 更新该检查结果状态
        /// </summary>
        /// <param name="model">检查模型</param>
        /// <param name="result">检查结果</param>
        /// <returns>true:更新成功,false:失败</returns>
        public static bool Update(CheckResultModel model, CheckResult result)
        {
            // A new checker is built on every call from the result's CheckKind and the model's
            // current Revit data. That checker's Update decides whether the issue is gone. On
            // false, the result is left untouched.
            if (CheckerFactory.CreateChecker(result.CheckKind, model.CurRevitData).Update(result))
            {
                result.Perfect = true;
                Resume(model, result);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 修复该检查结果
        /// </summary>
        /// <param name="model">检查模型</param>
        /// <param name="result">检查结果</param>
        /// <returns>true:修复成功,false:失败</returns>
        public static bool Repair(CheckResultModel model, CheckResult result)
        {
            // Besides setting Perfect, Repair also sets State to OK; Update sets only Perfect.
            if (CheckerFactory.CreateChecker(result.CheckKind, model.CurRevitData).Repair(result))
            {
                result.State = RepairState.OK;
                result.Perfect = true;
                Resume(model, result);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 定位该检查结果
        /// </summary>
        /// <param name="uiDoc">视图模型</param>
        /// <param name="model">检查模型</param>
        /// <param name="result">检查结果</param>
        /// <returns>true:定位成功,false:失败</returns>
        public static bool Location(UIDocument uiDoc, CheckResultModel model, CheckResult result)
        {
            // The outcome depends only on CanLocation, which the same-kind checkers' Update sets
            // to false once the checked element has left the document. Neither uiDoc nor model is
            // read here.
            if (!result.CanLocation)
                return false;
            return true;
        }

        /// <summary>
        /// 恢复该检查结果的默认方式显示
        /// </summary>
        /// <param name="model">检查模型</param>
        /// <param name="result">检查结果</param>
        /// <returns>true:恢复成功,false:失败</returns>
        public static bool Resume(CheckResultModel model, CheckResult result)
        {
            // Returns true for every input without touching the model or the result, so the Resume
            // calls in Update and Repair never change their outcome.
            return true;
        }
    }
}
