/*
 * A writer plug-in that renders a mail to HTML and stores the result in CreateParams.HtmlContent
 * instead of writing files. The factory ignores its parameters and returns a new writer each time.
 * AddItem builds the header table through AppendRow, then inlines referenced images and appends
 * the body. The folder-level calls do no work.
 */
using System;
using System.Net;
using System.Text;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace HtmlWriter2
{
    public class HTMLWriter2Factory : IWriterFactory
    {
        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            return new HtmlWriter2();
        }
    }

    /// <summary>
    /// Renders a mail as HTML, handed back in CreateParams.HtmlContent (the PDF writer creates it in Mode.Native):
    /// the header block (each line as its Show* flag says), then the body.
    /// </summary>
    public class HtmlWriter2 : IWriter
    {
        /// <summary>
        /// A new GUID per instance, so two writers never report the same ID.
        /// </summary>
        private readonly Guid m_guid = Guid.NewGuid();

        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportFileNameChanged onExportFileNameChanged;
        public event ExportDriveFull OnExportDriveFull;

        public bool DiskFullContinue { get; set; }

        public bool AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            Mail objMail = p_objParams.objGenericMsgItem as Mail;
            // A non-mail item returns false without setting HtmlContent and without raising any
            // event.
            if (objMail == null)
                return false;
            StringBuilder sbHtml = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body style=\"font-family: sans-serif\"><table>");
            // With name N and address A, the sender reads "N <A>". If either is empty, the other
            // is used alone.
            string strSender = string.IsNullOrEmpty(objMail.SenderName) ? objMail.SenderEmailAddress
                : string.IsNullOrEmpty(objMail.SenderEmailAddress) ? objMail.SenderName : objMail.SenderName + " <" + objMail.SenderEmailAddress + ">";
            AppendRow(sbHtml, p_objParams.ShowSender, "From", strSender);
            AppendRow(sbHtml, p_objParams.ShowReceiver, "To", objMail.To);
            AppendRow(sbHtml, p_objParams.ShowCC, "Cc", objMail.CC);
            AppendRow(sbHtml, p_objParams.ShowSubject, "Subject", objMail.Subject);
            // DateTime.MinValue counts as unset, so no Date row appears. The format has no culture
            // argument, so day and month names follow the current culture.
            AppendRow(sbHtml, p_objParams.ShowDate, "Date", objMail.SentOn == DateTime.MinValue ? null : objMail.SentOn.ToString("dddd, MMMM d, yyyy h:mm tt"));
            string strBody = objMail.HTMLBody;
            if (objMail.Attachments != null)
            {
                StringBuilder sbNames = new StringBuilder();
                // An attachment is inlined only if it has a ContentID, the body references "cid:"
                // plus that ID, and its data is present. The data URI takes its type from the
                // extension, so ".png" gives "data:image/png;base64,...". With ShowImages off, the
                // reference is replaced by an empty string. Every other attachment is listed by
                // FileName, separated by "; ".
                foreach (Attachment objAttachment in objMail.Attachments)
                {
                    // An inline image of the body is shown in place (as the mail's data), not listed.
                    if (!string.IsNullOrEmpty(objAttachment.ContentID) && strBody != null && strBody.Contains("cid:" + objAttachment.ContentID) && objAttachment.AsArray != null)
                        strBody = strBody.Replace("cid:" + objAttachment.ContentID, p_objParams.ShowImages
                            ? "data:image/" + (objAttachment.Extension ?? "").TrimStart('.') + ";base64," + Convert.ToBase64String(objAttachment.AsArray) : "");
                    else
                        sbNames.Append(sbNames.Length == 0 ? "" : "; ").Append(objAttachment.FileName);
                }
                // If every attachment was inlined, the list is empty and AppendRow drops the row.
                AppendRow(sbHtml, p_objParams.ShowAttachment, "Attachments", sbNames.ToString());
            }
            sbHtml.Append("</table><hr>");
            // An HTML body is appended as it stands. Otherwise the plain-text body is HTML-encoded
            // and wrapped so its line breaks are kept.
            if (!string.IsNullOrEmpty(strBody))
                sbHtml.Append(strBody);
            else
                sbHtml.Append("<div style=\"white-space: pre-wrap\">").Append(WebUtility.HtmlEncode(objMail.Body ?? "")).Append("</div>");
            sbHtml.Append("</body></html>");
            p_objParams.HtmlContent = sbHtml.ToString();
            return true;
        }

        private static void AppendRow(StringBuilder p_sbHtml, bool p_blShow, string p_strName, string p_strValue)
        {
            // A row is written only when it is shown and has a value. Values are HTML-encoded; row
            // names are appended as given.
            if (p_blShow && !string.IsNullOrEmpty(p_strValue))
                p_sbHtml.Append("<tr><td valign=\"top\"><b>").Append(p_strName).Append(":</b></td><td>")
                    .Append(WebUtility.HtmlEncode(p_strValue)).Append("</td></tr>");
        }

        public bool AddFolder(Folder p_objFolder) { return true; }
        /// <summary>
        /// Both batch overloads return false without doing anything, so callers must pass items one
        /// at a time through AddItem.
        /// </summary>
        public bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems) { return false; }
        public bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams) { return false; }
        public Guid GetWriterID() { return m_guid; }
        public void Release() { }
    }
}
