/*
 * Describes one element type in a selectable list of the model-check report. It holds a display
 * name, the original name and a selection state. Each setter stores the value and raises a Prism
 * property-changed notification, so bound WPF controls refresh. The notification fires on every
 * assignment, even when the new value equals the old one.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace Revit2GFCControls.ModelCheckReport.Models
{
    public class ElementTypeItem : NotificationObject
    {
        private string _elementTypeName;
        /// <summary>
        /// 构件类型名称
        /// </summary>
        public string ElementTypeName
        {
            get { return _elementTypeName; }
            set {
                _elementTypeName = value;
                RaisePropertyChanged(() => ElementTypeName);
            }
        }

        private string _originalName;
        /// <summary>
        /// 构件类型原始名称
        /// </summary>
        public string OriginalName
        {
            get { return _originalName; }
            set {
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
            set {
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }
    }
}
