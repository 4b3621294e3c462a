/*
 * Shows one shared modal dialog whose OK button reports true through DialogResult, while Cancel
 * and Close report false. GetInstance creates the window lazily. The closed handler, named
 * BrowserError_OnClosed here, clears the static field so that a later call builds a new window.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace Revit2GFCLogin
{
    public partial class InfoError : Window
    {
        private static InfoError infoError;

        private InfoError()
        {
            this.InitializeComponent();
        }

        public static InfoError GetInstance()
        {
            if (infoError == null)
                infoError = new InfoError();
            return infoError;
        }

        private void BrowserError_OnClosed(object sender, System.EventArgs e)
        {
            infoError = null;
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult works only on a window opened with ShowDialog.
            DialogResult = false;
            Close();
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
