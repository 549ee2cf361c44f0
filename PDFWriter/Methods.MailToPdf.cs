/*
 * Converts email messages to PDF files: it checks inputs, builds usable destination paths, renders
 * an optional header-only view through NReco's HtmlToPdfConverter, and runs two pipelines
 * (convertToPDF and ConvertEmailToPDF) that build a PDF in a temporary folder and then copy it to
 * the destination. GetValidPathName strips invalid characters and shortens long paths, and
 * ProcessLongPath redirects files to a short or issue folder. ProcessLongPath also stores the
 * redirected path in the static MessageClass.IssueFilePath, which both pipelines fall back to when
 * the destination directory cannot be created, so path resolution has to run before conversion for
 * that fallback to point anywhere useful. Renamed paths are reported through
 * FileNameChangedCallback when it is set. Disk-full conditions call raiseEvent, and m_objAutoReset
 * can hold a conversion until another thread signals it. Temp folders that cannot be deleted are
 * queued in m_DeleteFilePaths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using iTextSharp.text.pdf;
using iTextSharp.text;

using NReco.PdfGenerator;
using MailBee.Mime;

using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using TORTEZA.SysMessagingItems;

using log4net;

namespace PDFWriter
{
    internal partial class Methods
    {
        #region Validate Inputs

        /// <summary>
        /// This function is used to detemine that all nescessary sets are done by the user or not
        /// </summary>
        /// <param name="DestinationFolderPath">Path where active filw will be created</param>
        /// <param name="DestinationFileName">Name of active file to be created</param>
        /// <param name="objGenericMsgItem">Source email</param>
        /// <param name="TempStoragePath">Temporary path to process</param>
        /// <returns>returns true if all input details are set by the user else false</returns> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ValidateParameters(string DestinationFolderPath, string DestinationFileName, GenericMessageItem objGenericMsgItem, string TempStoragePath)
        {
            // flag starts true and each missing input only logs and clears it, so every problem is
            // logged in one call rather than stopping at the first; an exception inside the checks
            // is logged and leaves flag unchanged.
            bool flag = true;
            try
            {
                // Null and empty strings are treated alike for all three string parameters.
                if (string.IsNullOrEmpty(DestinationFolderPath))
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: " + MessageClass.ErrMsg_DestinationFolderPath_Is_Null);
                    flag = false;
                }

                if (string.IsNullOrEmpty(DestinationFileName))
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: " + MessageClass.ErrMsg_DestFileName_Is_Null);
                    flag = false;
                }

                if (objGenericMsgItem == null)
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: " + MessageClass.ErrMsg_AppointmentObj_Is_Null);
                    flag = false;
                }

                if (string.IsNullOrEmpty(TempStoragePath))
                {
                    MessageClass.ObjLogger.Error("Methods->ValidateParameters :: " + MessageClass.ErrMsg_TempStoragePath_Is_Null);
                    flag = false;
                }
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->ValidateParameters :: ", e);
                MessageClass.ObjLogger.Error("Stack Trace :: " + e.StackTrace);
            }
            finally
            {
                // Assigning to parameters changes only this method's copies; the caller's
                // variables and the message item are not affected.
                DestinationFolderPath = null;
                DestinationFileName = null;
                objGenericMsgItem = null;
            }
            return flag;
        }

        /// <summary>
        /// Removes Invalid characters from filePath.
        /// </summary>
        /// <param name="p_strFilePath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string RemoveInvalidCharsFromFilePath(string p_strFilePath)
        {
            // The path is split at the first directory separator so the drive part (for example
            // "C:") keeps its colon while only the rest is cleaned.
            string strDriveLetter = null;
            string strRemainingPath = null;
            try
            {
                // Example: "C:\a:b\c?.pdf" gives strDriveLetter "C:" and strRemainingPath
                // "\a:b\c?.pdf", which ends up "\a_b\c_.pdf". With no separator, IndexOf returns
                // -1 and Substring throws; the catch logs it and both parts are still null, so the
                // concatenation returns an empty string.
                strDriveLetter = p_strFilePath.Substring(0, p_strFilePath.IndexOf(Path.DirectorySeparatorChar, 0));

                strRemainingPath = p_strFilePath.Substring(p_strFilePath.IndexOf(Path.DirectorySeparatorChar, 0));

                // Each character from the framework's invalid-path list is replaced with '_', and
                // the explicit replacements below then also cover characters that are unusable in
                // Windows file names within a path, such as '*', '?' and '<'.
                foreach (char c in System.IO.Path.GetInvalidPathChars())
                {
                    strRemainingPath = strRemainingPath.Replace(c, '_');
                }

                strRemainingPath = strRemainingPath.Replace("*", "_");
                strRemainingPath = strRemainingPath.Replace("\"", "_");
                strRemainingPath = strRemainingPath.Replace("?", "_");
                // A forward slash is only replaced when it is not the platform separator, so on
                // systems that separate with '/' the folder structure survives.
                if (Path.DirectorySeparatorChar != '/') strRemainingPath = strRemainingPath.Replace("/", "_");
                strRemainingPath = strRemainingPath.Replace(">", "_");
                strRemainingPath = strRemainingPath.Replace("<", "_");
                // Colons are replaced only in the remainder; the drive's colon sits in
                // strDriveLetter and is kept.
                strRemainingPath = strRemainingPath.Replace(":", "_");
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->RemoveInvalidCharsFromFilePath :: " + e.Message);
                MessageClass.ObjLogger.Error("StackTrace ::" + e.StackTrace);
            }
            return strDriveLetter + strRemainingPath;
        }

        /// <summary>
        /// Creates a valid filename based on the given filename. This method will handle all the abnormalities
        /// in the filename. 
        /// </summary>
        /// <param name="DestinationFolderPath">filename along with path</param>
        /// <param name="DestinationFilePath">File name for the result file</param>
        /// <returns>Returns a valid filename that could be used to create files.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetValidPathName(string DestinationFolderPath, string DestinationFilePath, string ShortFolderPath,
            bool saveAttachInNativeFormat, bool SaveFileDirectlyInShortFolderPath, out bool FileNameChanged)
        {
            string Extension = string.Empty;
            string NameWithoutExtension = string.Empty;
            string newFileName = string.Empty;
            string FolderPath = String.Empty;
            string destinationFileName = string.Empty;
            string tempParentDir = string.Empty;
            // The out flag is assigned before the try so it is definitely set on every path,
            // including failures, where it reports false unless a branch below already set it.
            FileNameChanged = false;
            try
            {
                //Removes invalid chars from FilePath
                DestinationFilePath = RemoveInvalidCharsFromFilePath(DestinationFilePath);

                // The extension is everything from the last '.' in the whole path; a path with no
                // dot makes Substring throw, the catch logs it, and the method returns the
                // still-empty FolderPath.
                Extension = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf("."));
                // The file name is the text after the last separator and tempParentDir is
                // everything before it.
                destinationFileName = DestinationFilePath.Substring(DestinationFilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                tempParentDir = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf(Path.DirectorySeparatorChar));

                //Eg:: Abc_.pdf. Name without xtension will be Abc_ without trimming
                NameWithoutExtension = destinationFileName.Substring(0, destinationFileName.LastIndexOf('.')).Trim();
                // Leading and trailing dots are removed after trimming spaces, e.g. " ..Report.. "
                // becomes "Report", so "D:\out\ ..Report.. .pdf" is rebuilt as
                // "D:\out\Report.pdf".
                NameWithoutExtension = NameWithoutExtension.Trim('.');
                NameWithoutExtension = RemoveInvalidCharsFromFileName(NameWithoutExtension);

                // Both branches build parent + separator + cleaned name + extension, so the result
                // does not depend on whether the extension is .html/.htm.
                if (Extension.ToLower() == ".html" || Extension.ToLower() == ".htm")
                {
                    FolderPath = tempParentDir + Path.DirectorySeparatorChar + NameWithoutExtension + Extension;
                }
                else
                {
                    FolderPath = tempParentDir + Path.DirectorySeparatorChar + NameWithoutExtension + Extension;
                }

                // The untouched path is kept so a rename can be reported as original versus
                // changed name.
                string originalFilePath = FolderPath;
                // Three routes: a forced move to the short folder, a missing parent folder (also
                // sent through ProcessLongPath), or an existing parent where only an over-long
                // path is shortened.
                if (!SaveFileDirectlyInShortFolderPath)
                {
                    // An existing parent with a path that IsLongFilePath accepts is returned as
                    // built above, with FileNameChanged left false.
                    if (CheckIfFolderIsPresent(FolderPath))
                    {
                        if (IsLongFilePath(FolderPath))
                        {
                            FileNameChanged = true;
                            // A shortened name in the same parent is tried first; if that is still
                            // long it goes to ShortFolderPath when one is given, otherwise the
                            // shortened but still long path is reported and returned.
                            FolderPath = GetShortFilePath(tempParentDir, NameWithoutExtension, Extension);
                            if (IsLongFilePath(FolderPath))
                            {
                                if (!string.IsNullOrEmpty(ShortFolderPath))
                                {
                                    FolderPath = ProcessLongPath(ShortFolderPath, FolderPath, Extension, saveAttachInNativeFormat);
                                }
                                else
                                {
                                    ExportFileInfo objExportFileInfo = new ExportFileInfo();
                                    objExportFileInfo.OriginalFileName = originalFilePath;
                                    objExportFileInfo.ChangedFileName = FolderPath;
                                    // Each notification is guarded so callers that never set
                                    // FileNameChangedCallback still get the new path through the
                                    // return value.
                                    if (FileNameChangedCallback != null)
                                    {
                                        FileNameChangedCallback(objExportFileInfo);
                                    }
                                }
                            }
                            else
                            {
                                ExportFileInfo objExportFileInfo = new ExportFileInfo();
                                objExportFileInfo.OriginalFileName = originalFilePath;
                                objExportFileInfo.ChangedFileName = FolderPath;
                                if (FileNameChangedCallback != null)
                                {
                                    FileNameChangedCallback(objExportFileInfo);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A missing parent (or a parent check that threw) moves the file to
                        // ShortFolderPath; if that is null, ProcessLongPath throws on Contains,
                        // catches it and returns the path unchanged.
                        FileNameChanged = true;
                        FolderPath = ProcessLongPath(ShortFolderPath, FolderPath, Extension, saveAttachInNativeFormat);
                    }
                }
                else
                {
                    // The caller can skip all checks and always store the file under
                    // ShortFolderPath.
                    FileNameChanged = true;
                    FolderPath = ProcessLongPath(ShortFolderPath, FolderPath, Extension, saveAttachInNativeFormat);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToPDFConvertor Class -> GetValidPathName() :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            // After an exception FolderPath holds whatever was last assigned, which is an empty
            // string if the failure came before the path was rebuilt.
            return FolderPath;

        }

        /// <summary>
        /// This funnction is used to check whether folder is present or not.
        /// </summary>
        /// <param name="DestinationFilePath">File path, whose parent folder needs to be checked</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckIfFolderIsPresent(string DestinationFilePath)
        {
            // True only when the text before the last separator names an existing directory; a
            // path with no separator makes Substring throw and gives false, which sends
            // GetValidPathName to ProcessLongPath.
            bool flag = false;
            try
            {
                if (!string.IsNullOrEmpty(DestinationFilePath) &&
                    Directory.Exists(DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf(Path.DirectorySeparatorChar))))
                {
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToPDFConvertor Class -> GetValidPathName() :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            return flag;
        }

        /// <summary>
        /// This method checks if the path is valid long path. In case of invalid path it returns short path
        /// in which issue files will be created.(In no issue file folder it returns valid path only)
        /// </summary>
        /// <param name="FilePath">file path</param>
        /// <param name="Extension">Extension</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ProcessLongPath(string ShortFolderPath, string FilePath, string Extension, bool saveAttachInNativeFormat)
        {
            string actualFileName = null;
            // The input path is kept separately so the callback gets the original name and so
            // FilePath is returned unchanged if anything fails before the new path is built.
            string originalFilePath = FilePath;
            try
            {
                ExportFileInfo objExportFileInfo = new ExportFileInfo();
                objExportFileInfo.OriginalFileName = originalFilePath;

                // A ShortFolderPath that contains this marker text is used as it is; any other
                // value is replaced by the folder that CreateIssueFileFolder returns for this
                // file.
                if (!ShortFolderPath.Contains("BRASATRO"))
                {
                    ShortFolderPath = CreateIssueFileFolder(ShortFolderPath, originalFilePath);
                }

                //Get Actual File Name
                actualFileName = originalFilePath.Substring(originalFilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1).Trim();

                // IssueFilePath is static and shared: it is first set to folder plus original file
                // name so GetNewFileName can work from it, then overwritten with the final name;
                // both conversion methods later create a directory at this value when the normal
                // destination directory cannot be created.
                MessageClass.IssueFilePath = ShortFolderPath + Path.DirectorySeparatorChar + actualFileName;

                //Get New File Name
                string newFileName = GetNewFileName(MessageClass.IssueFilePath, saveAttachInNativeFormat);

                //Set New File Name
                MessageClass.IssueFilePath = ShortFolderPath + Path.DirectorySeparatorChar + newFileName;

                //Get File Name without Extension
                string newFileNameWithoutExt = GetFileNameWithoutExtension(newFileName);

                // The returned path combines the short folder, the stem of the name chosen by
                // GetNewFileName and the extension that GetValidPathName found.
                FilePath = GetShortFilePath(ShortFolderPath, newFileNameWithoutExt, Extension);

                objExportFileInfo.ChangedFileName = FilePath;
                // The rename is only reported once a new path has been built; on failure the
                // callback is not called.
                if (FileNameChangedCallback != null)
                {
                    FileNameChangedCallback(objExportFileInfo);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToPDFConvertor Class -> GetValidPathName() :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            return FilePath;
        }

        /// <summary>
        /// Returns a directory name that does not yet exist under DestinationDirectoryPath by
        /// appending "(n)" with the smallest n from 1 upward, e.g. if "Mail" and "Mail(1)" exist it
        /// returns "Mail(2)"; nothing is created here, and after an exception the name passed in is
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetNewDirNameIfAlreadyExists(string DestinationDirectoryPath, string DirectoryName)
        {
            string directoryName = DirectoryName;
            try
            {
                int i = 0;
                // Trailing separators are trimmed first so a folder given as "D:\out\" does not
                // produce a doubled separator.
                string basePath = DestinationDirectoryPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + DirectoryName;
                string DestFilePath = basePath;

                // Means a directory with the name being attached has been found. In this case this loop will not end unless an unique
                //  Directory is found along with the relevant name addition.
                while (Directory.Exists(DestFilePath))
                {
                    i = i + 1;
                    // The suffix is always added to the base path, not stacked, so the candidates
                    // are "Mail(1)", "Mail(2)" and so on.
                    DestFilePath = basePath + "(" + i + ")";
                }

                // A count of zero means the plain name was free.
                if (i == 0)
                {
                    directoryName = DirectoryName;
                }
                else //There are already a few numbers of directory like this. Hence appending a new number to that
                {
                    directoryName = DirectoryName + "(" + i + ")";
                }

            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToPDFConvertor Class -> GetValidPathName() :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                DestinationDirectoryPath = null;
                DirectoryName = null;
            }
            return directoryName;
        }
        #endregion

        #region MIME View
        /// <summary>
        /// This function will format html tag like &lt; to &amp;lt;
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _FormatHtmlTag(string src)
        {
            src = src.Replace(@">", @"&gt;");
            src = src.Replace(@"<", @"&lt;");
            return src;
        }

        /// <summary>
        /// This function is used to if any tags is opened(like <META>) and not closed properly then it will Close it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ProcessTags(string html)
        {
            // The slash inserted before each matched tag's '>' turns "<meta x>" into "<meta x/>".
            string sp = "/";
            string st = html;
            int i = 0, ii = 0;
            try
            {
                if (string.IsNullOrEmpty(html))
                {
                    return html;
                }

                // Each pass finds the next "meta" in any case starting at ii, inserts "/" before
                // the following '>', and keeps in st the text from that '>' onward; the loop
                // continues while that text still contains uppercase "META".
                while (st.Contains("META"))
                {
                    i = html.IndexOf("meta", ii, StringComparison.OrdinalIgnoreCase);
                    ii = html.IndexOf(">", i, StringComparison.OrdinalIgnoreCase);
                    st = html.Substring(ii);
                    html = html.Insert(ii, sp);
                }

                // ii is not reset here, so the IMG search starts at the position where the META
                // pass stopped, or at 0 if no META tag was handled.
                st = html;
                while (st.Contains("IMG"))
                {
                    i = html.IndexOf("IMG", ii, StringComparison.OrdinalIgnoreCase);
                    ii = html.IndexOf(">", i, StringComparison.OrdinalIgnoreCase);
                    st = html.Substring(ii);
                    html = html.Insert(ii, sp);
                }
            }
            catch (Exception ex)
            {
                // An exception, such as IndexOf getting -1 as a start index when no further tag is
                // found, ends processing, and the text is returned with the slashes inserted so
                // far.
                MessageClass.ObjLogger.Error(ex.Message + "\n" + ex.StackTrace);
            }
            return html;
        }

        /// <summary>
        /// Renders only the message headers as a PDF: from the mail file loaded with MailBee when
        /// that file exists (its raw header text, or one name : value line per header when the raw
        /// text is empty), otherwise from the Mail item's TransportMessageHeader; if neither is
        /// available an empty string is still handed to the generator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConvertMIMEToPDF(string p_strMailFile, string p_strPDFFile, CreateParams p_objParams)
        {
            MailBee.Mime.MailMessage oMail = null;
            string htmlpath = null;
            HeaderCollection headers = null;
            StringBuilder sBuilder = null;
            FileStream pdfStream = null;
            byte[] pdfContent = null;
            NReco.PdfGenerator.HtmlToPdfConverter htmlToPdf = null;
            Mail objMail = null;
            try
            {
                // The HTML is passed straight to the converter, and this path in the temp folder
                // is only removed afterwards if a file already exists there.
                htmlpath = p_objParams.TempStorageFolderPath + Path.DirectorySeparatorChar + "MIME View.html"; ;
                sBuilder = new StringBuilder();
                // A direct cast throws InvalidCastException when the message item is not a Mail,
                // which the outer catch logs, and then no PDF is written.
                objMail = ((Mail)(p_objParams.objGenericMsgItem));

                if (!string.IsNullOrEmpty(p_strMailFile) && File.Exists(p_strMailFile))
                {
                    oMail = new MailMessage();
                    oMail.LoadMessage(p_strMailFile);

                    headers = oMail.Headers;

                    // The line breaks push the header text below the top of the first page.
                    sBuilder.Append(@"<html><font face=""Courier New,Arial"" size=4><br><br><br><br>");

                    sBuilder.Append("<b>Email Header:</b> <br>");
                    if (!string.IsNullOrEmpty(oMail.RawHeader))
                    {
                        // HtmlEncode escapes markup characters and the pre element keeps the raw
                        // header's line breaks and folding.
                        sBuilder.Append("<pre>" + System.Net.WebUtility.HtmlEncode(oMail.RawHeader) + " </pre>");
                    }
                    else
                    {
                        foreach (MailBee.Mime.Header h in headers)
                        {
                            // Fallback used when the raw header text is empty: each parsed header
                            // is written as name : value with angle brackets escaped.
                            sBuilder.Append(_FormatHtmlTag(h.Name) + " : " + _FormatHtmlTag(h.Value) + "<br>");
                        }
                    }

                    sBuilder.Append("</html>");
                }
                else if(objMail != null && !string.IsNullOrEmpty(objMail.TransportMessageHeader))
                {
                    sBuilder.Append(@"<html><font face=""Courier New,Arial"" size=4>");

                    sBuilder.Append("<b>Email Header:</b> <br>");
                    sBuilder.Append("<pre>" + System.Net.WebUtility.HtmlEncode(objMail.TransportMessageHeader) + " </pre>");

                    sBuilder.Append("</html>");
                }
                //Closing all the opened objects
                if (oMail != null)
                {
                    // The message is disposed as soon as the header text has been captured; the
                    // finally block only drops the reference.
                    oMail.Dispose();
                    oMail = null;
                }

                // ApplyPDFPageSettings supplies the configured converter, and GeneratePdf receives
                // the HTML, no cover page and the output file path.
                htmlToPdf = ApplyPDFPageSettings(p_objParams);
                htmlToPdf.GeneratePdf(sBuilder.ToString(), null, p_strPDFFile);

                try
                {
                    // A failed delete is ignored so cleanup cannot fail a conversion whose PDF has
                    // already been written.
                    if (File.Exists(htmlpath))
                    {
                        File.Delete(htmlpath);
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                // No result is returned, so the existence of the output file is the only sign that
                // this method succeeded.
                MessageClass.ObjLogger.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                if (oMail != null)
                {
                    oMail = null;
                }
                if (headers != null)
                {
                    headers.Clear();
                    headers = null;
                }
                if (sBuilder != null)
                {
                    sBuilder = null;
                }
                if (pdfStream != null)
                {
                    pdfStream.Close();
                    pdfStream = null;
                }
                if (pdfContent != null)
                {
                    pdfContent = null;
                }
                if (htmlToPdf != null)
                {
                    htmlToPdf = null;
                }
            }
        }

       
        #endregion

        /// <summary>
        /// Builds a PDF for SourceFilePath under a random name in a temp folder, through the
        /// optional MIME-view, attachment and native-attachment steps, then either watermarks it
        /// into the destination or copies it there under a free name; returns true only when that
        /// last step succeeds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool convertToPDF(string SourceFilePath, CreateParams objParams, out string SavedFilePath, bool p_diskFullInfo)
        {
            OptionStringParams objCreateOptionStrigParams = null;
            string cssFilePath;
            System.Random randnum;
            string TempStoragePath1 = "";
            String filePat = String.Empty;
            SavedFilePath = null;
            String DestinationFilePath = null;
            // The conversion format is passed to GetOptionStringForPDFFormat with the display
            // flags copied below.
            string ConversionFormat = "-c PDF";
            bool flag = true;

            try
            {
                // The destination is the folder with trailing separators trimmed plus the name
                // plus ".pdf", e.g. "D:\out\" and "Mail" give "D:\out\Mail.pdf".
                DestinationFilePath = objParams.DestinationFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + objParams.DestinationFileNameWithoutExtension + ".pdf";

                // A missing source returns false before any temp work; the finally block then sees
                // an empty TempStoragePath1 and deletes nothing.
                if (!File.Exists(SourceFilePath))
                {
                    MessageClass.ObjLogger.Error("Methods->convertToPDF :: " + MessageClass.ErrMsg_SourceFileDoesNotExists + " SourceFilePath: " + SourceFilePath);
                    return false;
                }

                cssFilePath = Path.Combine(getApplicationPath(), "mc.css");
                // mc.css is written into the application folder before the conversion steps run.
                createCSSFile(cssFilePath);
                if (File.Exists(cssFilePath))
                {
                    string cssParam = " -css \"" + cssFilePath + "\"";
                }
                randnum = new System.Random();

                // Without a caller temp folder the application's "Temp" subfolder is used, and
                // only that default folder is deleted in the finally block; a folder supplied by
                // the caller is left in place.
                if (string.IsNullOrEmpty(objParams.TempStorageFolderPath))
                {
                    TempStoragePath1 = Path.Combine(getApplicationPath(), "Temp");
                }
                else
                {
                    TempStoragePath1 = objParams.TempStorageFolderPath;
                }

                if (!Directory.Exists(TempStoragePath1))
                {
                    try
                    {
                        Directory.CreateDirectory(TempStoragePath1);
                    }
                    catch (IOException ex)
                    {
                        // (1 << 16) - 1 is 0xFFFF, which keeps the low 16 bits of the HRESULT,
                        // e.g. 0x80070070 gives 0x70 = 112; codes 112 and 39 call raiseEvent, and
                        // any other IO error here is ignored.
                        int errorCode = Marshal.GetHRForException(ex) & ((1 << 16) - 1);
                        if (errorCode == 112 || errorCode == 39)
                        {
                            raiseEvent();
                        }
                    }
                }
                // The temp PDF gets a random non-negative integer as its name, e.g.
                // "Temp\183746.pdf".
                filePat = Path.Combine(TempStoragePath1, randnum.Next() + ".pdf");
                objCreateOptionStrigParams = new OptionStringParams();
                objCreateOptionStrigParams.ConversionFormat = ConversionFormat;

                objCreateOptionStrigParams.ShowSender = objParams.ShowSender;
                objCreateOptionStrigParams.ShowReceiver = objParams.ShowReceiver;
                objCreateOptionStrigParams.ShowCC = objParams.ShowCC;
                objCreateOptionStrigParams.ShowSubject = objParams.ShowSubject;
                objCreateOptionStrigParams.ShowDate = objParams.ShowDate;
                objCreateOptionStrigParams.ShowAttachment = objParams.ShowAttachment;
                objCreateOptionStrigParams.ShowImages = objParams.ShowImages;
                objCreateOptionStrigParams.ShowRfcHeaders = objParams.ShowRfcHeaders;

                // Page layout and the separate-attachment-folder option are copied only when page
                // details exist; otherwise the option object keeps its defaults.
                if (objParams.pdfPageDetails != null)
                {
                    objCreateOptionStrigParams.Page_Orientation = objParams.pdfPageDetails.Paper_Orientation;
                    objCreateOptionStrigParams.Page_Size = objParams.pdfPageDetails.Paper_Size;
                    objCreateOptionStrigParams.Left_Margin = objParams.pdfPageDetails.Left_Margin;
                    objCreateOptionStrigParams.Right_Margin = objParams.pdfPageDetails.Right_Margin;
                    objCreateOptionStrigParams.Top_Margin = objParams.pdfPageDetails.Top_Margin;
                    objCreateOptionStrigParams.Bottom_Margin = objParams.pdfPageDetails.Bottom_Margin;
                    objCreateOptionStrigParams.CreateSeperateFoldForAttach = objParams.CreateSeperateFolderForAttachment;
                }

                GetOptionStringForPDFFormat(objCreateOptionStrigParams);


                // AppendMIMEView runs under m_objLock, so calls that share this lock run the
                // MIME-view step one at a time.
                lock (m_objLock)
                {
                    if (objParams.pdfPageDetails != null && objParams.pdfPageDetails.MIMEView)
                    {
                        filePat = AppendMIMEView(SourceFilePath, objParams, filePat);
                    }
                }
                

                if (objParams.pdfPageDetails != null)
                {
                    if (objParams.pdfPageDetails.AppendAttachtoPdf)
                    {
                        // filePat is passed by ref so appendAttachmentsToPDF can replace it with
                        // the path of the merged file.
                        appendAttachmentsToPDF(objParams, ref filePat);
                    }
                    if (objParams.pdfPageDetails.SaveAttachNativeFormat)
                    {
                        // Saving attachments in their native format is given the current PDF path
                        // but cannot change it.
                        saveAttachInNativeFormat(objParams, SourceFilePath, filePat);
                    }
                }

                // If none of the steps produced a file at filePat the method returns false; the
                // finally block still removes the default temp folder.
                if (!File.Exists(filePat))
                {
                    return false;
                }

                // The destination's parent folder is created when missing.
                string destiDirPath = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf(Path.DirectorySeparatorChar));

                try
                {
                    if (!Directory.Exists(destiDirPath))
                    {
                        //If directory is not present create directory
                        Directory.CreateDirectory(destiDirPath);
                    }
                }
                catch (IOException ex)
                {
                    // Disk-related codes call raiseEvent; other IO errors leave the folder
                    // missing, and the later copy then fails and returns false.
                    int errorCode = Marshal.GetHRForException(ex) & ((1 << 16) - 1);
                    if (errorCode == 112 || errorCode == 39)
                    {
                        raiseEvent();
                    }
                }
                catch (Exception)
                {
                    // Any other failure, such as an over-long path, falls back to the issue path
                    // that ProcessLongPath stored: a directory is created there and the PDF takes
                    // the destination's file name inside it; if that creation throws, the outer
                    // catches handle it.
                    destiDirPath = MessageClass.IssueFilePath; 
                    Directory.CreateDirectory(destiDirPath);
                    destiDirPath = destiDirPath + Path.DirectorySeparatorChar + Path.GetFileName(DestinationFilePath);
                    DestinationFilePath = destiDirPath;
                }

                // The watermark step writes from the temp PDF straight to the destination path,
                // without looking for a free name and without setting SavedFilePath.
                if (objParams.watermarkDetails != null)
                {
                    objParams.watermarkDetails.sourcePath = filePat;
                    objParams.watermarkDetails.destinationPath = DestinationFilePath;
                    flag = AddWatermark(objParams.watermarkDetails);
                }
                else
                {
                    bool saveAttachInNativeFormat = false;
                    if (objParams.pdfPageDetails != null)
                    {
                        saveAttachInNativeFormat = objParams.pdfPageDetails.SaveAttachNativeFormat;
                    }
                    // A free name is chosen so an existing PDF is not overwritten, with the
                    // native-attachment flag passed along.
                    string newFilePath = GetNewFilePathIfFileAlreadyExists(DestinationFilePath, saveAttachInNativeFormat);
                    flag = false;
                    // The loop runs at most once because every branch breaks; when p_diskFullInfo
                    // is false nothing is copied and the result stays false.
                    while (p_diskFullInfo)
                    {
                        try
                        {
                            File.Copy(filePat, newFilePath, true);
                            flag = true;
                            SavedFilePath = newFilePath;
                            break;
                        }
                        catch (Exception ex)
                        {
                            // A full disk is recognised by this message text; it calls raiseEvent,
                            // and like any other copy error it returns false.
                            if (ex.Message.Contains("There is not enough space on the disk"))
                            {
                                raiseEvent();
                                flag = false;
                                break;
                            }
                            else
                            {
                                flag = false;
                                break;
                            }
                        }

                    }
                }
                // The temp PDF is removed after the copy; early returns above skip this, leaving
                // removal to the temp-folder cleanup.
                if (File.Exists(filePat))
                {
                    File.Delete(filePat);
                }
            }
            catch (IOException ex)
            {
                // An IOException from the main body is logged, disk codes call raiseEvent, and
                // then the free space on the destination drive is checked.
                MessageClass.ObjLogger.Error("Methods->convertToPDF:: Message: '" + ex.Message + "'");
                flag = false;
                int errorCode = Marshal.GetHRForException(ex) & ((1 << 16) - 1);
                if (errorCode == 112 || errorCode == 39)
                {
                    raiseEvent();
                    flag = false;
                }
                DriveInfo Drive = new DriveInfo(@Path.GetPathRoot(@DestinationFilePath));

                // 1048576 bytes is one MiB, so the retry path runs below 10 MiB free, e.g.
                // 5,242,880 bytes gives 5.
                if (((Drive.AvailableFreeSpace / 1048576L) < 10))
                {
                    // raiseEvent runs on its own thread while this thread blocks on m_objAutoReset
                    // until other code sets it; the output step is then tried once more.
                    Thread rasingEvent = new Thread(raiseEvent);
                    rasingEvent.Start();
                    m_objAutoReset.WaitOne();
                    if (objParams != null && objParams.watermarkDetails != null)
                    {
                        objParams.watermarkDetails.sourcePath = filePat;
                        objParams.watermarkDetails.destinationPath = DestinationFilePath;
                        flag = AddWatermark(objParams.watermarkDetails);
                    }
                    else
                    {
                        // This retry copies regardless of p_diskFullInfo, and a failure is only
                        // logged, leaving the result false.
                        try
                        {
                            bool saveAttachInNativeFormat = false;
                            if (objParams.pdfPageDetails != null)
                            {
                                saveAttachInNativeFormat = objParams.pdfPageDetails.SaveAttachNativeFormat;
                            }
                            string newFilePath = GetNewFilePathIfFileAlreadyExists(DestinationFilePath, saveAttachInNativeFormat);
                            File.Copy(filePat, newFilePath, true);
                            SavedFilePath = newFilePath;
                            flag = true;
                        }
                        catch (Exception ex1)
                        {
                            MessageClass.ObjLogger.Error("PDFManager Class -> ConvertFileToPDF :: " + ex1.Message);
                            MessageClass.ObjLogger.Error("Stack Strace :: " + ex1.StackTrace);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any non-IO exception returns false; the finally block still runs.
                MessageClass.ObjLogger.Error("PDFManager Class -> ConvertFileToPDF :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
                return false;
            }
            finally
            {
                try
                {
                    if (string.IsNullOrEmpty(objParams.TempStorageFolderPath))
                    {
                        if (Directory.Exists(TempStoragePath1))
                        {
                            // Failures while deleting the default temp folder are ignored so they
                            // cannot change the result.
                            Directory.Delete(TempStoragePath1, true);
                        }
                    }
                }
                catch
                {
                }
                objParams = null;
            }
            return flag;
        }

        
        #region Convert To PDF

        /// <summary>
        /// This function is used to convert   converts email to pdf format 
        /// </summary>
        /// <param name="SourceFilePath">source email</param>
        /// <param name="objParam">Input Params</param>
        /// <param name="SavedFilePath">Place where saved file has to be placed</param>
        /// <returns> Returns true if successfully converted file else false</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ConvertEmailToPDF(string SourceFilePath, CreateParams objParam, out string SavedFilePath, bool p_diskFullInfo)
        {
            // Turns the message into a PDF inside a fresh temp subfolder: HtmlWriter2 prepares the
            // item, HTMLToPDFromHtmlString renders objParam.HtmlContent, then the MIME view,
            // attachments and Bates numbers may each replace the working file before it is copied
            // to a free name at the destination.
            string SourceHTML = string.Empty;
            // The caller's base temp path is read before objParam.TempStorageFolderPath is
            // replaced by the per-call subfolder, which the called methods then use; the property
            // is not restored afterwards.
            string TempStoragePath = objParam.TempStorageFolderPath;
            string TargetPDF = string.Empty;
            SavedFilePath = string.Empty;
            bool flag = false;
            string TempStoragePath1 = string.Empty;
            string HtmlContent = string.Empty;
            string filePath = string.Empty;
            Folder objFolder = null;
            System.Random randnum = null;
            List<string> lstAttachments = new List<string>();

            CreateWriterParams createWriterParams = new CreateWriterParams();
            createWriterParams.objMode = Mode.Native;
            // The writer is created before the try, so an exception thrown by the factory reaches
            // the caller instead of being logged.
            HtmlWriter2.HtmlWriter2 objHtmlWriter = (HtmlWriter2.HtmlWriter2)new HtmlWriter2.HTMLWriter2Factory().CreateInstance(createWriterParams);
            try
            {
                randnum = new System.Random();
                //Getting temporary Sub Folder 
                TempStoragePath1 = TempStoragePath + "(" + randnum.Next() + ")";

                objParam.TempStorageFolderPath = null;
                objParam.TempStorageFolderPath = TempStoragePath1;

                // File.Exists is false for a directory path, so creation is attempted here;
                // creating a directory that already exists is a no-op.
                if (!File.Exists(TempStoragePath1))
                {
                    try
                    {
                        Directory.CreateDirectory(TempStoragePath1);
                    }
                    catch (IOException ex)
                    {
                        int errorCode = Marshal.GetHRForException(ex) & ((1 << 16) - 1);
                        if (errorCode == 112 || errorCode == 39)
                        {
                            raiseEvent();
                        }
                    }
                }
                if (string.IsNullOrEmpty(objParam.TempStorageFolderPath))
                {
                    TempStoragePath1 = Path.Combine(getApplicationPath(), "Temp");
                }
                else
                {
                    TempStoragePath1 = objParam.TempStorageFolderPath;
                }
                // The second existence check does not create anything when the folder is already
                // there.
                if (!Directory.Exists(TempStoragePath1))
                {
                    try
                    {
                        Directory.CreateDirectory(TempStoragePath1);
                    }
                    catch (IOException ex)
                    {
                        int errorCode = Marshal.GetHRForException(ex) & ((1 << 16) - 1);
                        if (errorCode == 112 || errorCode == 39)
                        {
                            raiseEvent();
                        }
                    }
                }

                // The target path is built the same way as in convertToPDF: trimmed folder plus
                // name plus ".pdf".
                TargetPDF = objParam.DestinationFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + objParam.DestinationFileNameWithoutExtension + ".pdf";


                objHtmlWriter.AddItem(objFolder, objParam);

                if (objParam.HtmlContent != null)
                {
                    // When HtmlContent is present it becomes the working PDF in filePath and is
                    // then cleared to drop the string; without it filePath stays empty and flag
                    // stays false.
                    flag = HTMLToPDFromHtmlString(objParam.HtmlContent, objParam, out filePath);
                    objParam.HtmlContent = null;
                }
                if (objParam.pdfPageDetails != null)
                {
                    if (objParam.pdfPageDetails.MIMEView)
                    {
                        // The MIME view is appended to the working file and may return a new path.
                        filePath = AppendMIMEView(SourceFilePath, objParam, filePath);
                    }
                }

                //Attach attachments
                if (objParam.objGenericMsgItem.Attachments != null && objParam.objGenericMsgItem.Attachments.Count > 0)
                {
                    // Attachments are processed only when the list is non-empty; the returned path
                    // becomes the working file.
                    filePath = AttachAttachmnts(filePath, objParam, filePath);
                }



                if (objParam.pdfPageDetails != null)
                {
                    if (objParam.pdfPageDetails.BatesNumbering)
                    {
                        // GeneratePdfBates returns null on failure, which makes the existence
                        // check below return false.
                        filePath = GeneratePdfBates(filePath, objParam);
                    }
                }

                if (!File.Exists(filePath))
                {
                    return false;
                }

                string LongPath = TargetPDF.Substring(0, TargetPDF.LastIndexOf(Path.DirectorySeparatorChar));
                try
                {
                    if (!Directory.Exists(LongPath))
                    {
                        try
                        {
                            Directory.CreateDirectory(LongPath);
                        }
                        catch (IOException ex)
                        {
                            int errorCode = Marshal.GetHRForException(ex) & ((1 << 16) - 1);
                            if (errorCode == 112 || errorCode == 39)
                            {
                                raiseEvent();
                            }
                        }
                    }
                }
                catch (Exception)
                {                    
                    // Only non-IO failures reach this fallback, since IOExceptions are caught
                    // inside; the PDF goes under a directory created at the stored issue path.
                    LongPath = MessageClass.IssueFilePath;
                    Directory.CreateDirectory(LongPath);
                    LongPath = LongPath + Path.DirectorySeparatorChar + Path.GetFileName(TargetPDF);
                    TargetPDF = LongPath;
                }
                // Watermarking is not applied here; when watermarkDetails is set nothing is copied
                // and the result is whatever the HTML conversion returned.
                if (objParam.watermarkDetails == null)
                {
                    string newFilePath = GetNewFilePathIfFileAlreadyExists(TargetPDF, false);
                    flag = false;
                    // Runs at most once, as every branch breaks; with p_diskFullInfo false nothing
                    // is copied and the method returns false.
                    while (p_diskFullInfo)
                    {
                        try
                        {
                            File.Copy(filePath, newFilePath, true);
                            flag = true;
                            SavedFilePath = newFilePath;
                            break;
                        }
                        catch (Exception ex)
                        {
                            if (ex.Message.Contains("There is not enough space on the disk"))
                            {
                                raiseEvent();
                                flag = false;
                                break;
                            }
                            else
                            {
                                MessageClass.ObjLogger.Error("PDFMethodClass ->ConvertEmailToPDF", ex);
                                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
                                flag = false;
                                break;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("PDFMethodClass ->ConvertEmailToPDF", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
                flag = false;
            }
            finally
            {
                try
                {
                    // The per-call subfolder is deleted, and a folder that cannot be deleted is
                    // queued once in m_DeleteFilePaths.
                    if (!string.IsNullOrEmpty(objParam.TempStorageFolderPath))
                    {
                        if (Directory.Exists(TempStoragePath1))
                        {
                            try
                            {
                                Directory.Delete(TempStoragePath1, true);
                            }
                            catch (Exception)
                            {
                                if (!m_DeleteFilePaths.Contains(TempStoragePath1))
                                {
                                    m_DeleteFilePaths.Add(TempStoragePath1);
                                }
                            }
                        }
                        // If the folder survives, sibling folders are swept by prefix:
                        // "C:\Temp(12345)" gives parent "C:" and prefix "Temp(", and every
                        // directory in the parent whose full path contains that prefix is deleted,
                        // including leftovers from earlier calls; failures queue this call's own
                        // folder.
                        if (Directory.Exists(TempStoragePath1))
                        {
                            string parentDir = TempStoragePath1.Substring(0, TempStoragePath1.LastIndexOf(Path.DirectorySeparatorChar));
                            string str1 = TempStoragePath1.Remove(0, TempStoragePath1.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                            str1 = str1.Substring(0, str1.LastIndexOf("(")); 
                            str1 += "(";
                            string[] strArray = Directory.GetDirectories(parentDir);
                            for (int i = 0; i < strArray.Length; i++)
                            {
                                try
                                {
                                    if (strArray[i].Contains(str1))
                                    {
                                        Directory.Delete(strArray[i], true);
                                    }
                                }
                                catch (Exception)
                                {
                                    if (!m_DeleteFilePaths.Contains(TempStoragePath1))
                                    {
                                        m_DeleteFilePaths.Add(TempStoragePath1);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageClass.ObjLogger.Error("PDFMethodClass ->ConvertEmailToPDF :: While deleting Temp Folder", ex);
                }
                objParam = null;
                if (oMail != null)
                {
                    oMail.Dispose();
                }
            }

            return flag;
        }
        #endregion


        #region Util Methods

        /// <summary>
        /// Generates a pdf file with the bates path number
        /// </summary>
        /// <param name="OutPdfPath"></param>
        /// <param name="objParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GeneratePdfBates(string OutPdfPath, CreateParams objParam)
        {
            // Returns the path of the Bates-stamped temp PDF, or null when no Bates settings exist
            // or any step throws.
            string StoragePath = null;
            System.Random randnum = null;
            FileStream sourceFileStream = null;
            try
            {
                long batesNumber = 0;
                long batesNumberForFile = 0;
                if (objParam.pdfPageDetails.PdfBatesNum != null)
                {
                    // Convert.ToInt32 turns a null string into 0 and throws on non-numeric or
                    // out-of-range text, which ends the method with null.
                    batesNumber = Convert.ToInt32(objParam.pdfPageDetails.PdfBatesNum.BatesStartNo);
                    batesNumberForFile = Convert.ToInt32(objParam.pdfPageDetails.PdfBatesNum.BatesStartNoForFile);
                    string updatedBatesNo = null;
                    // batesNumber is passed by ref so the value left after stamping can be stored
                    // as the next start number.
                    byte[] batesPdfContent = writeBatesNumber(OutPdfPath, ref batesNumber,
                        batesNumberForFile, out updatedBatesNo, objParam);
                    // With both start and increment set, the start number is replaced by the value
                    // left after stamping, e.g. if writeBatesNumber leaves batesNumber at 103,
                    // BatesStartNo becomes "103"; the Int64 conversions throw on non-numeric text,
                    // which discards the stamped content.
                    if (!string.IsNullOrEmpty(objParam.pdfPageDetails.PdfBatesNum.BatesStartNo) && !string.IsNullOrEmpty(objParam.pdfPageDetails.PdfBatesNum.IncrementedBy))
                    {
                        long BatesStartNo = Convert.ToInt64(objParam.pdfPageDetails.PdfBatesNum.BatesStartNo);
                        long IncrementedBy = Convert.ToInt64(objParam.pdfPageDetails.PdfBatesNum.IncrementedBy);
                        objParam.pdfPageDetails.PdfBatesNum.BatesStartNo = batesNumber.ToString();
                    }
                    randnum = new System.Random();
                    string batesFilePath = objParam.TempStorageFolderPath + Path.DirectorySeparatorChar + randnum.Next() + ".pdf";
                    // CreateNew throws if a file with that random name already exists, which the
                    // catch turns into a null result.
                    sourceFileStream = new System.IO.FileStream(batesFilePath, System.IO.FileMode.CreateNew);
                    sourceFileStream.Write(batesPdfContent, 0, batesPdfContent.Length);
                    sourceFileStream.Close();
                    StoragePath = batesFilePath;
                }
            }
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("Methods->GeneratePdfBates :: ", e);
                MessageClass.ObjLogger.Error("Stack Strace :: " + e.StackTrace);
            }
            finally
            {
                // Disposing in finally closes the stream when the write throws; after the normal
                // Close it has no further effect.
                if (sourceFileStream != null)
                    sourceFileStream.Dispose();
            }
            return StoragePath;
        }
        #endregion
    }
}
