// Replacement for Chilkat.Email (not served): builds and saves an .eml with MimeKit. Own code, members as MessagingHelper calls them.
using System;
using System.Linq;
using System.Text;
using MimeKit;
using MimeKit.Utils;

namespace Chilkat
{
    public class Email : IDisposable
    {
        private readonly MimeMessage m_objMessage = new MimeMessage();
        private readonly BodyBuilder m_objBuilder = new BodyBuilder();
        /// <summary>Blind recipients: kept for sending, not written to the saved file.</summary>
        private readonly InternetAddressList m_objBcc = new InternetAddressList();

        public string Charset { get; set; }
        public string From { get; set; }
        public string FromName { get; set; }

        public DateTime LocalDate
        {
            set { m_objMessage.Date = new DateTimeOffset(value); }
        }

        /// <summary>
        /// This setter is write-only in this stub, while Chilkat's Email.Subject can also be read;
        /// Body and LocalDate are write-only here in the same way.
        /// </summary>
        public string Subject
        {
            set { m_objMessage.Subject = value; }
        }

        /// <summary>The plain-text body.</summary>
        public string Body
        {
            set { m_objBuilder.TextBody = value; }
        }

        public void AddTo(string name, string address) { m_objMessage.To.Add(Mailbox(name, address)); }

        public void AddCC(string name, string address) { m_objMessage.Cc.Add(Mailbox(name, address)); }

        public void AddBcc(string name, string address) { m_objBcc.Add(Mailbox(name, address)); }

        public void AddMultipleTo(string addresses) { m_objMessage.To.AddRange(Parse(addresses)); }

        public void AddMultipleCC(string addresses) { m_objMessage.Cc.AddRange(Parse(addresses)); }

        public void AddMultipleBcc(string addresses) { m_objBcc.AddRange(Parse(addresses)); }

        /// <summary>Adds a header; To, CC and BCC are written as address lists, the MIME headers come from the body.</summary>
        public void AddHeaderField(string name, string value)
        {
            switch (name.ToUpperInvariant())
            {
                case "TO": m_objMessage.To.AddRange(Parse(value)); break;
                case "CC": m_objMessage.Cc.AddRange(Parse(value)); break;
                case "BCC": m_objMessage.Bcc.AddRange(Parse(value)); break;
                case "DATE":
                case "MESSAGE-ID":
                    m_objMessage.Headers.Replace(name, value);
                    break;
                default:
                    if (!name.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && !name.Equals("MIME-Version", StringComparison.OrdinalIgnoreCase))
                        m_objMessage.Headers.Add(name, value);
                    break;
            }
        }

        public void AddDataAttachment(string fileName, byte[] data)
        {
            m_objBuilder.Attachments.Add(fileName, data);
        }

        /// <summary>Adds a related (inline) part and returns its Content-ID.</summary>
        public string AddRelatedData(string fileName, byte[] data)
        {
            MimeEntity resource = m_objBuilder.LinkedResources.Add(fileName, data);
            resource.ContentId = MimeUtils.GenerateMessageId();
            return resource.ContentId;
        }

        public void AddHtmlAlternativeBody(string html)
        {
            m_objBuilder.HtmlBody = html;
        }

        public bool SaveEml(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(From) || !string.IsNullOrEmpty(FromName))
                    m_objMessage.From.Add(Mailbox(FromName, From));
                m_objMessage.Body = m_objBuilder.ToMessageBody();
                Encoding encoding = GetEncoding();
                foreach (TextPart part in m_objMessage.BodyParts.OfType<TextPart>().Where(p => !p.IsAttachment))
                    part.SetText(encoding, part.Text);
                m_objMessage.Prepare(EncodingConstraint.SevenBit);
                m_objMessage.WriteTo(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose() { }

        private Encoding GetEncoding()
        {
            try
            {
                return string.IsNullOrEmpty(Charset) ? Encoding.UTF8 : Encoding.GetEncoding(Charset);
            }
            catch (ArgumentException)
            {
                return Encoding.UTF8;
            }
        }

        private static InternetAddressList Parse(string addresses)
        {
            InternetAddressList list;
            if (InternetAddressList.TryParse(addresses.Replace(';', ','), out list))
                return list;
            list = new InternetAddressList();
            foreach (string address in addresses.Split(';', ','))
            {
                if (address.Trim() != "")
                    list.Add(Mailbox(address.Trim(), address.Trim()));
            }
            return list;
        }

        /// <summary>A mailbox; an address that is no mail address (an X.500 name) is kept as it is, or as the name when it has no address form.</summary>
        private static MailboxAddress Mailbox(string name, string address)
        {
            address = address ?? "";
            MailboxAddress mailbox;
            if (MailboxAddress.TryParse(address, out mailbox))
                return new MailboxAddress(Encoding.UTF8, name ?? mailbox.Name, mailbox.Address);
            try
            {
                return new MailboxAddress(Encoding.UTF8, name ?? "", address.Trim());
            }
            catch (ParseException)
            {
                return new MailboxAddress(Encoding.UTF8, string.IsNullOrEmpty(name) ? address : name, "");
            }
        }
    }
}
