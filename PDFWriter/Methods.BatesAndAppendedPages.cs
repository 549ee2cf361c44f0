/*
 * Stamps a Bates label, and optionally a date, onto every page of a PDF. It also builds extra
 * pages (mail properties, raw RTF or HTML source, custodian details) and merges them before or
 * after an existing PDF. writeBatesNumber drives the stamping: for each page it asks
 * getFormatedNumber for the next label, which pads the page and file counters and advances the
 * caller's page seed. It then places the text through setTextOrientation and setDateOrientation,
 * which turn a configured Position into page coordinates. The page-adding methods share one
 * pattern: build an HTML string, render it with HTMLToPDFromHtmlString, merge it through
 * ConvertToPDF into a fixed-name file in the temp folder, and delete the inputs only once that
 * file exists.
 */
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Writer;
using iTextSharp.text;
using iTextSharp.text.pdf;
using MailBee;
using MailBee.Globals;
using MailBee.Mime;
using MailBee.SmartDate;
using MailBee.TnefMime;
using NReco.PdfGenerator;
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Office = Microsoft.Office.Core;
using static PDFWriter.ConvertToPDF;
using System.Windows.Forms;
using System.Xml.Serialization;
using HtmlWriter2;
using Itenso.Rtf.Converter.Html;
using Itenso.Rtf.Interpreter;
using Microsoft.Win32;
using ItemType = TORTEZA.SysMessagingItems.ItemType;
using CreateParams = TORTEZA.Writer.CreateParams;
namespace PDFWriter
{
    internal partial class Methods
    {
        /// <summary>
        /// Returns the stamped PDF as bytes and gives the first page's label through batesNumber.
        /// seedForPage is passed by ref so the caller continues numbering across files. For
        /// example, a 3-page file with seed 100 and IncrementedBy "1" is stamped 100, 101 and 102,
        /// and the seed leaves at 103. On any exception the method returns null and batesNumber is
        /// null, but the seed keeps the increments made for pages already stamped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] writeBatesNumber(string pdfFile, ref long seedForPage, long SeedForFile, out string batesNumber, CreateParams p_objParam)
        {
            byte[] modifiedPdfByte = null;
            string batesNumberPrefixText = null;
            try
            {
                string formattedText = null;
                iTextSharp.text.pdf.PdfReader pdfReader = new iTextSharp.text.pdf.PdfReader(pdfFile);
                // Only this read guards against a null PdfBatesNum. The loop reads its fields
                // directly, so a null PdfBatesNum throws there and ends in the catch with a null
                // result.
                if (p_objParam.pdfPageDetails.PdfBatesNum != null)
                {
                    batesNumberPrefixText = p_objParam.pdfPageDetails.PdfBatesNum.PrefixText;
                }
                if (!string.IsNullOrEmpty(batesNumberPrefixText))
                {
                    formattedText = batesNumberPrefixText.Trim();
                }
                // An out parameter must be assigned on every path, so it is cleared before any
                // page work that might throw.
                batesNumber = null;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // The stamper copies the reader's pages into memoryStream, and every overlay
                    // written below ends up in that copy.
                    var pdfStamper = new iTextSharp.text.pdf.PdfStamper(pdfReader, memoryStream);

                    bool batesNumberInitialised = false;
                    // Pages in iTextSharp are numbered from 1 up to NumberOfPages inclusive.
                    for (int page = 1; page <= pdfReader.NumberOfPages; page++)
                    {
                        // The size with rotation applied gives width and height as the page is
                        // viewed, so the position math below matches the page's displayed corners.
                        iTextSharp.text.Rectangle pageSize = pdfReader.GetPageSizeWithRotation(page);
                        // Over-content draws on top of the existing page content, so the label is
                        // not hidden beneath it.
                        iTextSharp.text.pdf.PdfContentByte pdfPageContents = pdfStamper.GetOverContent(page);
                        // BeginText opens a text block. Font, colour, text matrix and ShowText
                        // calls are only valid until the matching EndText at the end of this
                        // iteration.
                        pdfPageContents.BeginText();

                        string FType = p_objParam.pdfPageDetails.PdfBatesNum._FontType;
                        BaseFont baseFont = getBaseFont(FType);
                        pdfPageContents.SetFontAndSize(baseFont, Convert.ToInt32(p_objParam.pdfPageDetails.PdfBatesNum.FontSize = "10"));
                        if (p_objParam.pdfPageDetails.PdfBatesNum.ColorSelected != null)
                        {
                            pdfPageContents.SetRGBColorFill(p_objParam.pdfPageDetails.PdfBatesNum.ColorSelected.Value.R, p_objParam.pdfPageDetails.PdfBatesNum.ColorSelected.Value.G, p_objParam.pdfPageDetails.PdfBatesNum.ColorSelected.Value.B);
                        }

                        // Each call builds the label from the current seed and then advances the
                        // seed, unless SameBatesNo is set. This holds even when the label comes
                        // back empty.
                        formattedText = getFormatedNumber(ref seedForPage, SeedForFile, p_objParam);

                        // Only the first page's label is reported to the caller, which identifies
                        // the file by its starting number.
                        if (!batesNumberInitialised)
                        {
                            batesNumber = formattedText;
                            batesNumberInitialised = true;
                        }
                        // setBatesNumberOnPage can return null, and in that case no Bates text is
                        // drawn on the page.
                        if (!string.IsNullOrEmpty(formattedText))
                        {
                            // The position is computed from the untrimmed label, while the text
                            // shown is trimmed, so the offsets in setTextOrientation use the
                            // longer length.
                            setTextOrientation(pageSize, pdfPageContents, p_objParam, formattedText);
                            pdfPageContents.ShowText(formattedText.Trim());
                        }
                        // The date is placed independently of the label, by _DateStampPosition,
                        // and it needs its own SetTextMatrix before it is shown.
                        if (p_objParam.pdfPageDetails.PdfBatesNum.ChkDateTime)
                        {
                            string settingDateToString = getDateText(p_objParam.pdfPageDetails.PdfBatesNum._DateTimeFormat);
                            setDateOrientation(pageSize, pdfPageContents, p_objParam);
                            // If getDateText fails and returns null, the concatenation still
                            // succeeds and only the two spaces are drawn.
                            pdfPageContents.ShowText("  " + settingDateToString);

                        }
                        pdfPageContents.EndText();
                    }

                    // Close writes the finished PDF into memoryStream, and FormFlattening set
                    // before it turns form fields into plain page content. ToArray must come after
                    // Close, or the returned bytes would be incomplete.
                    if (pdfStamper != null)
                    {
                        pdfStamper.FormFlattening = true;
                        pdfStamper.Close();
                    }
                    pdfStamper = null;
                    if (pdfReader != null)
                    {
                        pdfReader.Dispose();
                        pdfReader.Close();
                    }
                    pdfReader = null;
                    return memoryStream.ToArray();
                }
            }
            catch (Exception exc)
            {
                // Failures are logged rather than rethrown. The caller must treat a null return as
                // "not stamped".
                MessageClass.ObjLogger.Error("Methods->writeBatesNumber :: ", exc);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exc.StackTrace);

                batesNumber = null;
                return modifiedPdfByte;
            }
        }
        /// <summary>
        /// Moves the text cursor to the spot for the Bates label, chosen by _BatesNumberPosition.
        /// Coordinates are PDF user units with the origin at the bottom-left, so "pageSize.Height -
        /// n" lies near the top edge and small y values lie near the bottom. Several positions use
        /// label length to shift text left, so a longer label still fits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setTextOrientation(iTextSharp.text.Rectangle pageSize, iTextSharp.text.pdf.PdfContentByte pdfPageContents, CreateParams p_objParam, string word)
        {
            int bottomYAxisGap = 0;

            switch (p_objParam.pdfPageDetails.PdfBatesNum._BatesNumberPosition)
            {
                // TopLeft sits 15 units in from the left and 15 below the top edge.
                case TORTEZA.Writer.SysWriterCommon.Position.TopLeft:
                    pdfPageContents.SetTextMatrix(15, pageSize.Height - 15);
                    break;
                // TopMiddle and BottomCenter share this branch, so both are placed 20 units below
                // the top edge, left of centre.
                case TORTEZA.Writer.SysWriterCommon.Position.TopMiddle:
                case TORTEZA.Writer.SysWriterCommon.Position.BottomCenter:

                    // ToLower on a null Paper_Orientation throws, which surfaces as
                    // writeBatesNumber's null result.
                    if (p_objParam.pdfPageDetails.Paper_Orientation.ToLower() == "landscape")
                    {
                        // Labels under 5 characters move only 30 units left of centre in
                        // landscape, and longer ones move 80. Portrait uses a fixed 60.
                        if (word.Length < 5)
                        {
                            pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 30, pageSize.Height - 20);
                        }
                        else
                        {
                            pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 80, pageSize.Height - 20);
                        }
                    }
                    else
                    {
                        pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 60, pageSize.Height - 20);
                    }
                    break;
                // The right edge offset grows with label length. For example, on a page 612 wide a
                // 13-character label gives 163 from word_count_pixel_approximation, so x = 449 and
                // y = height - 30.
                case TORTEZA.Writer.SysWriterCommon.Position.TopRight:
                    int space_count = 0;
                    space_count = word_count_pixel_approximation(word);
                    pdfPageContents.SetTextMatrix(pageSize.Width - (space_count), pageSize.Height - 30);
                    break;

                // Bottom and footer positions all put the baseline 7 units above the bottom edge.
                case TORTEZA.Writer.SysWriterCommon.Position.BottomLeft:
                case TORTEZA.Writer.SysWriterCommon.Position.FooterLeft:
                    bottomYAxisGap = 7;
                    pdfPageContents.SetTextMatrix(10, bottomYAxisGap);
                    break;
                // For centred bottom text, short labels (under 5 characters) shift 10 in landscape
                // or 30 in portrait, and longer ones shift 50 or 60.
                case TORTEZA.Writer.SysWriterCommon.Position.BottomMiddle:
                case TORTEZA.Writer.SysWriterCommon.Position.FooterCenter:
                    bottomYAxisGap = 7;
                    if (p_objParam.pdfPageDetails.Paper_Orientation.ToLower() == "landscape")
                    {
                        if (word.Length < 5)
                        {
                            pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 10, bottomYAxisGap);
                        }
                        else
                        {
                            pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 50, bottomYAxisGap);
                        }
                    }
                    else
                    {
                        if (word.Length < 5)
                        {
                            pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 30, bottomYAxisGap);
                        }
                        else
                        {
                            pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 60, bottomYAxisGap);
                        }
                    }

                    break;
                // Right-aligned bottom text uses the same length-based offset as TopRight, so the
                // label ends near the right edge.
                case TORTEZA.Writer.SysWriterCommon.Position.BottomRight:
                case TORTEZA.Writer.SysWriterCommon.Position.FooterRight:
                    int only_number_space_count = 0;
                    only_number_space_count = word_count_pixel_approximation(word);
                    bottomYAxisGap = 7;
                    pdfPageContents.SetTextMatrix(pageSize.Width - (only_number_space_count), bottomYAxisGap);
                    break;

                // Any unlisted position falls back to the TopLeft coordinates.
                default:
                    pdfPageContents.SetTextMatrix(15, pageSize.Height - 15);
                    break;
            }
        }
        /// <summary>
        /// Maps a lowercase font key to one of the standard PDF base fonts, using the Cp1250
        /// encoding and no embedding. A null or unknown key falls to Courier, because a C# string
        /// switch on null matches no case and takes the default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private iTextSharp.text.pdf.BaseFont getBaseFont(string font)
        {
            switch (font)
            {

                case "courier":
                    return iTextSharp.text.pdf.BaseFont.CreateFont("Courier", "Cp1250", false);
                case "helvetica":
                    return iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "Cp1250", false);
                case "symbol":
                    return iTextSharp.text.pdf.BaseFont.CreateFont("Symbol", "Cp1250", false);
                // The key "times" yields Times-Bold, while "times-roman" yields the regular
                // weight.
                case "times":
                    return iTextSharp.text.pdf.BaseFont.CreateFont("Times-Bold", "Cp1250", false);
                case "times-roman":
                    return iTextSharp.text.pdf.BaseFont.CreateFont("Times-Roman", "Cp1250", false);
                case "zapfdingbats":
                    return iTextSharp.text.pdf.BaseFont.CreateFont("ZapfDingbats", "Cp1250", false);
                default:
                    return iTextSharp.text.pdf.BaseFont.CreateFont("Courier", "Cp1250", false);
            }
        }

        /// <summary>
        /// Gives a rough width in page units for a label, as its length plus a fixed step by length
        /// band. Lengths under 5 add 60, 5–9 add 100, 10–29 add 150, 30–49 add 250, 50–100 add 260,
        /// 101–150 add 300, and longer add 400. For example, length 13 returns 163. A null string
        /// throws on the first Length read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int word_count_pixel_approximation(string data)
        {
            int returnValue = 0;
            // Each band's inner test only decides the offset at the band's own edges. Within each
            // band after the first, the else branch is the one taken.
            if (data.Length < 10)
            {
                if (data.Length < 5)
                {
                    returnValue = data.Length + 60;
                }
                else
                {
                    returnValue = data.Length + 100;
                }
            }
            else if (data.Length < 20)
            {
                if (data.Length < 10)
                {
                    returnValue = data.Length + 120;
                }
                else
                {
                    returnValue = data.Length + 150;
                }
            }
            else if (data.Length < 30)
            {
                if (data.Length < 20)
                {
                    returnValue = data.Length + 200;
                }
                else
                {
                    returnValue = data.Length + 150;
                }
            }
            else if (data.Length < 50)
            {
                if (data.Length < 30)
                {
                    returnValue = data.Length + 280;
                }
                else
                {
                    returnValue = data.Length + 250;
                }
            }
            else if (data.Length <= 100)
            {
                if (data.Length < 50)
                {
                    returnValue = data.Length + 300;
                }
                else
                {
                    returnValue = data.Length + 260;
                }
            }
            else if (data.Length <= 150)
            {
                if (data.Length < 100)
                {
                    returnValue = data.Length + 350;
                }
                else
                {
                    returnValue = data.Length + 300;
                }
            }
            else
            {
                returnValue = data.Length + 400;
            }
            return returnValue;
        }
        /// <summary>
        /// Places text at the left edge, 20 units below the top of the page, with no per-position
        /// choice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setDateOrientation(iTextSharp.text.Rectangle pageSize, iTextSharp.text.pdf.PdfContentByte pdfPageContents)
        {
            pdfPageContents.SetTextMatrix(0, pageSize.Height - 20);
        }

        /// <summary>
        /// Moves the cursor for the date stamp, chosen by _DateStampPosition rather than the Bates
        /// position. At the top the date sits a few units lower than the Bates label (height-22 or
        /// 23 against 15 or 20), so the two lines stack when they share a position. At the bottom
        /// it uses the same baseline of 7.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setDateOrientation(iTextSharp.text.Rectangle pageSize, iTextSharp.text.pdf.PdfContentByte pdfPageContents, CreateParams p_objParam)
        {
            int bottomYAxisGap = 0;
            switch (p_objParam.pdfPageDetails.PdfBatesNum._DateStampPosition)
            {
                // TopLeft keeps the label's x of 15 but drops 8 units lower, below the label's
                // line.
                case TORTEZA.Writer.SysWriterCommon.Position.TopLeft:
                    pdfPageContents.SetTextMatrix(15, pageSize.Height - 23);
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.TopMiddle:
                case TORTEZA.Writer.SysWriterCommon.Position.BottomCenter:
                    if (p_objParam.pdfPageDetails.Paper_Orientation.ToLower() == "landscape")
                    {
                        pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 80, pageSize.Height - 22);
                    }
                    else
                    {
                        pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 60, pageSize.Height - 22);
                    }
                    break;
                // The date uses a fixed 100-unit right offset, since its text length does not vary
                // with the Bates label.
                case TORTEZA.Writer.SysWriterCommon.Position.TopRight:
                    pdfPageContents.SetTextMatrix(pageSize.Width - 100, pageSize.Height - 22);
                    break;

                case TORTEZA.Writer.SysWriterCommon.Position.BottomLeft:
                case TORTEZA.Writer.SysWriterCommon.Position.FooterLeft:
                    bottomYAxisGap = 7;
                    pdfPageContents.SetTextMatrix(10, bottomYAxisGap);
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.BottomMiddle:
                case TORTEZA.Writer.SysWriterCommon.Position.FooterCenter:
                    bottomYAxisGap = 7;
                    if (p_objParam.pdfPageDetails.Paper_Orientation.ToLower() == "landscape")
                    {
                        pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 50, bottomYAxisGap);
                    }
                    else
                    {
                        pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 60, bottomYAxisGap);
                    }
                    break;
                // Bottom right reserves a fixed 101 units from the right edge for the date text.
                case TORTEZA.Writer.SysWriterCommon.Position.BottomRight:
                case TORTEZA.Writer.SysWriterCommon.Position.FooterRight:
                    int only_number_space_count = 0;
                    only_number_space_count = 101;
                    bottomYAxisGap = 7;
                    pdfPageContents.SetTextMatrix(pageSize.Width - (only_number_space_count), bottomYAxisGap);
                    break;

                // Unlisted positions fall back to the TopLeft spot used for Bates text.
                default:
                    pdfPageContents.SetTextMatrix(15, pageSize.Height - 15);
                    break;
            }
        }
        /// <summary>
        /// Positions a confidentiality text by an explicit Position argument instead of reading it
        /// from the parameters. Bottom* values are measured from the top edge of the page
        /// (height-60 or height-20). Footer* values sit 10 units above PDFLayout.BottomHeight, with
        /// FooterRight indented by PDFLayout.BottomRightX from the right edge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setTextOrientationForConfidential(iTextSharp.text.Rectangle pageSize, iTextSharp.text.pdf.PdfContentByte pdfPageContents, TORTEZA.Writer.SysWriterCommon.Position position)
        {
            int bottomYAxisGap = 0;

            switch (position)
            {

                // BottomLeft here lands 60 units below the top edge, despite its name.
                case TORTEZA.Writer.SysWriterCommon.Position.BottomLeft:
                    pdfPageContents.SetTextMatrix(30, pageSize.Height - 60);
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.BottomCenter:
                    pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 100, pageSize.Height - 20);
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.BottomRight:
                    pdfPageContents.SetTextMatrix(pageSize.Width - 120, pageSize.Height - 20);
                    break;

                // Footer rows put the baseline 10 units above the shared bottom height, so this
                // text clears anything placed exactly at BottomHeight.
                case TORTEZA.Writer.SysWriterCommon.Position.FooterLeft:
                    bottomYAxisGap = PDFLayout.BottomHeight;
                    pdfPageContents.SetTextMatrix(20, (bottomYAxisGap + 10));
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.FooterCenter:
                    bottomYAxisGap = PDFLayout.BottomHeight;
                    pdfPageContents.SetTextMatrix((pageSize.Width / 2) - 100, (bottomYAxisGap + 10));
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.FooterRight:
                    int only_number_space_count = 0;
                    only_number_space_count = PDFLayout.BottomRightX;
                    bottomYAxisGap = PDFLayout.BottomHeight;
                    pdfPageContents.SetTextMatrix(pageSize.Width - (only_number_space_count), (bottomYAxisGap + 10));
                    break;
                // Positions not handled here start at x 0, 20 units below the top.
                default:
                    pdfPageContents.SetTextMatrix(0, pageSize.Height - 20);
                    break;

            }
        }
        /// <summary>
        /// Uses the same layout scheme as setTextOrientationForConfidential, but reads the position
        /// from _BatesNumberPosition. Footer rows sit exactly on PDFLayout.BottomHeight with no
        /// extra 10, and BottomCenter starts exactly at mid-width. Top* positions are not listed
        /// and take the default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void setTextOrientation(iTextSharp.text.Rectangle pageSize, iTextSharp.text.pdf.PdfContentByte pdfPageContents, CreateParams p_objParam)
        {

            int bottomYAxisGap = 0;
            switch (p_objParam.pdfPageDetails.PdfBatesNum._BatesNumberPosition)
            {

                // BottomLeft lands 70 units below the top edge, and BottomCenter and BottomRight
                // land 30 below it.
                case TORTEZA.Writer.SysWriterCommon.Position.BottomLeft:
                    pdfPageContents.SetTextMatrix(30, pageSize.Height - 70);
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.BottomCenter:
                    pdfPageContents.SetTextMatrix((pageSize.Width / 2), pageSize.Height - 30);
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.BottomRight:
                    pdfPageContents.SetTextMatrix(pageSize.Width - 120, pageSize.Height - 30);
                    break;

                // Footer text sits on PDFLayout.BottomHeight itself, measured from the bottom
                // edge.
                case TORTEZA.Writer.SysWriterCommon.Position.FooterLeft:
                    bottomYAxisGap = PDFLayout.BottomHeight;
                    pdfPageContents.SetTextMatrix(20, (bottomYAxisGap));
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.FooterCenter:
                    bottomYAxisGap = PDFLayout.BottomHeight;
                    pdfPageContents.SetTextMatrix((pageSize.Width / 2), (bottomYAxisGap));
                    break;
                case TORTEZA.Writer.SysWriterCommon.Position.FooterRight:
                    int only_number_space_count = 0;
                    only_number_space_count = PDFLayout.BottomRightX;
                    bottomYAxisGap = PDFLayout.BottomHeight;
                    pdfPageContents.SetTextMatrix(pageSize.Width - (only_number_space_count), (bottomYAxisGap));
                    break;
                default:
                    pdfPageContents.SetTextMatrix(0, pageSize.Height - 20);
                    break;

            }
        }
        /// <summary>
        /// Builds one label from the current page seed and the file seed, then advances the page
        /// seed for the next page. The digits shown are the value before the increment. For
        /// example, seed 7 with BatesNoOfDigit "5" pads to "00007" and, with IncrementedBy "1",
        /// leaves the seed at 8.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getFormatedNumber(ref long seedForPage, long SeedForFile, CreateParams p_objParam)
        {
            string formattedNumber = null;
            string formatForFile = null;
            string batesNumberInstring = null;
            string FileNumberInstring = null;
            // The strings are captured before any increment, so the label always shows the number
            // this page was given.
            batesNumberInstring = seedForPage.ToString();
            FileNumberInstring = SeedForFile.ToString();
            if (p_objParam.pdfPageDetails.PdfBatesNum != null)
            {
                string noOfDigit = p_objParam.pdfPageDetails.PdfBatesNum.BatesNoOfDigit;
                string noOfDigitOfFilee = p_objParam.pdfPageDetails.PdfBatesNum.BatesNoOfDigitForFile;
                string incrementedBy = p_objParam.pdfPageDetails.PdfBatesNum.IncrementedBy;

                // Adds one zero per missing digit. The bound is BatesNoOfDigit minus the current
                // length, so "5" with "7" adds four zeros, while a number already as long as, or
                // longer than, the setting gets none and is never truncated. Convert.ToInt32 of a
                // null string gives 0, which also adds none.
                for (int i = 0; i < Convert.ToInt32(noOfDigit) - batesNumberInstring.Length; i++)
                {
                    formattedNumber = formattedNumber + "0";
                }
                // The file counter is padded only when a file digit count is set. Otherwise
                // formatForFile stays null, and setBatesNumberOnPage leaves the file number out.
                if (!string.IsNullOrEmpty(noOfDigitOfFilee))
                {
                    for (int i = 0; i < Convert.ToInt32(noOfDigitOfFilee) - FileNumberInstring.Length; i++)
                    {
                        formatForFile = formatForFile + "0";
                    }
                }
                // With SameBatesNo set, every page of every file keeps the same number, because
                // the seed never moves. A non-numeric IncrementedBy throws here, which ends page
                // stamping through the caller's catch.
                if (!p_objParam.pdfPageDetails.PdfBatesNum.SameBatesNo)
                {
                    seedForPage = seedForPage + Convert.ToInt32(incrementedBy);
                }
            }
            return setBatesNumberOnPage(formattedNumber + batesNumberInstring, formatForFile + FileNumberInstring, p_objParam);
        }

        /// <summary>
        /// Joins the label parts in a fixed order: file prefix, file number, file suffix,
        /// separator, page prefix, page number, page suffix. For example, file prefix "F", file
        /// number "002", separator "_", page prefix "ABC" and page number "00007" give
        /// "F002_ABC00007" when both suffixes are empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string setBatesNumberOnPage(string batesNumber, string formatForFile, CreateParams p_objParam)
        {
            try
            {
                if (p_objParam.pdfPageDetails.PdfBatesNum != null)
                {
                    if (!string.IsNullOrEmpty(p_objParam.pdfPageDetails.PdfBatesNum.BatesNoOfDigitForFile))
                    {
                        return (p_objParam.pdfPageDetails.PdfBatesNum.PrefixTextForFile + formatForFile + p_objParam.pdfPageDetails.PdfBatesNum.SufixTextForFile + p_objParam.pdfPageDetails.PdfBatesNum.TextSeperator + p_objParam.pdfPageDetails.PdfBatesNum.PrefixText + batesNumber + p_objParam.pdfPageDetails.PdfBatesNum.SufixText);
                    }
                    else
                    {
                        // Without a file digit count the file number is dropped, but the file
                        // prefix, file suffix and separator are still included.
                        return (p_objParam.pdfPageDetails.PdfBatesNum.PrefixTextForFile + p_objParam.pdfPageDetails.PdfBatesNum.SufixTextForFile + p_objParam.pdfPageDetails.PdfBatesNum.TextSeperator + p_objParam.pdfPageDetails.PdfBatesNum.PrefixText + batesNumber + p_objParam.pdfPageDetails.PdfBatesNum.SufixText);
                    }
                }
                else
                {
                    // A null result tells writeBatesNumber to draw no Bates text on the page.
                    return null;
                }
            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error("Methods->setBatesNumberOnPage :: ", exc);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exc.StackTrace);
                return null;
            }
        }
        /// <summary>
        /// Returns today's local date, always hyphen-separated, in the order named by date_format.
        /// The hyphens are stripped from the setting before matching, so "dd-MM-yyyy" and
        /// "ddMMyyyy" select the same case. A null setting throws on Replace, is logged, and yields
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getDateText(string date_format)
        {
            string return_Dt;
            try
            {
                System.DateTime myDateTime = System.DateTime.Today;
                return_Dt = date_format.Replace("-", "");
                switch (return_Dt)
                {
                    case "ddMMyyyy":
                        return_Dt = myDateTime.ToString("dd-MM-yyyy");
                        break;
                    case "MMddyyyy":
                        return_Dt = myDateTime.ToString("MM-dd-yyyy");
                        break;
                    case "yyyyddMM":
                        return_Dt = myDateTime.ToString("yyyy-dd-MM");
                        break;
                    case "yyyyMMdd":
                        return_Dt = myDateTime.ToString("yyyy-MM-dd");
                        break;
                    // Uppercase YY keys select two-digit years, rendered with the lowercase "yy"
                    // .NET specifier.
                    case "ddMMYY":
                        return_Dt = myDateTime.ToString("dd-MM-yy");
                        break;
                    case "MMddYY":
                        return_Dt = myDateTime.ToString("MM-dd-yy");
                        break;
                    case "YYddMM":
                        return_Dt = myDateTime.ToString("yy-dd-MM");
                        break;
                    case "YYMMdd":
                        return_Dt = myDateTime.ToString("yy-MM-dd");
                        break;
                    // Any unrecognised pattern falls back to day-month-four-digit-year.
                    default:
                        return_Dt = myDateTime.ToString("dd-MM-yyyy");
                        break;
                }

            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error("Methods->getDateText :: ", exc);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exc.StackTrace);
                return_Dt = null;
            }
            return return_Dt;
        }
        /// <summary>
        /// Appends a page listing the mail item's properties after the given PDF and returns the
        /// merged file's path. If no merged file exists, it returns the original path instead, and
        /// if an exception escapes the outer try it returns null. The merge target has a fixed name
        /// in the temp folder, so it is deleted first to keep an earlier run's file from being
        /// taken as this run's result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string AppendAllProperties(string OutPdfPath, CreateParams objParam)
        {
            string ResultPath = objParam.TempStorageFolderPath + Path.DirectorySeparatorChar + "with_AllProp.pdf";
            List<string> AttachList = new List<string>();
            string ReturnPath = null;
            ConvertToPDF objConvertToPdf = null;
            StringBuilder sb = null;
            object objPropertyValue = null;
            Mail objMail = null;
            string strTemp;
            try
            {
                try
                {
                    if (System.IO.File.Exists(ResultPath))
                    {
                        System.IO.File.Delete(ResultPath);
                    }
                }
                catch (Exception Err)
                {
                    MessageClass.ObjLogger.Error("Methods->AppendAllProperties :: ", Err);
                    MessageClass.ObjLogger.Error("Stack Strace :: " + Err.StackTrace);
                }

                // List order sets page order: the original PDF goes first, so the property page is
                // appended at the end.
                if (!string.IsNullOrEmpty(OutPdfPath))
                {
                    AttachList.Add(OutPdfPath);
                }
                objConvertToPdf = new ConvertToPDF();
                sb = new StringBuilder();
                // A message item that is not a Mail throws here, which skips everything below and
                // returns null.
                objMail = (Mail)objParam.objGenericMsgItem;

                sb.Append("<html><font face=\"Courier New,Arial\" size=4>");
                sb.Append("<b>Mail Properties List:</b><br><br>");
                sb.Append("<Table>");

                // A failure on one property is logged and the loop moves on, so one bad value does
                // not drop the whole table.
                foreach (string key in objParam.Properties.Keys)
                {
                    try
                    {
                        // Body properties are skipped here, since their full source is exported
                        // separately by ExportHTMLScript and ExportRTFScript.
                        if (key == "HTMLBody")
                        {
                            continue;
                        }
                        if (key == "RTFBody")
                        {
                            continue;
                        }

                        if (key != null)
                        {
                            objPropertyValue = getMailPropertyValue(objMail, key);
                        }

                        // Only properties with a value get a row. Keys and values are HTML-encoded
                        // so any markup characters in mail data show as text instead of altering
                        // the table.
                        if (objPropertyValue != null)
                        {
                            sb.Append("<tr><td style = 'vertical-align:top;'><b>" + System.Net.WebUtility.HtmlEncode(key) + ":</b></td>");
                            sb.Append("<td>" + System.Net.WebUtility.HtmlEncode(objPropertyValue.ToString()) + "</td></tr>");
                        }
                    }
                    catch (Exception exc)
                    {
                        MessageClass.ObjLogger.Error("Methods->AppendAllPropertiesForeach Loop :: ", exc);
                        MessageClass.ObjLogger.Error("Stack Strace :: " + exc.StackTrace);
                    }
                }
                sb.Append("</Table>");

                strTemp = sb.ToString();
                string ResultTemppath = "";
                // The merge runs only if the HTML rendered to a temporary PDF. Otherwise the list
                // still holds just the original, and the original path is returned.
                if (HTMLToPDFromHtmlString(strTemp, objParam, out ResultTemppath))
                {
                    AttachList.Add(ResultTemppath);
                    objConvertToPdf.Merge(AttachList, ResultPath);
                }
                // The original is removed only when the merged file exists, so a failed merge
                // never loses the input. The rendered temporary page is always removed. Cleanup
                // errors are ignored.
                try
                {
                    if (System.IO.File.Exists(ResultPath) && !string.IsNullOrEmpty(OutPdfPath) && System.IO.File.Exists(OutPdfPath))
                    {
                        System.IO.File.Delete(OutPdfPath);
                    }
                    if (!string.IsNullOrEmpty(ResultTemppath) && System.IO.File.Exists(ResultTemppath))
                    {
                        System.IO.File.Delete(ResultTemppath);
                    }
                }
                catch (Exception Err)
                {
                }
                sb = null;
                ReturnPath = System.IO.File.Exists(ResultPath) ? ResultPath : OutPdfPath;
            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error("Methods->AppendAllProperties :: ", exc);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exc.StackTrace);
            }
            finally
            {
                if (AttachList != null)
                {
                    AttachList = null;
                }
                if (objConvertToPdf != null)
                {
                    objConvertToPdf = null;
                }
            }
            return ReturnPath;
        }



        /// <summary>
        /// Appends a page showing the message's RTF body as literal source text after the given
        /// PDF. It returns the merged With_RScript.pdf path if that file exists, otherwise the
        /// original path. An empty RTF body returns the original path unchanged, with no page
        /// added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string ExportRTFScript(string OutPdfPath, CreateParams objParam)
        {

            string ResultPath = objParam.TempStorageFolderPath + Path.DirectorySeparatorChar + "With_RScript.pdf";
            string ResultTemppath = null;
            List<string> AttachList = new List<string>();
            string htmlstring = null;
            ConvertToPDF objConvertToPdf = null;
            Mail objMail = null;
            StringBuilder strnew = new StringBuilder();
            try
            {


                // The original is listed first, so the RTF page is appended at the end.
                if (!string.IsNullOrEmpty(OutPdfPath))
                {
                    AttachList.Add(OutPdfPath);
                }
                objConvertToPdf = new ConvertToPDF();
                objMail = (Mail)objParam.objGenericMsgItem;
                if (objMail.RTFBody != null || objMail.RTFBody != "")
                {
                    htmlstring = objMail.RTFBody;
                }
                if (string.IsNullOrEmpty(htmlstring))
                {
                    return OutPdfPath;
                }
                strnew.Append("<html><font face=\"Courier New,Arial\" size=4>");
                strnew.Append("<b>RTF Script:</b> <br>");
                // Encoding the RTF and wrapping it in pre keeps its braces and control words as
                // visible text with line breaks preserved. The max-width and word-wrap style stop
                // long lines from running off the page.
                strnew.Append("<span style='max-width:700px;word-wrap:break-word;'><pre>" + System.Net.WebUtility.HtmlEncode(htmlstring) + "</pre></span></html>");

                htmlstring = strnew.ToString();
                // The merge happens only when rendering succeeds. Otherwise only the cleanup below
                // runs.
                if (HTMLToPDFromHtmlString(htmlstring, objParam, out ResultTemppath))
                {
                    AttachList.Add(ResultTemppath);
                    objConvertToPdf.Merge(AttachList, ResultPath);
                }
                // Same rule as the other page-adding methods: the input PDF is deleted only after
                // the merged file exists, and the temporary page is always deleted.
                try
                {
                    if (System.IO.File.Exists(ResultPath) && !string.IsNullOrEmpty(OutPdfPath) && System.IO.File.Exists(OutPdfPath))
                    {
                        System.IO.File.Delete(OutPdfPath);
                    }
                    if (!string.IsNullOrEmpty(ResultTemppath) && System.IO.File.Exists(ResultTemppath))
                    {
                        System.IO.File.Delete(ResultTemppath);
                    }
                }
                catch (Exception Err)
                {
                }
                strnew = null;

            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error("Methods->ExportRTFScript :: ", exc);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exc.StackTrace);
            }
            finally
            {
                if (objMail != null)
                {
                    objMail = null;
                }
                if (objConvertToPdf != null)
                {
                    objConvertToPdf = null;
                }
                if (AttachList != null)
                {
                    AttachList = null;
                }
            }
            // The result is chosen by file existence, not by whether this call merged.
            return System.IO.File.Exists(ResultPath) ? ResultPath : OutPdfPath;
        }

        /// <summary>
        /// Puts a custodian information page in front of the given PDF and returns the merged
        /// Merge_Cust.pdf path if it exists, otherwise the original path. Each detail row is
        /// written only when its field is non-empty, so with all fields empty the page holds just
        /// the heading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string AddCustodianInfo(string OutPdfPath, CreateParams objParam)
        {
            string ResultPath = objParam.TempStorageFolderPath + Path.DirectorySeparatorChar + "Merge_Cust.pdf";
            string ResultTemppath = null;
            List<string> AttachList = new List<string>();
            StringBuilder strnew = new StringBuilder();
            // The details come from a newly constructed CustodianDetails, so the rows depend only
            // on what its constructor sets.
            CustodianDetails ocustDtl = new CustodianDetails();
            try
            {
                ConvertToPDF objConvertToPdf = new ConvertToPDF();
                string strTemp = "";

                strnew.Append("<html><font face=\"Courier New,Arial\" size=4>");
                strnew.Append("<b>Custodian Info:</b><br><br>");
                strnew.Append("<Table>");
                // Field values pass through _FormatHtmlTag before being placed in the table cell.
                if (!string.IsNullOrEmpty(ocustDtl.Name))
                {
                    strnew.Append("<tr><td style = 'vertical-align:top;'><b>Name:</b> </td><td>" + _FormatHtmlTag(ocustDtl.Name) + "</td></tr>");
                }
                if (!string.IsNullOrEmpty(ocustDtl.EmailAddress))
                {
                    strnew.Append("<tr><td style = 'vertical-align:top;'><b>Email:</b> </td><td>" + _FormatHtmlTag(ocustDtl.EmailAddress) + "</td></tr>");
                }
                if (!string.IsNullOrEmpty(ocustDtl.PhoneNumber))
                {
                    strnew.Append("<tr><td style = 'vertical-align:top;'><b>Phone:</b> </td><td>" + _FormatHtmlTag(ocustDtl.PhoneNumber) + "</td></tr>");
                }
                if (!string.IsNullOrEmpty(ocustDtl.Address))
                {
                    strnew.Append("<tr><td style = 'vertical-align:top;'><b>Address:</b> </td><td>" + _FormatHtmlTag(ocustDtl.Address) + "</td></tr>");
                }
                strnew.Append("</Table>");
                strTemp = strnew.ToString();

                // The rendered page is added to the list before the original, so this method
                // prepends its page, unlike the other methods, which append.
                if (HTMLToPDFromHtmlString(strTemp, objParam, out ResultTemppath))
                {
                    AttachList.Add(ResultTemppath);

                    if (!string.IsNullOrEmpty(OutPdfPath))
                    {
                        AttachList.Add(OutPdfPath);
                    }
                    // If OutPdfPath is empty, the merge input holds only the custodian page, and
                    // that page becomes the whole result.
                    objConvertToPdf.Merge(AttachList, ResultPath);
                }
                try
                {
                    if (System.IO.File.Exists(ResultPath) && !string.IsNullOrEmpty(OutPdfPath) && System.IO.File.Exists(OutPdfPath))
                    {
                        System.IO.File.Delete(OutPdfPath);
                    }
                    if (!string.IsNullOrEmpty(ResultTemppath) && System.IO.File.Exists(ResultTemppath))
                    {
                        System.IO.File.Delete(ResultTemppath);
                    }
                }
                catch (Exception Err)
                {
                }
            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error("Methods->AddCustodianInfo :: ", exc);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exc.StackTrace);
            }
            finally
            {
                if (strnew != null)
                {
                    strnew = null;
                }
            }
            // With no merged file, the caller gets the original path back, unchanged.
            return System.IO.File.Exists(ResultPath) ? ResultPath : OutPdfPath;
        }

        /// <summary>
        /// Appends a page showing the message's HTML body as literal source after the given PDF. It
        /// returns the merged With_Script.pdf path if that file exists, otherwise the original
        /// path. An empty body returns the original path with no page added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string ExportHTMLScript(string OutPdfPath, CreateParams objParam)
        {
            string ResultPath = objParam.TempStorageFolderPath + Path.DirectorySeparatorChar + "With_Script.pdf";
            string strTemp = null;
            List<string> AttachList = new List<string>();
            string htmlstring = null;
            ConvertToPDF objConvertToPdf = null;
            Mail objMail = null;
            StringBuilder strnew = new StringBuilder();
            try
            {
                if (!string.IsNullOrEmpty(OutPdfPath))
                {
                    AttachList.Add(OutPdfPath);
                }
                objConvertToPdf = new ConvertToPDF();
                objMail = (Mail)objParam.objGenericMsgItem;
                // The oMail BodyHtmlText is preferred when it is non-empty, and HTMLBody of the
                // message item is used otherwise.
                if (oMail.BodyHtmlText != "")
                {
                    strTemp = oMail.BodyHtmlText;
                }
                else if (objMail.HTMLBody != null || objMail.HTMLBody != "")
                {
                    strTemp = objMail.HTMLBody;
                }
                // With no HTML to show, the method returns before building or merging anything, so
                // no file is created or deleted.
                if (string.IsNullOrEmpty(strTemp))
                {
                    return OutPdfPath;
                }
                strnew.Append("<html><font face=\"Courier New,Arial\" size=4>");
                strnew.Append("<b>HTML Script:</b> ");
                // The HTML is encoded so its tags print as text inside pre instead of being
                // rendered by the converter.
                strnew.Append("<span style='max-width:700px;word-wrap:break-word;'><pre>" + System.Net.WebUtility.HtmlEncode(strTemp) + "</pre></span></html>");
                strTemp = strnew.ToString();
                string ResultTemppath = "";
                // The converted page is appended after the original, since the original was added
                // to the list first.
                if (HTMLToPDFromHtmlString(strTemp, objParam, out ResultTemppath))
                {
                    AttachList.Add(ResultTemppath);
                    objConvertToPdf.Merge(AttachList, ResultPath);
                }
                try
                {
                    if (System.IO.File.Exists(ResultPath) && !string.IsNullOrEmpty(OutPdfPath) && System.IO.File.Exists(OutPdfPath))
                    {
                        System.IO.File.Delete(OutPdfPath);
                    }
                    if (!string.IsNullOrEmpty(ResultTemppath) && System.IO.File.Exists(ResultTemppath))
                    {
                        System.IO.File.Delete(ResultTemppath);
                    }
                }
                catch (Exception Err)
                {
                }
                strnew = null;
            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error("Methods->ExportHTMLScript :: ", exc);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exc.StackTrace);
            }
            finally
            {
                if (objMail != null)
                {
                    objMail = null;
                }
                if (objConvertToPdf != null)
                {
                    objConvertToPdf = null;
                }
            }
            // The merged path is returned only if that file is on disk. Otherwise the caller keeps
            // using the original PDF.
            return System.IO.File.Exists(ResultPath) ? ResultPath : OutPdfPath;
        }


    }
}
