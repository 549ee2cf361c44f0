/*
 * Provides file and text helpers for an export component that writes messages, contacts and PDFs
 * to disk. It writes a default stylesheet, builds a contact's display name, stamps an image onto
 * every page of a PDF with iTextSharp, moves destination paths that are too long into a shorter
 * folder, picks a free numbered file name, turns HTML or RTF into plain text and saves HTML to a
 * file. Most methods catch every exception, log it through MessageClass.ObjLogger and return a
 * fallback (false, null or the unchanged input) instead of throwing, so callers must check
 * results. AddWatermark validates its paths before opening any file, and the ref overload of
 * GetShortFilePathIfExceedsLongPath renames a clashing file before it measures the path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Threading;

using NReco.PdfGenerator;
using log4net;
using TORTEZA.SysMessagingItems;
namespace PDFWriter
{
    internal partial class Methods
    {
        /// <summary>
        /// Instance-level lock object, so each Methods instance has its own.
        /// </summary>
        private object m_Lock = new object();

        /// <summary>
        /// Static and starts as null, so it is shared by every instance and holds whatever another
        /// part of the class assigns to it.
        /// </summary>
        public static object m_objLock = null;
        private MailBee.Mime.MailMessage oMail;
        /// <summary>
        /// Created in the constructor in the non-signaled state; an AutoResetEvent lets one waiting
        /// thread through per Set and then resets itself.
        /// </summary>
        public AutoResetEvent m_objAutoReset = null;


        /// <summary>
        /// Backing delegate for onExportFileNameChanged; subscribers are combined into it by the
        /// event accessors below.
        /// </summary>
        private ExportFileNameChanged FileNameChangedCallback;
        /// <summary>
        /// Backing delegate for eDriveFullInfo, combined the same way.
        /// </summary>
        private ExportDriveFullInfo driveFullInfoCallback;

        /// <summary>
        /// Explicit accessors forward subscription to the private delegate, so the class can invoke
        /// the combined callback directly.
        /// </summary>
        public event ExportFileNameChanged onExportFileNameChanged
        {
            add { FileNameChangedCallback += value; }
            remove { FileNameChangedCallback -= value; }
        }

        public event ExportDriveFullInfo eDriveFullInfo
        {
            add { driveFullInfoCallback += value; }
            remove { driveFullInfoCallback -= value; }
        }

        /// <summary>
        /// Static, so one list is shared by all instances of the class.
        /// </summary>
        internal static List<string> m_DeleteFilePaths = new List<string>();

        /// <summary>
        /// Static counters shared across all instances.
        /// </summary>
        private static int cnt;
        private static int Counter;

        /// <summary>
        /// Configures log4net from the application configuration each time an instance is built. If
        /// Configure throws, the exception is logged and m_objAutoReset is never created, so it
        /// stays null for that instance.
        /// </summary>
        public Methods()
        {
            try
            {
                log4net.Config.XmlConfigurator.Configure();
                m_objAutoReset = new AutoResetEvent(false);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->Methodsconstructor :: ", ex);
            }
        }

        /// <summary>
        /// Writes a fixed stylesheet to the path. Because overwrite is false, a file that already
        /// exists at that path is left as it is.
        /// </summary>
        internal void createCSSFile(string path)
        {
            // Only the body rule sets a property (the Calibri font with a sans-serif fallback);
            // every other selector, covering the header table, the row and caption ids, the
            // message body and the attachment table, has an empty rule.
            string Contents = "body {\r\n  font-family: Calibri, Sans-serif;\r\n}\r\nhr {\r\n  \r\n}\r\n#header_table, #image_table {\r\n\r\n}\r\n#empty_cell {\r\n\r\n}\r\n#from_row, #header_row_odd {\r\n  \r\n}\r\n#to_row, #header_row_even {\r\n\r\n}\r\n#cc_row {\r\n\r\n}\r\n#bcc_row {\r\n\r\n}\r\n#date_row {\r\n\r\n}\r\n#subject_row {\r\n\r\n}\r\n#attach_row {\r\n\r\n}\r\n#from_caption, #to_caption, #cc_caption, #bcc_caption, #date_caption, #subject_caption, #attach_caption {\r\n\r\n}\r\n#from_text, #to_text, #cc_text, #bcc_text, #date_text, #subject_text, #attach_text {\r\n\r\n}\r\n#msg_body {\r\n\r\n}\r\n#attach_table {\r\n\r\n}";
            CreateFile(path, Contents, false);
        }

        /// <summary>
        /// Returns FullName when it is set; otherwise joins Title, FirstName, MiddleName, LastName
        /// and Suffix, skipping empty parts. Every part after Title gets a leading space, so Title
        /// "Dr" and LastName "Lee" give "Dr Lee", while an empty Title and FirstName "Ann" give "
        /// Ann". All parts empty gives an empty string. A null contactObj throws inside the try, is
        /// logged, and null is returned.
        /// </summary>
        internal string GetContactFileName(ContactItem contactObj)
        {
            string strConactFileName = null;

            try
            {
                if (string.IsNullOrEmpty(contactObj.FullName))
                {
                    string strFileName = "";
                    if (!string.IsNullOrEmpty(contactObj.Title))
                    {
                        strFileName += contactObj.Title;
                    }
                    if (!string.IsNullOrEmpty(contactObj.FirstName))
                    {
                        strFileName += " " + contactObj.FirstName;
                    }
                    if (!string.IsNullOrEmpty(contactObj.MiddleName))
                    {
                        strFileName += " " + contactObj.MiddleName;
                    }
                    if (!string.IsNullOrEmpty(contactObj.LastName))
                    {
                        strFileName += " " + contactObj.LastName;
                    }
                    if (!string.IsNullOrEmpty(contactObj.Suffix))
                    {
                        strFileName += " " + contactObj.Suffix;
                    }
                    strConactFileName = strFileName;
                }
                else
                {
                    strConactFileName = contactObj.FullName;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetContactFileName :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace ::" + ex.StackTrace);
            }
            finally
            {
                // Clearing the parameter only drops this method's copy of the reference; the
                // caller's object is untouched.
                contactObj = null;
            }
            return strConactFileName;
        }

        /// <summary>
        /// Stamps one image onto every page of the source PDF and writes the result to the
        /// destination path. Returns false for null details, failed validation or any exception; a
        /// failure on one page sets false but the loop still goes on to the remaining pages.
        /// </summary>
        internal bool AddWatermark(TORTEZA.Writer.WatermarkDetails p_WatermarkDetails)
        {
            if (p_WatermarkDetails == null)
            {
                MessageClass.ObjLogger.Error("Methods->AddWatermark:: WatermarkDetails object is null.");
                return false;
            }
            iTextSharp.text.pdf.PdfReader pdfReader = null;
            iTextSharp.text.pdf.PdfStamper pdfStamper = null;
            iTextSharp.text.Rectangle sz;
            iTextSharp.text.Image img;
            float x, y;
            bool bRetStatus = true;
            try
            {
                // Only non-empty paths are checked here; a missing file surfaces as an exception
                // from the reader or image loader and is logged by the outer catch.
                if (ValidateWatermarkDetailsParameters(p_WatermarkDetails.sourcePath, p_WatermarkDetails.destinationPath, p_WatermarkDetails.ImagePath))
                {
                    pdfReader = new iTextSharp.text.pdf.PdfReader(p_WatermarkDetails.sourcePath);
                    pdfReader.GetPageSize(1);
                    if (pdfReader != null)
                    {
                        // The rotated size of page 1 is used for scaling and placement on every
                        // page, so later pages of a different size get the same coordinates.
                        sz = pdfReader.GetPageSizeWithRotation(1);
                        // FileMode.Create replaces any existing destination file. The stamped
                        // document is written out when the stamper is closed in the finally block.
                        pdfStamper = new iTextSharp.text.pdf.PdfStamper(pdfReader, new FileStream(p_WatermarkDetails.destinationPath, FileMode.Create));
                        img = iTextSharp.text.Image.GetInstance(p_WatermarkDetails.ImagePath);

                        // With scaleTofit the image is capped at a third of the page in each
                        // direction. Example: on a 612 x 792 page a 400 x 100 image exceeds 204,
                        // so ScaleToFit(204, 264) keeps the aspect ratio with factor min(204/400,
                        // 264/100) = 0.51, giving 204 x 51.
                        if (p_WatermarkDetails.scaleTofit == true)
                        {
                            if (img.Width > (sz.Width / 3) || img.Height > (sz.Height / 3))
                            {
                                img.ScaleToFit(sz.Width / 3, sz.Height / 3);
                            }
                        }
                        else
                        {
                            // Without scaleTofit the image is shrunk only if it is larger than the
                            // page; smaller images keep their own size.
                            if (img.Width > sz.Width || img.Height > sz.Height)
                            {
                                img.ScaleToFit(sz.Width, sz.Height);
                            }
                        }
                        // PDF coordinates start at the bottom-left corner, so the top positions
                        // subtract the scaled image height and Y_Position from the page height.
                        // X_Position and Y_Position act as margins from the nearest edge and are
                        // ignored on a centred axis.
                        float width = sz.Width;
                        float height = sz.Height;
                        switch (p_WatermarkDetails.position)
                        {
                            case TORTEZA.Writer.SysWriterCommon.Position.topLeft:
                                x = p_WatermarkDetails.X_Position;
                                y = height - img.ScaledHeight - p_WatermarkDetails.Y_Position;
                                break;
                            case TORTEZA.Writer.SysWriterCommon.Position.topCenter:
                                x = (width - img.ScaledWidth) / 2.0f;
                                y = height - img.ScaledHeight - p_WatermarkDetails.Y_Position;
                                break;
                            case TORTEZA.Writer.SysWriterCommon.Position.topRight:
                                // Example: page width 612, scaled width 204, X_Position 10 gives x
                                // = 612 - 204 - 10 = 398; with height 792, scaled height 51 and
                                // Y_Position 20 the top row gives y = 792 - 51 - 20 = 721.
                                x = width - img.ScaledWidth - p_WatermarkDetails.X_Position;
                                y = height - img.ScaledHeight - p_WatermarkDetails.Y_Position;
                                break;

                            case TORTEZA.Writer.SysWriterCommon.Position.midLeft:
                                x = p_WatermarkDetails.X_Position;
                                y = (height - img.ScaledHeight) / 2.0f;
                                break;
                            case TORTEZA.Writer.SysWriterCommon.Position.midCenter:
                                x = (width - img.ScaledWidth) / 2.0f;
                                y = (height - img.ScaledHeight) / 2.0f;
                                break;
                            case TORTEZA.Writer.SysWriterCommon.Position.midRight:
                                x = width - img.ScaledWidth - p_WatermarkDetails.X_Position;
                                y = (height - img.ScaledHeight) / 2.0f;
                                break;

                            case TORTEZA.Writer.SysWriterCommon.Position.bottomLeft:
                                x = p_WatermarkDetails.X_Position;
                                y = p_WatermarkDetails.Y_Position;
                                break;
                            case TORTEZA.Writer.SysWriterCommon.Position.bottomCenter:
                                x = (width - img.ScaledWidth) / 2.0f;
                                y = p_WatermarkDetails.Y_Position;
                                break;
                            case TORTEZA.Writer.SysWriterCommon.Position.bottomRight:
                                x = width - img.ScaledWidth - p_WatermarkDetails.X_Position;
                                y = p_WatermarkDetails.Y_Position;
                                break;

                            // Any position value not listed falls back to centring on both axes,
                            // as midCenter does.
                            default:
                                x = (width - img.ScaledWidth) / 2.0f;
                                y = (height - img.ScaledHeight) / 2.0f;
                                break;
                        }
                        // One absolute position is set once on the image and reused for every
                        // page.
                        img.SetAbsolutePosition(x, y);

                        /*Using forloop here to check all the pages.*/
                        for (int i = 1; i <= pdfReader.NumberOfPages; i++)
                        {
                            // Each page is stamped inside its own try, so one failing page does
                            // not stop the rest.
                            try
                            {
                                // The over-content layer is drawn on top of the page's existing
                                // content, so the image covers what lies beneath it.
                                iTextSharp.text.pdf.PdfContentByte waterMarkContent = pdfStamper.GetOverContent(i);
                                // A fresh graphics state per page carries the fill opacity from
                                // the details; PDF opacity runs from 0 (transparent) to 1
                                // (opaque).
                                iTextSharp.text.pdf.PdfGState waterMarkGState = new iTextSharp.text.pdf.PdfGState();
                                waterMarkGState.FillOpacity = p_WatermarkDetails.imageOpacity;
                                waterMarkContent.SetGState(waterMarkGState);
                                waterMarkContent.AddImage(img);
                            }
                            catch (Exception)
                            {
                                bRetStatus = false;
                                MessageClass.ObjLogger.Error("Methods->AddWatermark:: foreach->adding watermark image to page");
                            }
                        }
                    }
                    else
                    {
                        bRetStatus = false;
                        MessageClass.ObjLogger.Error("Methods->AddWatermark:: pdfReader object is null.");
                    }
                }
                else
                {
                    bRetStatus = false;
                }
            }
            catch (Exception ex)
            {
                bRetStatus = false;
                MessageClass.ObjLogger.Error("Methods->AddWatermark:: Message: '" + ex.Message + "'");
                MessageClass.ObjLogger.Error("Methods->AddWatermark:: StackTrace: '" + ex.StackTrace + "'");
            }
            finally
            {
                // The stamper is closed before the reader because it still reads pages from the
                // reader while writing the output; both are closed whether or not an exception
                // occurred.
                if (pdfStamper != null)
                {
                    pdfStamper.Close();
                }
                pdfStamper = null;

                if (pdfReader != null)
                {
                    pdfReader.Close();
                }
                pdfReader = null;
            }
            return bRetStatus;
        }

        /// <summary>
        /// Returns false if any of the three paths is null or empty. Every check runs, so each
        /// empty path gets its own log line. It does not test whether the files exist.
        /// </summary>
        internal bool ValidateWatermarkDetailsParameters(string SourceFilePath, string DestinationFilePath, string ImageFilePath)
        {
            bool bRetStatus = true;
            try
            {
                if (string.IsNullOrEmpty(SourceFilePath))
                {
                    bRetStatus = false;
                    MessageClass.ObjLogger.Error("Methods->ValidateWatermarkDetailsParameters:: " + MessageClass.ErrMsg_SourceFileDoesNotExists);
                }
                if (string.IsNullOrEmpty(DestinationFilePath))
                {
                    bRetStatus = false;
                    MessageClass.ObjLogger.Error("Methods->ValidateWatermarkDetailsParameters:: " + MessageClass.ErrMsg_DestinationFileDoesNotExists);
                }
                if (string.IsNullOrEmpty(ImageFilePath))
                {
                    bRetStatus = false;
                    MessageClass.ObjLogger.Error("Methods->ValidateWatermarkDetailsParameters:: " + MessageClass.ErrMsg_ImageFileDoesNotExists);
                }
            }
            catch (Exception ex)
            {
                bRetStatus = false;
                MessageClass.ObjLogger.Error("Methods->ValidateWatermarkDetailsParameters:: Message: '" + ex.Message + "'");
                MessageClass.ObjLogger.Error("Methods->ValidateWatermarkDetailsParameters:: StackTrace: '" + ex.StackTrace + "'");
            }
            return bRetStatus;
        }
        #region File/Folder Related methods

        /// <summary>
        /// Writes the text to the path. When OverwriteFileIfExists is false and the file exists,
        /// nothing is written and nothing is logged. Errors are logged and not rethrown, so the
        /// caller cannot tell whether the write happened.
        /// </summary>
        internal void CreateFile(string FilePath, string Contents, bool OverwriteFileIfExists)
        {
            try
            {
                if (!OverwriteFileIfExists)
                {
                    if (!File.Exists(FilePath))
                    {
                        File.WriteAllText(FilePath, Contents);
                    }
                }
                else
                {
                    // File.WriteAllText creates the file or truncates an existing one before
                    // writing.
                    File.WriteAllText(FilePath, Contents);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->CreateFile :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                FilePath = null;
                Contents = null;
            }
        }

        /// <summary>
        /// Returns a path for saving, passing it to ProcessLongPath in some cases, and returns the
        /// input unchanged when it is null, empty or an exception occurs. When
        /// SaveFileDirectlyInShortFolderPath is true, or CheckIfFolderIsPresent returns false, the
        /// path always goes to ProcessLongPath; otherwise only when it is longer than
        /// MessageClass.LongFilePathLimit.
        /// </summary>
        internal string GetShortFilePathIfExceedsLongPath(string ShortFolderPath, string DestinationFilePath, bool SaveFileDirectlyInShortFolderPath)
        {
            bool bSaveFilesInShortFolder = false;
            string strDestinationFilePath = DestinationFilePath;
            string strFileNameWithoutExtension = null;
            try
            {
                if (!string.IsNullOrEmpty(strDestinationFilePath))
                {
                    if (!SaveFileDirectlyInShortFolderPath)
                    {
                        if (CheckIfFolderIsPresent(DestinationFilePath) == true)
                        {
                            // If the file name has no '.', LastIndexOf returns -1 and the next
                            // Substring throws; the catch logs it and the original path is
                            // returned.
                            strFileNameWithoutExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                            strFileNameWithoutExtension = strFileNameWithoutExtension.Substring(0, strFileNameWithoutExtension.LastIndexOf('.'));

                            DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('.'));
                            if (DestinationFilePath.Length > MessageClass.LongFilePathLimit)
                            {
                                bSaveFilesInShortFolder = true;
                            }
                            if (bSaveFilesInShortFolder)
                            {
                                // Creating SM issue folder path
                                ShortFolderPath = CreateIssueFileFolder(ShortFolderPath, DestinationFilePath);
                                // The extension keeps its dot: "C:\out\report.pdf" gives ".pdf".
                                string FileExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('.'));
                                bool bOutlookIssueFileShortened = false;

                                strDestinationFilePath = ProcessLongPath(ShortFolderPath, DestinationFilePath, FileExtension, bOutlookIssueFileShortened);
                            }
                            else
                            {
                                strDestinationFilePath = DestinationFilePath;
                            }
                        }
                        else
                        {
                            string FileExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('.'));
                            bool bOutlookIssueFileShortened = false;

                            strDestinationFilePath = ProcessLongPath(ShortFolderPath, DestinationFilePath, FileExtension, bOutlookIssueFileShortened);
                        }
                    }
                    else
                    {
                        string FileExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('.'));
                        bool bOutlookIssueFileShortened = false;

                        strDestinationFilePath = ProcessLongPath(ShortFolderPath, DestinationFilePath, FileExtension, bOutlookIssueFileShortened);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetShortFilePathIfExceedsLongPath :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            return strDestinationFilePath;
        }

        /// <summary>
        /// Adjusts DestinationFilePath in place and returns true only when the path was longer than
        /// 242 characters and was moved into a shorter folder. An existing file is first given a
        /// numbered name, so the length check measures the name that will actually be used.
        /// </summary>
        internal bool GetShortFilePathIfExceedsLongPath(string ShortFolderPath, ref string DestinationFilePath)
        {
            bool bSaveFilesInShortFolder = false;
            string strDestinationFilePath = DestinationFilePath;
            string strFileNameWithoutExtension = null;
            string FileExtension = null;
            try
            {
                if (!string.IsNullOrEmpty(strDestinationFilePath))
                {
                    if (File.Exists(strDestinationFilePath))
                    {
                        // Example: if "x.pdf" exists this becomes "x(1).pdf", and both the ref
                        // path and the working copy take the new name.
                        DestinationFilePath = CreateNewFileIsFileExistAlready(strDestinationFilePath);
                        strDestinationFilePath = DestinationFilePath;
                    }
                    strFileNameWithoutExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    strFileNameWithoutExtension = strFileNameWithoutExtension.Substring(0, strFileNameWithoutExtension.LastIndexOf('.'));
                    FileExtension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf('.'));
                    // The 242-character limit is fixed here and measured on the whole path
                    // including the extension.
                    if (DestinationFilePath.Length > 242)
                    {
                        bSaveFilesInShortFolder = true;
                    }
                    if (bSaveFilesInShortFolder)
                    {
                        // Creating SM issue folder path
                        if (string.IsNullOrEmpty(ShortFolderPath))
                        {
                            ShortFolderPath = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf(Path.DirectorySeparatorChar));
                        }
                        else if (!Directory.Exists((ShortFolderPath.TrimEnd(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + MessageClass.IssueFileFolderName))
                        {
                            try
                            {
                                Directory.CreateDirectory((ShortFolderPath.TrimEnd(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + MessageClass.IssueFileFolderName);
                            }
                            catch (IOException ex)
                            {
                                const int ERROR_HANDLE_DISK_FULL = 39;
                                const int ERROR_DISK_FULL = 112;

                                // The low 16 bits of the HRESULT carry the Win32 error code; codes
                                // 39 and 112 both mean the disk is full and trigger raiseEvent.
                                // Any other IOException is ignored and the folder path is still
                                // used.
                                int errorCode = Marshal.GetHRForException(ex) & ((1 << 16) - 1);

                                if (errorCode == ERROR_HANDLE_DISK_FULL || errorCode == ERROR_DISK_FULL)
                                {
                                    raiseEvent();
                                }
                            }
                            ShortFolderPath = (ShortFolderPath.TrimEnd(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + MessageClass.IssueFileFolderName;
                        }
                        else
                        {
                            ShortFolderPath = (ShortFolderPath.TrimEnd(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + MessageClass.IssueFileFolderName;
                        }
                        // The path is built without its extension so the loop below trims only the
                        // file name.
                        strDestinationFilePath = (ShortFolderPath.TrimEnd(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + strFileNameWithoutExtension;
                        int iEachAttachmentFileLength = strFileNameWithoutExtension.Length;

                        if (strDestinationFilePath.Length > 242)
                        {
                            // Drops one trailing character of the name per pass until the path is
                            // at most 242 characters, stopping once one character is left.
                            // Example: a 230-character folder, the separator and a 20-character
                            // name give 251; nine passes cut the name to 11 characters, giving
                            // 242.
                            while (strDestinationFilePath.Length > 242)
                            {
                                if (iEachAttachmentFileLength == 1)
                                {
                                    break;
                                }
                                strDestinationFilePath = (ShortFolderPath.TrimEnd(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + strFileNameWithoutExtension.Substring(0, iEachAttachmentFileLength - 1);
                                iEachAttachmentFileLength--;
                            }
                        }
                        else
                        {
                            DestinationFilePath = strDestinationFilePath + FileExtension;
                        }
                        // The extension is added after trimming, so the final path can be longer
                        // than 242 by the extension's length.
                        strDestinationFilePath = strDestinationFilePath + FileExtension;
                    }
                    else
                    {
                        strDestinationFilePath = DestinationFilePath;
                    }
                }
                // On every path without an exception the caller gets the final path; after an
                // exception it may already hold the renamed path from the clash check.
                DestinationFilePath = strDestinationFilePath;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetShortFilePathIfExceedsLongPath :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            return bSaveFilesInShortFolder;
        }

        /// <summary>
        /// Appends "(1)", "(2)" and so on to the name until no file exists at that path. Each
        /// candidate is built from the original name, so "a(1).pdf" existing gives "a(2).pdf", not
        /// "a(1)(2).pdf". A path that does not exist comes back unchanged. Exceptions are swallowed
        /// and the last candidate is returned.
        /// </summary>
        internal string CreateNewFileIsFileExistAlready(string p_strFilePath)
        {
            string p_strFileName = string.Empty;
            string p_strDirectoryName = string.Empty;
            string p_strExtension = string.Empty;
            int iRn = 1;
            try
            {
                p_strFileName = Path.GetFileNameWithoutExtension(p_strFilePath);
                p_strDirectoryName = Path.GetDirectoryName(p_strFilePath);
                p_strExtension = Path.GetExtension(p_strFilePath);
                while (File.Exists(p_strFilePath))
                {
                    p_strFilePath = p_strDirectoryName + Path.DirectorySeparatorChar + p_strFileName + "(" + iRn++ + ")" + p_strExtension;
                }

            }
            catch (Exception)
            {

            }
            return p_strFilePath;
        }

        /// <summary>
        /// Converts HTML to plain text by a fixed sequence of regex passes whose order matters.
        /// Line breaks are flattened first because the head, script and style removal patterns use
        /// '.' without Singleline, which would not match across newlines. On any exception,
        /// including a null source, the input is returned unchanged.
        /// </summary>
        internal string GetTextFromHTMLScript(string source)
        {
            try
            {
                // Flatten the markup onto one line and collapse spaces
                string ret = source.Replace("\r", " ");
                ret = ret.Replace("\n", " ");
                ret = ret.Replace("\t", string.Empty);
                ret = Regex.Replace(ret, "( )+", " ");

                // Drop head, script and style sections
                ret = Regex.Replace(ret, "<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(<head>).*?(</head>)", string.Empty, RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(<script>).*?(</script>)", string.Empty, RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(<style>).*?(</style>)", string.Empty, RegexOptions.IgnoreCase);

                // Turn cells, breaks and block elements into tabs and line breaks
                ret = Regex.Replace(ret, "<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "<( )*br( )*>", "\r", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "<( )*li( )*>", "\r", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);

                // Strip the remaining tags and translate common entities
                ret = Regex.Replace(ret, "<[^>]*>", string.Empty, RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, " ", " ", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "&bull;", " * ", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "&lsaquo;", "<", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "&rsaquo;", ">", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "&trade;", "(tm)", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "&frasl;", "/", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "&lt;", "<", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "&gt;", ">", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "&copy;", "(c)", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "&reg;", "(r)", RegexOptions.IgnoreCase);
                // Any other entity with two to six characters between '&' and ';' is removed
                // without replacement.
                ret = Regex.Replace(ret, "&(.{2,6});", string.Empty, RegexOptions.IgnoreCase);

                // Tidy whitespace around line breaks and tabs
                ret = ret.Replace("\n", "\r");
                ret = Regex.Replace(ret, "(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
                ret = Regex.Replace(ret, "(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);

                // Limit runs of line breaks and tabs
                string strBreaks = "\r\r\r";
                string strTabs = "\t\t\t\t\t";
                for (int i = 0; i < ret.Length; i++)
                {
                    ret = ret.Replace(strBreaks, "\r\r");
                    ret = ret.Replace(strTabs, "\t\t\t\t");
                    strBreaks += "\r";
                    strTabs += "\t";
                }
                return ret;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetTextFromHTMLScript :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            return source;
        }

        /// <summary>
        /// Writes the HTML plus a line terminator to folder\name.html, replacing any existing file.
        /// Returns true only after the writer has closed; errors are logged and give false.
        /// </summary>
        internal bool SaveHtmlFormatToHtmlFile(string HtmlFormat, string HtmlFolderPath, string FileNameWithoutExtension)
        {
            bool bRetVal = false;
            StreamWriter str = null;
            try
            {
                FileNameWithoutExtension = FileNameWithoutExtension + ".html";
                // Trailing separators are trimmed off the folder so exactly one separator joins it
                // to the file name.
                str = new StreamWriter((HtmlFolderPath.TrimEnd(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + FileNameWithoutExtension, false);
                str.WriteLine(HtmlFormat);
                str.Close();
                bRetVal = true;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->SaveHtmlFormatToHtmlFile :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                // Closes the writer on the exception path too, when the Close inside the try was
                // never reached.
                if (str != null)
                {
                    str.Close();
                    str = null;
                }
                HtmlFormat = null;
                HtmlFolderPath = null;
                FileNameWithoutExtension = null;
            }
            return bRetVal;
        }

        /// <summary>
        /// Creates or locates the folder named by MessageClass.TempEmlFolderName under
        /// TempStoragePath through CreateFolder and returns its path; returns null if CreateFolder
        /// throws. FolderCreated starts false and is otherwise whatever CreateFolder reports.
        /// </summary>
        internal string CreateFolderForTempStoringEmlFiles(string TempStoragePath, out bool FolderCreated)
        {
            string FullPath = null;
            FolderCreated = false;

            try
            {
                FullPath = CreateFolder(TempStoragePath, MessageClass.TempEmlFolderName, out FolderCreated);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->CreateFolderForTempStoringEmlFiles :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                TempStoragePath = null;
            }
            return FullPath;
        }

        /// <summary>
        /// Same as the EML version, using MessageClass.TempHtmlFolderName.
        /// </summary>
        private string CreateFolderForTempStoringHtmlFiles(string TempStoragePath, out bool FolderCreated)
        {
            string FullPath = null;
            FolderCreated = false;

            try
            {
                FullPath = CreateFolder(TempStoragePath, MessageClass.TempHtmlFolderName, out FolderCreated);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->CreateFolderForTempStoringHtmlFiles :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                TempStoragePath = null;
            }
            return FullPath;
        }

        #endregion

        /// <summary>
        /// Only the value 1 maps to "Busy"; every other value, including 0 and negatives, gives
        /// "Free".
        /// </summary>
        internal string GetBusyString(int Busy)
        {
            string Value = Busy.ToString();
            if (Value == "1")
            {
                return "Busy";
            }
            return "Free";
        }

        /// <summary>
        /// Lets a RichTextBox parse the RTF and returns its plain text. Invalid RTF makes the Rtf
        /// setter throw; the error is logged and the original string is returned unchanged.
        /// </summary>
        internal string GetPlainTextFromRtfScript(string RtfScript)
        {
            string Rtfstr = RtfScript;
            RichTextBox rtxt = null;
            try
            {
                rtxt = new RichTextBox();
                rtxt.Rtf = RtfScript;
                Rtfstr = rtxt.Text;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetPlainTextFromRtfScript :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace ::" + ex.StackTrace);
            }
            finally
            {
                rtxt.Dispose();
                rtxt = null;
            }
            return Rtfstr;
        }

        /// <summary>
        /// Returns false when the folder path is empty or the message item is null. Both checks
        /// always run, so each problem is logged separately; the file name does not affect the
        /// result.
        /// </summary>
        internal bool ValidateParameters(string DestinationFolderPath, string DestinationFileName, GenericMessageItem objGenericMsgItem)
        {
            bool RetStatus = true;
            try
            {

                if (string.IsNullOrEmpty(DestinationFolderPath))
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: " + MessageClass.ErrMsg_DestinationFolderPath_Is_Null);
                    RetStatus = false;
                }
                if (string.IsNullOrEmpty(DestinationFileName))
                {
                    DestinationFileName = "No subject";
                }

                if (objGenericMsgItem == null)
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: " + MessageClass.ErrMsg_AppointmentObj_Is_Null);
                    RetStatus = false;
                }

            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Nreco Third Party Dll Problem!!!");
                MessageClass.ObjLogger.Error("Methods->ValidateParameters :: ", ex);
                MessageClass.ObjLogger.Error("Stack Trace :: " + ex.StackTrace);

            }
            finally
            {
                DestinationFolderPath = null;
                objGenericMsgItem = null;
            }
            return RetStatus;
        }
    }
}
