// Replacement for MailBee.NET (not served): an .eml's headers and HTML body, read with MimeKit.
// The namespaces the PDF writer only imports get one placeholder type each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace MailBee { internal static class Placeholder { } }
namespace MailBee.Globals { internal static class Placeholder { } }
namespace MailBee.SmartDate { internal static class Placeholder { } }
namespace MailBee.TnefMime { internal static class Placeholder { } }
namespace MailBee.SmtpMail { internal static class Placeholder { } }

namespace MailBee.Mime
{
    public class Header
    {
        public string Name { get; internal set; }
        public string Value { get; internal set; }
    }

    /// <summary>
    /// This stub only enumerates and clears headers, while MailBee's HeaderCollection also gives a
    /// count and lookup by name.
    /// </summary>
    public class HeaderCollection : IEnumerable
    {
        internal List<Header> m_objHeaders = new List<Header>();

        public IEnumerator GetEnumerator() { return m_objHeaders.GetEnumerator(); }
        public void Clear() { m_objHeaders.Clear(); }
    }

    public class MailMessage : IDisposable
    {
        private MimeKit.MimeMessage m_objMessage;

        public HeaderCollection Headers { get; private set; } = new HeaderCollection();

        /// <summary>The header block as it stands in the file.</summary>
        public string RawHeader { get; private set; } = "";

        public string BodyHtmlText { get { return m_objMessage == null ? "" : m_objMessage.HtmlBody ?? ""; } }

        public void LoadMessage(string p_strPath)
        {
            m_objMessage = MimeKit.MimeMessage.Load(p_strPath);
            Headers = new HeaderCollection();
            foreach (MimeKit.Header objHeader in m_objMessage.Headers)
                Headers.m_objHeaders.Add(new Header { Name = objHeader.Field, Value = objHeader.Value });
            string strText = File.ReadAllText(p_strPath);
            int iEnd = strText.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (iEnd < 0)
                iEnd = strText.IndexOf("\n\n", StringComparison.Ordinal);
            RawHeader = iEnd < 0 ? strText : strText.Substring(0, iEnd);
        }

        public void Dispose()
        {
            if (m_objMessage != null)
                m_objMessage.Dispose();
            m_objMessage = null;
        }
    }
}
