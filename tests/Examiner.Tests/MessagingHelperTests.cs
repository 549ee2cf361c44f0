using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using Xunit;
using MsgMessage = MsgReader.Outlook.Storage.Message;

namespace Examiner.Tests
{
    /// <summary>
    /// MessagingHelper: mail items to .eml and .msg through the Examiner's export, hashes, recurrence text.
    /// </summary>
    public class MessagingHelperTests : IDisposable
    {
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "examiner-tests-" + Guid.NewGuid().ToString("N"));

        public MessagingHelperTests()
        {
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
        }

        /// <summary>An HTML mail with a PDF, an inline picture and an attached message.</summary>
        private string WriteHtmlMail()
        {
            MimeMessage objInner = new MimeMessage { Subject = "Inner note", Body = new TextPart("plain") { Text = "The attached message." } };
            objInner.From.Add(new MailboxAddress("Carol", "carol@example.org"));
            BodyBuilder objBuilder = new BodyBuilder { TextBody = "Plain report" };
            MimeEntity objPicture = objBuilder.LinkedResources.Add("pic.png", new byte[] { 0x89, 0x50, 0x4E, 0x47 });
            objPicture.ContentId = "pic1@example.com";
            objBuilder.HtmlBody = "<html><body><p>The <b>report</b>, Grüße</p><img src=\"cid:pic1@example.com\"></body></html>";
            objBuilder.Attachments.Add("report.pdf", new byte[] { 0x25, 0x50, 0x44, 0x46, 1, 2, 3 });
            objBuilder.Attachments.Add(new MessagePart { Message = objInner, ContentDisposition = new ContentDisposition("attachment") { FileName = "Inner note.eml" } });
            MimeMessage objMessage = new MimeMessage { Subject = "Quarterly report", Body = objBuilder.ToMessageBody(), MessageId = "report-42@example.com" };
            objMessage.From.Add(new MailboxAddress("Bob Builder", "bob@example.com"));
            objMessage.To.Add(new MailboxAddress("Alice", "alice@example.com"));
            objMessage.To.Add(new MailboxAddress("", "dave@example.net"));
            objMessage.Cc.Add(new MailboxAddress("Eve", "eve@example.com"));
            objMessage.Headers.Add("X-Mailer", "TestMailer");
            string strPath = Path.Combine(m_strDir, "html.eml");
            objMessage.WriteTo(strPath);
            return strPath;
        }

        private string WriteXml(string p_strItems)
        {
            string strPath = Path.Combine(m_strDir, "items.xml");
            File.WriteAllText(strPath, "<Items>" + p_strItems + "</Items>");
            return strPath;
        }

        private string Export(string p_strType, string p_strSource)
        {
            string strOut = Path.Combine(m_strDir, "out" + p_strType);
            Assert.Equal(0, Program.Export(p_strType, strOut, new[] { p_strSource }, 0));
            return Directory.GetFiles(strOut).Single();
        }

        [Fact]
        public void ExportEmlReadsBackWithTheSameMail()
        {
            MimeMessage objMessage = MimeMessage.Load(Export("EML", WriteHtmlMail()));

            Assert.Equal("Quarterly report", objMessage.Subject);
            Assert.Equal("bob@example.com", objMessage.From.Mailboxes.Single().Address);
            Assert.Equal(new[] { "alice@example.com", "dave@example.net" }, objMessage.To.Mailboxes.Select(m => m.Address));
            Assert.Equal("eve@example.com", objMessage.Cc.Mailboxes.Single().Address);
            Assert.Equal("report-42@example.com", objMessage.MessageId);
            Assert.Equal("TestMailer", objMessage.Headers["X-Mailer"]);
            Assert.Contains("The <b>report</b>, Grüße", objMessage.HtmlBody);
            Assert.Equal("report.pdf", objMessage.Attachments.OfType<MimePart>().Single().FileName);
            Assert.Equal("Inner note", objMessage.Attachments.OfType<MessagePart>().Single().Message.Subject);
            // The inline picture is a related part whose new Content-ID the HTML names.
            MimeEntity objPicture = objMessage.BodyParts.Single(p => p.ContentType.MimeType == "image/png");
            Assert.Contains("cid:" + objPicture.ContentId, objMessage.HtmlBody);
        }

        [Fact]
        public void ExportMsgReadsBackWithTheSameMail()
        {
            string strSource = WriteHtmlMail();
            using (MsgMessage objMessage = new MsgMessage(Export("MSG", strSource)))
            {
                Assert.Equal("Quarterly report", objMessage.Subject);
                Assert.Equal("bob@example.com", objMessage.Sender.Email);
                Assert.Equal(new[] { "alice@example.com", "dave@example.net", "eve@example.com" }, objMessage.Recipients.Select(r => r.Email));
                Assert.Contains("The <b>report</b>, Grüße", objMessage.BodyHtml);
                Assert.Equal(new[] { "pic.png", "report.pdf", "Inner note.eml" },
                    objMessage.Attachments.OfType<MsgReader.Outlook.Storage.Attachment>().Select(a => a.FileName));
                Assert.True(objMessage.Attachments.OfType<MsgReader.Outlook.Storage.Attachment>().First().IsInline);
            }
            // The attachments' temporary copies are gone.
            Assert.Equal(new[] { "html.eml" }, Directory.GetFiles(m_strDir).Select(Path.GetFileName));
        }

        [Fact]
        public void PlainTextMailKeepsItsBodyInEmlAndMsg()
        {
            string strSource = Path.Combine(m_strDir, "plain.eml");
            File.WriteAllText(strSource, "From: dave@example.net\r\nTo: alice@example.com\r\nSubject: Lunch?\r\n\r\nLunch at noon?\r\n");

            Assert.Equal("Lunch at noon?", MimeMessage.Load(Export("EML", strSource)).TextBody.Trim());
            using (MsgMessage objMessage = new MsgMessage(Export("MSG", strSource)))
                Assert.Equal("Lunch at noon?", objMessage.BodyText.Trim());
        }

        [Fact]
        public void RtfOnlyMailIsWrittenAsHtmlToEmlAndAsRtfToMsg()
        {
            string strSource = WriteXml("<Mail Subject=\"Rich\" SenderEmailAddress=\"bob@example.com\" To=\"alice@example.com; carol@example.org\" BodyFormat=\"3\" "
                + "RTFBody=\"{\\rtf1\\ansi{\\fonttbl\\f0\\fswiss Helvetica;}\\f0\\pard Hello {\\b bold} world.\\par}\" />");

            MimeMessage objEml = MimeMessage.Load(Export("EML", strSource));
            Assert.Contains("Hello <strong>bold</strong> world.", objEml.HtmlBody);
            Assert.Equal(new[] { "alice@example.com", "carol@example.org" }, objEml.To.Mailboxes.Select(m => m.Address));
            using (MsgMessage objMsg = new MsgMessage(Export("MSG", strSource)))
                Assert.Contains("Hello", objMsg.BodyRtf);
        }

        [Fact]
        public void SingleBccIsPutBeforeTheHeaders()
        {
            string strSource = WriteXml("<Mail Subject=\"Secret\" SenderEmailAddress=\"bob@example.com\" To=\"alice@example.com\" BCC=\"hidden@example.com\" "
                + "HTMLBody=\"&lt;p&gt;no charset&lt;/p&gt;\" />");

            MimeMessage objEml = MimeMessage.Load(Export("EML", strSource));
            Assert.Equal("hidden@example.com", objEml.Bcc.Mailboxes.Single().Address);
            Assert.Contains("no charset", objEml.HtmlBody);
        }

        [Fact]
        public void SingleDirectoryStyleRecipientsAreKeptInEml()
        {
            string strSource = WriteXml("<Mail Subject=\"Directory\" SenderEmailAddress=\"bob@example.com\" To=\"/O=EXAMPLE/OU=EXCHANGE/CN=RECIPIENTS/CN=alice\" "
                + "CC=\"/O=EXAMPLE/OU=EXCHANGE/CN=RECIPIENTS/CN=carol\" Body=\"Hello\" />");

            MimeMessage objEml = MimeMessage.Load(Export("EML", strSource));
            Assert.Contains("CN=RECIPIENTS/CN=alice", objEml.Headers["To"]);
            Assert.Contains("CN=RECIPIENTS/CN=carol", objEml.Headers["Cc"]);
        }

        [Fact]
        public void HtmlBytesDeclaringAnUnknownCharsetAreWrittenToEmlAndMsg()
        {
            Mail objMail = new Mail { Subject = "Odd charset", SenderEmailAddress = "bob@example.com", To = "alice@example.com",
                ByteArrHtmlBody = System.Text.Encoding.UTF8.GetBytes("<html><head><meta charset=\"x-unknown\"></head><body><p>Hello there</p></body></html>") };
            MailManipulator objMailManipulator = new MailManipulator();
            string strEml = Path.Combine(m_strDir, "odd.eml"), strMsg = Path.Combine(m_strDir, "odd.msg");

            Assert.True(objMailManipulator.convertEmailItemToEml(ref objMail, strEml, m_strDir));
            Assert.Contains("Hello there", MimeMessage.Load(strEml).HtmlBody);
            Assert.True(objMailManipulator.convertEmailItemToMsg(ref objMail, strMsg, m_strDir));
            using (MsgMessage objMsg = new MsgMessage(strMsg))
                Assert.Contains("Hello there", objMsg.BodyHtml);
        }

        [Fact]
        public void GetAttachmentFromEmlGivesFilesAndTheAttachedMessageAsMail()
        {
            ArrayList arlAttachments = new MailManipulator().GetAttachmentFromEml(WriteHtmlMail());

            Attachment[] objAttachments = arlAttachments.Cast<Attachment>().ToArray();
            Assert.Equal(new[] { "pic.png", "report.pdf", "Inner note.eml" }, objAttachments.Select(a => a.FileName));
            Assert.True(objAttachments[0].Hidden);
            Assert.Equal(new byte[] { 0x25, 0x50, 0x44, 0x46, 1, 2, 3 }, objAttachments[1].AsArray);
            Assert.Equal(".pdf", objAttachments[1].Extension);
            Assert.True(objAttachments[2].IsEmbeded);
            Assert.Equal("Inner note", ((Mail)objAttachments[2].EmbeddedMessage).Subject);
        }

        private static Mail HashedMail(string p_strSubject)
        {
            return new Mail { Subject = p_strSubject, SenderEmailAddress = "bob@example.com", ReceivedDateTime = new DateTime(2026, 1, 6, 10, 30, 0), Body = "Numbers" };
        }

        [Fact]
        public void MailHashesStayForTheSameMailAndChangeWithTheSubject()
        {
            MailManipulator objMailManipulator = new MailManipulator();
            string strSHA256 = objMailManipulator.GetSHA256Value(HashedMail("Budget"));
            string strSHA1 = objMailManipulator.GetSHA1ValueGeneric(HashedMail("Budget"));

            Assert.Matches("^[0-9A-F]{64}$", strSHA256);
            Assert.Matches("^[0-9A-F]{40}$", strSHA1);
            Assert.Equal(strSHA256, objMailManipulator.GetSHA256Value(HashedMail("Budget")));
            Assert.Equal(strSHA1, objMailManipulator.GetSHA1ValueGeneric(HashedMail("Budget")));
            Assert.NotEqual(strSHA256, objMailManipulator.GetSHA256Value(HashedMail("Budget 2")));
            Assert.NotEqual(strSHA1, objMailManipulator.GetSHA1ValueGeneric(HashedMail("Budget 2")));
        }

        [Fact]
        public void HashesDifferForTextDifferingOnlyInNonAsciiLetters()
        {
            MailManipulator objMailManipulator = new MailManipulator();

            Assert.NotEqual(objMailManipulator.GetSHA256Value(HashedMail("Budget ä")), objMailManipulator.GetSHA256Value(HashedMail("Budget ö")));
            Assert.NotEqual(objMailManipulator.GetSHA1ValueGeneric(HashedMail("Budget ä")), objMailManipulator.GetSHA1ValueGeneric(HashedMail("Budget ö")));
        }

        [Fact]
        public void HashesOfAppointmentsDocumentsAndPropertyLists()
        {
            MailManipulator objMailManipulator = new MailManipulator();
            AppointmentItem objAppointment = new AppointmentItem { Subject = "Sync", Location = "Room 4", Start = new DateTime(2026, 1, 5, 9, 0, 0), End = new DateTime(2026, 1, 5, 10, 0, 0) };
            MetaDataProperties objDocument = new MetaDataProperties { FileName = "a.txt", Size = 12, CreationDate = new DateTime(2026, 1, 1) };

            Assert.Matches("^[0-9A-F]{64}$", objMailManipulator.GetSHA256Value(objAppointment));
            Assert.Matches("^[0-9A-F]{40}$", objMailManipulator.GetSHA1ValueGeneric(objAppointment));
            Assert.Matches("^[0-9A-F]{64}$", objMailManipulator.GetSHA256Value(objDocument));
            Assert.Matches("^[0-9A-F]{40}$", objMailManipulator.GetSHA1ValueGeneric(objDocument));
            Assert.Equal("", objMailManipulator.GetSHA1ValueGeneric(new NoteItem { Subject = "Note" }));

            // A property list replaces the fixed recipe: the same values give the same hash, whatever the item.
            Assert.Equal(objMailManipulator.GetSHA256ValueOfGivenObject(new TaskItem { Subject = "Sync" }, new List<string> { "Subject" }),
                objMailManipulator.GetSHA256ValueOfGivenObject(objAppointment, new List<string> { "Subject" }));
            objMailManipulator.MD5PropertyList = new List<string> { "Subject" };
            Assert.Equal(objMailManipulator.GetSHA256Value(HashedMail("Sync")), objMailManipulator.GetSHA256ValueOfGivenObject(HashedMail("Sync"), new List<string> { "Subject" }));
        }

        [Fact]
        public void XmlSourceGivesItemsAndRecurrenceText()
        {
            List<KeyValuePair<Folder, GenericMessageItem>> objItems = MailSources.ReadXml(WriteXml(
                "<AppointmentItem Subject=\"Team sync\" Start=\"2026-01-05T09:00:00\" End=\"2026-01-05T10:00:00\">"
                + "<RecurrenceObject RecurrencePattern=\"Weekly\" RecurrenceStartDate=\"2026-01-05\" RecurrenceEndDate=\"2026-03-30\">"
                + "<WeeklyRecurrence Interval=\"2\" WeekDays=\"1;5\" /></RecurrenceObject></AppointmentItem>"
                + "<TaskItem Subject=\"Report\" StartDate=\"2026-01-01T08:00:00\" EndDate=\"2026-01-01T17:00:00\">"
                + "<ObjectRecurrence RecurrencePattern=\"Daily\" RecurrenceStartDate=\"2026-01-01\"><DailyRecurrence NoEndDate=\"true\" EveryWeekDay=\"true\" /></ObjectRecurrence></TaskItem>"
                + "<ContactItem FullName=\"Carol Jones\" />"));

            AppointmentItem objAppointment = (AppointmentItem)objItems[0].Value;
            string strTimes = new DateTime(2026, 1, 5, 9, 0, 0).ToShortTimeString() + " to " + new DateTime(2026, 1, 5, 10, 0, 0).ToShortTimeString();
            Assert.Equal("Occurs every 2 weeks on Monday and Friday effective " + new DateTime(2026, 1, 5).ToShortDateString()
                + " until " + new DateTime(2026, 3, 30).ToShortDateString() + " from " + strTimes, objAppointment.RecurrenceString);
            Assert.StartsWith("Occurs every weekday effective " + new DateTime(2026, 1, 1).ToShortDateString(), ((TaskItem)objItems[1].Value).Recurrence);
            Assert.Equal("Carol Jones", ((ContactItem)objItems[2].Value).FullName);
        }
    }
}
