using System;
using System.IO;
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
    }
}
