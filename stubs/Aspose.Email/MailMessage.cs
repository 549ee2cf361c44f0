// Replacement for Aspose.Email (not served): MailMessage, Attachment, MailAddress and the options MessagingHelper calls,
// on MimeKit (the message) and MsgKit (EML to MSG). Own code, members as the callers use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email
{
    public enum MailPriority { Low, Normal, High }

    public class EmlLoadOptions { }

    public class SaveOptions
    {
        public static readonly SaveOptions DefaultMsgUnicode = new SaveOptions();
    }

    /// <summary>A mail address; the ignoreSmtpCheck forms take any text (an X.500 name) as the address.</summary>
    public class MailAddress
    {
        public string Address { get; private set; }
        public string DisplayName { get; private set; }

        public MailAddress(string address) : this(address, false) { }

        public MailAddress(string address, bool ignoreSmtpCheck)
        {
            address = (address ?? "").Trim();
            MailboxAddress mailbox;
            if (MailboxAddress.TryParse(address, out mailbox))
            {
                Address = mailbox.Address;
                DisplayName = mailbox.Name ?? "";
            }
            else if (ignoreSmtpCheck)
            {
                Address = address;
                DisplayName = "";
            }
            else
            {
                throw new FormatException("Invalid mail address: " + address);
            }
        }

        public MailAddress(string address, string displayName) : this(address, displayName, false) { }

        public MailAddress(string address, string displayName, bool ignoreSmtpCheck) : this(address, ignoreSmtpCheck)
        {
            DisplayName = (displayName ?? "").Trim();
        }

        internal MailboxAddress ToMailbox()
        {
            return new MailboxAddress(Encoding.UTF8, DisplayName, Address);
        }
    }

    public class MailAddressCollection : List<MailAddress>
    {
        /// <summary>Adds each address of a list such as "Name &lt;a@b&gt;, c@d".</summary>
        public void Add(string addresses)
        {
            foreach (MailboxAddress mailbox in InternetAddressList.Parse(addresses).Mailboxes)
            {
                Add(new MailAddress(mailbox.Address, mailbox.Name ?? ""));
            }
        }
    }

    public class ContentDisposition
    {
        public string FileName { get; set; }
        public bool Inline { get; set; }
        public DateTime CreationDate { get; set; }
        public long Size { get; set; }
    }

    /// <summary>An attachment read from a file.</summary>
    public class Attachment : IDisposable
    {
        public string Name { get; set; }
        public string ContentId { get; set; }
        public ContentDisposition ContentDisposition { get; private set; }
        internal byte[] Data { get; private set; }

        public Attachment(string fileName)
        {
            Data = File.ReadAllBytes(fileName);
            Name = Path.GetFileName(fileName);
            ContentDisposition = new ContentDisposition();
        }

        public void Dispose() { }
    }

    /// <summary>The internet headers of a MailMessage.</summary>
    public class HeaderCollection
    {
        internal readonly HeaderList m_objHeaders;

        internal HeaderCollection(HeaderList headers)
        {
            m_objHeaders = headers;
        }

        public void Add_(string name, string value)
        {
            m_objHeaders.Add(name, value);
        }

        public override string ToString()
        {
            return string.Join("\r\n", m_objHeaders.Select(h => h.ToString()));
        }
    }

    public class MailMessage : IDisposable
    {
        internal MimeMessage m_objMime;

        public MailAddress From { get; set; }
        public MailAddressCollection To { get; private set; }
        public MailAddressCollection CC { get; private set; }
        public MailAddressCollection Bcc { get; private set; }
        public DateTime Date { get; set; }
        public Encoding BodyEncoding { get; set; }
        public MailPriority Priority { get; set; }
        public List<Attachment> Attachments { get; private set; }
        public HeaderCollection Headers { get; private set; }

        public MailMessage() : this(new MimeMessage()) { }

        private MailMessage(MimeMessage mime)
        {
            // From, To, CC, Bcc, Date, Priority and Attachments live only on this object. Load
            // leaves them empty or at their defaults, and Save never writes them; it writes only
            // the MimeMessage, which holds the subject, message id and headers. Aspose's
            // MailMessage, in contrast, fills these members from the loaded file and saves them.
            m_objMime = mime;
            To = new MailAddressCollection();
            CC = new MailAddressCollection();
            Bcc = new MailAddressCollection();
            Attachments = new List<Attachment>();
            Headers = new HeaderCollection(mime.Headers);
            Priority = MailPriority.Normal;
        }

        public string MessageId
        {
            get { return m_objMime.MessageId; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    m_objMime.Headers.Remove(HeaderId.MessageId);
                else
                    m_objMime.MessageId = value.Trim().TrimStart('<').TrimEnd('>');
            }
        }

        public string Subject
        {
            get { return m_objMime.Subject; }
            set { m_objMime.Subject = value; }
        }

        public static MailMessage Load(string fileName, EmlLoadOptions options)
        {
            return new MailMessage(MimeMessage.Load(fileName));
        }

        /// <summary>Saves the message as a Unicode .msg file.</summary>
        public void Save(string fileName, SaveOptions options)
        {
            // The options argument is ignored here, and the output is always a .msg made from the
            // EML text. Aspose instead picks the output format from the SaveOptions passed in.
            using (MemoryStream eml = new MemoryStream())
            using (FileStream msg = File.Create(fileName))
            {
                m_objMime.WriteTo(eml);
                eml.Position = 0;
                MsgKit.Converter.ConvertEmlToMsg(eml, msg);
            }
        }

        public void Dispose() { }
    }
}
