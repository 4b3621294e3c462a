/*
 * Dialog that edits the current user's name, mobile, QQ and company and can bind a new mobile
 * number. Loaded fills the fields from LoginUtil.CurrentUserInfo(), loads a picture captcha, and
 * only then hooks txtMobile_TextChanged, so the initial fill does not count as an edit. Editing
 * the mobile enables the captcha and SMS-code controls. The get-code button checks the picture
 * captcha, requests an SMS code through LoginUtil and starts a 60-second countdown. OK validates,
 * binds the mobile when those controls are enabled, copies the trimmed values into the shared
 * user-info object and saves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Revit2GFCLogin
{
    /// <summary>
    /// MoreInfoForMobile.xaml 的交互逻辑
    /// </summary>
    public partial class MoreInfoForMobile
    {
        private MoreInfoForMobile()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Cached window handed out by GetInstance; it is cleared on Closed because a closed WPF
        /// window cannot be shown again.
        /// </summary>
        private static MoreInfoForMobile moreInfo;
        public static MoreInfoForMobile GetInstance()
        {
            if (moreInfo == null)
            {
                moreInfo = new MoreInfoForMobile();
            }
            return moreInfo;
        }

        private void Login_OnLoaded(object sender, RoutedEventArgs e)
        {
            txtName.Text = LoginUtil.CurrentUserInfo().UserNick;
            txtMobile.Text = LoginUtil.CurrentUserInfo().Mobile;
            txtQQ.Text = LoginUtil.CurrentUserInfo().QQ;
            txtCompany.Text = LoginUtil.CurrentUserInfo().Company;
            imgVerification.Source = LoginUtil.GetPicture();
            if (String.IsNullOrEmpty(txtQQ.Text.Trim()))
            {
                txtQQ.IsEnabled = true;
            }
            // Setting Text above could raise TextChanged, so subscribing afterwards keeps the
            // loaded number from enabling verification.
            txtMobile.TextChanged += txtMobile_TextChanged;
        }

        private void BtnOk_OnClick(object sender, RoutedEventArgs e)
        {
            if (!InfoValidate())
            {
                return;
            }
            // An enabled picture-captcha box is the sign that the mobile was edited, and
            // txtMobile_TextChanged is where this class enables it. Any false result from
            // BindMobile shows the already-registered message, whatever the cause.
            if (txtVerification.IsEnabled)
            {
                if (!LoginUtil.BindMobile(txtMobile.Text.Trim(), txtMobileVerification.Text.Trim()))
                {
                    txtError.Text = "您输入的手机号已注册为账号，不能绑定到当前账号";
                    txtError.Margin = new Thickness(10, 5, 0, 0);
                    LoginUtil.ShowErrorMessage(borderMobile, panelError);
                    return;
                }
            }
            
            // Fields are copied into the shared user-info object before saving, so they stay
            // changed even when SaveUserInfo fails.
            LoginUtil.CurrentUserInfo().UserNick = txtName.Text.Trim();
            LoginUtil.CurrentUserInfo().Mobile = txtMobile.Text.Trim();
            LoginUtil.CurrentUserInfo().QQ = txtQQ.Text.Trim();
            LoginUtil.CurrentUserInfo().Company = txtCompany.Text.Trim();


            if (!LoginUtil.SaveUserInfo())
            {
                txtError.Text = "提交信息失败";
                txtError.Margin = new Thickness(100, 5, 0, 0);
                panelError.Visibility = Visibility.Visible;
                return;
            }
            this.DialogResult = true;
            this.Close();
        }

        private void BtnGetMobileVerification_OnClick(object sender, RoutedEventArgs e)
        {
            // The picture captcha is checked for emptiness and then through
            // LoginUtil.ValidatePicture before any SMS code is requested.
            panelError.Visibility = Visibility.Hidden;
            if (String.IsNullOrEmpty(txtVerification.Text.Trim()))
            {
                txtError.Text = "验证码不能为空";
                txtError.Margin = new Thickness(100, 5, 0, 0);
                LoginUtil.ShowErrorMessage(borderVerification, panelError);
                return;
            }
            if (!LoginUtil.ValidatePicture(txtVerification.Text.Trim()))
            {
                txtError.Text = "验证码错误";
                txtError.Margin = new Thickness(120, 5, 0, 0);
                LoginUtil.ShowErrorMessage(borderVerification, panelError);
                return;
            }
            // GetVerificationCode fills responseText by reference. It is read only on failure,
            // where any "403" substring selects the too-frequent message and every other failure
            // gets the generic one.
            String responseText = "";
            if (LoginUtil.GetVerificationCode(txtVerification.Text.Trim(), txtMobile.Text.Trim(), ref responseText))
            {
                // The button stays disabled during the countdown; each success creates a new timer
                // with leftTime 60 and one-second ticks.
                btnGetMobileVerification.IsEnabled = false;
                timer = new DispatcherTimer();
                leftTime = 60;
                timer.Interval = TimeSpan.FromMilliseconds(1000);
                timer.Start();
                timer.Tick += timer_Tick;
            }
            else
            {
                if (responseText.Contains("403"))
                {
                    txtError.Text = "获取过于频繁";
                    txtError.Margin = new Thickness(110, 5, 0, 0);
                    panelError.Visibility = Visibility.Visible;
                }
                else
                {
                    txtError.Text = "校验码获取失败";
                    txtError.Margin = new Thickness(100, 5, 0, 0);
                    panelError.Visibility = Visibility.Visible;
                }
            }
        }

        private int leftTime;
        private DispatcherTimer timer;
        /// <summary>
        /// Tracing from leftTime 60: the first tick shows "59s" and leaves 59. The sixtieth tick
        /// shows "0s" and reaches 0, then restores the button text, re-enables it and stops the
        /// timer, about 60 seconds after the request.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            btnGetMobileVerification.Content = (leftTime - 1) + "s";
            leftTime--;
            if (leftTime == 0)
            {
                btnGetMobileVerification.Content = "获取校验码";
                btnGetMobileVerification.IsEnabled = true;
                timer.Stop();
            }
        }

        private bool InfoValidate()
        {
            // Checks stop at the first failure, so one message shows at a time; Trim makes
            // whitespace-only input count as empty.
            if (txtName.Text.Trim() == "")
            {
                txtError.Text = "姓名不能为空";
                txtError.Margin = new Thickness(110, 5, 0, 0);
                LoginUtil.ShowErrorMessage(borderName, panelError);
                return false;
            }
            if (txtMobile.Text.Trim() == "")
            {
                txtError.Text = "手机号码不能为空";
                txtError.Margin = new Thickness(100, 5, 0, 0);
                LoginUtil.ShowErrorMessage(borderMobile, panelError);
                return false;
            }
            // The SMS code is required only once the mobile was edited, which enables this box.
            if (txtMobileVerification.IsEnabled && txtMobileVerification.Text.Trim() == "")
            {
                txtError.Text = "校验码不能为空";
                txtError.Margin = new Thickness(100, 5, 0, 0);
                LoginUtil.ShowErrorMessage(borderMobileVerification, panelError);
                return false;
            }
            if (txtQQ.Text.Trim() == "")
            {
                txtError.Text = "QQ号不能为空";
                txtError.Margin = new Thickness(110, 5, 0, 0);
                LoginUtil.ShowErrorMessage(borderQQ, panelError);
                return false;
            }
            if (txtCompany.Text.Trim() == "")
            {
                txtError.Text = "工作单位不能为空";
                txtError.Margin = new Thickness(100, 5, 0, 0);
                LoginUtil.ShowErrorMessage(borderCompany, panelError);
                return false;
            }
            // This check runs last, so LoginUtil.ValidateMobileCode is called only after all
            // empty-field checks pass. It is gated on txtVerification, which txtMobile_TextChanged
            // enables together with txtMobileVerification.
            if (txtVerification.IsEnabled && !LoginUtil.ValidateMobileCode(txtMobileVerification.Text.Trim(), txtMobile.Text.Trim()))
            {
                txtError.Text = "校验码输入有误";
                txtError.Margin = new Thickness(100, 5, 0, 0);
                LoginUtil.ShowErrorMessage(borderMobileVerification, panelError);
                return false;
            }

            return true;
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the press is checked first.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }


        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Clearing the cache lets the next GetInstance build a fresh window.
        /// </summary>
        private void MoreInfoForMobile_OnClosed(object sender, EventArgs e)
        {
            moreInfo = null;
        }

        private void HkChangePicture_OnClick(object sender, RoutedEventArgs e)
        {
            // Fetches a new captcha picture; clicking the image does the same.
            imgVerification.Source = LoginUtil.GetPicture();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void TxtName_OnGotFocus(object sender, RoutedEventArgs e)
        {
            HideErrorMessage();
        }

        private void TxtMobile_OnGotFocus(object sender, RoutedEventArgs e)
        {
            HideErrorMessage();
        }

        private void TxtVerification_OnGotFocus(object sender, RoutedEventArgs e)
        {
            HideErrorMessage();
        }

        private void TxtMobileVerification_OnGotFocus(object sender, RoutedEventArgs e)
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
            // Resets all six borders and hides the panel, whichever field received focus.
            LoginUtil.HideBorder(borderName);
            LoginUtil.HideBorder(borderMobile);
            LoginUtil.HideBorder(borderVerification);
            LoginUtil.HideBorder(borderMobileVerification);
            LoginUtil.HideBorder(borderQQ);
            LoginUtil.HideBorder(borderCompany);
            panelError.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Any change to the number enables the captcha and SMS-code controls. Nothing in this
        /// class disables them again, so even typing the original number back keeps the binding and
        /// code checks required.
        /// </summary>
        private void txtMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtVerification.IsEnabled = true;
            txtMobileVerification.IsEnabled = true;
            hkChangePicture.IsEnabled = true;
            btnGetMobileVerification.IsEnabled = true;
            lbVerification.IsEnabled = true;
            lbMobileVerification.IsEnabled = true;
            imgVerification.IsEnabled = true;
        }

        private void TxtMobile_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Both the mobile and QQ boxes pass key presses to LoginUtil.OnlyNum in the preview
            // phase, before the box handles the key.
            LoginUtil.OnlyNum(e);
        }

        private void TxtQQ_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoginUtil.OnlyNum(e);
        }

        private void ImgVerification_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            imgVerification.Source = LoginUtil.GetPicture();
        }
    }
}
