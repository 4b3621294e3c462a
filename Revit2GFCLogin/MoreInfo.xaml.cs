/*
 * Dialog that shows the current user's nick, mobile, QQ and company from
 * LoginUtil.CurrentUserInfo() and lets the user complete name, QQ and company. GetInstance hands
 * out one shared window until it closes, and the Closed handler then clears the cached instance.
 * OK runs InfoValidate, copies the trimmed values into the shared user-info object and calls
 * LoginUtil.SaveUserInfo. The dialog closes with DialogResult true only if saving succeeds. Focus
 * in any text box clears every error highlight.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Revit2GFCLogin
{
    /// <summary>
    /// MoreInfo.xaml 的交互逻辑
    /// </summary>
    public partial class MoreInfo
    {
        private MoreInfo()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Cached window; it is reset to null on Closed because a closed WPF window cannot be shown
        /// again.
        /// </summary>
        private static MoreInfo moreInfo;
        public static MoreInfo GetInstance()
        {
            if (moreInfo == null)
            {
                moreInfo = new MoreInfo();
            }
            return moreInfo;
        }

        private void Login_OnLoaded(object sender, RoutedEventArgs e)
        {
            txtName.Text = LoginUtil.CurrentUserInfo().UserNick;
            txtMobile.Text = LoginUtil.CurrentUserInfo().Mobile;
            txtQQ.Text = LoginUtil.CurrentUserInfo().QQ;
            txtCompany.Text = LoginUtil.CurrentUserInfo().Company;
            // QQ becomes editable only when none is stored; otherwise the box keeps the enabled
            // state it has from markup.
            if (String.IsNullOrEmpty(txtQQ.Text.Trim()))
            {
                txtQQ.IsEnabled = true;
            }
            
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            if (!InfoValidate())
            {
                return;
            }
            // The shared user-info object changes before the save, so it keeps the edited values
            // even when SaveUserInfo fails. Mobile is displayed but not written back.
            LoginUtil.CurrentUserInfo().UserNick = txtName.Text.Trim();
            LoginUtil.CurrentUserInfo().QQ = txtQQ.Text.Trim();
            LoginUtil.CurrentUserInfo().Company = txtCompany.Text.Trim();


            if (!LoginUtil.SaveUserInfo())
            {
                txtError.Text = "提交信息失败";
                panelError.Visibility = Visibility.Visible;
                return;
            }
            this.DialogResult = true;
            this.Close();
        }

        private bool InfoValidate()
        {
 
            // Checks stop at the first empty field, so only one message shows at a time; Trim
            // makes whitespace-only input count as empty.
            if (txtName.Text.Trim() == "")
            {
                txtError.Text = "姓名不能为空";
                LoginUtil.ShowErrorMessage(borderName, panelError);
                return false;
            }
            if (txtQQ.Text.Trim() == "")
            {
                txtError.Text = "QQ号不能为空";
                // This margin stays on txtError for later messages, since no other branch in this
                // class sets it.
                txtError.Margin = new Thickness(100, 5, 0, 0);
                LoginUtil.ShowErrorMessage(borderQQ, panelError);
                return false;
            }
            if (txtCompany.Text.Trim() == "")
            {
                txtError.Text = "工作单位不能为空";
                LoginUtil.ShowErrorMessage(borderCompany, panelError);
                return false;
            }


            return true;
        }


        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void MoreInfo_OnClosed(object sender, EventArgs e)
        {
            moreInfo = null;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the press is checked first.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void TxtName_OnGotFocus(object sender, RoutedEventArgs e)
        {
            HideErrorMessage();
        }

        private void TxtMobile_OnGotFocus(object sender, RoutedEventArgs e)
        {
            HideErrorMessage();
        }

        private void TxtQQ_OnGotFocus(object sender, RoutedEventArgs e)
        {
            HideErrorMessage();
        }

        private void TxtCompany_OnGotFocus(object sender, RoutedEventArgs e)
        {
            HideErrorMessage();
        }

        private void HideErrorMessage()
        {
            // Clears all four borders and hides the panel, whichever field received focus.
            LoginUtil.HideBorder(borderName);
            LoginUtil.HideBorder(borderMobile);
            LoginUtil.HideBorder(borderQQ);
            LoginUtil.HideBorder(borderCompany);
            panelError.Visibility = Visibility.Hidden;
        }

        private void TxtQQ_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoginUtil.OnlyNum(e);
        }
    }
}
