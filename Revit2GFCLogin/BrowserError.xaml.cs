/*
 * Shows one shared dialog that displays the address in Web and, on OK, copies it to the clipboard.
 * GetInstance creates the window lazily, and the Closed handler clears the static field so the
 * next call builds a fresh window. Web must be set before the window loads, because Loaded copies
 * it into the label only once.
 */
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Windows;

namespace Revit2GFCLogin
{
  public partial class BrowserError : Window
  {
    private static BrowserError browserError;

    private BrowserError()
    {
      this.InitializeComponent();
    }

    public string Web { get; set; }

    public static BrowserError GetInstance()
    {
      if (browserError == null)
        browserError = new BrowserError();
      return browserError;
    }

    private void BrowserError_OnLoaded(object sender, RoutedEventArgs e)
    {
      lbWeb.Content = Web;
    }

    private void UIElement_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed) 
        this.DragMove();
    }

    private void BtnClose_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }

    private void BtnOk_OnClick(object sender, RoutedEventArgs e)
    {
      // A null or empty Web skips the copy but still closes with DialogResult true.
      if (!string.IsNullOrEmpty(Web))
        Clipboard.SetDataObject(Web);
      DialogResult = true;
      Close();
    }

    private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }

    private void BrowserError_OnClosed(object sender, System.EventArgs e)
    {
      browserError = null;
    }
  }
}
