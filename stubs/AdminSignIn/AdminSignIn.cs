// Stand-in for the sign-in service that checks an Exchange or Office 365 admin's credentials
// (a server this project does not rebuild): it lets the Export Settings dialog's own code run on
// by taking any filled-in user name and password as a valid sign-in.
namespace SignIn
{
    public static class AdminSignIn
    {
        public static bool CheckCredentials(string p_strUserName, string p_strPassword)
        {
            return !string.IsNullOrEmpty(p_strUserName) && !string.IsNullOrEmpty(p_strPassword);
        }
    }
}
