namespace Revit2GFCLogin
{
    /// <summary>
    /// The signed-in user: the account the form signed in with, the token the sign-in service
    /// gave, and the profile it holds.
    /// </summary>
    public class UserInfo
    {
        public string UserName { get; set; }
        public string PassWord { get; set; }
        public string UserToken { get; set; }
        public string CloudId { get; set; }
        public string UserNick { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string QQ { get; set; }
        public string Company { get; set; }
    }
}
