using System.Windows.Forms;
using System.Xml;
using TORTEZA.MailExaminerCommon;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The Office 365 admin who signs in for the export, from a UserImpersonationControl or Office365Control node
    /// (value = use the admin; first child the admin's address, second the password as FileProtection keeps it).
    /// The UserImpersonationControl row decides whether users are impersonated.
    /// </summary>
    public class O365ImpersonationControl : UserControl
    {
        public CheckBox sysChkUseImpersonation;
        public TextBox sysTxtAdminName, sysTxtAdminPass;

        public O365ImpersonationControl(XmlNode p_xmlNode)
        {
            Height = 30;
            // The element name, not the name attribute, picks both the label and whether this row
            // checks the admin.
            sysChkUseImpersonation = ControlXml.Place(this, new CheckBox(), p_xmlNode.Name == "UserImpersonationControl" ? "Impersonate" : "Sign in as admin", 5, 5, 120);
            sysChkUseImpersonation.Checked = ControlXml.IsTrue(p_xmlNode);
            ControlXml.Place(this, new Label(), "Address", 130, 8, 55);
            // The first child is the address and the second the password, both read by position.
            sysTxtAdminName = ControlXml.Place(this, new TextBox(), ControlXml.Value(p_xmlNode.ChildNodes[0]), 190, 5, 180);
            ControlXml.Place(this, new Label(), "Password", 380, 8, 60);
            // The password is decrypted for editing; an empty one stays empty.
            sysTxtAdminPass = ControlXml.Place(this, new TextBox(), LiveExchange.Decrypt(ControlXml.Value(p_xmlNode.ChildNodes[1])), 445, 5, 120);
            sysTxtAdminPass.UseSystemPasswordChar = true;
            if (p_xmlNode.Name == "UserImpersonationControl")
            {
                sysChkUseImpersonation.CheckedChanged += delegate { CheckAdmin(); };
                sysTxtAdminName.TextChanged += delegate { CheckAdmin(); };
                sysTxtAdminPass.TextChanged += delegate { CheckAdmin(); };
                // Checked once at load so the shared flags match the stored values.
                CheckAdmin();
            }
        }

        /// <summary>
        /// Impersonating users needs an admin who signs in.
        /// </summary>

        private void CheckAdmin()
        {
            Settings.GeneralSettings.m_UseImpersonationO365 = sysChkUseImpersonation.Checked;
            // Credentials are checked on every keystroke and on every tick, whether impersonation
            // is on or off.
            Settings.GeneralSettings.m_bIsvalidAdminCredentials = SignIn.AdminSignIn.CheckCredentials(sysTxtAdminName.Text, sysTxtAdminPass.Text);
        }
    }
}
