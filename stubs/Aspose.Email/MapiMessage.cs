// Replacement for Aspose.Email.Mapi (not served): the MapiMessage members MessagingHelper calls.
// The .msg file is written by MsgKit, RTF is turned into HTML by RtfPipe. Own code, members as the callers use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MsgKit.Enums;

namespace Aspose.Email.Mapi
{
    public enum BodyContentType { PlainText, Html, Rtf }

    public enum OutlookMessageFormat { Ascii, Unicode }

    [Flags]
    public enum MapiMessageFlags { MSGFLAG_READ = 0x1, MSGFLAG_UNMODIFIED = 0x2, MSGFLAG_SUBMIT = 0x4, MSGFLAG_UNSENT = 0x8 }

    /// <summary>MAPI property tags: id in the high word, type in the low word.</summary>
    public static class MapiPropertyTag
    {
        public const long PR_TRANSPORT_MESSAGE_HEADERS = 0x007D001F;
        public const long PR_SENSITIVITY = 0x00360003;
        public const long PR_CREATION_TIME = 0x30070040;
        public const long PR_LAST_MODIFICATION_TIME = 0x30080040;
        public const long PR_HTML = 0x10130102;
    }

    public class MapiConversionOptions
    {
        public bool UseBodyCompression { get; set; }
        public OutlookMessageFormat Format { get; set; }

        public static MapiConversionOptions UnicodeFormat
        {
            get { return new MapiConversionOptions { Format = OutlookMessageFormat.Unicode }; }
        }
    }

    public class MapiProperty
    {
        public long Tag { get; private set; }
        public byte[] Data { get; private set; }

        public MapiProperty(long tag, byte[] data)
        {
            Tag = tag;
            Data = data;
        }

        /// <summary>The value as MsgKit takes it for the property's type.</summary>
        internal object GetValue()
        {
            switch ((PropertyType)(Tag & 0xFFFF))
            {
                case PropertyType.PT_LONG: return BitConverter.ToInt32(Data, 0);
                case PropertyType.PT_SYSTIME: return DateTime.FromFileTimeUtc(BitConverter.ToInt64(Data, 0));
                case PropertyType.PT_UNICODE: return Encoding.Unicode.GetString(Data);
                default: return Data;
            }
        }
    }

    public class MapiPropertyCollection : Dictionary<long, MapiProperty> { }

    public class MapiMessage : IDisposable
    {
        private MailMessage m_objMail;
        private string m_strBodyText;
        private string m_strBodyHtml;
        private string m_strBodyRtf;

        public MapiPropertyCollection Properties { get; private set; }
        public string[] Categories { get; set; }
        public string SentRepresentingEmailAddress { get; set; }
        public string SentRepresentingName { get; set; }
        public DateTime ClientSubmitTime { get; set; }
        public DateTime DeliveryTime { get; set; }
        public MapiMessageFlags Flags { get; private set; }

        public MapiMessage()
        {
            Properties = new MapiPropertyCollection();
            Flags = MapiMessageFlags.MSGFLAG_UNSENT;
        }

        public static MapiMessage FromMailMessage(MailMessage message, MapiConversionOptions options)
        {
            MapiMessage mapi = new MapiMessage();
            // This keeps a reference instead of converting. Recipients, subject, attachments and
            // priority are read from the MailMessage only when Save runs, so later changes to it
            // still show up. Its body is never taken over, and the options are ignored. Aspose's
            // FromMailMessage builds the MAPI properties, the body included, during this call.
            mapi.m_objMail = message;
            if (message.Date != DateTime.MinValue)
                mapi.ClientSubmitTime = message.Date;
            return mapi;
        }

        public void SetBodyContent(string content, BodyContentType contentType)
        {
            switch (contentType)
            {
                case BodyContentType.PlainText: m_strBodyText = content; break;
                case BodyContentType.Html: m_strBodyHtml = content; break;
                case BodyContentType.Rtf: m_strBodyRtf = content; break;
            }
        }

        /// <summary>The HTML body; the RTF body turned into HTML when only that is set.</summary>
        public string BodyHtml
        {
            get
            {
                if (m_strBodyHtml == null && m_strBodyRtf != null)
                    return RtfPipe.Rtf.ToHtml(m_strBodyRtf);
                return m_strBodyHtml;
            }
        }

        public void SetProperty(MapiProperty property)
        {
            Properties[property.Tag] = property;
        }

        public void SetMessageFlags(MapiMessageFlags flags)
        {
            Flags = flags;
        }

        public void Save(string fileName)
        {
            MailMessage mail = m_objMail ?? new MailMessage();
            MsgKit.Sender sender = mail.From != null ? new MsgKit.Sender(mail.From.Address, mail.From.DisplayName) : new MsgKit.Sender("", "");
            MsgKit.Representing representing = null;
            if (!string.IsNullOrEmpty(SentRepresentingEmailAddress) || !string.IsNullOrEmpty(SentRepresentingName))
                representing = new MsgKit.Representing(SentRepresentingEmailAddress ?? "", SentRepresentingName ?? "");
            bool draft = (Flags & MapiMessageFlags.MSGFLAG_UNSENT) != 0;

            using (MsgKit.Email email = new MsgKit.Email(sender, representing, mail.Subject ?? "", draft))
            {
                foreach (MailAddress address in mail.To)
                    email.Recipients.AddTo(address.Address, address.DisplayName);
                foreach (MailAddress address in mail.CC)
                    email.Recipients.AddCc(address.Address, address.DisplayName);
                foreach (MailAddress address in mail.Bcc)
                    email.Recipients.AddBcc(address.Address, address.DisplayName);

                email.BodyText = m_strBodyText;
                email.BodyHtml = m_strBodyHtml;
                email.BodyRtf = m_strBodyRtf;
                if (m_strBodyText == null && m_strBodyHtml == null && m_strBodyRtf != null)
                    email.BodyHtml = BodyHtml;

                foreach (Attachment attachment in mail.Attachments)
                {
                    email.Attachments.Add(new MemoryStream(attachment.Data), attachment.Name, -1,
                        attachment.ContentDisposition.Inline, attachment.ContentId ?? "");
                }

                email.Importance = mail.Priority == MailPriority.High ? MessageImportance.IMPORTANCE_HIGH
                    : mail.Priority == MailPriority.Low ? MessageImportance.IMPORTANCE_LOW : MessageImportance.IMPORTANCE_NORMAL;
                if (ClientSubmitTime != DateTime.MinValue)
                    email.SentOn = ClientSubmitTime.ToUniversalTime();
                if (DeliveryTime != DateTime.MinValue)
                    email.ReceivedOn = DeliveryTime.ToUniversalTime();
                if (!string.IsNullOrEmpty(mail.MessageId))
                    email.InternetMessageId = "<" + mail.MessageId + ">";
                if (Categories != null && Categories.Length > 0)
                    email.AddProperty(MsgKit.NamedPropertyTags.PidNameKeywords, Categories);

                MapiProperty headers;
                if (Properties.TryGetValue(MapiPropertyTag.PR_TRANSPORT_MESSAGE_HEADERS, out headers))
                    email.TransportMessageHeadersText = (string)headers.GetValue();
                // Only the three tags below, plus the transport headers read above, reach the .msg
                // file. Any other property that was set, PR_HTML among them, stays in Properties
                // but is not saved. Aspose saves every property that was set.
                foreach (MapiProperty property in Properties.Values)
                {
                    switch (property.Tag)
                    {
                        case MapiPropertyTag.PR_SENSITIVITY: email.AddProperty(MsgKit.PropertyTags.PR_SENSITIVITY, property.GetValue()); break;
                        case MapiPropertyTag.PR_CREATION_TIME: email.AddProperty(MsgKit.PropertyTags.PR_CREATION_TIME, property.GetValue()); break;
                        case MapiPropertyTag.PR_LAST_MODIFICATION_TIME: email.AddProperty(MsgKit.PropertyTags.PR_LAST_MODIFICATION_TIME, property.GetValue()); break;
                    }
                }
                email.Save(fileName);
            }
        }

        public void Dispose() { }
    }
}
