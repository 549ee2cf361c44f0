namespace ExportModule
{
	/// <summary>
	/// Summary description for UserCredentials.
	/// </summary>
	public class UserCredentials
	{
        /// <summary>
        /// Both fields stay null until assigned; nothing here checks them.
        /// </summary>
        public string UserName;
        public string UserPass;
	}
}
