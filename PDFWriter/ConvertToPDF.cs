/*
 * Converts Word, Excel and PowerPoint files to PDF by driving the installed Office applications
 * through COM interop, turns an image or a string of text into a new PDF, and joins PDFs into one
 * with iTextSharp. Each Office method starts its own hidden or windowless application and exports
 * through ExportAsFixedFormat. Its finally block closes whatever document and application were
 * created. The three merges differ: MergePDFFiles redraws pages onto a chosen paper size, copies
 * the first file's attachments and then deletes the source files; MergeFiles redraws pages and
 * turns rotated ones; Merge copies whole documents unchanged. The class keeps no state between
 * calls, and every method except Merge reports failure only through its bool result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using TORTEZA.Writer;

namespace PDFWriter
{
    /// <summary>
    /// Holds no fields, so every method builds and disposes its own Office application or
    /// iTextSharp document, and one instance can serve repeated calls.
    /// </summary>
    class ConvertToPDF
    {
        #region Convert To PDF

        /// <summary>
        /// To convert a Word File to PDF file.
        /// </summary>
        /// <param name="p_wordFilePath"></param>
        /// <param name="p_pdfFilePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public bool ConvertWordToPDF(string p_wordFilePath, string p_pdfFilePath)
        {
            // Missing.Value fills each optional COM parameter that is left at Word's default; it
            // is passed by ref because this interop signature takes object references.
            object m = System.Reflection.Missing.Value;
            // Both start null so the finally block can tell which of them were actually created
            // before a failure.
            word.Application wordApplication = null;
            word.Document wordDocument = null;

            try
            {
                // The Word instance is hidden and does not redraw, so the conversion runs without
                // showing a window.
                wordApplication = new word.Application
                {
                    //Make it false, this will prevent word applicaition to appear at front end
                    Visible = false,

                    //To disable screen updating at backend when word is opening
                    ScreenUpdating = false
                };

                // The path is boxed into an object because Documents.Open takes every argument by
                // ref; all options after the path keep Word's defaults.
                object filePath = p_wordFilePath;
                wordDocument = wordApplication.Documents.Open(ref filePath, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m, ref m);
                wordDocument.Activate();
                // Exports the whole document as a print-optimised PDF and does not open it
                // afterwards. The 1, 1 page bounds only matter for a from-to range. Document
                // properties and IRM settings are kept, no bookmarks are built, structure tags are
                // written, and fonts that cannot be embedded are drawn as bitmaps.
                wordDocument.ExportAsFixedFormat(p_pdfFilePath, word.WdExportFormat.wdExportFormatPDF, false,
                    word.WdExportOptimizeFor.wdExportOptimizeForPrint, word.WdExportRange.wdExportAllDocument, 1, 1,
                    word.WdExportItem.wdExportDocumentContent, true, true, word.WdExportCreateBookmarks.wdExportCreateNoBookmarks, true, true, false, ref m);
            }
            catch (Exception ex)
            {
                // Any exception returns false, but the finally block still runs first and shuts
                // Word down.
                return false;
            }
            finally
            {
                // Closing without saving discards any change made while the file was open, so the
                // source file is left as it was.
                if (wordDocument != null)
                {
                    object saveChanges = word.WdSaveOptions.wdDoNotSaveChanges;
                    wordDocument.Close(ref saveChanges, ref m, ref m);
                    wordDocument = null;
                }
                // The document is closed before Word quits because it belongs to that instance;
                // without Quit the hidden Word instance started above keeps running.
                if (wordApplication != null)
                {
                    wordApplication.Quit(ref m, ref m, ref m);
                    wordApplication = null;
                }
            }
            // Reached only when no exception occurred, because the catch returns false directly.
            return true;

        }
        /// <summary>
        /// Converts a workbook to PDF with a hidden Excel instance and reports the result through a
        /// flag that is set only after the export call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ConvertExcelToPDF(string p_excelPathName, string p_pdfFilePath)
        {
            Excel.Application excelApplication = null;
            Excel.Workbook workbook = null;
            object m = Missing.Value;
            bool success = false;
            try
            {
                // DisplayAlerts false suppresses Excel's dialog boxes, which would otherwise wait
                // for a user in this unattended run.
                excelApplication = new Excel.Application { Visible = false, DisplayAlerts = false };
                // Opens read-write with UpdateLinks 0 so external links are not refreshed, ignores
                // any read-only recommendation and keeps the file off the recently used list;
                // every other option keeps Excel's default through Missing.Value.
                workbook = excelApplication.Workbooks.Open(p_excelPathName, 0, false,
                               m, m, m, true, m, m, m,
                               true, m, false, false, false);

                // Exports to the given path with quality, properties, page range and the remaining
                // options left to Excel's defaults.
                workbook.ExportAsFixedFormat(Excel.XlFixedFormatType.xlTypePDF, p_pdfFilePath,
                                           m, m, m, m, m, m, m);
                success = true;
            }
            catch (Exception e)
            {
            }
            finally
            {
                // Close(false) discards changes, then ReleaseComObject drops this runtime's
                // reference so the COM object can be freed without waiting for garbage collection.
                if (workbook != null)
                {
                    workbook.Close(false, m, m);
                    Marshal.ReleaseComObject(workbook);
                }
                // The workbook is closed first because it belongs to this Excel instance, which is
                // then quit and released the same way.
                if (excelApplication != null)
                {
                    excelApplication.Quit();
                    Marshal.ReleaseComObject(excelApplication);
                }
            }
            // Stays false when anything before the export's return threw, since the catch leaves
            // the flag untouched.
            return success;
        }

        /// <summary>
        /// To convert a ppt File to PDF file.
        /// </summary>
        /// <param name="p_pptFilePath"></param>
        /// <param name="p_pdfFilePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public bool ConvertPPTtoPDF(string p_pptFilePath, string p_pdfFilePath)
        {
            bool success = false;
            Microsoft.Office.Interop.PowerPoint.Application objPowerPoint = null;
            Microsoft.Office.Interop.PowerPoint._Presentation objPres = null;

            try
            {
                // No Visible setting is made on the application; the presentation itself is opened
                // without a window below.
                objPowerPoint = new Microsoft.Office.Interop.PowerPoint.Application();

                // Opens read-only, as a titled presentation and without a window, so the source
                // file cannot be changed.
                objPres = objPowerPoint.Presentations.Open(p_pptFilePath, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                // Exports all slides, one per page, at screen quality, without frames or hidden
                // slides. Document properties, IRM settings and structure tags are left out,
                // missing fonts become bitmaps, and UseISO19005_1 set to true asks for PDF/A
                // output.
                objPres.ExportAsFixedFormat(p_pdfFilePath, PowerPoint.PpFixedFormatType.ppFixedFormatTypePDF, PowerPoint.PpFixedFormatIntent.ppFixedFormatIntentScreen, Microsoft.Office.Core.MsoTriState.msoFalse, PowerPoint.PpPrintHandoutOrder.ppPrintHandoutHorizontalFirst, PowerPoint.PpPrintOutputType.ppPrintOutputSlides, Microsoft.Office.Core.MsoTriState.msoFalse, null, PowerPoint.PpPrintRangeType.ppPrintAll, "", false, false, false, true, true, Type.Missing);

                success = true;

            }
            catch (Exception e)
            {

            }
            finally
            {
                // The presentation is closed and released before PowerPoint quits, since it
                // belongs to that application.
                if (objPres != null)
                {
                    objPres.Close();
                    Marshal.ReleaseComObject(objPres);
                }
                if (objPowerPoint != null)
                {
                    objPowerPoint.Quit();
                    Marshal.ReleaseComObject(objPowerPoint);
                }
            }
            return success;
        }

        /// <summary>
        /// To merge 2 PDF files
        /// </summary>
        /// <param name="p_firstPDfFilePath"></param>
        /// <param name="p_pdfSourceFiles"></param>
        /// <param name="p_pdfDestFile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public bool MergePDFFiles(string p_firstPDfFilePath, string[] p_pdfSourceFiles, string p_pdfDestFile, CreateParams objParams)
        {

            // iPageCount holds the page count of whichever reader is current; f and g index the
            // embedded-file name array.
            int iPageCount = 0;
            int f = 0;
            int g = 0;

            // reader is reassigned to each source file in turn, so the finally block closes the
            // reader that is current when the loop ends.
            PdfReader reader = null;
            // Becomes true only when the guarded merge runs to its end without an uncaught
            // exception.
            bool flag = false;

            PdfWriter pdfCopyProvider = null;
            FileStream outPutStream = null;
            Document outPutDocument = null;

            try
            {
                // If any of these checks fails, nothing is written and false is returned. The
                // sources themselves are only checked when opened below, and objParams must not be
                // null, or the first page throws and the outer catch returns false.
                if (p_pdfSourceFiles != null && p_pdfSourceFiles.Length > 0 && !string.IsNullOrEmpty(p_firstPDfFilePath) && File.Exists(p_firstPDfFilePath) && !string.IsNullOrEmpty(p_pdfDestFile))
                {
                    int iFilePointer = 0;
                    // The first file is read apart from the array and is never deleted; its first
                    // page, rotation applied, sets the size the output document opens with.
                    reader = new PdfReader(p_firstPDfFilePath);
                    iPageCount = reader.NumberOfPages;
                    outPutDocument = new Document(reader.GetPageSizeWithRotation(1));
                    // FileMode.Create overwrites any existing destination file.
                    outPutStream = new FileStream(p_pdfDestFile, FileMode.Create);
                    pdfCopyProvider = PdfWriter.GetInstance(outPutDocument, outPutStream);
                    outPutDocument.Open();
                    // Pages are drawn onto this direct content layer as templates rather than
                    // copied, which lets each page be turned and placed on a new paper size.
                    PdfContentByte cb = pdfCopyProvider.DirectContent;

                    // Walks Catalog, Names, EmbeddedFiles and then Names to reach the first file's
                    // attachments; a missing level at any step skips attachment copying without
                    // error.
                    PdfDictionary names = reader.Catalog.GetAsDict(PdfName.NAMES);
                    if (names != null)
                    {
                        PdfDictionary embeddedFiles = names.GetAsDict(PdfName.EMBEDDEDFILES);
                        if (embeddedFiles != null)
                        {
                            PdfArray filespecs = embeddedFiles.GetAsArray(PdfName.NAMES);
                            if (filespecs != null)
                            {
                                g = filespecs.Size;
                                // A name tree's Names array alternates a name string and its file
                                // specification, so the extra f++ in the body plus the loop's own
                                // step visits only odd indices: with g = 4, f is 1 and then 3.
                                for (f = 0; f < g; f++)
                                {

                                    f++;
                                    PdfDictionary filespec = filespecs.GetAsDict(f);
                                    if (filespec != null)
                                    {
                                        // EF maps keys such as F or UF to the embedded stream, and
                                        // the same key is looked up in the file specification for
                                        // the attachment's name.
                                        PdfDictionary refs = filespec.GetAsDict(PdfName.EF);
                                        foreach (PdfName key in refs.Keys)
                                        {
                                            // A failure on one key, such as an entry that is not a
                                            // stream, skips only that attachment.
                                            try
                                            {
                                                PRStream stream = (PRStream)PdfReader.GetPdfObject(refs.GetAsIndirectObject(key));
                                                if (stream != null)
                                                {
                                                    string filename = filespec.GetAsString(key).ToString();
                                                    // Path.GetFileName drops any directory part, and the
                                                    // bare name serves as description, file name and
                                                    // display name of the new attachment.
                                                    filename = Path.GetFileName(filename);
                                                    pdfCopyProvider.AddFileAttachment(filename, PdfReader.GetStreamBytes(stream), filename, filename);
                                                    // The stream and dictionary are emptied once their
                                                    // bytes have been copied into the output.
                                                    stream.Clear();
                                                    stream = null;
                                                }
                                            }
                                            catch { }
                                        }
                                        if (refs != null)
                                        {
                                            refs.Clear();
                                            refs = null;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Each pass draws every page of the current reader, then opens the next
                    // readable source file, so the first file leads and the sources follow in
                    // array order. With sources A and B: pass one draws the first file and opens
                    // A, pass two draws A and opens B, and pass three draws B. The pointer then
                    // reaches 3 and ends the loop.
                    while (iFilePointer <= p_pdfSourceFiles.Length)
                    {
                        // PdfReader numbers pages from 1, so i is raised before use and runs from
                        // 1 to iPageCount.
                        for (int i = 0; i < iPageCount; )
                        {
                            ++i;
                            // The paper size is set before every NewPage because it applies to the
                            // page started next; missing page details, a null name or an unknown
                            // name all give A4.
                            switch (objParams.pdfPageDetails != null ? objParams.pdfPageDetails.Paper_Size : null)
                            {
                                case "Letter":
                                    {
                                        outPutDocument.SetPageSize(PageSize.LETTER);
                                    }
                                    break;
                                case "Tabloid":
                                    {
                                        outPutDocument.SetPageSize(PageSize.TABLOID);
                                    }
                                    break;
                                case "Ledger":
                                    {
                                        outPutDocument.SetPageSize(PageSize.LEDGER);
                                    }
                                    break;
                                case "Legal":
                                    {
                                        outPutDocument.SetPageSize(PageSize.LEGAL);
                                    }
                                    break;
                                case "Executive":
                                    {
                                        outPutDocument.SetPageSize(PageSize.EXECUTIVE);
                                    }
                                    break;
                                case "A3":
                                    {
                                        outPutDocument.SetPageSize(PageSize.A3);
                                    }
                                    break;
                                case "A4":
                                    {
                                        outPutDocument.SetPageSize(PageSize.A4);
                                    }
                                    break;
                                case "A5":
                                    {
                                        outPutDocument.SetPageSize(PageSize.A5);
                                    }
                                    break;
                                case "B4":
                                    {
                                        outPutDocument.SetPageSize(PageSize.B4);
                                    }
                                    break;
                                case "B5":
                                    {
                                        outPutDocument.SetPageSize(PageSize.B5);
                                    }
                                    break;
                                default:
                                    {
                                        outPutDocument.SetPageSize(PageSize.A4);
                                    }
                                    break;
                            }
                            try
                            {
                                // Margins apply only when all four strings are present. A value
                                // Convert.ToSingle cannot parse is ignored by this catch, and the
                                // margins already in force stay.
                                if (objParams.pdfPageDetails != null)
                                {
                                    if (!string.IsNullOrEmpty(objParams.pdfPageDetails.Left_Margin) && !string.IsNullOrEmpty(objParams.pdfPageDetails.Right_Margin)
                                        && !string.IsNullOrEmpty(objParams.pdfPageDetails.Top_Margin) && !string.IsNullOrEmpty(objParams.pdfPageDetails.Bottom_Margin))
                                        outPutDocument.SetMargins(Convert.ToSingle(objParams.pdfPageDetails.Left_Margin), Convert.ToSingle(objParams.pdfPageDetails.Right_Margin), Convert.ToSingle(objParams.pdfPageDetails.Top_Margin), Convert.ToSingle(objParams.pdfPageDetails.Bottom_Margin));
                                }
                            }
                            catch (Exception ex) { }
                            outPutDocument.NewPage();
                            // A page that cannot be imported or drawn is skipped without stopping
                            // the merge.
                            try
                            {
                                PdfImportedPage importedPage = pdfCopyProvider.GetImportedPage(reader, i);
                                // LANDSCAPE must match exactly, in capitals. The matrix 0, -1, 1,
                                // 0 turns the page a quarter turn and the offset lifts it by the
                                // page height, so (x, y) lands at (y, height - x): on a 612 by 792
                                // page the origin moves to (0, 792). Otherwise the page is drawn
                                // unchanged at the origin.
                                if (objParams.pdfPageDetails != null && objParams.pdfPageDetails.Paper_Orientation == "LANDSCAPE")
                                {
                                    cb.AddTemplate(importedPage, 0, -1f, 1f, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                                }
                                else
                                    cb.AddTemplate(importedPage, 1f, 0, 0, 1f, 0, 0);
                            }
                            catch (Exception e) { }
                        }

                        // Unreadable source files are skipped by advancing the pointer; the break
                        // leaves it on the file just opened, so the increment below moves past it.
                        while (iFilePointer < p_pdfSourceFiles.Length)
                        {
                            try
                            {
                                reader = new PdfReader(p_pdfSourceFiles[iFilePointer]);
                                iPageCount = reader.NumberOfPages;
                                break;
                            }
                            catch (Exception e)
                            {
                                iFilePointer++;
                            }
                        }
                        iFilePointer++;
                    }
                    flag = true;
                }
            }
            catch (Exception k)
            {
            }
            finally
            {
                try
                {
                    // The document is closed before the stream so iTextSharp can finish writing
                    // the PDF into the still-open stream.
                    if (outPutDocument != null)
                    {
                        outPutDocument.Close();
                        outPutDocument = null;
                    }
                    if (reader != null)
                    {
                        reader.Close();
                        reader = null;
                    }
                    if (outPutStream != null)
                    {
                        outPutStream.Close();
                        outPutStream = null;
                    }
                    if (pdfCopyProvider != null)
                    {
                        pdfCopyProvider.Close();
                        pdfCopyProvider = null;
                    }
                }
                catch (Exception e) { }

                // Every source file is deleted whether or not the merge succeeded, even when the
                // guard above failed; the first file is never deleted, and failed deletions are
                // ignored.
                if (p_pdfSourceFiles != null)
                {
                    foreach (string j in p_pdfSourceFiles)
                    {
                        try
                        {
                            if (File.Exists(j))
                                File.Delete(j);
                        }
                        catch (Exception e)
                        {

                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Redraws every page of the given files onto one paper size and returns false on any
        /// failure inside the try; a null source array or a failing delete of the old destination
        /// throws to the caller instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MergeFiles(string destinationFile, string[] sourceFiles, TORTEZA.Writer.SysWriterCommon.PDFSettings p_objPdfSettings)
        {
            bool boolSuccess = true;
            // The old destination is removed before any input is checked, so it is gone even when
            // the merge later fails.
            if (File.Exists(destinationFile))
            {
                File.Delete(destinationFile);
            }
            String[] Param = new String[2];
            String[] InFiles = new string[sourceFiles.Length];
            int iInFiles = 0;


            // Null and whitespace-only entries are dropped and order is kept: [a, null, " ", b]
            // leaves iInFiles at 2 with a and b packed at the front.
            for (int i = 0; i <= sourceFiles.Length - 1; i++)
            {
                if (sourceFiles[i] != null)
                {
                    if (sourceFiles[i].Trim() != "")
                    {
                        InFiles[iInFiles++] = sourceFiles[i];
                    }
                }
            }
            if (InFiles != null)
            {
                // Param is cut to exactly the kept names; with none kept it is empty and Param[0]
                // below throws, which the catch turns into false.
                Param = new string[iInFiles];
                for (int i = 0; i <= iInFiles - 1; i++)
                {
                    Param[i] = InFiles[i];
                }
            }
            try
            {
                int f = 0;
                // f indexes Param and n holds the current file's page count; both move on when the
                // next file is opened at the end of each pass.
                PdfReader reader = new PdfReader(Param[f]);
                int n = reader.NumberOfPages;
                Console.WriteLine("There are " + n + " pages in the original file.");

                Document document = null;
                // The opening size uses the same name table as the per-page switch; without
                // settings the document is A4.
                if (p_objPdfSettings != null)
                {
                    switch (p_objPdfSettings.Paper_Size)
                    {
                        case "Letter":
                            {
                                document = new Document(PageSize.LETTER);
                            }
                            break;
                        case "Tabloid":
                            {
                                document = new Document(PageSize.TABLOID);
                            }
                            break;
                        case "Ledger":
                            {
                                document = new Document(PageSize.LEDGER);
                            }
                            break;
                        case "Legal":
                            {
                                document = new Document(PageSize.LEGAL);
                            }
                            break;
                        case "Executive":
                            {
                                document = new Document(PageSize.EXECUTIVE);
                            }
                            break;
                        case "A3":
                            {
                                document = new Document(PageSize.A3);
                            }
                            break;
                        case "A4":
                            {
                                document = new Document(PageSize.A4);
                            }
                            break;
                        case "A5":
                            {
                                document = new Document(PageSize.A5);
                            }
                            break;
                        case "B4":
                            {
                                document = new Document(PageSize.B4);
                            }
                            break;
                        case "B5":
                            {
                                document = new Document(PageSize.B5);
                            }
                            break;
                        default:
                            {
                                document = new Document(PageSize.A4);
                            }
                            break;
                    }
                }
                else
                    document = new Document(PageSize.A4);

                PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(destinationFile, FileMode.Create));

                document.Open();
                PdfContentByte cb = writer.DirectContent;
                while (f < Param.Length)
                {
                    int i = 0;
                    while (i < n)
                    {
                        i++;
                        // Set again for every page because the size applies to the page that
                        // NewPage starts next.
                        switch (p_objPdfSettings != null ? p_objPdfSettings.Paper_Size : null)
                        {
                            case "Letter":
                                {
                                    document.SetPageSize(PageSize.LETTER);
                                }
                                break;
                            case "Tabloid":
                                {
                                    document.SetPageSize(PageSize.TABLOID);
                                }
                                break;
                            case "Ledger":
                                {
                                    document.SetPageSize(PageSize.LEDGER);
                                }
                                break;
                            case "Legal":
                                {
                                    document.SetPageSize(PageSize.LEGAL);
                                }
                                break;
                            case "Executive":
                                {
                                    document.SetPageSize(PageSize.EXECUTIVE);
                                }
                                break;
                            case "A3":
                                {
                                    document.SetPageSize(PageSize.A3);
                                }
                                break;
                            case "A4":
                                {
                                    document.SetPageSize(PageSize.A4);
                                }
                                break;
                            case "A5":
                                {
                                    document.SetPageSize(PageSize.A5);
                                }
                                break;
                            case "B4":
                                {
                                    document.SetPageSize(PageSize.B4);
                                }
                                break;
                            case "B5":
                                {
                                    document.SetPageSize(PageSize.B5);
                                }
                                break;
                            default:
                                {
                                    document.SetPageSize(PageSize.A4);
                                }
                                break;
                        }
                        // There is no emptiness check here: Convert.ToSingle gives 0 for a null
                        // string but throws on an empty or non-numeric one, which ends the whole
                        // merge with false.
                        if (p_objPdfSettings != null)
                            document.SetMargins(Convert.ToSingle(p_objPdfSettings.Left_Margin),
                                Convert.ToSingle(p_objPdfSettings.Right_Margin),
                                Convert.ToSingle(p_objPdfSettings.Top_Margin),
                                Convert.ToSingle(p_objPdfSettings.Bottom_Margin));

                        document.NewPage();
                        PdfImportedPage page = writer.GetImportedPage(reader, i);
                        // The turn is chosen from each page's own rotation: pages at 90 or 270
                        // degrees get the quarter-turn matrix, so (x, y) lands at (y, height - x);
                        // all other pages are drawn unchanged.
                        int rotation = reader.GetPageRotation(i);
                        if (rotation == 90 || rotation == 270)
                        {
                            cb.AddTemplate(page, 0, -1f, 1f, 0, 0, reader.GetPageSizeWithRotation(i).Height);
                        }
                        else
                        {
                            cb.AddTemplate(page, 1f, 0, 0, 1f, 0, 0);
                        }
                        Console.WriteLine("Processed page " + i);
                    }
                    // After the last file, f equals Param.Length and the outer loop ends without
                    // opening another reader.
                    f++;
                    if (f < Param.Length)
                    {
                        reader = new PdfReader(Param[f]);
                        n = reader.NumberOfPages;
                        Console.WriteLine("There are " + n + " pages in the original file.");
                    }
                }
                // Closing the document finishes writing the PDF to the stream opened above.
                document.Close();
            }

            catch (Exception ex)
            {
                boolSuccess = false;
            }
            return boolSuccess;
        }

        /// <summary>
        /// To merge 2 or more pdf files
        /// </summary>
        /// <param name="InFiles"></param>
        /// <param name="OutFile"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public void Merge(List<String> InFiles, String OutFile)
        {
            // Copies whole documents in list order with PdfCopy, so each page keeps its own size
            // and content, and lets any exception reach the caller after logging it.
            try
            {
                FileStream fs = new FileStream(OutFile, FileMode.Create);
                Document doc = new Document();
                // PdfCopy is created before doc.Open so it is attached as the document's writer
                // when the document opens.
                PdfCopy copy = new PdfCopy(doc, fs);
                doc.Open();
                PdfReader reader = null;
                foreach (string file in InFiles)
                {
                    reader = new PdfReader(file);
                    // FreeReader writes out what has been taken from this reader, so it can be
                    // closed before the next file is read.
                    copy.AddDocument(reader);
                    copy.FreeReader(reader);
                    reader.Close();
                    reader = null;
                }
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                    reader = null;
                }
                if (copy != null)
                {
                    copy.Dispose();
                    copy.Close();
                    copy = null;
                }
                if (doc != null)
                {
                    doc.Dispose();
                    doc.Close();
                    doc = null;
                }
                if (fs != null)
                {
                    fs.Dispose();
                    fs.Close();
                    fs = null;
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace are logged as two entries, and the bare throw rethrows
                // the original exception with its stack intact.
                MessageClass.ObjLogger.Error(ex.Message);
                MessageClass.ObjLogger.Error(ex.StackTrace);
                throw;
            }


        }

        /// <summary>
        /// To Convert Image to PDF file.
        /// </summary>
        /// <param name="p_imageFilePath"></param>
        /// <param name="p_pdfFilePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public bool ConvertImageToPDF(string p_imageFilePath, string p_pdfFilePath)
        {
            // A default Document is A4 in iTextSharp, whatever the image's size.
            Document document = new Document();
            bool success = false;
            PdfWriter writer = null;
            try
            {
                //// step 2: creation of the writer
                writer = PdfWriter.GetInstance(document, new FileStream(p_pdfFilePath, FileMode.Create));

                //// step 3: we open the document
                document.Open();

                //// step 4: we add the image to the document
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(p_imageFilePath);
                // ScalePercent(50) halves both sides: an image of 800 by 600 points is placed at
                // 400 by 300.
                image.ScalePercent(50);
                document.Add(image);

                success = true;
            }
            catch (Exception e)
            {
            }
            finally
            {
                // Errors while closing are swallowed, so the result reflects only whether the
                // image was added.
                try
                {
                    //// step 5: we close the document
                    document.Close();
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
                catch (Exception e) { }
            }
            return success;
        }

        /// <summary>
        /// To convert text to PDF file
        /// </summary>
        /// <param name="p_text"></param>
        /// <param name="p_pdfFilePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public bool ConvertTextToPDF(string p_text, string p_pdfFilePath)
        {
            // The whole string becomes one paragraph in the default font on the default page, and
            // longer text flows onto further pages.
            Document document = null;
            bool success = false;
            PdfWriter writer = null;
            try
            {
                //// step 1: creation of a document-object
                document = new Document();

                // step 2: register a writer and create a first PDF
                writer = PdfWriter.GetInstance(document, new FileStream(p_pdfFilePath, FileMode.Create));

                //// step 3: we open the document
                document.Open();

                //// step 4: we add the text to the document
                document.Add(new Paragraph(p_text));

                success = true;

            }
            catch (Exception e)
            {
            }
            finally
            {
                // The document is closed first so its content reaches the file before the writer
                // closes; an exception thrown here is not caught and reaches the caller.
                document.Close();
                if (writer != null)
                {
                    writer.Close();
                    writer = null;
                }
            }
            return success;
        }

        #endregion
    }
}
