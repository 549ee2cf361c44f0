/*
 * Holds the shared members of MailManipulator: a logger, a list of temporary attachment files and
 * the property names used for hashing. It also has helpers that sniff an HTML charset, parse raw
 * internet headers into a case-insensitive map from names to value lists, and copy such a map into
 * a Chilkat.Email. The reading side loads an .eml with MimeKit. GetMailFromEml calls getMail,
 * which fills a Mail and calls getAttachments. getAttachments calls getMail again for each
 * attached message, so nested messages become nested Mail objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using log4net;
using MimeKit;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// The fields and helpers the other parts of MailManipulator share.
    /// </summary>
    public partial class MailManipulator
    {
        /// <summary>
        /// One logger for all instances; every error is tagged with CLASS_NAME and the method name.
        /// </summary>
        private static readonly ILog m_objLogFile = LogManager.GetLogger(typeof(MailManipulator));
        private const string CLASS_NAME = "MailManipulator";
        private static bool IsValidated;

        /// <summary>Temporary files written for attachments; deleted when the export of the top item ends.</summary>
        private List<string> m_tempPathAttachment = new List<string>();

        /// <summary>Names of the item properties a hash is made of; null or empty for the fixed recipe.</summary>
        public List<string> MD5PropertyList { get; set; }

        /// <summary>
        /// Sets the Aspose licence. The Aspose.Email replacement needs none.
        /// </summary>
        private void ValidatePSTAspose()
        {
        }

        private string removeInvalidChar(string p_strValue)
        {
            return stripFileNameChars(p_strValue);
        }

        /// <summary>
        /// The charset an HTML text names (meta charset or content type), in lower case; "" when it names none.
        /// </summary>
        private string getCharSet(string p_strHtml)
        {
            // A null text is read as empty, and the first match wins. A meta tag with
            // charset="UTF-8" gives "utf-8", and "text/html; charset=iso-8859-1" gives
            // "iso-8859-1".
            Match objMatch = Regex.Match(p_strHtml ?? "", @"charset\s*=\s*[""']?\s*([\w\-.:]+)", RegexOptions.IgnoreCase);
            return objMatch.Success ? objMatch.Groups[1].Value.ToLower() : "";
        }

        /// <summary>
        /// Splits internet headers into name and values; folded lines are joined.
        /// </summary>
        private void getInternetHeaderProps(string p_strHeaders, out Dictionary<string, ArrayList> p_dictInternetHeaderProps, Boolean p_bAddHeaderInBody)
        {
            // The map ignores case, so "Received" and "received" lines add to one list in the
            // order they appear.
            p_dictInternetHeaderProps = new Dictionary<string, ArrayList>(StringComparer.OrdinalIgnoreCase);
            string strName = null;
            string strValue = null;
            // The appended empty line forces the last header to be stored when the text does not
            // end with a blank line.
            foreach (string strLine in p_strHeaders.Replace("\r\n", "\n").Split('\n').Concat(new[] { "" }))
            {
                // A line starting with a space or tab continues the current header and keeps its
                // leading whitespace. "Subject: Hello" followed by " World" gives " Hello World",
                // which is trimmed to "Hello World".
                if (strName != null && (strLine.StartsWith(" ") || strLine.StartsWith("\t")))
                {
                    strValue += strLine;
                    continue;
                }
                // A header is stored only when the next non-continuation line arrives, so it is
                // complete with all its folded lines.
                if (strName != null)
                {
                    if (!p_dictInternetHeaderProps.ContainsKey(strName))
                        p_dictInternetHeaderProps.Add(strName, new ArrayList());
                    p_dictInternetHeaderProps[strName].Add(strValue.Trim());
                    strName = null;
                }
                // A blank line ends the header block, and anything after it (the body) is ignored;
                // the pending header was already stored just above.
                if (strLine.Trim() == "")
                    break;
                int index = strLine.IndexOf(':');
                // A line with no colon, or one starting with a colon, is skipped. Continuation
                // lines after it are dropped too, because no header is pending.
                if (index > 0)
                {
                    strName = strLine.Substring(0, index).Trim();
                    strValue = strLine.Substring(index + 1);
                }
            }
        }

        /// <summary>
        /// Copies the internet headers to the .eml, but for the addresses and the subject (and Content-Type unless asked).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean addDictValuesToEmlHeader(Dictionary<string, ArrayList> p_dictInternetHeadProps, ref Chilkat.Email f_createEML, Boolean p_bAddContenTypeToHeader)
        {
            // The result is true when at least one header name is copied, even if all of its
            // values were empty.
            Boolean blnReturn = false;
            if (f_createEML == null || p_dictInternetHeadProps == null)
                return blnReturn;
            // These headers are never copied, whatever p_bAddContenTypeToHeader says.
            string[] skipped = { "to", "from", "cc", "bcc", "subject" };
            foreach (KeyValuePair<string, ArrayList> item in p_dictInternetHeadProps)
            {
                if (item.Value == null || skipped.Contains(item.Key.ToLower()) || (!p_bAddContenTypeToHeader && item.Key.ToLower() == "content-type"))
                    continue;
                foreach (object value in item.Value)
                {
                    // Each value is cast to string, so a list holding any other type throws here;
                    // empty values are skipped.
                    if (!string.IsNullOrEmpty((string)value))
                        f_createEML.AddHeaderField(item.Key, (string)value);
                }
                blnReturn = true;
            }
            return blnReturn;
        }

        /// <summary>
        /// The attachments of an .eml file as Attachment items; an attached message is embedded as a Mail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ArrayList GetAttachmentFromEml(string p_strEmlFilePath)
        {
            // Any load or parse failure is logged and gives an empty list, so a caller cannot tell
            // a broken file from a mail with no attachments.
            try
            {
                return getAttachments(MimeMessage.Load(p_strEmlFilePath));
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " GetAttachmentFromEml", ex);
                return new ArrayList();
            }
        }

        /// <summary>
        /// A Mail filled from an .eml file: addresses, dates, bodies, internet headers and attachments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mail GetMailFromEml(string p_strEmlFilePath)
        {
            // Unlike GetAttachmentFromEml, there is no catch here: a missing or unreadable file
            // throws to the caller.
            Mail objMail = getMail(MimeMessage.Load(p_strEmlFilePath));
            objMail.m_strEMLFilePath = p_strEmlFilePath;
            return objMail;
        }

        private static Mail getMail(MimeMessage p_objMessage)
        {
            Mail objMail = new Mail();
            // The first mailbox of From, with groups flattened; when there is none, the sender
            // name and address stay null.
            MailboxAddress objFrom = p_objMessage.From.Mailboxes.FirstOrDefault();
            objMail.Subject = p_objMessage.Subject;
            objMail.SenderName = objFrom != null ? objFrom.Name : null;
            objMail.SenderEmailAddress = objFrom != null ? objFrom.Address : null;
            objMail.To = getAddresses(p_objMessage.To);
            objMail.CC = getAddresses(p_objMessage.Cc);
            objMail.BCC = getAddresses(p_objMessage.Bcc);
            // Sent and received times both come from the single Date header, converted to local
            // time.
            objMail.SentOn = p_objMessage.Date.LocalDateTime;
            objMail.ReceivedDateTime = p_objMessage.Date.LocalDateTime;
            objMail.Body = p_objMessage.TextBody;
            objMail.HTMLBody = p_objMessage.HtmlBody;
            // The mail is HTML whenever an HTML body exists; otherwise it is plain, even when
            // there is no text body either.
            objMail.BodyFormat = (int)(objMail.HTMLBody != null ? OlBodyFormat.olFormatHTML : OlBodyFormat.olFormatPlain);
            // This keeps MimeKit's numeric importance value as it is.
            objMail.Importance = (int)p_objMessage.Importance;
            // MimeKit gives the Message-Id without angle brackets, so they are added back;
            // "abc@host" becomes "<abc@host>". A missing id stays null.
            objMail.InternetMessageID = string.IsNullOrEmpty(p_objMessage.MessageId) ? null : "<" + p_objMessage.MessageId + ">";
            objMail.TransportMessageHeader = string.Join("\r\n", p_objMessage.Headers.Select(h => h.ToString()));
            objMail.m_dictInternetHeaderProps = new Dictionary<string, ArrayList>(StringComparer.OrdinalIgnoreCase);
            // Repeated fields such as Received collect all their values, in header order, under
            // one key.
            foreach (Header objHeader in p_objMessage.Headers)
            {
                if (!objMail.m_dictInternetHeaderProps.ContainsKey(objHeader.Field))
                    objMail.m_dictInternetHeaderProps.Add(objHeader.Field, new ArrayList());
                objMail.m_dictInternetHeaderProps[objHeader.Field].Add(objHeader.Value);
            }
            objMail.Attachments = getAttachments(p_objMessage);
            objMail.AttachmentCount = objMail.Attachments.Count;
            return objMail;
        }

        private static string getAddresses(InternetAddressList p_objAddresses)
        {
            // Gives null for an empty list, so callers test for null rather than "". Otherwise the
            // mailboxes are joined with "; ", with groups flattened into their members.
            return p_objAddresses.Count == 0 ? null : string.Join("; ", p_objAddresses.Mailboxes.Select(m => m.ToString()));
        }

        /// <summary>Every part but the text bodies: inline parts are Hidden, attached messages embedded.</summary>
        private static ArrayList getAttachments(MimeMessage p_objMessage)
        {
            ArrayList arlAttachments = new ArrayList();
            foreach (MimeEntity objEntity in p_objMessage.BodyParts)
            {
                // Text parts that are message bodies are skipped; a text file sent as an
                // attachment is kept.
                if (objEntity is TextPart && !objEntity.IsAttachment)
                    continue;
                Attachment objAttachment = new Attachment();
                using (MemoryStream stream = new MemoryStream())
                {
                    MessagePart objMessagePart = objEntity as MessagePart;
                    // An attached message is stored as its serialized bytes and, through a
                    // recursive getMail, as a Mail. Its name falls back to the inner subject, and
                    // its extension is always ".eml".
                    if (objMessagePart != null)
                    {
                        objMessagePart.Message.WriteTo(stream);
                        objAttachment.IsEmbeded = true;
                        objAttachment.EmbeddedMessage = getMail(objMessagePart.Message);
                        objAttachment.FileName = objEntity.ContentDisposition?.FileName ?? objMessagePart.Message.Subject;
                        objAttachment.Extension = ".eml";
                    }
                    else
                    {
                        ((MimePart)objEntity).Content.DecodeTo(stream);
                        // The name falls back to the Content-ID. With neither, the extension is
                        // "".
                        objAttachment.FileName = ((MimePart)objEntity).FileName ?? objEntity.ContentId;
                        objAttachment.Extension = Path.GetExtension(objAttachment.FileName ?? "");
                        // Parts not marked as attachments, such as inline images, are Hidden.
                        objAttachment.Hidden = !objEntity.IsAttachment;
                    }
                    objAttachment.AsArray = stream.ToArray();
                }
                objAttachment.DisplayName = objAttachment.FileName;
                objAttachment.ContentID = objEntity.ContentId;
                // The size is the byte count of the decoded content or of the serialized message,
                // not the encoded size in the .eml.
                objAttachment.FileSize = objAttachment.AsArray.Length;
                arlAttachments.Add(objAttachment);
            }
            return arlAttachments;
        }
    }
}
