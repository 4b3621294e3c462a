using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web.Script.Serialization;
using Autodesk.Revit.UI;
using Revit2GFCLogin;
using Xunit;

namespace Revit2GFC.Tests
{
    /// <summary>
    /// Points LoginUtil's saved-login files (userInfo.xml, revit2GFCInfo.xml) into a new temporary
    /// folder while a test runs, so that no real saved login is read or written.
    /// </summary>
    public sealed class TemporaryUserFolder : IDisposable
    {
        private readonly string userInfoPath = LoginUtil.userInfoPath;
        private readonly string revit2GFCInfoPath = LoginUtil.revit2GFCInfoPath;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public TemporaryUserFolder()
        {
            LoginUtil.userInfoPath = Path.Combine(Folder, "userInfo.xml");
            LoginUtil.revit2GFCInfoPath = Path.Combine(Folder, "revit2GFCInfo.xml");
        }

        public void Dispose()
        {
            LoginUtil.ClearUserInfo();
            LoginUtil.userInfoPath = userInfoPath;
            LoginUtil.revit2GFCInfoPath = revit2GFCInfoPath;
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        }
    }

    public class LoginTests
    {
        /// <summary>Signs in as the sign-in form does once the service accepted the account.</summary>
        private static void SaveLogin()
        {
            UserInfo user = LoginUtil.CurrentUserInfo();
            user.UserToken = "token-1";
            user.CloudId = "42";
            user.UserNick = "Nick";
            LoginUtil.WriteLoginSignInfo();
        }

        [Fact]
        public void IsLoginForCommand_WithNoSavedLogin_DoesNotPass()
        {
            using (new TemporaryUserFolder())
            {
                bool passed = false;
                // The login form it then shows is WPF, which does not load under Mono.
                Record.Exception(() => passed = LoginUtil.IsLoginForCommand(null));

                Assert.False(passed);
                Assert.False(LoginUtil.IsLogin());
            }
        }

        [Fact]
        public void SavedUserInfo_ReadsBackTheSame()
        {
            using (new TemporaryUserFolder())
            {
                SaveLogin();

                Assert.True(LoginUtil.IsLogin());
                Assert.Equal("token-1", LoginUtil.GetXmlElement(LoginUtil.xmlUserToken));
                Assert.Equal("42", LoginUtil.GetXmlElement(LoginUtil.xmlCloudId));
                Assert.Equal("Nick", LoginUtil.GetXmlElement(LoginUtil.xmlUserNick));
            }
        }

        [Fact]
        public void LogOffCommand_ClearsTheSavedLogin()
        {
            using (new TemporaryUserFolder())
            {
                SaveLogin();
                string message = "";

                Result result = new global::Revit2GFCUI.LogOffCommand().Execute(null, ref message, null);

                Assert.Equal(Result.Succeeded, result);
                Assert.False(LoginUtil.IsLogin());
                Assert.Equal("", LoginUtil.GetXmlElement(LoginUtil.xmlUserToken));
                Assert.Null(LoginUtil.CurrentUserInfo().UserToken);
            }
        }

        /// <summary>
        /// The accounts the login form remembers: written as it writes them when it closes, read as
        /// it reads them when it opens; a password not remembered is empty and reads back empty.
        /// </summary>
        [Fact]
        public void SavedLoginInfos_ReadBackTheSame()
        {
            using (TemporaryUserFolder folder = new TemporaryUserFolder())
            {
                List<LoginInfo> saved = new List<LoginInfo>
                {
                    new LoginInfo { LoginName = "a@example.org", PassWord = MyEncrypt.EncryptDES("pass word"), SavePassWord = true, AutoLogin = true },
                    new LoginInfo { LoginName = "13800000000", PassWord = "", SavePassWord = false, AutoLogin = false },
                };
                Directory.CreateDirectory(folder.Folder);
                File.WriteAllText(LoginUtil.userInfoPath, new JavaScriptSerializer().Serialize(saved), Encoding.UTF8);

                List<LoginInfo> read = new JavaScriptSerializer().Deserialize<List<LoginInfo>>(File.ReadAllText(LoginUtil.userInfoPath));

                Assert.NotEqual("pass word", saved[0].PassWord);
                Assert.Equal(2, read.Count);
                Assert.Equal("a@example.org", read[0].LoginName);
                Assert.Equal("pass word", MyEncrypt.DecryptDES(read[0].PassWord));
                Assert.True(read[0].SavePassWord && read[0].AutoLogin);
                Assert.Equal("13800000000", read[1].LoginName);
                Assert.Equal("", MyEncrypt.DecryptDES(read[1].PassWord));
                Assert.False(read[1].SavePassWord || read[1].AutoLogin);
            }
        }
    }
}
