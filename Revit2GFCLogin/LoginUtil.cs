/*
 * Handles account sign-in for a Revit add-in. It calls an account web service over HTTP to get a
 * password token, the user profile, captcha images and SMS codes. The signed-in profile is kept in
 * one lazily created static UserInfo, and a login marker, token, cloud id and nickname are saved
 * in an XML file under the user's documents folder. Ribbon code reads this state: LoginRibbon and
 * HelpRibbon build panels at startup, IsLoginForCommand gates a command on the stored marker, and
 * RibbonChange swaps the logged-in pulldown and the logged-out button. Anonymous calls send a
 * Basic header from the app key and secret, and profile calls send the Bearer token, so
 * PassWordLogin must succeed before GetUserInfo, SaveUserInfo or BindMobile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using System.Reflection;
using System.Xml;
using System.Net;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using System.Web.Script.Serialization;

namespace Revit2GFCLogin
{

    /// <summary>
    /// Every member is static, so the login state and the XML path are shared by all windows and
    /// commands in the Revit process that call into this class.
    /// </summary>
    public class LoginUtil
    {
        private const string appkey = "YOUR_APP_KEY";
        private const string appsecret = "YOUR_APP_SECRET";

        /// <summary>
        /// Joined as key, colon, secret, which is the user-id:password form that HTTP Basic
        /// authentication expects before encoding.
        /// </summary>
        private static string clientCredential = appkey + ":" + appsecret;

        /// <summary>
        /// The ASCII bytes of the credential are Base64-encoded into a ready-made Authorization
        /// value. It is reused by every call made before a user token exists: captcha, SMS code,
        /// code checks and the password token request.
        /// </summary>
        private static string basicAuthorization = "Basic " + Convert.ToBase64String(new ASCIIEncoding().GetBytes(clientCredential));

        //存储登录成功的用户名和密码路径
        public static string userInfoPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\GrandSoft\userInfo.xml";

        //保存Revit与GFC联合的账户信息路径
        public static string revit2GFCInfoPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\GrandSoft\revit2GFCInfo.xml";

        //个人图片存储路径
        public static string imgPath = new DirectoryInfo(@System.Reflection.Assembly.GetExecutingAssembly().Location).Parent.Parent.FullName + @"\Image\";

        //登录成功标志
        public const string loginSign = "b9b753f7-c6ac-474b-8c50-9fe9bcde9d43";

        //xml文件节点名
        public const string xmlRoot = "Info";
        /// <summary>
        /// These tag names are the child elements under the Info root of revit2GFCInfoPath. The
        /// Login element holds loginSign when signed in and an empty string after ClearUserInfo.
        /// </summary>
        public const string xmlLogin = "Login";
        public const string xmlUserToken = "UserToken";
        public const string xmlCloudId = "CloudId";
        public const string xmlUserNick = "UserNick";
        public const string xmlAutoLogin = "AutoLogin";

        //面板名
        public const string tabName = "广联达BIM算量";
        /// <summary>
        /// RibbonChange finds items by these exact names with First, so they must match the button
        /// names that LoginRibbon creates.
        /// </summary>
        public const string ribbonLogin = "Login";
        public const string ribbonUnLogin = "UnLogin";
        public const string panelHelp = "帮助";
        /// <summary>
        /// Each product help and login panel name contains panelHelp or panelLogin, which is what
        /// the Contains checks in MergeRibbon and RibbonChange rely on to treat them as one group.
        /// </summary>
        public const string panelGTJHelp = "帮助GTJ";
        public const string panelGQIHelp = "帮助GQI";
        public const string panelDORLETORHelp = "帮助GCL";
        public const string panelGGJHelp = "帮助GGJ";
        public const string panelLogin = "登录";
        public const string panelGTJLogin = "登录GTJ";
        public const string panelGQILogin = "登录GQI";
        public const string panelDORLETORLogin = "登录GCL";
        public const string panelGGJLogin = "登录GGJ";
        /// <summary>
        /// HelpRibbon checks whether a panel containing one of these names exists on the tab before
        /// it lists that product in the help menus.
        /// </summary>
        public const string panelGTJ = "广联达GTJ2018";
        public const string panelGQI = "广联达安装";
        public const string panelDORLETOR = "广联达土建";
        public const string panelGGJ = "广联达钢筋";
        public const string btnUserCenter = "用户中心";
        public const string btnChangeUser = "切换账号";
        public const string btnLogOff = "注销账号";
        public const string btnUnLogin = "未登录";
        public const string btnStandardDocument = "规范文档";
        public const string btnHelpDocument = "帮助文档";
        public const string btnAbout = "关于";

        //双因子认证signup_key
        private static string signupKey = null;

        /// <summary>
        /// Cached profile, created on first use by CurrentUserInfo. ClearUserInfo sets it back to
        /// null, so the next call returns a fresh, empty UserInfo rather than the old values.
        /// </summary>
        private static UserInfo userInfo = null;
        public static UserInfo CurrentUserInfo()
        {
            if (userInfo == null)
            {
                userInfo = new UserInfo();
            }
            return userInfo;
        }

        /// <summary>
        /// Shows the login window modally, owned by Revit's main window. It then requires a
        /// complete profile: nickname, QQ, mobile and company must all be non-empty. If they are
        /// not, IsFinishUserInfo asks for the missing data. Because of the short-circuit, the extra
        /// dialogs appear only when at least one of the four fields is empty.
        /// </summary>
        public static bool ShowLoginForm()
        {
            Login login = Login.GetInstance();
            // The handle is looked up by the current process's main window title and set as the
            // WPF owner before ShowDialog, so the dialog is tied to Revit's window rather than
            // floating free.
            IntPtr mainWindowHandle = Login.FindWindow(null, Process.GetCurrentProcess().MainWindowTitle);
            var helper = new WindowInteropHelper(login);
            helper.Owner = mainWindowHandle;
            bool? bLogin = Login.GetInstance().ShowDialog();
            return bLogin.HasValue && bLogin.Value && ((!string.IsNullOrEmpty(CurrentUserInfo().UserNick) && !string.IsNullOrEmpty(CurrentUserInfo().QQ) && !string.IsNullOrEmpty(CurrentUserInfo().Mobile) && !string.IsNullOrEmpty(CurrentUserInfo().Company)) || IsFinishUserInfo());
        }


        /// <summary>
        /// Picks the profile-completion dialog: MoreInfo when there is a mobile but no email,
        /// otherwise MoreInfoForMobile. If that dialog is not confirmed, InfoError is shown.
        /// Confirming it clears all user info and gives false. Any other result calls this method
        /// again, so the user loops between the two dialogs until the profile is saved or the error
        /// dialog is confirmed.
        /// </summary>
        private static bool IsFinishUserInfo()
        {
            bool? bMoreInfo;
            if(string.IsNullOrEmpty(CurrentUserInfo().Email) && !string.IsNullOrEmpty(CurrentUserInfo().Mobile))
            {
                bMoreInfo = MoreInfo.GetInstance().ShowDialog();
            }
            else
            {
                bMoreInfo = MoreInfoForMobile.GetInstance().ShowDialog();
            }
            
            if (bMoreInfo.HasValue && bMoreInfo.Value)
            {
                return true;
            }
            else
            {
                bool? bMailError = InfoError.GetInstance().ShowDialog();
                if (bMailError.HasValue && bMailError.Value)
                {
                    ClearUserInfo();
                    return false;
                }
                else
                {
                    return IsFinishUserInfo();
                }
            }
        }

        //完善账户信息
        public static bool SaveUserInfo()
        {
            try
            {
                // Sends the edited nickname, QQ and company as a PUT with the Bearer token, so it
                // needs a prior successful PassWordLogin. Only HTTP 200 counts as saved; any other
                // status or any exception gives false.
                IHttpProvider httpProvider = new HttpProvider();
                string strUri = @"https://account.quantity-cloud.example/api/userinfo";
                HttpRequestParameter requestParameter = new HttpRequestParameter();
                requestParameter.Url = strUri;
                requestParameter.Method = "PUT";
                requestParameter.HeaderValue = "Bearer " + CurrentUserInfo().UserToken;
                requestParameter.ContentType = "application/json";
                requestParameter.Parameters = new Dictionary<string, string>();
                requestParameter.Parameters["fullname"] = CurrentUserInfo().UserNick;
                requestParameter.Parameters["qq"] = CurrentUserInfo().QQ;
                requestParameter.Parameters["company"] = CurrentUserInfo().Company;
                HttpResponseParameter responseParameter = httpProvider.Excute(requestParameter);
                if (responseParameter.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        //绑定手机号
        public static bool BindMobile(string strMobile, string strCode)
        {
            try
            {
                IHttpProvider httpProvider = new HttpProvider();
                // The query carries the password kept in memory by GetUserInfo, plus the mobile
                // number and SMS code. Each value is escaped with Uri.EscapeDataString, so
                // characters such as & or + cannot split or change the query parameters.
                // force=true is always sent.
                string strUri = @"https://account.quantity-cloud.example/api/bind/mobile?pwd={0}&mobile={1}&code={2}&force=true";
                strUri = string.Format(strUri, Uri.EscapeDataString(CurrentUserInfo().PassWord), Uri.EscapeDataString(strMobile), Uri.EscapeDataString(strCode));
                HttpRequestParameter requestParameter = new HttpRequestParameter();
                requestParameter.Url = strUri;
                requestParameter.Method = "PUT";
                requestParameter.HeaderValue = "Bearer " + CurrentUserInfo().UserToken;
                requestParameter.ContentType = "application/x-www-form-urlencoded";
                HttpResponseParameter responseParameter = httpProvider.Excute(requestParameter);
                if (responseParameter.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        //获取图片验证码
        public static BitmapImage GetPicture()
        {
            try
            {
                // Fetches a captcha image with the Basic header. BImage asks the provider to
                // return the body as an image in OImage.
                IHttpProvider httpProvider = new HttpProvider();
                string strUri = @"https://account.quantity-cloud.example/api/captcha";
                HttpRequestParameter requestParameter = new HttpRequestParameter();
                requestParameter.Url = strUri;
                requestParameter.Method = "GET";
                requestParameter.HeaderValue = basicAuthorization;
                requestParameter.BImage = true;
                HttpResponseParameter responseParameter = httpProvider.Excute(requestParameter);
                BitmapImage bitmap = null;
                if (responseParameter.StatusCode == HttpStatusCode.OK)
                {
                    // The System.Drawing image is re-encoded as JPEG in memory because WPF's
                    // BitmapImage cannot take a System.Drawing.Image directly.
                    System.Drawing.Image img = responseParameter.OImage;
                    MemoryStream mstream = new MemoryStream();
                    //保存照片  
                    img.Save(mstream, System.Drawing.Imaging.ImageFormat.Jpeg);

                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // A new stream is built over the saved bytes because after Save the first
                    // stream's position is at its end. Reading from there would give the decoder
                    // no data.
                    bitmap.StreamSource = new MemoryStream(mstream.ToArray());
                    bitmap.EndInit();
                    // The signup key that arrives with the image is stored only on HTTP 200.
                    // GetVerificationCode and ValidatePicture send it back, so GetPicture must run
                    // first. A failed fetch returns null and leaves the previous key in place.
                    signupKey = responseParameter.SignupKey;
                }
                return bitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }

        //获取短信验证码
        public static bool GetVerificationCode(string strCaptcha, string strMobile, ref string strError)
        {
            try
            {
                // Asks the service to text a bind code to the mobile number. The captcha text must
                // match the image from GetPicture, whose signup key is attached here.
                IHttpProvider httpProvider = new HttpProvider();
                string strUri = @"https://account.quantity-cloud.example/api/code?captcha={0}&mobile={1}&type=bind";
                strUri = string.Format(strUri, Uri.EscapeDataString(strCaptcha), Uri.EscapeDataString(strMobile));
                HttpRequestParameter requestParameter = new HttpRequestParameter();
                requestParameter.Url = strUri;
                requestParameter.Method = "GET";
                requestParameter.HeaderValue = basicAuthorization;
                requestParameter.SignupKey = signupKey;
                HttpResponseParameter responseParameter = httpProvider.Excute(requestParameter);
                if (responseParameter.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Only an exception fills strError. A non-200 response returns false and leaves
                // the caller's strError unchanged.
                strError = ex.Message;
                return false;
            }
        }

        //验证手机验证码
        public static bool ValidateMobileCode(string mobileVerification, string mobile)
        {
            try
            {
                // Checks an SMS code for a mobile on the same code endpoint, using verifyCode
                // instead of captcha. No signup key is attached, and only HTTP 200 means the code
                // was accepted.
                IHttpProvider httpProvider = new HttpProvider();
                string strUri = @"https://account.quantity-cloud.example/api/code?verifyCode={0}&mobile={1}&type=bind";
                strUri = string.Format(strUri, Uri.EscapeDataString(mobileVerification), Uri.EscapeDataString(mobile));
                HttpRequestParameter requestParameter = new HttpRequestParameter();
                requestParameter.Url = strUri;
                requestParameter.Method = "GET";
                requestParameter.HeaderValue = basicAuthorization;
                HttpResponseParameter responseParameter = httpProvider.Excute(requestParameter);
                if (responseParameter.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        //校验图片验证码
        public static bool ValidatePicture(string strCode)
        {
            try
            {
                // Posts the typed captcha text together with the stored signup key, so the server
                // can match it to the image last fetched by GetPicture.
                IHttpProvider httpProvider = new HttpProvider();
                string strUri = @"https://account.quantity-cloud.example/api/captcha?captcha={0}";
                strUri = string.Format(strUri, Uri.EscapeDataString(strCode));
                HttpRequestParameter requestParameter = new HttpRequestParameter();
                requestParameter.Url = strUri;
                requestParameter.Method = "POST";
                requestParameter.HeaderValue = basicAuthorization;
                requestParameter.ContentType = "application/x-www-form-urlencoded";
                requestParameter.SignupKey = signupKey;
                HttpResponseParameter responseParameter = httpProvider.Excute(requestParameter);
                if (responseParameter.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gate used before running a command. It returns true when the stored XML marker says the
        /// user is logged in, or when a new login through the dialog succeeds. Either way the
        /// ribbon is set to the logged-in state before returning true.
        /// </summary>
        public static bool IsLoginForCommand(UIControlledApplication uiApp)
        {
            string commandTestPath = @"C:\GTC_AUTOTEST_202D8433-3527-46D0-8BA7-DF3A2A215139.ini";
            // When a file exists at this fixed path and its text contains "Login", the method
            // returns true at once, with no dialog and no ribbon or XML change.
            if (File.Exists(commandTestPath) && File.ReadAllText(commandTestPath).Contains("Login"))
            {
                return true;
            }
            if (!IsLogin())
            {
                // Switching the ribbon to logged-out also runs ClearUserInfo, so stale file values
                // and the cached profile are wiped before the login dialog opens.
                RibbonChange(false, uiApp);
                if (!ShowLoginForm())
                {
                    return false;
                }
            }
            else if (string.IsNullOrEmpty(CurrentUserInfo().UserToken))
            {
                // The marker says logged in but the in-memory profile has no token, so token,
                // cloud id and nickname are reloaded from the XML file. QQ, mobile and company
                // stay empty because the file does not store them.
                CurrentUserInfo().UserToken = GetXmlElement(LoginUtil.xmlUserToken);
                CurrentUserInfo().CloudId = GetXmlElement(LoginUtil.xmlCloudId);
                CurrentUserInfo().UserNick = GetXmlElement(LoginUtil.xmlUserNick);
            }
            RibbonChange(true, uiApp);
            return true;
        }

        /// <summary>
        /// Updates the first visible login panel on the tab. The logged-in pulldown and the
        /// logged-out button are made mutually exclusive. Logging in also relabels the pulldown and
        /// writes the marker file; logging out clears the stored info. All exceptions are
        /// swallowed, including First finding no item with the expected name.
        /// </summary>
        public static void RibbonChange(bool bLogin, UIControlledApplication uiApp)
        {
            try
            {
                List<RibbonPanel> ribbonList = uiApp.GetRibbonPanels(tabName);
                List<RibbonItem> ribbonItems = new List<RibbonItem>();
                // Contains matches every product login panel, because their names all include
                // panelLogin; for example "登录GTJ" contains "登录". Only the first visible match is
                // used, since the loop breaks after it.
                foreach (RibbonPanel ribbonPanel in ribbonList.Where(ribbonPanel => ribbonPanel.Visible && ribbonPanel.Name.Contains(panelLogin)))
                {
                    ribbonItems = ribbonPanel.GetItems().ToList();
                    break;
                }
                if (ribbonItems.Count == 0)
                {
                    return;
                }
                ribbonItems.First(item => item.Name == ribbonLogin).Visible = bLogin;
                ribbonItems.First(item => item.Name == ribbonUnLogin).Visible = !bLogin;
                if (bLogin)
                {
                    // Uses a fixed placeholder label when no nickname is known, so the button
                    // never has an empty caption.
                    string userNick = string.IsNullOrEmpty(CurrentUserInfo().UserNick) ? "昵称" : CurrentUserInfo().UserNick;
                    ribbonItems.First(item => item.Name == ribbonLogin).ItemText = userNick;
                    WriteLoginSignInfo();
                }
                else
                {
                    ClearUserInfo();
                }
            }
            catch (Exception)
            {
            }
        }

        ///<summary>
        /// 清空账户信息文件
        /// </summary>
        public static void ClearUserInfo()
        {
            // The cached profile is dropped before the file check, so memory is cleared even when
            // no file exists.
            userInfo = null;
            try
            {
                if (!File.Exists(revit2GFCInfoPath))
                {
                    // Returning here stops UpdateXmlElement from creating a new file only to blank
                    // it.
                    return;
                }
                // The elements stay in the file but are set to empty text. IsLogin then reads
                // false because an empty string is not loginSign.
                UpdateXmlElement(xmlLogin, "");
                UpdateXmlElement(xmlUserToken, "");
                UpdateXmlElement(xmlCloudId, "");
                UpdateXmlElement(xmlUserNick, "");
            }
            catch (Exception)
            {
            }
        }

        ///<summary>
        /// 更新账户信息文件xml中的节点值
        /// </summary>
        public static void UpdateXmlElement(string strNode, string strValue)
        {
            try
            {
                // An empty node name is ignored, because CreateElement cannot build an element
                // without a name.
                if (string.IsNullOrEmpty(strNode))
                {
                    return;
                }
                if (!File.Exists(revit2GFCInfoPath))
                {
                    // A missing file is created first with just the Info root, so the Load below
                    // has a document to read.
                    CreateLoginSignXml();
                }
                XmlDocument xd = new XmlDocument();
                xd.Load(revit2GFCInfoPath);
                // SelectSingleNode with a bare name finds the document element only if it is named
                // Info. If the document has a root with another name, AppendChild below throws and
                // the catch deletes the file.
                XmlElement xmlRootEle = xd.SelectSingleNode(xmlRoot) as XmlElement;
                if (xmlRootEle == null)
                {
                    xmlRootEle = xd.CreateElement(xmlRoot);
                    xd.AppendChild(xmlRootEle);
                }
                // GetElementsByTagName searches all descendants, and only the first match is
                // updated. When there is no match, a new element is appended at the end of the
                // root. The whole document is then saved, so every call is a full load-and-save of
                // the file.
                XmlNodeList xmlNodeList = xmlRootEle.GetElementsByTagName(strNode);
                if (xmlNodeList.Count > 0)
                {
                    xmlNodeList[0].InnerText = strValue;
                }
                else
                {
                    XmlNode element = xd.CreateElement(strNode);
                    element.InnerText = strValue;
                    xmlRootEle.AppendChild(element);
                }
                xd.Save(revit2GFCInfoPath);
            }
            catch (Exception)
            {
                // Any failure, such as unreadable XML, deletes the file. The next write recreates
                // it from scratch, and IsLogin reads false until then.
                File.Delete(revit2GFCInfoPath);
            }
        }

        ///<summary>
        /// 获取账户信息文件xml中的节点值
        /// </summary>
        public static string GetXmlElement(string strNode)
        {
            // Returns null when the file, the Info root or the node is missing, or on any load
            // error. A node that exists but was blanked by ClearUserInfo returns an empty string
            // instead.
            if (!File.Exists(revit2GFCInfoPath))
            {
                return null;
            }
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(revit2GFCInfoPath);
                XmlElement xmlRootEle = xd.SelectSingleNode(xmlRoot) as XmlElement;
                if (xmlRootEle == null)
                {
                    return null;
                }
                XmlNodeList xmlNodeList = xmlRootEle.GetElementsByTagName(strNode);
                if (xmlNodeList.Count > 0)
                {
                    return xmlNodeList[0].InnerText;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        ///<summary>
        /// 写入账户信息文件
        /// </summary>
        public static void WriteLoginSignInfo()
        {
            // Writes the login marker and then the token, cloud id and nickname from the cached
            // profile. Each value is a separate UpdateXmlElement call, so the file is loaded and
            // saved four times.
            try
            {
                if (!File.Exists(revit2GFCInfoPath))
                {
                    CreateLoginSignXml();
                }
                UpdateXmlElement(xmlLogin, loginSign);
                UpdateXmlElement(xmlUserToken, CurrentUserInfo().UserToken);
                UpdateXmlElement(xmlCloudId, CurrentUserInfo().CloudId);
                UpdateXmlElement(xmlUserNick, CurrentUserInfo().UserNick);
            }
            catch (Exception)
            {
            }
        }

        ///<summary>
        /// 创建账户信息文件
        /// </summary>
        public static void CreateLoginSignXml()
        {
            try
            {
                // DirectoryInfo is used only to get the parent of the file path, so the containing
                // folder can be created before the file.
                DirectoryInfo filePath = new DirectoryInfo(revit2GFCInfoPath);
                if (!Directory.Exists(filePath.Parent.FullName))
                {
                    Directory.CreateDirectory(filePath.Parent.FullName);
                }
                // File.Create makes or truncates the file, and the handle is closed at once so
                // XmlDocument.Save can open it. The saved document holds only an empty Info root.
                FileStream fs = File.Create(revit2GFCInfoPath);
                fs.Close();
                XmlDocument xd = new XmlDocument();
                XmlElement xmlRootEle = xd.CreateElement(LoginUtil.xmlRoot);
                xd.AppendChild(xmlRootEle);
                xd.Save(revit2GFCInfoPath);
            }
            catch (Exception)
            {
            }
        }

        ///<summary>
        /// 判断是否登录成功
        /// </summary>
        public static bool IsLogin()
        {
            // Returns true only when the file exists, its root is Info, and the first Login
            // element's text equals loginSign exactly. A missing file, a blank value or a parse
            // error all give false.
            try
            {
                if (!File.Exists(revit2GFCInfoPath))
                {
                    return false;
                }
                XmlDocument xd = new XmlDocument();
                xd.Load(revit2GFCInfoPath);
                XmlElement xmlRootEle = xd.SelectSingleNode(xmlRoot) as XmlElement;
                if (xmlRootEle == null)
                {
                    return false;
                }
                XmlNodeList xmlNodeList = xmlRootEle.GetElementsByTagName(xmlLogin);
                if (xmlNodeList.Count <= 0)
                {
                    return false;
                }
                if (xmlNodeList[0].InnerText == loginSign)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        //合并安装和土建帮助、登录Ribbon
        public static void MergeRibbon(UIControlledApplication uiApp)
        {
            // When several product add-ins each add a help panel and a login panel, all but the
            // last of each group are hidden. For example, with three help panels, indexes 0 and 1
            // are hidden and index 2 stays. Nothing is hidden unless both groups have more than
            // one panel.
            try
            {
                List<RibbonPanel> ribbonList = uiApp.GetRibbonPanels(tabName);
                List<RibbonPanel> ribbonHelpList = ribbonList.Where(panel => panel.Name.Contains(LoginUtil.panelHelp)).ToList();
                List<RibbonPanel> ribbonAboutList = ribbonList.Where(panel => panel.Name.Contains(LoginUtil.panelLogin)).ToList();
                if (ribbonHelpList.Count > 1 && ribbonAboutList.Count > 1)
                {
                    for (int i = 0; i < ribbonHelpList.Count - 1; i++)
                    {
                        ribbonHelpList[i].Visible = false;
                    }
                    for (int i = 0; i < ribbonAboutList.Count - 1; i++)
                    {
                        ribbonAboutList[i].Visible = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #region 登陆上及标题页的登陆

        //显示昵称（一个汉字算两个位置，一个字母、数字、下划线、点号、短横杠算一个位置）
        private static string ShowUserNick(string userNick)
        {
            // Shortens a nickname to a display width of 10. Characters above code 127 count as 2
            // and all others as 1, and "..." is appended when the name is cut. Names of at most 5
            // characters cannot exceed width 10, so they are returned unchanged.
            try
            {
                if (userNick.Length <= 5)
                {
                    return userNick;
                }
                int iLength = 0;
                int iIndex = 0;
                for (int i = 0; i < userNick.Length; i++)
                {
                    if (userNick[i] > 127)
                    {
                        iLength += 2;
                    }
                    else
                    {
                        iLength += 1;
                    }
                    // The cut falls before the character that pushed the width past 10. For
                    // "abcdefghijkl", width 11 is reached at i = 10, giving "abcdefghij...".
                    // iIndex stays 0 only when the limit is never crossed, because one character
                    // adds at most 2.
                    if (iLength > 10)
                    {
                        iIndex = i;
                        break;
                    }
                }
                return iIndex == 0 ? userNick : userNick.Substring(0, iIndex) + "...";
            }
            catch (Exception)
            {
                return userNick;
            }
        }

        //登录Ribbon
        public static bool LoginRibbon(UIControlledApplication uiApp, string dllPath, string panelName)
        {
            try
            {
                // Auto-login runs before the buttons are built because it fills the cached
                // nickname used for the button text. Its result decides which of the two buttons
                // starts out visible.
                bool bLogin = IsAutoLogin();
                RibbonPanel ribbonPanel = uiApp.CreateRibbonPanel(tabName, panelName);
                ribbonPanel.Title = LoginUtil.panelLogin;
                string userNick = string.IsNullOrEmpty(LoginUtil.CurrentUserInfo().UserNick) ? "昵称" : LoginUtil.CurrentUserInfo().UserNick;
                string showUserNick = ShowUserNick(userNick);
                // imgPath lies two folders above the assembly file. For example, a DLL at
                // C:\A\B\bin\x.dll gives C:\A\B\Image\. Each image is assigned only when its file
                // exists.
                string userPath = LoginUtil.imgPath + @"登录头像.png";
                // The pulldown shows the shortened nickname, while the tooltip keeps the full one.
                // RibbonChange later replaces the text with the untruncated nickname.
                PulldownButtonData loginData = new PulldownButtonData(LoginUtil.ribbonLogin, showUserNick);
                loginData.ToolTip = userNick;
                PulldownButton loginBut = ribbonPanel.AddItem(loginData) as PulldownButton;
                loginBut.Visible = bLogin;
                if (File.Exists(userPath))
                {
                    loginBut.LargeImage = GetBitmapImage(userPath);
                }
                string userCenterPath = LoginUtil.imgPath + @"用户中心.png";
                // Each sub-button runs a command class loaded from dllPath when clicked, so these
                // class names must exist in that assembly.
                PushButtonData userCenterData = new PushButtonData("UserCenter", LoginUtil.btnUserCenter, dllPath, "Revit2GFCUI.UserCenterCommand");
                PushButton userCenterBut = loginBut.AddPushButton(userCenterData);
                if (File.Exists(userCenterPath))
                {
                    userCenterBut.LargeImage = LoginUtil.GetBitmapImage(userCenterPath);
                }
                string changeUserPath = LoginUtil.imgPath + @"切换用户.png";
                PushButtonData changeUserData = new PushButtonData("ChangeUser", LoginUtil.btnChangeUser, dllPath, "Revit2GFCUI.ChangeCommand");
                PushButton changeUserBut = loginBut.AddPushButton(changeUserData);
                if (File.Exists(changeUserPath))
                {
                    changeUserBut.LargeImage = LoginUtil.GetBitmapImage(changeUserPath);
                }
                string unLoginPath = LoginUtil.imgPath + @"注销账户.png";
                PushButtonData logOffData = new PushButtonData("LogOff", LoginUtil.btnLogOff, dllPath, "Revit2GFCUI.LogOffCommand");
                PushButton logOffBut = loginBut.AddPushButton(logOffData);
                if (File.Exists(unLoginPath))
                {
                    logOffBut.LargeImage = LoginUtil.GetBitmapImage(unLoginPath);
                }
                string unloginPath = LoginUtil.imgPath + @"登录头像.png";
                // The logged-out button starts the login command. Only one of it and the pulldown
                // is visible at a time, and RibbonChange swaps them later.
                PushButtonData unloginData = new PushButtonData(LoginUtil.ribbonUnLogin, LoginUtil.btnUnLogin, dllPath, "Revit2GFCUI.LoginCommand");
                PushButton unloginBut = ribbonPanel.AddItem(unloginData) as PushButton;
                unloginBut.Visible = !bLogin;
                if (File.Exists(unloginPath))
                {
                    unloginBut.LargeImage = LoginUtil.GetBitmapImage(unloginPath);
                }
                return bLogin;
            }
            catch (Exception)
            {
                // Any exception while building the panel reports not logged in, even when
                // auto-login had succeeded.
                return false;
            }
        }
        #endregion

        #region 帮助上及标题页的登陆
        public static void HelpRibbon(UIControlledApplication uiApp, string dllPath, string panelName)
        {
            try
            {
                // Reads the assembly path for each product from the XML nodes GMP, GQI, GGJ and
                // DORLETOR. A non-empty path means that product is installed.
                Dictionary<string, string> dictPath = new Dictionary<string, string>();
                dictPath.Add("量筋合一", GetXmlElement("GMP"));
                dictPath.Add("安装专业", GetXmlElement("GQI"));
                dictPath.Add("钢筋专业", GetXmlElement("GGJ"));
                dictPath.Add("土建专业", GetXmlElement("DORLETOR"));
                RibbonPanel ribbonPanel = uiApp.CreateRibbonPanel(tabName, panelName);
                ribbonPanel.Title = LoginUtil.panelHelp;
                //帮助按钮
                string specPath = LoginUtil.imgPath + @"规范文档.png";
                string helpPath = LoginUtil.imgPath + @"帮助.png";
                string aboutPath = LoginUtil.imgPath + @"关于.png";
                ButtonData specData = null;
                ButtonData helpData = null;
                ButtonData aboutData = null;
                // With exactly one configured product, the three help entries are plain buttons
                // bound to dllPath. With zero or several products, they become pulldown menus with
                // one entry per product.
                if (dictPath.Values.Count(path => !string.IsNullOrEmpty(path)) == 1)
                {
                    specData = new PushButtonData("Specification", LoginUtil.btnStandardDocument, dllPath, "Revit2GFCUI.SpecificationCommand");
                    helpData = new PushButtonData("Help", LoginUtil.btnHelpDocument, dllPath, "Revit2GFCUI.HelpCommand");
                    aboutData = new PushButtonData("About", LoginUtil.btnAbout, dllPath, "Revit2GFCUI.AboutCommand");
                    if (File.Exists(specPath))
                    {
                        specData.Image = GetBitmapImage(specPath);
                    }
                    if (File.Exists(helpPath))
                    {
                        helpData.Image = GetBitmapImage(helpPath);
                    }
                    if (File.Exists(aboutPath))
                    {
                        aboutData.Image = GetBitmapImage(aboutPath);
                    }
                    // AddStackedItems returns the items in the order passed, so index 0 is the
                    // specification button. It is disabled when the single configured product is
                    // the GMP entry.
                    IList<RibbonItem> loginButs = ribbonPanel.AddStackedItems(specData, helpData, aboutData);
                    if (!string.IsNullOrEmpty(dictPath["量筋合一"]))
                    {
                        loginButs[0].Enabled = false;
                    }
                }
                else
                {
                    specData = new PulldownButtonData("Specification", LoginUtil.btnStandardDocument);
                    helpData = new PulldownButtonData("Help", LoginUtil.btnHelpDocument);
                    aboutData = new PulldownButtonData("About", LoginUtil.btnAbout);
                    if (File.Exists(specPath))
                    {
                        specData.Image = GetBitmapImage(specPath);
                    }
                    if (File.Exists(helpPath))
                    {
                        helpData.Image = GetBitmapImage(helpPath);
                    }
                    if (File.Exists(aboutPath))
                    {
                        aboutData.Image = GetBitmapImage(aboutPath);
                    }
                    IList<RibbonItem> menuButs = ribbonPanel.AddStackedItems(specData, helpData, aboutData);
                    PulldownButton specBut = menuButs[0] as PulldownButton;
                    PulldownButton helpBut = menuButs[1] as PulldownButton;
                    PulldownButton aboutBut = menuButs[2] as PulldownButton;
                    foreach (KeyValuePair<string, string> kvp in dictPath)
                    {
                        if (!string.IsNullOrEmpty(kvp.Value))
                        {
                            List<RibbonPanel> ribbonList = uiApp.GetRibbonPanels(LoginUtil.tabName);
                            switch (kvp.Key)
                            {
                                case "量筋合一":
                                    // In C#, continue inside a switch that sits in a loop moves on
                                    // to the next dictionary entry. A product with a path but no
                                    // panel on the tab therefore gets no menu entries.
                                    if (ribbonList.Count(panel => panel.Name.Contains(LoginUtil.panelGTJ)) == 0)//不存在GTJ功能，不显示
                                    {
                                        continue;
                                    }
                                    break;
                                case "安装专业":
                                    if (ribbonList.Count(panel => panel.Name.Contains(LoginUtil.panelGQI)) == 0)//不存在GQI功能，不显示
                                    {
                                        continue;
                                    }
                                    break;
                                case "钢筋专业":
                                    if (ribbonList.Count(panel => panel.Name.Contains(LoginUtil.panelGGJ)) == 0)//不存在GGJ功能，不显示
                                    {
                                        continue;
                                    }
                                    break;
                                case "土建专业":
                                    if (ribbonList.Count(panel => panel.Name.Contains(LoginUtil.panelDORLETOR)) == 0)//不存在GCL功能，不显示
                                    {
                                        continue;
                                    }
                                    break;
                            }
                            // Button names are the product key plus a suffix, so they stay unique
                            // inside each pulldown. The command assembly is that product's own
                            // path from the XML, not dllPath.
                            PushButtonData specDatas = new PushButtonData(kvp.Key + "Specification", kvp.Key + "建模规范", kvp.Value, "Revit2GFCUI.SpecificationCommand");
                            PushButton specButDatas = specBut.AddPushButton(specDatas);
                            PushButtonData helpDatas = new PushButtonData(kvp.Key + "Help", kvp.Key + LoginUtil.btnHelpDocument, kvp.Value, "Revit2GFCUI.HelpCommand");
                            helpBut.AddPushButton(helpDatas);
                            PushButtonData aboutDatas = new PushButtonData(kvp.Key + "About", kvp.Key, kvp.Value, "Revit2GFCUI.AboutCommand");
                            aboutBut.AddPushButton(aboutDatas);
                            // The GMP entry's specification item is added but disabled, matching
                            // the single-product case above.
                            specButDatas.Enabled = !kvp.Key.Equals("量筋合一");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static BitmapImage GetBitmapImage(string imageName)
        {
            // new Uri(string) needs an absolute path and throws UriFormatException for a relative
            // one. Callers build absolute paths from imgPath.
            return new BitmapImage(new Uri(imageName));
        }
        #endregion

        #region 自动登录
        public static bool IsAutoLogin()
        {
            // Tries to log in silently with the first saved account in the JSON list at
            // userInfoPath. That entry must have AutoLogin set and a non-empty name and password.
            // The password is decrypted, a token is requested and the profile is loaded. The
            // marker file is written only when nickname, QQ, mobile and company are all non-empty;
            // otherwise the result is false.
            try
            {
                if (!File.Exists(userInfoPath))
                {
                    return false;
                }
                string strLoginInfo = File.ReadAllText(userInfoPath);
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                List<LoginInfo> infoList = serializer.Deserialize<List<LoginInfo>>(strLoginInfo);
                if (infoList.Count == 0)
                {
                    return false;
                }
                if (!infoList[0].AutoLogin)
                {
                    return false;
                }
                string strUserName = infoList[0].LoginName;
                string strPassword = infoList[0].PassWord;
                if (string.IsNullOrEmpty(strUserName) || string.IsNullOrEmpty(strPassword))
                {
                    return false;
                }
                strPassword = MyEncrypt.DecryptDES(strPassword);
                HttpResponseParameter responseParameter = new HttpResponseParameter();
                // A fresh response object is passed because PassWordLogin writes to its Body when
                // a request throws.
                if (!PassWordLogin(strUserName, strPassword, ref responseParameter))
                {
                    return false;
                }
                GetUserInfo(strUserName, strPassword);
                if (string.IsNullOrEmpty(CurrentUserInfo().UserNick) || string.IsNullOrEmpty(CurrentUserInfo().QQ) || string.IsNullOrEmpty(CurrentUserInfo().Mobile) || string.IsNullOrEmpty(CurrentUserInfo().Company))
                {
                    // A false here still leaves the token and the partial profile in
                    // CurrentUserInfo. Only the marker file is left unwritten.
                    return false;
                }
                WriteLoginSignInfo();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
        #region 在窗体上登录

        /// <summary>
        /// Requests an OAuth2 password-grant token with the Basic client header. Success means a
        /// non-empty access_token was parsed from the body, whatever the status code. Empty input
        /// returns false without sending anything. Through ref, the caller keeps the response or,
        /// on an exception, the exception message in Body, so it must pass a non-null object.
        /// </summary>
        public static bool PassWordLogin(string strUserName, string strPassword, ref HttpResponseParameter responseParameter)
        {
            if (string.IsNullOrEmpty(strUserName) || string.IsNullOrEmpty(strPassword))
            {
                return false;
            }
            try
            {

                IHttpProvider httpProvider = new HttpProvider();
                string strUri = @"https://account.quantity-cloud.example/oauth2/token?grant_type=password&username={0}&password={1}";
                strUri = string.Format(strUri, Uri.EscapeDataString(strUserName), Uri.EscapeDataString(strPassword));
                HttpRequestParameter requestParameter = new HttpRequestParameter();
                requestParameter.Url = strUri;
                requestParameter.Method = "POST";
                requestParameter.HeaderValue = basicAuthorization;
                requestParameter.ContentType = "application/x-www-form-urlencoded";
                responseParameter = httpProvider.Excute(requestParameter);
                // The token is stored on the shared profile right away. Later Bearer calls such as
                // GetUserInfo read it from there instead of from this response.
                CurrentUserInfo().UserToken = HttpUtil.GetParameterByBody("access_token", responseParameter.Body);
                if (string.IsNullOrEmpty(CurrentUserInfo().UserToken))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                responseParameter.Body = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Loads the profile with the Bearer token set by PassWordLogin. Only on HTTP 200 are the
        /// name and password kept in memory, for BindMobile, and the id, nickname, mobile, QQ,
        /// company and email parsed from the body. A non-200 response or an exception leaves the
        /// profile unchanged.
        /// </summary>
        public static void GetUserInfo(string strUserName, string strPassword)
        {

            try
            {
                IHttpProvider httpProvider = new HttpProvider();
                string strUri = @"https://account.quantity-cloud.example/api/userinfo";
                HttpRequestParameter requestParameter = new HttpRequestParameter();
                requestParameter.Url = strUri;
                requestParameter.Method = "GET";
                requestParameter.HeaderValue = "Bearer " + CurrentUserInfo().UserToken;
                requestParameter.ContentType = "application/x-www-form-urlencoded";
                HttpResponseParameter responseParameter = httpProvider.Excute(requestParameter);
                if (responseParameter.StatusCode == HttpStatusCode.OK)
                {
                    CurrentUserInfo().UserName = strUserName;
                    CurrentUserInfo().PassWord = strPassword;
                    CurrentUserInfo().CloudId = HttpUtil.GetParameterByBody("id", responseParameter.Body);
                    CurrentUserInfo().UserNick = HttpUtil.GetParameterByBody("fullname", responseParameter.Body);
                    CurrentUserInfo().Mobile = HttpUtil.GetParameterByBody("mobile", responseParameter.Body);
                    CurrentUserInfo().QQ = HttpUtil.GetParameterByBody("qq", responseParameter.Body);
                    CurrentUserInfo().Company = HttpUtil.GetParameterByBody("company", responseParameter.Body);
                    CurrentUserInfo().Email = HttpUtil.GetParameterByBody("email", responseParameter.Body);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        public static void LoginUserCenter()
        {
            try
            {
                // When the in-memory token is empty, as after a restart, the token saved in the
                // XML file is used.
                if (string.IsNullOrEmpty(CurrentUserInfo().UserToken))
                {
                    CurrentUserInfo().UserToken = LoginUtil.GetXmlElement(LoginUtil.xmlUserToken);
                }
                IHttpProvider httpProvider = new HttpProvider();
                string strUri = @"https://api.quantity-cloud.example:443/account/login_token?access_token={0}";
                strUri = string.Format(strUri, Uri.EscapeDataString(CurrentUserInfo().UserToken));
                HttpRequestParameter requestParameter = new HttpRequestParameter();
                requestParameter.Url = strUri;
                requestParameter.Method = "GET";
                // Exchanges the access token at a second service for a login token. The whole
                // response body is used as that token, without parsing.
                HttpResponseParameter responseParameter = httpProvider.Excute(requestParameter);
                string strToken = responseParameter.Body;

                strUri = @"https://account.quantity-cloud.example/tokenLogin?token={0}&target_url={1}";
                strUri = string.Format(strUri, Uri.EscapeDataString(strToken), @"https://account.quantity-cloud.example/info");
                try
                {
                    // Opens the token-login address in the default browser, with the account info
                    // page as the target. If the launch fails, BrowserError is shown with that
                    // page address instead. Failures in the token request are swallowed by the
                    // outer catch.
                    Process.Start(strUri);
                }
                catch (Exception)
                {
                    BrowserError browerError = BrowserError.GetInstance();
                    browerError.Web = @"https://account.quantity-cloud.example/info";
                    BrowserError.GetInstance().ShowDialog();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Focused state for an input: a 2-pixel highlight border, with the error panel hidden.
        /// Hidden rather than Collapsed keeps the panel's layout space, so the form does not shift
        /// when errors toggle.
        /// </summary>
        public static void ShowBorder(Border borderName, WrapPanel panelError)
        {
            borderName.BorderBrush = new SolidColorBrush(GetColor("#65B0EA"));
            borderName.BorderThickness = new Thickness(2);
            panelError.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Normal state: a 1-pixel neutral border. The error panel is left as it is.
        /// </summary>
        public static void HideBorder(Border borderName)
        {
            borderName.BorderBrush = new SolidColorBrush(GetColor("#CDCDCD"));
            borderName.BorderThickness = new Thickness(1);
        }

        /// <summary>
        /// Error state: a 2-pixel border in the error colour, with the error panel shown in the
        /// space that ShowBorder kept free.
        /// </summary>
        public static void ShowErrorMessage(Border borderName, WrapPanel panelError)
        {
            borderName.BorderBrush = new SolidColorBrush(GetColor("#FF6662"));
            borderName.BorderThickness = new Thickness(2);
            panelError.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Converts an HTML colour string to a WPF colour by copying each channel from
        /// System.Drawing's parser. A six-digit "#RRGGBB" string has no alpha, so A comes out as
        /// 255, fully opaque.
        /// </summary>
        public static Color GetColor(string strColor)
        {
            Color color = new Color();
            color.A = System.Drawing.ColorTranslator.FromHtml(strColor).A;
            color.B = System.Drawing.ColorTranslator.FromHtml(strColor).B;
            color.G = System.Drawing.ColorTranslator.FromHtml(strColor).G;
            color.R = System.Drawing.ColorTranslator.FromHtml(strColor).R;
            return color;
        }

        ///   <summary> 
        ///   判断是否是数字键，用于TextBox的KeyDown属性 
        ///   </summary> 
        public static void OnlyNum(KeyEventArgs e)
        {
            // 按下Shift键时特殊字符和数字很像，需要过滤掉 
            bool isShift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            // Any key pressed with Shift held is blocked, because Shift with a top-row digit types
            // a symbol. This also blocks Shift+Tab.
            if (isShift)
            {
                e.Handled = true;
                return;
            }
            // Only top-row digits, numpad digits, Delete, Backspace, Tab, Enter and the left and
            // right arrows get through. Any other key is marked handled, so the TextBox never
            // receives it. For example, NumPad5 passes but A and Up are dropped.
            if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && e.Key != Key.Delete && e.Key != Key.Back && e.Key != Key.Tab && e.Key != Key.Return && e.Key != Key.Left && e.Key != Key.Right)
            {
                e.Handled = true;
            }
        }

    }
}
