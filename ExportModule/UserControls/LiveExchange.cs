/*
 * Builds the row for a live Exchange server. The row's fields are read by child name, and the
 * stored password is passed through FileProtection before it is shown masked. Every edit to the
 * admin box or any text box calls CheckServer. CheckServer requires both addresses to parse as IP
 * addresses and, when admin sign-in is ticked, calls SignIn.AdminSignIn.CheckCredentials. It
 * writes the outcome into the static Exchange validity flag and mirrors the admin box into the
 * static impersonation flag, so the latest edit in any LiveExchange wins.
 */
using System.Net;
using System.Windows.Forms;
using System.Xml;
using TORTEZA.MailExaminerCommon;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The live Exchange server to export to, from the LiveExchangeControl node (value = sign in as admin; children
    /// "Admin SMTP", "Admin Password" (as FileProtection keeps it), "Server IP", "Active Directory IP", "Server Version").
    /// </summary>
    public class LiveExchange : UserControl
    {
        public CheckBox sysChkUseAdminCredential;
        public TextBox sysTxtBxAdminName, sysTxtBxAdminPass, sysTxtServerIP, sysTxtActDirIP;
        public Label syslblErrorServerVersion;
        public ComboBox comBxExchangeVersion;
        public bool m_bisValidIP;

        public LiveExchange(XmlNode p_xmlNode)
        {
            // Ninety pixels fit three lines of fields, at y 5, 32 and 59.
            Height = 90;
            sysChkUseAdminCredential = ControlXml.Place(this, new CheckBox(), "Sign in as admin", 5, 5, 120);
            sysChkUseAdminCredential.Checked = ControlXml.IsTrue(p_xmlNode);
            sysTxtBxAdminName = Field(p_xmlNode, "Admin SMTP", "Address", 130, 5);
            sysTxtBxAdminPass = Field(p_xmlNode, "Admin Password", "Password", 400, 5);
            // The text loaded from the file is replaced by the result of Decrypt, which leaves an
            // empty or null text unchanged.
            sysTxtBxAdminPass.Text = Decrypt(sysTxtBxAdminPass.Text);
            sysTxtBxAdminPass.UseSystemPasswordChar = true;
            sysTxtServerIP = Field(p_xmlNode, "Server IP", "Server IP", 130, 32);
            sysTxtActDirIP = Field(p_xmlNode, "Active Directory IP", "Directory IP", 400, 32);
            ControlXml.Place(this, new Label(), "Version", 130, 62, 60);
            // A saved version that is not listed is appended by Combo and then selected.
            comBxExchangeVersion = ControlXml.Combo(this, 195, 59, 200, ControlXml.Value(ControlXml.Child(p_xmlNode, "Server Version")),
                "Select a version", "Exchange 2010 SP2", "Exchange 2010 SP1", "Exchange 2010 SP3", "Exchange 2011", "Exchange 2013");
            syslblErrorServerVersion = ControlXml.Place(this, new Label(), "Invalid server version.", 400, 62, 200);
            syslblErrorServerVersion.ForeColor = System.Drawing.Color.Red;
            syslblErrorServerVersion.Visible = false;
            // Index 0 is the "Select a version" entry. The error shows only after the selection
            // changes, so a saved placeholder starts with the error hidden.
            comBxExchangeVersion.SelectedIndexChanged += delegate { syslblErrorServerVersion.Visible = comBxExchangeVersion.SelectedIndex == 0; };
            sysChkUseAdminCredential.CheckedChanged += delegate { CheckServer(); };
            foreach (TextBox f_box in new[] { sysTxtBxAdminName, sysTxtBxAdminPass, sysTxtServerIP, sysTxtActDirIP })
            {
                // The check runs on every keystroke, so with admin sign-in ticked CheckCredentials
                // is called for each change.
                f_box.TextChanged += delegate { CheckServer(); };
            }
            CheckServer();
        }

        private TextBox Field(XmlNode p_xmlNode, string p_strName, string p_strLabel, int p_x, int p_y)
        {
            ControlXml.Place(this, new Label(), p_strLabel, p_x, p_y + 3, 75);
            // The label sits 3 pixels lower than its box to line up with the box's text, and the
            // box starts 80 pixels to its right.
            return ControlXml.Place(this, new TextBox(), ControlXml.Value(ControlXml.Child(p_xmlNode, p_strName)), p_x + 80, p_y, 180);
        }

        /// <summary>
        /// Both addresses must be IP addresses, and the admin, if used for impersonation, must sign in.
        /// </summary>
        private void CheckServer()
        {
            IPAddress f_ip;
            // The && stops after the first failed parse.
            m_bisValidIP = IPAddress.TryParse(sysTxtServerIP.Text, out f_ip) && IPAddress.TryParse(sysTxtActDirIP.Text, out f_ip);
            // && binds tighter than ||, so the settings are invalid when either address fails.
            // With valid addresses, credentials are checked only while the admin box is ticked.
            Settings.Constant.m_IsExchangeSettingsInvalid = !m_bisValidIP || sysChkUseAdminCredential.Checked
                && !SignIn.AdminSignIn.CheckCredentials(sysTxtBxAdminName.Text, sysTxtBxAdminPass.Text);
            Settings.GeneralSettings.m_useImpersonationExch = sysChkUseAdminCredential.Checked;
        }

        internal static string Decrypt(string p_strText)
        {
            // Empty or null text is returned unchanged without calling FileProtection.
            return string.IsNullOrEmpty(p_strText) ? p_strText : new FileProtection().DecryptTextWithKey(p_strText);
        }
    }
}
