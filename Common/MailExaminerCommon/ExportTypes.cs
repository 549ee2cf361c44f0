using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// A user's sign-in name and password.
    /// </summary>
    public class Credentials
    {
        public string UserName;
        public string Password;

        public Credentials(string p_strUserName, string p_strPassword)
        {
            UserName = p_strUserName;
            Password = p_strPassword;
        }
    }

    public enum ExchangeVersion { Exchange2010SP1, Exchange2010SP2, Exchange2010SP3, Exchange2011, Exchange2013 }

    /// <summary>
    /// How the export reaches a live Exchange or Office 365 server.
    /// </summary>
    public class ExchangeUserCredentials
    {
        public Credentials UserAdmin;
        public bool UseImpersonation;
        public string ExchangeServerIP;
        public string ExchangeActDirIP;
        public ExchangeVersion ExchangeVersion;
        public bool SearchInSubDomain;
    }

    /// <summary>
    /// Protects the secrets the program keeps in its files (AES under this install's key).
    /// </summary>
    public partial class FileProtection
    {
        /// <summary>
        /// Read once, when FileProtection is first used. A failure in InstallKey then surfaces as a
        /// TypeInitializationException, and the class stays unusable for the rest of the process.
        /// </summary>
        private static readonly byte[] m_Key = InstallKey();

        /// <summary>
        /// A random key made on first use and kept in the user's application data, itself protected by the system for that user.
        /// </summary>
        private static byte[] InstallKey()
        {
            string f_strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TORTEZA", "FileProtection.key");
            if (!File.Exists(f_strPath))
            {
                // 32 random bytes, so the AES key is 256 bits.
                byte[] f_key = new byte[32];
                using (RandomNumberGenerator f_random = RandomNumberGenerator.Create())
                    f_random.GetBytes(f_key);
                Directory.CreateDirectory(Path.GetDirectoryName(f_strPath));
                // With CurrentUser scope only the same Windows user can unprotect the file, so
                // another account fails to read the key.
                File.WriteAllBytes(f_strPath, ProtectedData.Protect(f_key, null, DataProtectionScope.CurrentUser));
            }
            // The key is read back from the file even right after writing it, so every run uses
            // the stored key.
            return ProtectedData.Unprotect(File.ReadAllBytes(f_strPath), null, DataProtectionScope.CurrentUser);
        }

        public string EnryptTextWithKey(string p_strText)
        {
            using (Aes f_aes = Aes.Create())
            {
                f_aes.Key = m_Key;
                // A null text throws here.
                byte[] f_plain = Encoding.UTF8.GetBytes(p_strText);
                byte[] f_cipher = f_aes.CreateEncryptor().TransformFinalBlock(f_plain, 0, f_plain.Length);
                // Output layout is the IV, then the ciphertext, as Base64. With the default CBC
                // and PKCS7, a 5-byte text pads to 16 bytes, giving 16 + 16 = 32 bytes, or 44
                // Base64 characters.
                byte[] f_all = new byte[f_aes.IV.Length + f_cipher.Length];
                f_aes.IV.CopyTo(f_all, 0);
                f_cipher.CopyTo(f_all, f_aes.IV.Length);
                return Convert.ToBase64String(f_all);
            }
        }

        public string DecryptTextWithKey(string p_strText)
        {
            byte[] f_all = Convert.FromBase64String(p_strText);
            using (Aes f_aes = Aes.Create())
            {
                f_aes.Key = m_Key;
                // Expects the layout EnryptTextWithKey writes, with a 16-byte IV first. Input
                // shorter than 16 bytes throws here.
                byte[] f_iv = new byte[16];
                Array.Copy(f_all, f_iv, 16);
                f_aes.IV = f_iv;
                byte[] f_plain = f_aes.CreateDecryptor().TransformFinalBlock(f_all, 16, f_all.Length - 16);
                return Encoding.UTF8.GetString(f_plain);
            }
        }
    }
}
