namespace Revit2GFCLogin
{
    /// <summary>
    /// One remembered account of the sign-in form, kept in userInfo.xml as JSON. PassWord is
    /// encrypted with MyEncrypt, or empty when the password is not remembered.
    /// </summary>
    public class LoginInfo
    {
        public string LoginName { get; set; }
        public string PassWord { get; set; }
        public bool SavePassWord { get; set; }
        public bool AutoLogin { get; set; }
    }
}
