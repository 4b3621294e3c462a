/*
 * Carries one check run's settings: the CheckContent list, which starts empty and can be replaced
 * by any list including null, an IgnorePrevious flag and a CheckResultModel.
 */
using System.Collections.Generic;

namespace ModelCheck.GChecker
{
    public class GCheckSetting
    {
        private List<CheckContent> _contents = new List<CheckContent>();
        /// <summary>
        /// 忽略当前内容更新
        /// </summary>
        public bool IgnorePrevious { get; set; }

        public List<CheckContent> Contents
        {
            get
            {
                return _contents;
            }
            set
            {
                _contents = value;
            }
        }
        public CheckResultModel ResultModel { get; set; }
    }
}
