/*
 * Describes one check item in a selectable list of the model-check report, pairing a display name
 * with its original name and a selection flag. Each setter stores the value and raises a Prism
 * change notification through a lambda naming the property, so WPF bindings update. The
 * notification is raised on every assignment, including repeats of the same value.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace Revit2GFCControls.ModelCheckReport.Models
{
    public class ModelCheckItem : NotificationObject
    {
        private string _modelCheckName;
        /// <summary>
        /// 检查项名称
        /// </summary>
        public string ModelCheckName
        {
            get { return _modelCheckName; }
            set
            {
                _modelCheckName = value;
                RaisePropertyChanged(() => ModelCheckName);
            }
        }

        private string _originalName;
        /// <summary>
        /// 检查项原始名称
        /// </summary>
        public string OriginalName
        {
            get { return _originalName; }
            set
            {
                _originalName = value;
                RaisePropertyChanged(() => OriginalName);
            }
        }

        private bool _isSelected;
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value; RaisePropertyChanged(() => IsSelected);
            }
        }
    }
}
