/*
 * Runs one shared login dialog that remembers up to five accounts between sessions. On load it
 * reads a JSON list of LoginInfo records from LoginUtil.userInfoPath into loginInfos and binds it
 * to the user-name combo box. Picking an entry fills the password and both check boxes from that
 * record. A successful login moves the account to the front of the list in memory, and the list is
 * written back to the same file only when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Runtime.InteropServices;

namespace Revit2GFCLogin
{
  public partial class Login : Window
  {
    /// <summary>
    /// Most-recent-first account list, used by the combo box binding, SaveLoginInfo,
    /// DeleteButton_Click and Login_OnClosed. It may be null when no file was read.
    /// </summary>
    private List<LoginInfo> loginInfos;
    /// <summary>
    /// Cleared in Login_OnClosed, so GetInstance builds a new window after the old one has closed.
    /// </summary>
    private static Login login;

    /// <summary>
    /// Win32 lookup of a top-level window handle by class name and title. It returns IntPtr.Zero
    /// when no window matches.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    public static extern IntPtr FindWindow(string IpClassName, string IpWindowName);

    private Login()
    {
      this.InitializeComponent();
    }

    public static Login GetInstance()
    {
      if (Login.login == null)
        Login.login = new Login();
      return Login.login;
    }

    /// <summary>
    /// An empty list returns before binding, so the combo box stays unbound. A missing file, or one
    /// that fails to deserialize, leaves loginInfos unset.
    /// </summary>
    private void Login_OnLoaded(object sender, RoutedEventArgs e)
    {
      try
      {
        if (File.Exists(LoginUtil.userInfoPath))
        {
          string end = File.ReadAllText(LoginUtil.userInfoPath);
          JavaScriptSerializer serializer = new JavaScriptSerializer();
          this.loginInfos = serializer.Deserialize<List<LoginInfo>>(end);
          if (this.loginInfos.Count == 0)
            return;
          this.cbxUserName.ItemsSource = this.loginInfos;
          this.cbxUserName.SelectedIndex = 0;
        }
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// The order matters. Credentials are checked first, and the account is stored in loginInfos
    /// only after a successful login. User info is fetched next, and only then does DialogResult
    /// true close the modal window. Any exception shows a generic failure message in txtError.
    /// </summary>
    private void btnLogin_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // Passed by ref so that LoginValidate can read the server reply that PassWordLogin fills
        // in.
        HttpResponseParameter responseParameter = new HttpResponseParameter();
        if (!this.LoginValidate(ref responseParameter))
          return;
        this.SaveLoginInfo();
        LoginUtil.GetUserInfo(this.cbxUserName.Text, this.txtPassword.Password);
        this.DialogResult = new bool?(true);
        this.Close();
      }
      catch (Exception ex)
      {
        this.txtError.Text = "未知错误，请联系客服";
      }
    }

    /// <summary>
    /// Stops at the first failing check and shows its message: empty user name, then empty
    /// password, then a rejected login. Trimming is used only for the emptiness tests, and
    /// PassWordLogin receives the untrimmed text.
    /// </summary>
    private bool LoginValidate(ref HttpResponseParameter responseParameter)
    {
      if (this.cbxUserName.Text.Trim() == "")
      {
        this.txtError.Text = "请输入电子邮箱或手机号";
        this.txtError.Margin = new Thickness(140.0, 5.0, 0.0, 0.0);
        LoginUtil.ShowErrorMessage(this.borderUserName, this.panelError);
        return false;
      }
      if (this.txtPassword.Password.Trim() == "")
      {
        this.txtError.Text = "请输入密码";
        this.txtError.Margin = new Thickness(170.0, 5.0, 0.0, 0.0);
        LoginUtil.ShowErrorMessage(this.borderPassword, this.panelError);
        return false;
      }
      if (!LoginUtil.PassWordLogin(this.cbxUserName.Text, this.txtPassword.Password, ref responseParameter))
      {
        this.panelError.Visibility = Visibility.Visible;
        // The reply body is matched as text. A body containing 400 or 401 gives the
        // wrong-credentials message, the name-resolution failure text gives the network message,
        // and anything else gives the generic retry message. Each message sets its own left margin
        // on txtError.
        if (responseParameter.Body.Contains("401") || responseParameter.Body.Contains("400"))
        {
          this.txtError.Text = "用户名或密码错误";
          this.txtError.Margin = new Thickness(160.0, 5.0, 0.0, 0.0);
        }
        else if (responseParameter.Body.Contains("未能解析此远程名称"))
        {
          this.txtError.Text = "网络连接失败，请检查您的网络";
          this.txtError.Margin = new Thickness(120.0, 5.0, 0.0, 0.0);
        }
        else
        {
          this.txtError.Text = "登录失败，请重新尝试";
          this.txtError.Margin = new Thickness(140.0, 5.0, 0.0, 0.0);
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Moves the account to the front of loginInfos and keeps at most five. With stored A to E,
    /// logging in as C gives C,A,B,D,E. Logging in as a new F gives F,A,B,C,D,E, and RemoveAt(5)
    /// then drops E.
    /// </summary>
    private void SaveLoginInfo()
    {
      try
      {
        string trim = this.cbxUserName.Text.Trim();
        if (this.loginInfos == null)
          this.loginInfos = new List<LoginInfo>();
        for (int index = 0; index < this.loginInfos.Count; ++index)
        {
          if (this.loginInfos[index].LoginName == trim)
          {
            this.loginInfos.RemoveAt(index);
            break;
          }
        }
        LoginInfo loginInfo1 = new LoginInfo();
        loginInfo1.LoginName = trim;
        bool? isChecked = this.chkMemery.IsChecked;
        // Only a checked box (true) stores the password, through MyEncrypt.EncryptDES. Unchecked
        // or indeterminate (null) stores an empty string.
        if ((isChecked.GetValueOrDefault() ? 1 : 0) != 0 && isChecked.HasValue)
        {
          loginInfo1.PassWord = MyEncrypt.EncryptDES(this.txtPassword.Password.Trim());
          loginInfo1.SavePassWord = true;
        }
        else
        {
          loginInfo1.PassWord = "";
          loginInfo1.SavePassWord = false;
        }
        LoginInfo loginInfo2 = loginInfo1;
        isChecked = this.chkAutoLogin.IsChecked;
        // AutoLogin is likewise true only when the box is checked.
        int num = isChecked.GetValueOrDefault() ? 1 : 0;
        loginInfo2.AutoLogin = num != 0;
        this.loginInfos.Insert(0, loginInfo1);
        if (this.loginInfos.Count <= 5)
          return;
        this.loginInfos.RemoveAt(5);
      }
      catch (Exception ex)
      {
      }
    }

    private void CbxUserName_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (this.loginInfos == null || this.loginInfos.Count == 0)
        return;
      try
      {
        // The bounds check returns on -1, which the combo box reports when nothing is selected.
        int selectedIndex = this.cbxUserName.SelectedIndex;
        if (selectedIndex < 0 || selectedIndex >= this.loginInfos.Count)
          return;
        this.cbxUserName.SelectedValue = this.loginInfos[selectedIndex];
        this.txtPassword.Password = MyEncrypt.DecryptDES(this.loginInfos[selectedIndex].PassWord);
        this.chkMemery.IsChecked = new bool?(this.loginInfos[selectedIndex].SavePassWord);
        this.chkAutoLogin.IsChecked = new bool?(this.loginInfos[selectedIndex].AutoLogin);
        // Makes the combo box show each record's LoginName instead of the object itself.
        this.cbxUserName.DisplayMemberPath = "LoginName";
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// Writes loginInfos as JSON on every close, whatever the DialogResult. The path's parent
    /// folder comes from DirectoryInfo and is created if absent. The File.Create stream is disposed
    /// at once so that WriteAllText can open the file.
    /// </summary>
    private void Login_OnClosed(object sender, EventArgs e)
    {
      try
      {
        // Cleared first, so a later GetInstance builds a new window even if saving throws.
        Login.login = null;
        if (!File.Exists(LoginUtil.userInfoPath))
        {
          DirectoryInfo directoryInfo = new DirectoryInfo(LoginUtil.userInfoPath);
          if (!Directory.Exists(directoryInfo.Parent.FullName))
            Directory.CreateDirectory(directoryInfo.Parent.FullName);
          using (File.Create(LoginUtil.userInfoPath))
            ;
        }
        string str = new JavaScriptSerializer().Serialize(this.loginInfos);
        File.WriteAllText(LoginUtil.userInfoPath, str, Encoding.UTF8);
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// Each item's delete button carries its login name in Tag, and loginInfos is first reloaded
    /// from ItemsSource. ItemsSource is then reset to null and back, because a plain List raises no
    /// change notifications and the combo box would not refresh otherwise.
    /// </summary>
    private void DeleteButton_Click(object sender, RoutedEventArgs e)
    {
      this.loginInfos = this.cbxUserName.ItemsSource as List<LoginInfo>;
      if (this.loginInfos == null || this.loginInfos.Count == 0 || !(sender is Button button))
        return;
      int removedIndex = -1;
      for (int index = 0; index < this.loginInfos.Count; ++index)
      {
        if (this.loginInfos[index].LoginName == button.Tag.ToString())
        {
          this.loginInfos.Remove(this.loginInfos[index]);
          removedIndex = index;
          break;
        }
      }
      this.cbxUserName.ItemsSource = null;
      this.cbxUserName.ItemsSource = this.loginInfos;
      if (this.loginInfos == null || this.loginInfos.Count == 0)
      {
        this.cbxUserName.Text = "";
        this.txtPassword.Password = "";
        this.chkMemery.IsChecked = new bool?(false);
        this.chkAutoLogin.IsChecked = new bool?(false);
        this.cbxUserName.IsDropDownOpen = false;
      }
      else
      {
        // Selection moves to the previous entry: removing index 2 selects index 1, and removing
        // index 0 selects the new first entry. If no name matched, removedIndex stays -1 and the
        // selection is left as it was.
        if (removedIndex == 0)
          this.cbxUserName.SelectedIndex = 0;
        if (removedIndex > 0)
          this.cbxUserName.SelectedIndex = removedIndex - 1;
        this.cbxUserName.IsDropDownOpen = false;
      }
    }

    private void BtnClose_OnClick(object sender, RoutedEventArgs e)
    {
      this.DialogResult = new bool?(false);
      this.Close();
    }

    /// <summary>
    /// Together with the next handler, this means auto-login is possible only with a remembered
    /// password. Checking auto-login checks remember, and unchecking remember unchecks auto-login.
    /// </summary>
    private void CbxAutoLogin_OnChecked(object sender, RoutedEventArgs e)
    {
      this.chkMemery.IsChecked = new bool?(true);
    }

    private void CbxMemery_OnUnchecked(object sender, RoutedEventArgs e)
    {
      this.chkAutoLogin.IsChecked = new bool?(false);
    }

    /// <summary>
    /// Opens the link's address with the system's default handler. If starting the process throws,
    /// BrowserError shows the forgot-password address so the user can copy it with OK.
    /// </summary>
    private void hyForgetPwd_OnClick(object sender, RoutedEventArgs e)
    {
      try
      {
        if (!(sender is Hyperlink hyperlink))
          return;
        Process.Start(new ProcessStartInfo(hyperlink.NavigateUri.AbsoluteUri));
      }
      catch (Exception ex)
      {
        // Both GetInstance calls return the same window, since the field is cleared only when that
        // window closes.
        BrowserError instance = BrowserError.GetInstance();
        instance.Web = "https://account.vendor.example/forgetInit";
        BrowserError.GetInstance().ShowDialog();
      }
    }

    /// <summary>
    /// Same fallback as the forgot-password link, here using the registration address.
    /// </summary>
    private void hkCreateUser_OnClick(object sender, RoutedEventArgs e)
    {
      try
      {
        if (!(sender is Hyperlink hyperlink))
          return;
        Process.Start(new ProcessStartInfo(hyperlink.NavigateUri.AbsoluteUri));
      }
      catch (Exception ex)
      {
        BrowserError instance = BrowserError.GetInstance();
        instance.Web = "https://account.vendor.example/register";
        BrowserError.GetInstance().ShowDialog();
      }
    }

    private void UIElement_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
        this.DragMove();
    }

    /// <summary>
    /// These four focus handlers pass the focused field's border and the error panel to ShowBorder,
    /// and the other field's border to HideBorder.
    /// </summary>
    private void CbxUserName_OnGotFocus(object sender, RoutedEventArgs e)
    {
      LoginUtil.ShowBorder(this.borderUserName, this.panelError);
      LoginUtil.HideBorder(this.borderPassword);
    }

    private void CbxUserName_OnLostFocus(object sender, RoutedEventArgs e)
    {
      LoginUtil.HideBorder(this.borderUserName);
    }

    private void TxtPassword_OnGotFocus(object sender, RoutedEventArgs e)
    {
      LoginUtil.ShowBorder(this.borderPassword, this.panelError);
      LoginUtil.HideBorder(this.borderUserName);
    }

    private void TxtPassword_OnLostFocus(object sender, RoutedEventArgs e)
    {
      LoginUtil.HideBorder(this.borderPassword);
    }
  }
}
