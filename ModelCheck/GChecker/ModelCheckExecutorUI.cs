using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RevitAnalyzer;
using RevitAnalyzer.RevitConverter.Entity;

namespace ModelCheck.GChecker
{
    /// <summary>
    /// Runs the model check of a setting as soon as it is shown, with its progress: the analysis
    /// fills GDatabase, then GCheckerExecutor checks each draw object and the whole database for
    /// the chosen kinds. New results go into the setting's result model, which the caller builds
    /// and stores. Closes with OK when the run ends and with Cancel when it fails; the results
    /// found until then are kept.
    /// </summary>
    public class ModelCheckExecutorUI : ProgressBarForm
    {
        private GCheckSetting _setting;

        public ModelCheckExecutorUI(GCheckSetting setting)
        {
            _setting = setting;
            StartPosition = FormStartPosition.CenterScreen;
            Shown += (sender, e) => DialogResult = Execute() ? DialogResult.OK : DialogResult.Cancel;
        }

        private bool Execute()
        {
            CheckResultModel model = _setting.ResultModel;
            CheckKind[] kinds = _setting.Contents.Select(c => c.CheckKind).Distinct().ToArray();
            // Ignored results are kept only when the form asks to leave them out of this run.
            model.Resert(false);
            if (!_setting.IgnorePrevious)
            {
                model.IgnoreResults.Clear();
            }
            try
            {
                new ModelAnalysisEngine(new ProgessBarDelegate(count => Max = count, position => Step(), null)).Analysis();

                GDatabase database = GDatabase.Instance();
                Max += database.DrawObjects.Count + 1;
                foreach (GDrawObject obj in database.DrawObjects)
                {
                    AddResults(model, GCheckerExecutor.Current().Execute(obj, database, kinds));
                    Step();
                }
                AddResults(model, GCheckerExecutor.Current().Execute(database, kinds));
                Step();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A pair of elements is checked from both sides, so a result already in the model is not
        /// added again.
        /// </summary>
        private void AddResults(CheckResultModel model, IEnumerable<CheckResult> results)
        {
            foreach (CheckResult result in results)
            {
                if (model.Exsit(result) || _setting.IgnorePrevious && model.IgnoreResults.Contains(result, CheckResultComparer.Comparer))
                {
                    continue;
                }
                model.AddResult(result);
            }
        }
    }
}
