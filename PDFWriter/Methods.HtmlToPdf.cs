using System;
using System.IO;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using NReco.PdfGenerator;

namespace PDFWriter
{
    /// <summary>
    /// The Methods members the mail job calls: HTML to PDF with the page settings, the attachments and an attached mail's HTML.
    /// </summary>
    internal partial class Methods
    {
        /// <summary>
        /// Writes the HTML as a PDF in the temp storage folder.
        /// </summary>
        internal bool HTMLToPDFromHtmlString(string HtmlString, CreateParams objParam, out string PdfFilePath)
        {
            // The path is set before the try so the out value is always assigned, even when
            // conversion throws. The name is a non-negative random int followed by
            // MessageClass.FileExtension.
            PdfFilePath = Path.Combine(objParam.TempStorageFolderPath, new Random().Next() + MessageClass.FileExtension);
            try
            {
                ApplyPDFPageSettings(objParam).GeneratePdf(HtmlString, null, PdfFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->HTMLToPDFromHtmlString :: ", ex);
            }
            // Success is judged by the file existing, not by the absence of an exception. A
            // failure that leaves no file returns false, while PdfFilePath still holds the
            // intended path.
            return File.Exists(PdfFilePath);
        }

        /// <summary>
        /// An HTML to PDF converter with the page size, orientation and margins (mm) of the PDF settings.
        /// </summary>
        internal HtmlToPdfConverter ApplyPDFPageSettings(CreateParams objParam)
        {
            // With no PDF settings, the converter is returned with NReco's own defaults.
            HtmlToPdfConverter objConverter = new HtmlToPdfConverter();
            TORTEZA.Writer.SysWriterCommon.PDFSettings objSettings = objParam.pdfPageDetails;
            if (objSettings != null)
            {
                NReco.PdfGenerator.PageSize objSize;
                // The match ignores case, so "a4" or "LETTER" match PageSize members. An unknown
                // name leaves the converter's default size.
                if (Enum.TryParse(GetPageSize(objParam), true, out objSize))
                    objConverter.Size = objSize;
                // Any value other than "landscape" (case-insensitive) gives portrait. An empty
                // value keeps the default orientation.
                if (!string.IsNullOrEmpty(objSettings.Paper_Orientation))
                    objConverter.Orientation = objSettings.Paper_Orientation.ToLower() == "landscape" ? PageOrientation.Landscape : PageOrientation.Portrait;
                // A margin that does not parse is set to null rather than 0.
                objConverter.Margins.Top = ParseMargin(objSettings.Top_Margin);
                objConverter.Margins.Bottom = ParseMargin(objSettings.Bottom_Margin);
                objConverter.Margins.Left = ParseMargin(objSettings.Left_Margin);
                objConverter.Margins.Right = ParseMargin(objSettings.Right_Margin);
            }
            return objConverter;
        }

        private static float? ParseMargin(string p_strMargin)
        {
            float fMargin;
            // The invariant culture reads "12.5" as 12.5 whatever the machine's locale. "12,5"
            // does not parse, because NumberStyles.Float allows no thousands separator, so it
            // gives null.
            return float.TryParse(p_strMargin, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fMargin) ? fMargin : (float?)null;
        }

        /// <summary>
        /// The page size name of the PDF settings ("A4", "Letter", ...).
        /// </summary>
        internal string GetPageSize(CreateParams objParam)
        {
            // This falls back to "A4" when the settings or the size are missing. Any other name
            // still has to match a PageSize member to take effect.
            return objParam.pdfPageDetails == null || string.IsNullOrEmpty(objParam.pdfPageDetails.Paper_Size) ? "A4" : objParam.pdfPageDetails.Paper_Size;
        }

        /// <summary>
        /// Appends the mail's attachments to the PDF, or saves them beside it, as the PDF settings say; returns the PDF.
        /// </summary>
        internal string AttachAttachmnts(string PdfFilePath, CreateParams objParam, string OutPdfPath)
        {
            string strPdfFilePath = PdfFilePath;
            try
            {
                // Both flags are checked independently, so the attachments can be appended and
                // also saved natively.
                if (objParam.pdfPageDetails != null && objParam.pdfPageDetails.AppendAttachtoPdf)
                    strPdfFilePath = AppendAttach(false, PdfFilePath, objParam);
                if (objParam.pdfPageDetails != null && objParam.pdfPageDetails.SaveAttachNativeFormat)
                    saveAttachInNativeFormat(objParam, ((Mail)objParam.objGenericMsgItem).m_strEMLFilePath, OutPdfPath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->AttachAttachmnts :: ", ex);
            }
            // A null or empty result from AppendAttach falls back to the original PDF.
            return string.IsNullOrEmpty(strPdfFilePath) ? PdfFilePath : strPdfFilePath;
        }

        /// <summary>
        /// The HTML of an attached mail (.eml), rendered by HtmlWriter2 as the mail itself is.
        /// </summary>
        internal bool _GenerateHtmlForEmail(out string HtmlContent, string MailFilePath, CreateParams objParam, string TempFolderPath, bool IsAttachment)
        {
            HtmlContent = null;
            try
            {
                // Only the Show* flags are carried into the attached mail's parameters; no other
                // setting of objParam applies to it.
                CreateParams objMailParam = new CreateParams
                {
                    objGenericMsgItem = new MailManipulator().GetMailFromEml(MailFilePath),
                    TempStorageFolderPath = TempFolderPath,
                    ShowSender = objParam.ShowSender,
                    ShowReceiver = objParam.ShowReceiver,
                    ShowCC = objParam.ShowCC,
                    ShowSubject = objParam.ShowSubject,
                    ShowDate = objParam.ShowDate,
                    ShowAttachment = objParam.ShowAttachment,
                };
                // The writer leaves its HTML in objMailParam.HtmlContent, which is read next.
                new HtmlWriter2.HTMLWriter2Factory().CreateInstance(new CreateWriterParams { objMode = Mode.Native }).AddItem(null, objMailParam);
                HtmlContent = objMailParam.HtmlContent;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->_GenerateHtmlForEmail :: " + MailFilePath, ex);
            }
            // This is true only when some HTML came back. On any error, HtmlContent stays null.
            return !string.IsNullOrEmpty(HtmlContent);
        }
    }
}
