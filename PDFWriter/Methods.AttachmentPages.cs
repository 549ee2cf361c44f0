/*
 * Turns a message's attachments into PDF pages that follow a main PDF, and embeds the attachments
 * it cannot turn into pages as file attachments inside that PDF. AppendAttach first takes
 * attachments from the message's EML file, from the Mail object, or from the files beside the main
 * PDF, and writes them into the temp folder. It then sends each one by extension to a converter:
 * UseOffice, ConvertImgToPDF, or the email-to-HTML-to-PDF helpers. It collects the PDFs it gets in
 * order and merges them into one randomly named file. AttachUnappendableItemToPdf then embeds
 * whatever attachment files are still on disk. Intermediate files are deleted as soon as they are
 * used.
 */
namespace PDFWriter
{
    using TORTEZA;
    using TORTEZA.MessagingHelper;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.Writer;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    internal partial class Methods
    {

        /// <summary>
        /// Returns the path of the final PDF in the temp folder, or null when an exception reaches
        /// the outer handler. The main PDF goes first in the merge, so the attachment pages follow
        /// the message body. The main PDF is also deleted at the end, together with every other
        /// intermediate PDF in _FileList.
        /// </summary>
        private string AppendAttach(bool p_blIsEmbeded, string p_strPDFPath, CreateParams p_objParams)
        {
            string[] f_strAttachs = null;
            string _strOutputFile = null;
            string _strFinalOutputFile = null;
            string[] _strAttachmentName = null;

            // Holds the PDFs to merge, in merge order: the main PDF first, then one per converted
            // attachment in attachment order.
            ArrayList _objAttachmentsFromEML = new ArrayList();
            List<string> _FileList = new List<string>();
            string _ext;
            string tempName;
            ConvertToPDF objConvert = null;

            FileInfo o_Fileinfo = null;
            // One UseOffice instance serves every Office conversion in the loop. It is disposed
            // once, after the merge, or in finally if something fails.
            SautinSoft.UseOffice oUseOff = new SautinSoft.UseOffice();

            Mail objMail = null;
            oUseOff.Serial = "YOUR-USEOFFICE-SERIAL";
            // Refilled for each attachment by SetPgStyleAndPaperOrintation and assigned to
            // oUseOff.PageStyle before each Office conversion.
            SautinSoft.UseOffice.CPageStyle pgStyle = new SautinSoft.UseOffice.CPageStyle();
            MailManipulator objEMLHelper = null;
            try
            {
                // A null or empty main path is not listed, so only attachment PDFs get merged.
                if (!string.IsNullOrEmpty(p_strPDFPath))
                    _FileList.Add(p_strPDFPath);

                if (p_objParams.objGenericMsgItem != null)
                {
                    // objGenericMsgItem must be a Mail; any other type throws here, and the outer
                    // handler makes the method return null.
                    objMail = (Mail)p_objParams.objGenericMsgItem;
                    if (!string.IsNullOrEmpty(objMail.Subject))
                        tempName = objMail.Subject;
                }
                tempName = Path.GetFileNameWithoutExtension(p_strPDFPath);
                // Temp folder with a trailing separator; the converted PDF for each attachment is
                // named from it further down.
                _strOutputFile = p_objParams.TempStorageFolderPath
                    + Path.DirectorySeparatorChar;

                // The attachments come from one of three sources, checked in this order: the EML
                // file named on the Mail, then Mail.Attachments, then every file in the main PDF's
                // folder.
                if (objMail != null && !string.IsNullOrEmpty(objMail.m_strEMLFilePath))
                {
                    objEMLHelper = new MailManipulator();
                    _objAttachmentsFromEML = objEMLHelper.GetAttachmentFromEml(objMail.m_strEMLFilePath);
                    // Sized to the attachment count. A slot stays null when the attachment has no
                    // data or fails before its path is recorded, and the main loop skips null
                    // slots.
                    f_strAttachs = new string[_objAttachmentsFromEML.Count];
                    for (int i = 0; i < _objAttachmentsFromEML.Count; i++)
                    {
                        // Any exception for a single attachment is swallowed, so the remaining
                        // attachments are still written.
                        Attachment attach = null;
                        try
                        {
                            attach = (Attachment)_objAttachmentsFromEML[i];
                            // Attachments whose AsArray is null get no file and no slot value.
                            if (attach.AsArray != null)
                            {
                                string AttachName = Path.GetFileName(attach.FileName);
                                // A name without a dot gets attach.Extension appended as given. An
                                // embedded message also gets ".eml", which later sends it through
                                // the email branch. Example: an embedded message named "note"
                                // becomes "note" + Extension + ".eml".
                                if (AttachName.LastIndexOf('.') == -1)
                                    AttachName = AttachName + attach.Extension;
                                if (attach.IsEmbeded) AttachName = AttachName + ".eml";
                                string filename = p_objParams.TempStorageFolderPath + Path.DirectorySeparatorChar + AttachName;
                                // If that name already exists in the temp folder, for example a
                                // second "image.png", GetNewFileName supplies another name in the
                                // same folder.
                                if (File.Exists(filename))
                                { filename = p_objParams.TempStorageFolderPath + Path.DirectorySeparatorChar + GetNewFileName(filename, false); }
                                // The path is recorded before any bytes are written, so if the
                                // write fails afterwards the slot still holds the path.
                                f_strAttachs[i] = filename;
                                {
                                    // FileMode.Create truncates any existing file. When
                                    // GetAttachmentBytes returns null, the file is left empty.
                                    FileStream objfs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                                    byte[] bt = GetAttachmentBytes(attach, p_objParams.TempStorageFolderPath);
                                    if (bt != null) objfs.Write(bt, 0, bt.Length);
                                    objfs.Close(); objfs = null;
                                }
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
                else if (objMail != null && objMail.Attachments.Count > 0)
                {
                    // Same steps as the EML branch, but the attachments are read from
                    // Mail.Attachments.
                    f_strAttachs = new string[objMail.Attachments.Count];
                    for (int i = 0; i < objMail.Attachments.Count; i++)
                    {
                        Attachment attach = null;
                        try
                        {
                            attach = (Attachment)objMail.Attachments[i];
                            if (attach.AsArray != null)
                            {
                                string AttachName = Path.GetFileName(attach.FileName);
                                if (AttachName.LastIndexOf('.') == -1)
                                    AttachName = AttachName + attach.Extension;
                                if (attach.IsEmbeded) AttachName = AttachName + ".eml";
                                string filename = p_objParams.TempStorageFolderPath + Path.DirectorySeparatorChar + AttachName;
                                if (File.Exists(filename))
                                { filename = p_objParams.TempStorageFolderPath + Path.DirectorySeparatorChar + GetNewFileName(filename, false); }
                                f_strAttachs[i] = filename;
                                {
                                    FileStream objfs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                                    byte[] bt = GetAttachmentBytes(attach, p_objParams.TempStorageFolderPath);
                                    if (bt != null) objfs.Write(bt, 0, bt.Length);
                                    objfs.Close(); objfs = null;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                    f_strAttachs =
                        Directory.GetFiles(Path.GetDirectoryName(p_strPDFPath));
                // In the folder case the list includes the main PDF itself, which the exact path
                // comparison below skips. A null p_strPDFPath makes Directory.GetFiles throw, and
                // the method then returns null.
                foreach (string _strAttachment in f_strAttachs)
                {
                    // Skips empty slots, the main PDF, and any file whose base name ends with
                    // "_MIME_View" in any letter case.
                    if (_strAttachment == null || _strAttachment.Equals(p_strPDFPath) ||
                        Path.GetFileNameWithoutExtension(_strAttachment)
                            .EndsWith("_MIME_View", StringComparison.OrdinalIgnoreCase))
                        continue;
                    try
                    {
                        // The page size and orientation are recomputed from p_objParams for each
                        // attachment before any converter uses pgStyle.
                        SetPgStyleAndPaperOrintation(p_objParams, ref pgStyle);
                        if (!string.IsNullOrEmpty(_strAttachment))
                        { o_Fileinfo = new FileInfo(_strAttachment); }
                        tempName = Path.GetFileNameWithoutExtension(_strAttachment);
                        // Example: a 130-character base name is cut to its first 100 characters
                        // before invalid characters are removed.
                        if (tempName.Length > 100)
                            tempName = tempName.Substring(0, 100);
                        tempName = RemoveInvalidCharsFromFileName(tempName);

                        _ext = System.IO.Path.GetExtension(_strAttachment);
                        // Output path for this attachment's converted PDF: the temp folder, the
                        // cleaned base name, and MessageClass.FileExtension.
                        string _strAttachmentName_L = _strOutputFile + tempName
                          + MessageClass.FileExtension;
                        // .eml and .msg attachments are rendered to HTML and then to PDF. The
                        // switch below has no case for them, so nothing else is done with them.
                        if ((_ext.EndsWith(".eml", StringComparison.OrdinalIgnoreCase) || _ext.EndsWith(".msg", StringComparison.OrdinalIgnoreCase)))
                        {
                            string message;
                            string strPdfFile = null;
                            // The original is deleted only when HTML generation succeeds, whether
                            // or not the PDF step succeeds. If HTML generation fails the file
                            // stays on disk, but AttachUnappendableItemToPdf never embeds .eml or
                            // .msg files.
                            if ((_GenerateHtmlForEmail(out message, _strAttachment, p_objParams, p_objParams.TempStorageFolderPath, true)))
                            {
                                if (HTMLToPDFromHtmlString(message, p_objParams, out strPdfFile))
                                {
                                    _FileList.Add(strPdfFile);
                                }
                                try
                                {
                                    File.Delete(_strAttachment);
                                }
                                catch
                                {
                                }
                            }
                        }

                        // Equivalent to Length <= 5242880. Example: a file of exactly 5242880
                        // bytes is converted, while one of 5242881 bytes is left for embedding. A
                        // missing FileInfo also counts as outside the limit.
                        bool IsWithinSizeLimit = o_Fileinfo != null
                            && !(o_Fileinfo.Length >= 5242880
                                && o_Fileinfo.Length != 5242880);
                        if (IsWithinSizeLimit)
                        {
                            // Extensions with no case here are left on disk untouched, and
                            // AttachUnappendableItemToPdf embeds them.
                            switch (_ext.ToLower())
                            {
                                case ".accdb":
                                    oUseOff.PageStyle = pgStyle;
                                    // A return value of 1 is treated as failure: the error is
                                    // logged and the file stays undeleted.
                                    // AttachUnappendableItemToPdf embeds files of these types only
                                    // when they exceed 5242880 bytes, so a smaller file left here
                                    // is neither converted nor embedded.
                                    if (oUseOff.InitAccess() == 1)
                                    {
                                        if (MessageClass.ObjLogger.IsErrorEnabled)
                                            MessageClass.ObjLogger.Error("Can't load MS Word® library in memory ");
                                        break;
                                    }
                                    oUseOff.ConvertFile(_strAttachment, _strAttachmentName_L,
                                        SautinSoft.UseOffice.eDirection.ACCESS_to_PDF);
                                    oUseOff.CloseAccess();
                                    // Only an output file that was actually produced is merged.
                                    if (File.Exists(_strAttachmentName_L))
                                    {
                                        _FileList.Add(_strAttachmentName_L);
                                    }
                                    try
                                    {
                                        // The source is deleted after each conversion attempt,
                                        // whether or not output appeared, so the embedding pass
                                        // will not find it.
                                        File.Delete(_strAttachment);
                                    }
                                    catch { }
                                    break;
                                case ".rtf":
                                    oUseOff.PageStyle = pgStyle;
                                    if (oUseOff.InitOffice() == 1)
                                    {
                                        if (MessageClass.ObjLogger.IsErrorEnabled)
                                            MessageClass.ObjLogger.Error("Can't load MS Word® library in memory ");
                                        break;
                                    }
                                    oUseOff.ConvertFile(_strAttachment, _strAttachmentName_L,
                                        SautinSoft.UseOffice.eDirection.RTF_to_PDF);
                                    oUseOff.CloseOffice();
                                    if (File.Exists(_strAttachmentName_L))
                                    {
                                        _FileList.Add(_strAttachmentName_L);
                                    }
                                    try
                                    {
                                        File.Delete(_strAttachment);
                                    }
                                    catch { }
                                    break;
                                case ".doc":
                                    oUseOff.PageStyle = pgStyle;
                                    if (oUseOff.InitWord() == 1)
                                    {
                                        if (MessageClass.ObjLogger.IsErrorEnabled)
                                            MessageClass.ObjLogger.Error("Can't load MS Word® library in memory ");
                                        break;
                                    }
                                    oUseOff.ConvertFile(_strAttachment, _strAttachmentName_L,
                                        SautinSoft.UseOffice.eDirection.DOC_to_PDF);
                                    oUseOff.CloseWord();
                                    if (File.Exists(_strAttachmentName_L))
                                    {
                                        _FileList.Add(_strAttachmentName_L);
                                    }
                                    try
                                    {
                                        File.Delete(_strAttachment);
                                    }
                                    catch { }
                                    break;
                                case ".docx":
                                    oUseOff.PageStyle = pgStyle;
                                    if (oUseOff.InitWord() == 1)
                                    {
                                        if (MessageClass.ObjLogger.IsErrorEnabled)
                                            MessageClass.ObjLogger.Error("Can't load MS Word® library in memory ");
                                        break;
                                    }
                                    oUseOff.ConvertFile(_strAttachment, _strAttachmentName_L,
                                        SautinSoft.UseOffice.eDirection.DOCX_to_PDF);
                                    oUseOff.CloseWord();
                                    if (File.Exists(_strAttachmentName_L))
                                    {
                                        _FileList.Add(_strAttachmentName_L);
                                    }
                                    try
                                    {
                                        File.Delete(_strAttachment);
                                    }
                                    catch { }
                                    break;
                                case ".ppt":
                                case ".pptx":
                                    // .ppt and .pptx share this path; the ternary below picks the
                                    // conversion direction from the extension.
                                    oUseOff.PageStyle = pgStyle;
                                    if (oUseOff.InitPowerPoint() == 1)
                                    {
                                        if (MessageClass.ObjLogger.IsErrorEnabled)
                                            MessageClass.ObjLogger.Error("Can't load MS Powerpoint® library in memory ");
                                        break;
                                    }
                                    oUseOff.ConvertFile(_strAttachment, _strAttachmentName_L,
                                        _ext.ToLower() == ".ppt"
                                            ? SautinSoft.UseOffice.eDirection.PPT_to_PDF
                                            : SautinSoft.UseOffice.eDirection.PPTX_to_PDF);
                                    oUseOff.ClosePowerPoint();
                                    // After closing, UseOffice is asked to end any remaining
                                    // processes named POWERPNT before the next attachment.
                                    oUseOff.KillProcesses("POWERPNT");
                                    if (File.Exists(_strAttachmentName_L))
                                    {
                                        _FileList.Add(_strAttachmentName_L);
                                    }
                                    try
                                    {
                                        File.Delete(_strAttachment);
                                    }
                                    catch { }
                                    break;
                                case ".xls":
                                case ".xlsx":
                                    oUseOff.PageStyle = pgStyle;
                                    if (oUseOff.InitExcel() == 1)
                                    {
                                        if (MessageClass.ObjLogger.IsErrorEnabled)
                                            MessageClass.ObjLogger.Error("Can't load MS Excel® library in memory ");
                                        break;
                                    }
                                    oUseOff.ConvertFile(_strAttachment, _strAttachmentName_L,
                                        _ext.ToLower() == ".xls"
                                            ? SautinSoft.UseOffice.eDirection.XLS_to_PDF
                                            : SautinSoft.UseOffice.eDirection.XLSX_to_PDF);
                                    oUseOff.CloseExcel();
                                    // Same cleanup as the PowerPoint case, for processes named
                                    // EXCEL.
                                    oUseOff.KillProcesses("EXCEL");
                                    _FileList.Add(_strAttachmentName_L);
                                    try
                                    {
                                        File.Delete(_strAttachment);
                                    }
                                    catch { }
                                    break;
                                // Text conversion runs without an Init call beforehand;
                                // CloseOffice is called afterwards.
                                case ".txt":
                                    oUseOff.PageStyle = pgStyle;
                                    oUseOff.ConvertFile(_strAttachment, _strAttachmentName_L,
                                        SautinSoft.UseOffice.eDirection.TEXT_to_PDF);
                                    if (File.Exists(_strAttachmentName_L))
                                    {
                                        _FileList.Add(_strAttachmentName_L);
                                    }
                                    oUseOff.CloseOffice();
                                    try
                                    {
                                        File.Delete(_strAttachment);
                                    }
                                    catch { }
                                    break;
                                case ".jpg":
                                case ".jpeg":
                                case ".gif":
                                case ".png":
                                case ".bmp":
                                case ".tif":
                                case ".tiff":
                                case ".dib":
                                    // Images get their own page, sized with the same page size
                                    // setting; see ConvertImgToPDF.
                                    ConvertImgToPDF(_strAttachment,
                                        _strAttachmentName_L, p_objParams);
                                    if (File.Exists(_strAttachmentName_L))
                                    {
                                        _FileList.Add(_strAttachmentName_L);
                                    }
                                    try
                                    {
                                        File.Delete(_strAttachment);
                                    }
                                    catch { }
                                    break;
                                // Adds the output path built from the attachment's name, and the
                                // attachment file is not deleted. A PDF attachment within the size
                                // limit therefore stays on disk, and the embedding pass skips it
                                // because of its size.
                                case ".pdf":
                                    _FileList.Add(_strAttachmentName_L);
                                    break;
                            }
                        }

                    }
                    catch (Exception oExcp)
                    {
                        // The failure is logged with its stack trace, and the loop moves on to the
                        // next attachment.
                        MessageClass.ObjLogger.Error("In loop\n" + oExcp.Message + "\n"
                             + oExcp.StackTrace);
                    }
                    // Cleared so that the size check for the next attachment cannot use this
                    // attachment's FileInfo.
                    o_Fileinfo = null;
                }
                // The merged file gets a random integer name in the temp folder.
                _strFinalOutputFile = p_objParams.TempStorageFolderPath
        + Path.DirectorySeparatorChar
        + new Random().Next()
        + MessageClass.FileExtension;

                objConvert = new ConvertToPDF();
                // Merges the listed PDFs in list order into the final file.
                objConvert.Merge(_FileList, _strFinalOutputFile);


                // The path changes to the stamped copy only if at least one file gets embedded;
                // otherwise the merged path comes back unchanged.
                _strFinalOutputFile = AttachUnappendableItemToPdf(f_strAttachs, p_objParams, _strFinalOutputFile);
                // Deletes every intermediate, including the main PDF p_strPDFPath. The final file
                // is not in _FileList, so it survives.
                foreach (string _strAttachTODel in _FileList)
                {
                    try
                    {
                        if (File.Exists(_strAttachTODel))
                        {
                            File.Delete(_strAttachTODel);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Disposed and nulled here so the finally block does not dispose it a second time.
                if (oUseOff != null)
                { oUseOff.Dispose(); oUseOff = null; }
                if (pgStyle != null)
                { pgStyle = null; }
                if (objEMLHelper != null)
                { objEMLHelper = null; }
                if (objConvert != null) { objConvert = null; }
            }
            catch (Exception oExcp)
            {
                MessageClass.ObjLogger.Error("Methods->AppendAttach :: ", oExcp);
                MessageClass.ObjLogger.Error("Stack Strace :: " + oExcp.StackTrace);
                // Any failure outside the per-attachment handlers turns the result into null.
                _strFinalOutputFile = null;
            }
            finally
            {
                if (f_strAttachs != null)
                    f_strAttachs = null;
                if (_strAttachmentName != null)
                    _strAttachmentName = null;
                if (_FileList != null)
                {
                    // Clears the list, so the deletion loop above is the only point where these
                    // files are removed.
                    _FileList.Clear();
                    _FileList = null;
                }
                if (oUseOff != null)
                { oUseOff.Dispose(); oUseOff = null; }
                if (pgStyle != null)
                { pgStyle = null; }
                if (objEMLHelper != null)
                { objEMLHelper = null; }

                if (_objAttachmentsFromEML != null)
                { _objAttachmentsFromEML = null; }
                if (objConvert != null) { objConvert = null; }
            }
            return _strFinalOutputFile;
        }

        #region AttachUnappendableItemToPdf

        /// <summary>
        /// Copies the merged PDF into a new random-named PDF and embeds in it every attachment file
        /// still on disk that was not turned into pages. Returns the new path if anything was
        /// embedded, and f_strPdfPath otherwise.
        /// </summary>
        private string AttachUnappendableItemToPdf(string[] f_strAttachs,
            CreateParams p_objParam, string f_strPdfPath)
        {
            FileStream objFileStream = null;

            Random objRand = new Random();
            // The copy is written here even when nothing ends up embedded. In that case the return
            // value still points at f_strPdfPath.
            string f_strFinalPDFPath = p_objParam.TempStorageFolderPath + Path.DirectorySeparatorChar
                + objRand.Next() + ".pdf";
            PdfStamper objStamper = null;
            FileInfo oFInfo = null;
            try
            {
                // With a null or empty list, no file is created and the input path is returned.
                if (f_strAttachs != null && f_strAttachs.Length > 0)
                {
                    using (objFileStream = new FileStream(f_strFinalPDFPath, FileMode.Create,
                        FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        // The stamper reads the merged PDF and writes it, plus any embedded files,
                        // into the new stream.
                        using (objStamper = new PdfStamper(new
                            PdfReader(f_strPdfPath), objFileStream))
                        {
                            for (int i = 0; i < f_strAttachs.Length; i++)
                            {
                                string strAttDestPath = f_strAttachs[i];
                                string strFileExt = null;
                                // Files deleted after conversion no longer exist and are skipped,
                                // which limits embedding to leftovers.
                                if (File.Exists(strAttDestPath))
                                {
                                    strFileExt = System.IO.Path.GetExtension(strAttDestPath);

                                    oFInfo = new FileInfo(strAttDestPath);
                                    switch (strFileExt.ToLower())
                                    {
                                        case ".accdb":
                                        case ".rtf":
                                        case ".doc":
                                        case ".docx":
                                        case ".ppt":
                                        case ".pdf":
                                        case ".pptx":
                                        case ".xls":
                                        case ".xlsx":
                                        case ".txt":
                                        case ".dib":
                                        case ".bmp":
                                        case ".jpg":
                                        case ".tif":
                                        case ".png":
                                        case ".tiff":
                                        case ".jpeg":
                                        case ".gif":
                                            if (oFInfo != null)
                                            {
                                                // The limit is strict, so a file of exactly 5242880
                                                // bytes is not embedded; AppendAttach converted such
                                                // a file instead.
                                                if (oFInfo.Length > 5242880)
                                                {
                                                    // attachFilesonPDFPin returns its first argument, so
                                                    // after the first embed the return value becomes the
                                                    // new file.
                                                    f_strPdfPath = attachFilesonPDFPin(
                                                        f_strFinalPDFPath,
                                                        objStamper, strAttDestPath);
                                                }
                                            }
                                            break;
                                        // Messages are never embedded, whether or not their HTML
                                        // rendering succeeded.
                                        case ".msg":
                                        case ".eml":
                                            break;
                                        // Any extension with no converter, such as an archive, is
                                        // always embedded regardless of size.
                                        default:
                                            f_strPdfPath = attachFilesonPDFPin(
                                                f_strFinalPDFPath,
                                                objStamper, strAttDestPath);
                                            break;

                                    }
                                    oFInfo = null;
                                }
                            }
                            // Set before the stamper is disposed, because disposing it writes the
                            // output.
                            objStamper.FormFlattening = true;
                        }
                    }
                    // Nulled after a normal exit, so finally closes the stamper only when an
                    // exception skipped this line.
                    objStamper = null;
                }
            }
            catch (Exception oExcp)
            {
                // After a failure, the method still returns f_strPdfPath, which already points at
                // the new file if anything was embedded before the failure.
                MessageClass.ObjLogger.Error("Methods->AttachUnappendableItemToPdf :: ", oExcp);
                MessageClass.ObjLogger.Error("Stack Strace :: " + oExcp.StackTrace);
            }
            finally
            {
                if (f_strAttachs != null)
                    f_strAttachs = null;
                if (objStamper != null)
                {
                    objStamper.FormFlattening = true;
                    objStamper.Close();
                    objStamper = null;
                }
                if (objFileStream != null)
                {
                    objFileStream.Close();
                    objFileStream.Dispose();
                    objFileStream = null;
                }
            }
            return f_strPdfPath;
        }
        #endregion

        #region attachFilesonPDFPin methods

        /// <summary>
        /// Embeds strAttDestPath as a file attachment in the stamper's output, deletes the source,
        /// and returns f_strFinalPDFPath; the f_strPdfPath argument is not read.
        /// </summary>
        private static string attachFilesonPDFPin(string f_strPdfPath,
             string f_strFinalPDFPath, PdfStamper f_objStamper, string strAttDestPath)
        {
            // The whole file is read into memory, and the embedded name is just the file name
            // without its folder.
            PdfFileSpecification fs = PdfFileSpecification.FileEmbedded(
                    f_objStamper.Writer, strAttDestPath,
                        Path.GetFileName(strAttDestPath), File.ReadAllBytes(strAttDestPath));
            f_objStamper.AddFileAttachment(Path.GetFileName(strAttDestPath), fs);
            // Deleting is possible once the bytes are read. A failed delete is ignored, and the
            // attachment stays embedded.
            if (!string.IsNullOrEmpty(strAttDestPath) && File.Exists(strAttDestPath))
            {
                try
                {
                    File.Delete(strAttDestPath);
                }
                catch (Exception)
                { }
            }
            f_strPdfPath = f_strFinalPDFPath;
            return f_strPdfPath;
        }

        /// <summary>
        /// Same embedding and deletion as the overload above, but it returns its first argument
        /// unchanged; AttachUnappendableItemToPdf passes the new output path there.
        /// </summary>
        private static string attachFilesonPDFPin(string f_strPdfPath,
            PdfStamper f_objStamper, string strAttDestPath)
        {
            PdfFileSpecification fs = PdfFileSpecification.FileEmbedded(
                    f_objStamper.Writer, strAttDestPath,
                        Path.GetFileName(strAttDestPath), File.ReadAllBytes(strAttDestPath));
            f_objStamper.AddFileAttachment(Path.GetFileName(strAttDestPath), fs);
            if (!string.IsNullOrEmpty(strAttDestPath) && File.Exists(strAttDestPath))
            {
                try
                {
                    File.Delete(strAttDestPath);
                }
                catch (Exception)
                { }
            }
            return f_strPdfPath;
        }

        #endregion

        /// <summary>
        /// Fills the shared UseOffice page style from p_objParams. Only letter, a4 and a3 are
        /// recognised, in any letter case; anything else, including null or empty, gives Auto.
        /// </summary>
        private void SetPgStyleAndPaperOrintation(CreateParams p_objParams, ref SautinSoft.UseOffice.CPageStyle f_objPgStyle)
        {
            try
            {
                string PgSize = GetPageSize(p_objParams);
                // Null or empty sizes get Auto here and again from the default case, since null
                // matches no case.
                if (string.IsNullOrEmpty(PgSize))
                {
                    f_objPgStyle.PageSize.Auto();
                }
                // ToLower is called only on a non-null value, so a null size cannot throw.
                switch (PgSize == null ? null : PgSize.ToLower())
                {
                    case "letter":
                        f_objPgStyle.PageSize.Letter();
                        break;
                    case "a4":
                        f_objPgStyle.PageSize.A4();
                        break;
                    case "a3":
                        f_objPgStyle.PageSize.A3();
                        break;
                    default:
                        f_objPgStyle.PageSize.Auto();
                        break;
                }
                // The static string.Equals accepts null, so a missing orientation means portrait;
                // only "landscape", in any letter case, gives landscape.
                if (string.Equals(p_objParams.pdfPageDetails.Paper_Orientation, "landscape", StringComparison.OrdinalIgnoreCase))
                {
                    f_objPgStyle.PageOrientation.Landscape();
                }
                else
                {
                    f_objPgStyle.PageOrientation.Portrait();
                }
            }
            catch (Exception oEx)
            {
                MessageClass.ObjLogger.Error("Methods->SetPgStyleAndPaperOrintation :: ", oEx);
                MessageClass.ObjLogger.Error("Stack Strace :: " + oEx.StackTrace);
            }
        }

        #region Title Converters Region

        /// <summary>
        /// Writes a one-page PDF at pdfpath: the image's file name as a centred heading, then the
        /// image scaled down to fit the page. Errors are logged and not rethrown, so the caller can
        /// only check whether the file exists.
        /// </summary>
        public void ConvertImgToPDF(string imagepath, string pdfpath, CreateParams p_objparam)
        {
            Document doc = null;
            PdfWriter pdfWriter = null;
            FileStream fs = null;
            Paragraph pi = null;
            iTextSharp.text.Image img = null;
            try
            {
                string strImgPath = imagepath;
                // Uses iTextSharp's named page sizes with the same size string that the Office
                // conversions use.
                iTextSharp.text.Rectangle oRect = iTextSharp.text.PageSize.GetRectangle(GetPageSize(p_objparam));
                // Margins of 10 points on the left and right, 100 at the top and 0 at the bottom;
                // the heading sits below the top margin.
                doc = new Document(oRect, 10f, 10f, 100f, 0.0f);
                String path_n_text = Path.GetFileName(imagepath);
                pi = new Paragraph(path_n_text);
                pi.Alignment = Element.ALIGN_CENTER;

                // FileMode.Create overwrites an existing PDF at this path.
                fs = new FileStream(pdfpath, FileMode.Create);
                pdfWriter = PdfWriter.GetInstance(doc, fs);

                doc.Open();//Open Document to write
                doc.Add(pi);//Add paragraph to document
                float heigth = 0;
                float width = 0;
                img = iTextSharp.text.Image.GetInstance(strImgPath);
                // Each bound is the image's own size, unless the page is smaller, in which case it
                // is the page size minus 5. Example on A4 (595 × 842): a 1200 × 800 image gets
                // bounds of 590 × 800, and ScaleToFit keeps the aspect ratio, which gives about
                // 590 × 393.
                if (oRect.Height < img.PlainHeight)
                { heigth = (oRect.Height) - 5; }
                else
                { heigth = img.PlainHeight; }

                if (oRect.Width < img.PlainWidth)
                { width = (oRect.Width) - 5; }
                else
                { width = img.PlainWidth; }

                img.ScaleToFit(width, heigth);
                img.Alignment = iTextSharp.text.Image.ALIGN_CENTER;
                // Added after the heading, so it flows below the file name on the same page when
                // it fits.
                doc.Add(img);
            }
            catch (Exception oEx)
            {
                MessageClass.ObjLogger.Error("Methods->ConvertImgToPDF :: ", oEx);
                MessageClass.ObjLogger.Error("Stack Strace :: " + oEx.StackTrace);
            }
            finally
            {
                // The document is closed first so its content is written through pdfWriter before
                // the stream is closed.
                if (doc != null)
                { doc.Close(); doc = null; }

                if (fs != null)
                { fs.Close(); fs = null; }

                if (pdfWriter != null)
                {
                    pdfWriter.Close();
                    pdfWriter = null;
                }
                if (pi != null) { pi = null; }
            }
        }
        #endregion
    }
}
