/*
 * Converts a mail item into a .msg file. It fills an Aspose.Email MailMessage with dates, headers,
 * attachments, recipients, sender, subject, encoding and priority. It then converts that message
 * to a MAPI message, sets the body and extra MAPI properties directly, and saves to the given
 * path. Attachments are written as files beside the output and attached from there, and embedded
 * mail items go through this method or the .eml converter again with a nested flag. Those paths
 * collect in the shared m_tempPathAttachment list, and the outermost call deletes the listed files
 * after saving.
 */
using TORTEZA.SysMessagingItems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace TORTEZA.MessagingHelper
{
    public partial class MailManipulator
    {
        /// <summary>
        /// To convert email item to msg
        /// </summary>
        /// <param name="p_emailItem">Input the email item to be converted</param>
        /// <param name="p_msgFilePath">Input msg file path with file name</param>
        /// <param name="p_tempFolderPath">Input the temp folder url</param>
        /// <param name="isRecursive">Non-zero when called for an embedded message</param>
        /// <returns>True when the msg file was saved</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool convertEmailItemToMsg(ref TORTEZA.SysMessagingItems.Mail p_emailItem, string p_msgFilePath, string p_tempFolderPath, int isRecursive = 0)
        {
            // Stays false unless a MAPI message exists at the save step; anything thrown before
            // the save and caught by the outer catch leaves it false.
            bool returnvalue = false;

            // Holds the body text picked below from HTMLBody, the decoded HTML bytes or RTFBody,
            // in that order of preference; it is later passed on as HTML body content.
            string finalHtmlBody = null;
            // Character set name found in the HTML or taken from the item's code page; while it
            // stays empty, no body encoding is set from it further down.
            string charSet = string.Empty;
            // Declared before the try so that the finally block can dispose whatever was created,
            // even after an exception part way through.
            Aspose.Email.MailMessage amsg = null;
            Aspose.Email.Mapi.MapiMessage mapiMessage = null;
            Aspose.Email.Mapi.MapiProperty mapiProperty = null;
            // Always holds the most recently created attachment; earlier ones are reachable only
            // through amsg.Attachments, so finally disposes just this last one directly.
            Aspose.Email.Attachment attch = null;

            Aspose.Email.MailAddress address = null;
            try
            {
                amsg = new Aspose.Email.MailMessage();

                // Clears any identifier the new message carries, so the Message-ID comes only from
                // the header step below.
                if (amsg.MessageId != null)
                {
                    amsg.MessageId = null;
                }
                // SentOn takes precedence over ReceivedDateTime for the message Date, and
                // DateTime.MinValue marks an unset value. SpecifyKind only relabels the value as
                // local without shifting it, so 10:00 stays 10:00.
                if (p_emailItem.SentOn != DateTime.MinValue)
                {
                    DateTime datTime = DateTime.SpecifyKind(p_emailItem.SentOn, DateTimeKind.Local);
                    amsg.Date = datTime;
                }
                else if (p_emailItem.ReceivedDateTime != DateTime.MinValue)
                {
                    DateTime datTime = DateTime.SpecifyKind(p_emailItem.ReceivedDateTime, DateTimeKind.Local);
                    amsg.Date = datTime;
                }

                // Copies the item's stored internet headers into the message through
                // addDictValuesToMsgHeader; a null or empty dictionary is skipped.
                if (p_emailItem.m_dictInternetHeaderProps != null && p_emailItem.m_dictInternetHeaderProps.Count > 0)
                {
                    addDictValuesToMsgHeader(p_emailItem.m_dictInternetHeaderProps, ref amsg, false);
                }
                // Creates the dictionary on the caller's item, which is passed by ref, so that the
                // Message-ID entry below can be recorded there.
                if (p_emailItem.m_dictInternetHeaderProps == null)
                {
                    p_emailItem.m_dictInternetHeaderProps = new Dictionary<string, ArrayList>();
                }
                string messageheaderkey = "Message-ID";
                // When the headers carry no Message-ID, a one-entry dictionary is built from
                // InternetMessageID, or an empty value if that is missing. It is written to the
                // message and then added to the item's own dictionary. The caller's item therefore
                // leaves this call with a Message-ID key, and converting the same item again takes
                // the copy path above instead.
                if (!p_emailItem.m_dictInternetHeaderProps.ContainsKey(messageheaderkey))
                {
                    Dictionary<string, System.Collections.ArrayList> dictInternetHeaderProps = new Dictionary<string, System.Collections.ArrayList>();
                    System.Collections.ArrayList keyvalue = new System.Collections.ArrayList();
                    if (!string.IsNullOrEmpty(p_emailItem.InternetMessageID))
                    {
                        keyvalue.Add(p_emailItem.InternetMessageID);
                    }
                    else
                    {
                        keyvalue.Add("");
                    }
                    dictInternetHeaderProps.Add(messageheaderkey, keyvalue);
                    addDictValuesToMsgHeader(dictInternetHeaderProps, ref amsg, false);
                    p_emailItem.m_dictInternetHeaderProps.Add(messageheaderkey, keyvalue);
                }

                // Body source order: HTMLBody text first, then the raw HTML bytes, then RTFBody as
                // the last fallback.
                if (!String.IsNullOrEmpty(p_emailItem.HTMLBody))
                {
                    charSet = getCharSet(p_emailItem.HTMLBody);
                    finalHtmlBody = p_emailItem.HTMLBody;
                }
                else if (p_emailItem.ByteArrHtmlBody != null && p_emailItem.ByteArrHtmlBody.Length > 0)
                {
                    // The bytes are read as UTF-8 here only to look for a charset name; they are
                    // decoded again below with whichever encoding is finally chosen.
                    string htmlBodyFromByteArr = Encoding.UTF8.GetString(p_emailItem.ByteArrHtmlBody);
                    charSet = getCharSet(htmlBodyFromByteArr);
                    Encoding enc = null;
                    // A code page other than -1 wins over the sniffed charset and replaces charSet
                    // with the encoding's body name. For example, code page 65001 decodes as UTF-8
                    // and sets charSet to "utf-8".
                    if (p_emailItem.InternetCodepage != -1)
                    {
                        enc = Encoding.GetEncoding(p_emailItem.InternetCodepage);
                        charSet = enc.BodyName;

                    }
                    else if (charSet.Contains("unicode") || charSet.Trim() == "")
                    {
                        enc = Encoding.GetEncoding("utf-8");
                    }
                    else
                    {
                        // An unknown charset name makes GetEncoding throw ArgumentException, which
                        // drops back to UTF-8. Only a name that resolves is set as BodyEncoding at
                        // this point.
                        try
                        {
                            enc = Encoding.GetEncoding(charSet);
                            amsg.BodyEncoding = enc;
                        }
                        catch (ArgumentException)
                        {
                            enc = Encoding.GetEncoding("utf-8");
                        }
                    }
                    finalHtmlBody = enc.GetString(p_emailItem.ByteArrHtmlBody);
                }
                else if (!string.IsNullOrEmpty(p_emailItem.RTFBody))
                {
                    // With no HTML in either form, the RTF text becomes finalHtmlBody; this only
                    // happens when RTFBody is non-empty.
                    try
                    {
                        finalHtmlBody = p_emailItem.RTFBody;
                    }
                    catch (Exception)
                    {
                    }
                }

                //Start for attachment setting
                try
                {
                    // Each attachment is written to a file in the output directory and attached
                    // from that path. Errors are logged per attachment, so one bad attachment does
                    // not stop the others; an error outside the loop is logged by the catch that
                    // follows it.
                    if (p_emailItem.Attachments != null && p_emailItem.Attachments.Count > 0)
                    {
                        // These locals live outside the loop, so a value set for one attachment
                        // remains until a later attachment overwrites it.
                        string nameWoExtention = string.Empty;
                        string extention = string.Empty;
                        string actualFilePath = string.Empty;
                        string strGeneratedFileName = string.Empty;
                        bool blnFileCreated = false;
                        foreach (TORTEZA.SysMessagingItems.Attachment attachment in p_emailItem.Attachments)
                        {
                            if (attachment != null)
                            {
                                // The extension comes from the attachment's Extension, or, when
                                // that is empty, from the extension of Attachment_Path.
                                extention = attachment.Extension;

                                try
                                {
                                    try
                                    {
                                        string uniqueName = string.Empty;

                                        if (string.IsNullOrEmpty(extention) && !string.IsNullOrEmpty(attachment.Attachment_Path))
                                        {
                                            // get file extension from filepath
                                            extention = Path.GetExtension(attachment.Attachment_Path);
                                        }

                                        // Build unique file name based on available extension or filename 
                                        if (!string.IsNullOrEmpty(attachment.Extension))
                                        {
                                            // The file name on disk is a fresh GUID plus the first
                                            // extension found in Extension or FileName. The GUID
                                            // part alone then becomes nameWoExtention, while the
                                            // visible attachment name is built later from FileName
                                            // or DisplayName.
                                            uniqueName = Guid.NewGuid() + attachment.Extension;
                                        }
                                        else if (!string.IsNullOrEmpty(Path.GetExtension(attachment.FileName)))
                                        {
                                            uniqueName = Guid.NewGuid() + Path.GetExtension(attachment.FileName);
                                        }

                                        // If unique name is empty, then create one on base of displayname
                                        if (string.IsNullOrEmpty(uniqueName))
                                        {
                                            if (!string.IsNullOrEmpty(attachment.Extension))
                                            {
                                                uniqueName = Guid.NewGuid() + attachment.Extension;
                                            }
                                            else if (!string.IsNullOrEmpty(Path.GetExtension(attachment.DisplayName)))
                                            {
                                                uniqueName = Guid.NewGuid() + Path.GetExtension(attachment.DisplayName);
                                            }
                                        }
                                        uniqueName = removeInvalidChar(uniqueName);

                                        // Get unique name without extension
                                        if (uniqueName.Contains("."))
                                        {
                                            // Keeps everything before the last dot, so
                                            // "<guid>.pdf" gives the GUID and "a.b.pdf" gives
                                            // "a.b"; a name without a dot is kept whole.
                                            nameWoExtention = uniqueName.Substring(0, uniqueName.LastIndexOf("."));
                                        }
                                        else
                                        {
                                            nameWoExtention = uniqueName;
                                        }

                                    }
                                    catch (Exception)
                                    {
                                        // Fallback when the naming above throws: take the text
                                        // before the last dot of the first non-empty FileName,
                                        // DisplayName or FileNameLong. A name without a dot gives
                                        // LastIndexOf -1, so Substring throws, and the empty catch
                                        // leaves nameWoExtention as it was.
                                        try
                                        {
                                            // If not able to get extension from unique name, will try to parse name from available info
                                            if (!string.IsNullOrEmpty(attachment.FileName))
                                            {
                                                nameWoExtention = attachment.FileName.Substring(0, attachment.FileName.LastIndexOf('.'));
                                            }
                                            else if (!string.IsNullOrEmpty(attachment.DisplayName))
                                            {
                                                nameWoExtention = attachment.DisplayName.Substring(0, attachment.DisplayName.LastIndexOf('.'));
                                            }
                                            else if (!string.IsNullOrEmpty(attachment.FileNameLong))
                                            {
                                                nameWoExtention = attachment.FileNameLong.Substring(0, attachment.FileNameLong.LastIndexOf('.'));
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }

                                    // Removes characters the file system forbids in names, so a
                                    // name such as "a:b?" becomes "ab" on Windows and the path
                                    // built below can be created.
                                    extention = stripFileNameChars(extention);
                                    nameWoExtention = stripFileNameChars(nameWoExtention);

                                    // Handle Embedded messages recursively
                                    if (attachment.IsEmbeded)
                                    {
                                        // convert to a message file and attach
                                        if (attachment.EmbeddedMessage != null && attachment.EmbeddedMessage.GetType().ToString().ToLower().Equals("torteza.sysmessagingitems.mail"))
                                        {
                                            int fileindex = 1;
                                            // Temporary files go into the directory of the output
                                            // file, not into p_tempFolderPath, which is only
                                            // passed on to the nested conversion.
                                            string strDir = System.IO.Path.GetDirectoryName(p_msgFilePath);
                                            // An embedded mail with no extension is saved as .eml.
                                            if (extention == "")
                                                extention = ".eml";
                                            if (string.IsNullOrEmpty(nameWoExtention))
                                                nameWoExtention = "Untitled";
                                            // Directory, name and extension are joined with a
                                            // backslash. If that path exists, a counter goes
                                            // before the extension until a free name is found,
                                            // e.g. "Untitled.eml", then "Untitled1.eml", then
                                            // "Untitled2.eml".
                                            actualFilePath = strDir + "\\" + nameWoExtention + extention;
                                            while (File.Exists(actualFilePath))
                                            {
                                                actualFilePath = strDir + "\\" + nameWoExtention + (fileindex++) + extention; ;
                                            }
                                            TORTEZA.SysMessagingItems.Mail aMail = (TORTEZA.SysMessagingItems.Mail)attachment.EmbeddedMessage;
                                            // A ".msg" extension converts the nested mail with
                                            // this method, and any other extension, including the
                                            // .eml default, goes to convertEmailItemToEml. The
                                            // flag 1 marks the call as nested, so this method then
                                            // skips the final deletion and adds its saved path to
                                            // m_tempPathAttachment for the outer call.
                                            if (extention == ".msg")
                                                blnFileCreated = convertEmailItemToMsg(ref aMail, actualFilePath, p_tempFolderPath, 1);
                                            else
                                                blnFileCreated = convertEmailItemToEml(ref aMail, actualFilePath, p_tempFolderPath, 1);
                                            // Nothing is attached when the nested conversion
                                            // returned false.
                                            if (blnFileCreated)
                                            {
                                                // A hidden attachment with a content ID becomes an
                                                // inline part referenced by that ID; everything else
                                                // becomes a regular attachment. The two branches
                                                // differ only in ContentId and the Inline flag.
                                                if (attachment.Hidden == true && attachment.ContentID != "")
                                                {
                                                    attch = new Aspose.Email.Attachment(actualFilePath);
                                                    if (!string.IsNullOrEmpty(attachment.FileName))
                                                    {
                                                        // The extension is appended unless FileName already
                                                        // ends with it, so FileName "Report" with ".msg"
                                                        // gives "Report.msg", and "Report.msg" stays
                                                        // unchanged.
                                                        if (!string.IsNullOrEmpty(extention) && !attachment.FileName.EndsWith(extention))
                                                        {
                                                            attch.Name = attachment.FileName + extention;
                                                        }
                                                        else
                                                        {
                                                            attch.Name = attachment.FileName;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Without a FileName, the name is DisplayName plus
                                                        // the extension.
                                                        attch.Name = attachment.DisplayName + extention;
                                                    }
                                                    attch.ContentId = attachment.ContentID;
                                                    // The disposition file name falls back to the full
                                                    // disk path only when the library left it empty.
                                                    if (string.IsNullOrEmpty(attch.ContentDisposition.FileName))
                                                    {
                                                        attch.ContentDisposition.FileName = actualFilePath;
                                                    }
                                                    attch.ContentDisposition.Inline = true;
                                                    // Creation time and size are copied from the source
                                                    // attachment, not read from the file just written.
                                                    attch.ContentDisposition.CreationDate = attachment.CreationTime;
                                                    attch.ContentDisposition.Size = attachment.FileSize;
                                                    amsg.Attachments.Add(attch);
                                                    // Listed so that the outermost call deletes the file
                                                    // after the message has been saved.
                                                    m_tempPathAttachment.Add(actualFilePath);
                                                }
                                                else
                                                {
                                                    // Same naming, disposition and metadata rules as the
                                                    // inline branch above, but with no content ID and
                                                    // Inline set to false.
                                                    attch = new Aspose.Email.Attachment(actualFilePath);

                                                    if (!string.IsNullOrEmpty(attachment.FileName))
                                                    {
                                                        if (!string.IsNullOrEmpty(extention) && !attachment.FileName.EndsWith(extention))
                                                        {
                                                            attch.Name = attachment.FileName + extention;
                                                        }
                                                        else
                                                        {
                                                            attch.Name = attachment.FileName;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        attch.Name = attachment.DisplayName + extention;
                                                    }
                                                    if (string.IsNullOrEmpty(attch.ContentDisposition.FileName))
                                                    {
                                                        attch.ContentDisposition.FileName = actualFilePath;
                                                    }
                                                    attch.ContentDisposition.Inline = false;
                                                    attch.ContentDisposition.CreationDate = attachment.CreationTime;
                                                    attch.ContentDisposition.Size = attachment.FileSize;
                                                    amsg.Attachments.Add(attch);
                                                    m_tempPathAttachment.Add(actualFilePath);
                                                }
                                            }
                                        }
                                        else // Handle attachments with embedded flag but not parsed properly
                                        {
                                            // Covers an attachment flagged as embedded whose
                                            // EmbeddedMessage is not a Mail item. Its raw bytes
                                            // are saved as they are, with the same .eml default
                                            // and collision naming as above. A null AsArray means
                                            // nothing is attached.
                                            try
                                            {
                                                if (attachment.AsArray != null)
                                                {
                                                    int fileindex = 1;
                                                    string strDir = System.IO.Path.GetDirectoryName(p_msgFilePath);
                                                    if (extention == "")
                                                        extention = ".eml";
                                                    // The name has already passed stripFileNameChars
                                                    // above; removeInvalidChar is applied as well, and
                                                    // only after both is an empty name replaced by
                                                    // Untitled.
                                                    nameWoExtention = removeInvalidChar(nameWoExtention);
                                                    if (string.IsNullOrEmpty(nameWoExtention))
                                                        nameWoExtention = "Untitled";

                                                    actualFilePath = strDir + "\\" + nameWoExtention + extention;
                                                    while (File.Exists(actualFilePath))
                                                    {
                                                        actualFilePath = strDir + "\\" + nameWoExtention + (fileindex++) + extention; ;
                                                    }
                                                    // Keeps the chosen path for the attachment object,
                                                    // the disposition file name and the cleanup list.
                                                    strGeneratedFileName = actualFilePath;
                                                    // Creates the file at the path the loop above found
                                                    // free at the time of its check.
                                                    File.WriteAllBytes(strGeneratedFileName, attachment.AsArray);

                                                    if (attachment.Hidden == true && attachment.ContentID != "")
                                                    {
                                                        attch = new Aspose.Email.Attachment(strGeneratedFileName);

                                                        if (!string.IsNullOrEmpty(attachment.FileName))
                                                        {
                                                            // In this inline branch the extension is appended
                                                            // only when FileName has no extension at all, so
                                                            // "notes" with ".eml" gives "notes.eml" and
                                                            // "notes.txt" is kept unchanged.
                                                            if (String.IsNullOrEmpty(Path.GetExtension(attachment.FileName)))
                                                            {
                                                                attch.Name = attachment.FileName + extention;
                                                            }
                                                            else
                                                            {
                                                                attch.Name = attachment.FileName;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            attch.Name = attachment.DisplayName + extention;
                                                        }
                                                        attch.ContentId = attachment.ContentID;
                                                        if (string.IsNullOrEmpty(attch.ContentDisposition.FileName))
                                                        {
                                                            attch.ContentDisposition.FileName = strGeneratedFileName;
                                                        }
                                                        attch.ContentDisposition.Inline = true;
                                                        attch.ContentDisposition.CreationDate = attachment.CreationTime;
                                                        attch.ContentDisposition.Size = attachment.FileSize;
                                                        amsg.Attachments.Add(attch);
                                                        m_tempPathAttachment.Add(strGeneratedFileName);
                                                    }
                                                    else
                                                    {
                                                        attch = new Aspose.Email.Attachment(strGeneratedFileName);

                                                        if (!string.IsNullOrEmpty(attachment.FileName))
                                                        {
                                                            // The regular branch instead appends the extension
                                                            // whenever FileName does not end with it.
                                                            if (!string.IsNullOrEmpty(extention) && !attachment.FileName.EndsWith(extention))
                                                            {
                                                                attch.Name = attachment.FileName + extention;
                                                            }
                                                            else
                                                            {
                                                                attch.Name = attachment.FileName;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            attch.Name = attachment.DisplayName + extention;
                                                        }
                                                        if (string.IsNullOrEmpty(attch.ContentDisposition.FileName))
                                                        {
                                                            attch.ContentDisposition.FileName = strGeneratedFileName;
                                                        }
                                                        attch.ContentDisposition.Inline = false;
                                                        attch.ContentDisposition.CreationDate = attachment.CreationTime;
                                                        attch.ContentDisposition.Size = attachment.FileSize;
                                                        amsg.Attachments.Add(attch);
                                                        m_tempPathAttachment.Add(strGeneratedFileName);
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // A logged error here skips only this attachment;
                                                // the loop continues with the next one.
                                                m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                                            }
                                        }
                                    }
                                    // Handle 'non embedded' attachments
                                    else
                                    {
                                        // Non-embedded attachments use the same path rule with no
                                        // default extension. An attachment without an extension is
                                        // therefore written as, for example, "Untitled" or
                                        // "Untitled1".
                                        try
                                        {
                                            if (attachment.AsArray != null)
                                            {
                                                int fileindex = 1;
                                                string strDir = System.IO.Path.GetDirectoryName(p_msgFilePath);
                                                nameWoExtention = removeInvalidChar(nameWoExtention);
                                                if (string.IsNullOrEmpty(nameWoExtention))
                                                    nameWoExtention = "Untitled";
                                                actualFilePath = strDir + "\\" + nameWoExtention + extention;
                                                while (File.Exists(actualFilePath))
                                                {
                                                    actualFilePath = strDir + "\\" + nameWoExtention + (fileindex++) + extention; ;
                                                }
                                                strGeneratedFileName = actualFilePath;
                                                // Writes the attachment bytes to the free path so
                                                // the attachment object below can be built from the
                                                // file.
                                                File.WriteAllBytes(strGeneratedFileName, attachment.AsArray);

                                                // Same inline test as above: hidden with a content
                                                // ID gives an inline part, anything else a regular
                                                // attachment.
                                                if (attachment.Hidden == true && attachment.ContentID != "")
                                                {
                                                    attch = new Aspose.Email.Attachment(strGeneratedFileName);

                                                    if (!string.IsNullOrEmpty(attachment.FileName))
                                                    {
                                                        // Appends the extension only when FileName has none
                                                        // of its own, matching the inline rule of the
                                                        // embedded raw-bytes branch.
                                                        if (String.IsNullOrEmpty(Path.GetExtension(attachment.FileName)))
                                                        {
                                                            attch.Name = attachment.FileName + extention;
                                                        }
                                                        else
                                                        {
                                                            attch.Name = attachment.FileName;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        attch.Name = attachment.DisplayName + extention;
                                                    }
                                                    attch.ContentId = attachment.ContentID;
                                                    if (string.IsNullOrEmpty(attch.ContentDisposition.FileName))
                                                    {
                                                        attch.ContentDisposition.FileName = strGeneratedFileName;
                                                    }
                                                    attch.ContentDisposition.Inline = true;
                                                    attch.ContentDisposition.CreationDate = attachment.CreationTime;
                                                    attch.ContentDisposition.Size = attachment.FileSize;
                                                    amsg.Attachments.Add(attch);
                                                    m_tempPathAttachment.Add(strGeneratedFileName);
                                                }
                                                else
                                                {
                                                    attch = new Aspose.Email.Attachment(strGeneratedFileName);

                                                    if (!string.IsNullOrEmpty(attachment.FileName))
                                                    {
                                                        // Appends the extension whenever FileName does not
                                                        // already end with it, as in the other regular
                                                        // branches.
                                                        if (!string.IsNullOrEmpty(extention) && !attachment.FileName.EndsWith(extention))
                                                        {
                                                            attch.Name = attachment.FileName + extention;
                                                        }
                                                        else
                                                        {
                                                            attch.Name = attachment.FileName;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        attch.Name = attachment.DisplayName + extention;
                                                    }
                                                    if (string.IsNullOrEmpty(attch.ContentDisposition.FileName))
                                                    {
                                                        attch.ContentDisposition.FileName = strGeneratedFileName;
                                                    }
                                                    attch.ContentDisposition.Inline = false;
                                                    attch.ContentDisposition.CreationDate = attachment.CreationTime;
                                                    attch.ContentDisposition.Size = attachment.FileSize;
                                                    amsg.Attachments.Add(attch);
                                                    m_tempPathAttachment.Add(strGeneratedFileName);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Failures while writing or attaching a non-embedded
                                            // attachment are logged, and the loop moves on.
                                            m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Catches anything the inner handlers let through, including a
                                    // failure in the fallback naming, for this one attachment.
                                    m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches errors outside the per-attachment handling, such as in reading the
                    // Attachments collection; the message is still built without further
                    // attachments.
                    m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                }

                // Reused for each address in the three recipient blocks below and reset to null
                // after each block.
                Aspose.Email.MailAddress recipientAddress = null;
                // BCC, CC and To are parsed the same way in separate try blocks. A failure in one
                // list is logged at debug level while the others are still filled, and entries
                // added before the failure stay on the message.
                if (!string.IsNullOrEmpty(p_emailItem.BCC))
                {
                    try
                    {
                        if (p_emailItem.BCC.Contains(";") || p_emailItem.BCC.Contains(","))
                        {
                            string[] arrMails = null;
                            List<string> lstdata = new List<string>();
                            if (p_emailItem.BCC.Contains(";"))
                            {
                                arrMails = p_emailItem.BCC.Trim().Split(';');
                            }
                            else if (p_emailItem.BCC.Contains(","))
                            {
                                arrMails = p_emailItem.BCC.Trim().Split(',');
                            }
                            if (arrMails != null && arrMails.Length > 0)
                            {
                                foreach (string dataval in arrMails)
                                {
                                    if (!string.IsNullOrEmpty(dataval.Trim()))
                                    {
                                        lstdata.Add(dataval);
                                    }
                                }
                            }
                            foreach (string dataval in lstdata)
                            {
                                if (!String.IsNullOrEmpty(dataval))
                                {
                                    // An entry with '@' and both angle brackets is first handed to
                                    // the collection as text; if that throws, it falls through to
                                    // a MailAddress built with the entry passed twice. An entry
                                    // without '@' is passed with an empty first argument.
                                    if (dataval.Contains("@"))
                                    {
                                        if (dataval.Contains("<") && dataval.Contains(">"))
                                        {
                                            try
                                            {
                                                amsg.Bcc.Add(dataval);
                                                // Skips the MailAddress path once the text form has
                                                // been accepted.
                                                continue;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        recipientAddress = new Aspose.Email.MailAddress(dataval, dataval, true);
                                    }
                                    else
                                    {
                                        recipientAddress = new Aspose.Email.MailAddress("", dataval, true);
                                    }
                                    amsg.Bcc.Add(recipientAddress);
                                }
                            }
                        }
                        else
                        {
                            // A single address goes through the plain constructor when it has '@'
                            // and no "CN=" part. Anything else, such as a directory name
                            // containing "CN=", goes through the constructor with the extra flag
                            // set.
                            if (p_emailItem.BCC.Contains("@") && !p_emailItem.BCC.Contains("CN="))
                            {
                                amsg.Bcc.Add(new Aspose.Email.MailAddress(p_emailItem.BCC.ToString()));
                            }
                            else
                            {
                                amsg.Bcc.Add(new Aspose.Email.MailAddress(p_emailItem.BCC.ToString(), true));
                            }
                        }
                        // Cleared so that the next recipient block starts without a leftover
                        // address.
                        recipientAddress = null;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Debug(ex + "Problem while setting bcc in Messaging Helper");
                    }
                }
                // CC entries follow exactly the same split, filter and construction rules as BCC
                // above.
                if (!string.IsNullOrEmpty(p_emailItem.CC))
                {
                    try
                    {
                        if (p_emailItem.CC.Contains(";") || p_emailItem.CC.Contains(","))
                        {
                            string[] arrMails = null;
                            List<string> lstdata = new List<string>();
                            if (p_emailItem.CC.Contains(";"))
                            {
                                arrMails = p_emailItem.CC.Trim().Split(';');
                            }
                            else if (p_emailItem.CC.Contains(","))
                            {
                                arrMails = p_emailItem.CC.Trim().Split(',');
                            }
                            if (arrMails != null && arrMails.Length > 0)
                            {
                                foreach (string dataval in arrMails)
                                {
                                    if (!string.IsNullOrEmpty(dataval.Trim()))
                                    {
                                        lstdata.Add(dataval);
                                    }
                                }
                            }
                            foreach (string dataval in lstdata)
                            {
                                if (!String.IsNullOrEmpty(dataval))
                                {
                                    if (dataval.Contains("@"))
                                    {
                                        if (dataval.Contains("<") && dataval.Contains(">"))
                                        {
                                            try
                                            {
                                                // Text form with angle brackets, as for BCC; a
                                                // rejected entry falls through to the MailAddress
                                                // path.
                                                amsg.CC.Add(dataval);
                                                continue;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        recipientAddress = new Aspose.Email.MailAddress(dataval, dataval, true);
                                    }
                                    else
                                    {
                                        recipientAddress = new Aspose.Email.MailAddress("", dataval, true);
                                    }
                                    amsg.CC.Add(recipientAddress);
                                }
                            }
                        }
                        else
                        {
                            if (p_emailItem.CC.Contains("@") && !p_emailItem.CC.Contains("CN="))
                            {
                                amsg.CC.Add(new Aspose.Email.MailAddress(p_emailItem.CC.ToString()));
                            }
                            else
                            {
                                amsg.CC.Add(new Aspose.Email.MailAddress(p_emailItem.CC.ToString(), true));
                            }
                        }
                        recipientAddress = null;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Debug(ex + "Problem while setting cc in Messaging Helper");
                    }
                }
                // To entries follow exactly the same split, filter and construction rules as BCC
                // and CC.
                if (!string.IsNullOrEmpty(p_emailItem.To))
                {
                    try
                    {
                        if (p_emailItem.To.Contains(";") || p_emailItem.To.Contains(","))
                        {
                            string[] arrMails = null;
                            List<string> lstdata = new List<string>();
                            if (p_emailItem.To.Contains(";"))
                            {
                                arrMails = p_emailItem.To.Trim().Split(';');
                            }
                            else if (p_emailItem.To.Contains(","))
                            {
                                arrMails = p_emailItem.To.Trim().Split(',');
                            }
                            if (arrMails != null && arrMails.Length > 0)
                            {
                                foreach (string dataval in arrMails)
                                {
                                    if (!string.IsNullOrEmpty(dataval.Trim()))
                                    {
                                        lstdata.Add(dataval);
                                    }
                                }
                            }
                            foreach (string dataval in lstdata)
                            {
                                if (!String.IsNullOrEmpty(dataval))
                                {
                                    if (dataval.Contains("@"))
                                    {
                                        if (dataval.Contains("<") && dataval.Contains(">"))
                                        {
                                            try
                                            {
                                                // Text form with angle brackets; a rejected entry
                                                // falls through to the MailAddress path.
                                                amsg.To.Add(dataval);
                                                continue;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                        recipientAddress = new Aspose.Email.MailAddress(dataval, dataval, true);
                                    }
                                    else
                                    {
                                        recipientAddress = new Aspose.Email.MailAddress("", dataval, true);
                                    }
                                    amsg.To.Add(recipientAddress);
                                }
                            }
                        }
                        else
                        {
                            if (p_emailItem.To.Contains("@") && !p_emailItem.To.Contains("CN="))
                            {
                                amsg.To.Add(new Aspose.Email.MailAddress(p_emailItem.To.ToString()));
                            }
                            else
                            {
                                amsg.To.Add(new Aspose.Email.MailAddress(p_emailItem.To.ToString(), true));
                            }
                        }
                        recipientAddress = null;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Debug(ex + "Problem while setting TO in Messaging Helper");
                    }
                }

                try
                {
                    // An address containing '@' is used, with SenderName as display name when that
                    // is not empty; otherwise a non-null SenderName alone is passed with the flag
                    // set. If neither applies, From stays unset, and an exception here is logged
                    // while the message is built without a sender.
                    if (!String.IsNullOrEmpty(p_emailItem.SenderEmailAddress) && p_emailItem.SenderEmailAddress.Contains("@"))
                    {
                        if (p_emailItem.SenderName != "" && p_emailItem.SenderEmailAddress != "")
                        {
                            address = new Aspose.Email.MailAddress(p_emailItem.SenderEmailAddress, p_emailItem.SenderName);
                        }
                        else
                        {
                            address = new Aspose.Email.MailAddress(p_emailItem.SenderEmailAddress);
                        }
                    }
                    else if (p_emailItem.SenderName != null)
                    {
                        address = new Aspose.Email.MailAddress(p_emailItem.SenderName, true);
                    }

                    if (address != null)
                    {
                        amsg.From = address;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Debug(ex + "Problem while setting FROM in Messaging Helper");
                }

                // The subject is set only when non-empty, so an empty subject leaves the library's
                // default.
                if (!string.IsNullOrEmpty(p_emailItem.Subject))
                {
                    amsg.Subject = p_emailItem.Subject;
                }
                // Sets the charset chosen above, or, if its name does not resolve, the item's code
                // page; when both fail, the library's default stays. An empty charSet skips this
                // whole step. A code page of -1 also makes GetEncoding throw, and that is
                // swallowed.
                try
                {
                    if (charSet != "")
                    {
                        Encoding enc = Encoding.GetEncoding(charSet);
                        amsg.BodyEncoding = enc;
                    }
                }
                catch (Exception)
                {
                    try
                    {
                        amsg.BodyEncoding = Encoding.GetEncoding(p_emailItem.InternetCodepage);
                    }
                    catch (Exception)
                    { }
                }

                // Low, Normal and High map to the matching priority; any other importance value
                // leaves the default priority.
                try
                {
                    switch (p_emailItem.Importance)
                    {
                        case (int)OlImportance.olImportanceLow:
                            amsg.Priority = Aspose.Email.MailPriority.Low;
                            break;

                        case (int)OlImportance.olImportanceNormal:
                            amsg.Priority = Aspose.Email.MailPriority.Normal;
                            break;

                        case (int)OlImportance.olImportanceHigh:
                            amsg.Priority = Aspose.Email.MailPriority.High;
                            break;
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    // Converts to a Unicode MAPI message with body compression on. From here,
                    // properties are set on mapiMessage, not amsg.
                    Aspose.Email.Mapi.MapiConversionOptions options = new Aspose.Email.Mapi.MapiConversionOptions();
                    options.UseBodyCompression = true;
                    options.Format = Aspose.Email.Mapi.OutlookMessageFormat.Unicode;
                    mapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(amsg, options);

                    // Drops the HTML property from the conversion so that the body set explicitly
                    // below decides the content.
                    mapiMessage.Properties.Remove(Aspose.Email.Mapi.MapiPropertyTag.PR_HTML);

                    //Converting string to bytearray because transport key requires
                    try
                    {
                        // Transport headers are stored as UTF-16 bytes in
                        // PR_TRANSPORT_MESSAGE_HEADERS; a failure here is swallowed and the
                        // message is still saved.
                        if (!string.IsNullOrEmpty(p_emailItem.TransportMessageHeader))
                        {
                            mapiProperty = new Aspose.Email.Mapi.MapiProperty(Aspose.Email.Mapi.MapiPropertyTag.PR_TRANSPORT_MESSAGE_HEADERS, System.Text.Encoding.Unicode.GetBytes(p_emailItem.TransportMessageHeader));
                            mapiMessage.SetProperty(mapiProperty);
                            mapiProperty = null;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        // With a known body format only that form is set. Plain uses Body, else
                        // BodyPrefix; HTML uses finalHtmlBody; rich text uses RTFBody. Any other
                        // format value sets no body.
                        if (p_emailItem.BodyFormat != (int)OlBodyFormat.olFormatUnspecified)
                        {
                            switch (p_emailItem.BodyFormat)
                            {
                                case (int)OlBodyFormat.olFormatPlain:
                                    if (!String.IsNullOrEmpty(p_emailItem.Body))
                                    {
                                        mapiMessage.SetBodyContent(p_emailItem.Body, Aspose.Email.Mapi.BodyContentType.PlainText);
                                    }
                                    else if (!String.IsNullOrEmpty(p_emailItem.BodyPrefix))
                                    {
                                        mapiMessage.SetBodyContent(p_emailItem.BodyPrefix, Aspose.Email.Mapi.BodyContentType.PlainText);
                                    }
                                    break;

                                case (int)OlBodyFormat.olFormatHTML:
                                    mapiMessage.SetBodyContent(finalHtmlBody, Aspose.Email.Mapi.BodyContentType.Html);
                                    break;

                                case (int)OlBodyFormat.olFormatRichText:
                                    mapiMessage.SetBodyContent(p_emailItem.RTFBody, Aspose.Email.Mapi.BodyContentType.Rtf);
                                    break;
                            }
                        }
                        else
                        {
                            // With the format unspecified, the first non-empty source wins:
                            // RTFBody, finalHtmlBody, Body, then BodyPrefix. finalHtmlBody can
                            // only hold RTF when RTFBody is non-empty, and then RTF is taken first
                            // anyway.
                            if (!String.IsNullOrEmpty(p_emailItem.RTFBody))
                            {
                                mapiMessage.SetBodyContent(p_emailItem.RTFBody, Aspose.Email.Mapi.BodyContentType.Rtf);
                            }
                            else if (!string.IsNullOrEmpty(finalHtmlBody))
                            {
                                mapiMessage.SetBodyContent(finalHtmlBody, Aspose.Email.Mapi.BodyContentType.Html);
                            }
                            else if (!String.IsNullOrEmpty(p_emailItem.Body))
                            {
                                mapiMessage.SetBodyContent(p_emailItem.Body, Aspose.Email.Mapi.BodyContentType.PlainText);
                            }
                            else if (!String.IsNullOrEmpty(p_emailItem.BodyPrefix))
                            {
                                mapiMessage.SetBodyContent(p_emailItem.BodyPrefix, Aspose.Email.Mapi.BodyContentType.PlainText);
                            }
                        }
                    }
                    catch (Exception)
                    { }

                    // Writes the BitConverter bytes of the item's Sensitivity value. This step has
                    // no try of its own, so a failure here jumps to the catch below and skips
                    // every later property.
                    mapiProperty = new Aspose.Email.Mapi.MapiProperty(Aspose.Email.Mapi.MapiPropertyTag.PR_SENSITIVITY, BitConverter.GetBytes(p_emailItem.Sensitivity));
                    mapiMessage.SetProperty(mapiProperty);
                    mapiProperty = null;

                    // Set Categories property.
                    if (!String.IsNullOrEmpty(p_emailItem.Categories))
                    {
                        try
                        {
                            // Splits on ';', removes empty parts and trims each one, so "Red;
                            // Blue;;" gives "Red" and "Blue".
                            char[] splitter = { ';' };
                            List<string> inList = new List<string>(p_emailItem.Categories.Split(splitter, StringSplitOptions.RemoveEmptyEntries));
                            mapiMessage.Categories = inList.AsQueryable().Select(data => data.Trim()).ToArray();
                            inList = null;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // The sent-on-behalf address and name are each set only when present,
                    // independently of each other.
                    if (!String.IsNullOrEmpty(p_emailItem.SentOnBehalfOfEmailAddress))
                    {
                        mapiMessage.SentRepresentingEmailAddress = p_emailItem.SentOnBehalfOfEmailAddress;
                    }
                    if (!String.IsNullOrEmpty(p_emailItem.SentOnBehalfOfName))
                    {
                        mapiMessage.SentRepresentingName = p_emailItem.SentOnBehalfOfName;
                    }
                    // SentOn and ReceivedDateTime become submit and delivery times when not
                    // MinValue. Unlike the single Date above, both are set when both are present.
                    if (p_emailItem.SentOn != DateTime.MinValue)
                    {
                        mapiMessage.ClientSubmitTime = p_emailItem.SentOn;
                    }
                    if (p_emailItem.ReceivedDateTime != DateTime.MinValue)
                    {
                        mapiMessage.DeliveryTime = p_emailItem.ReceivedDateTime;
                    }
                    // Creation and modification times are written only when neither MinValue nor
                    // MaxValue; convertDateTime builds the property value.
                    if (p_emailItem.CreationTime != DateTime.MinValue && p_emailItem.CreationTime != DateTime.MaxValue)
                    {
                        mapiProperty = new Aspose.Email.Mapi.MapiProperty(Aspose.Email.Mapi.MapiPropertyTag.PR_CREATION_TIME, convertDateTime(p_emailItem.CreationTime));
                        mapiMessage.SetProperty(mapiProperty);
                        mapiProperty = null;
                    }
                    if (p_emailItem.LastModificationTime != DateTime.MinValue && p_emailItem.LastModificationTime != DateTime.MaxValue)
                    {
                        mapiProperty = new Aspose.Email.Mapi.MapiProperty(Aspose.Email.Mapi.MapiPropertyTag.PR_LAST_MODIFICATION_TIME, convertDateTime(p_emailItem.LastModificationTime));
                        mapiMessage.SetProperty(mapiProperty);
                        mapiProperty = null;
                    }
                }
                catch (Exception ex)
                {
                    // Only a "Not a valid Win32 FileTime" error is handled. If Date is in year 1
                    // or 9999 and marked local, it is reset to MinValue and converted again with
                    // the Unicode preset, carrying only what amsg holds. Otherwise mapiMessage
                    // stays as it was, possibly null, and any other error goes on to the outer
                    // catch.
                    if (ex.Message.Contains("Not a valid Win32 FileTime"))
                    {
                        if (amsg.Date.Year == 1 || amsg.Date.Year == 9999)
                        {
                            if (amsg.Date.Kind == DateTimeKind.Local)
                            {
                                amsg.Date = DateTime.MinValue;
                                mapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(amsg, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);
                            }
                        }
                    }
                    else
                    {
                        throw;
                    }
                }


                // A null mapiMessage means conversion never produced a message, so nothing is
                // saved and the result is false.
                if (mapiMessage != null)
                {
                    // Clears the unsent flag so that the saved file is marked as a sent message
                    // rather than a draft.
                    mapiMessage.SetMessageFlags(mapiMessage.Flags & ~Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_UNSENT);// Mark as sent message
                    mapiMessage.Save(p_msgFilePath);
                    // A nested call lists its own output so that the outermost call deletes it
                    // after the outer message, which attaches that file, has been saved.
                    if (isRecursive != 0)
                    {
                        m_tempPathAttachment.Add(p_msgFilePath);
                    }
                    returnvalue = true;
                }
                else
                {
                    returnvalue = false;
                }
            }
            catch (Exception ex)
            {
                // Anything thrown before the save is logged here, and the method returns false.
                m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                // Disposes whatever was created, whether or not the conversion succeeded.
                if (amsg != null)
                {
                    amsg.Dispose();
                    amsg = null;
                }
                if (mapiMessage != null)
                {
                    mapiMessage.Dispose();
                    mapiMessage = null;
                }
                if (attch != null)
                {
                    attch.Dispose();
                    attch = null;
                }
                // Only the outermost call deletes the listed files, after its own save, so nested
                // outputs still exist while the outer messages attach them. This call never lists
                // its own top-level output, so that file is kept. A nested .msg is listed by both
                // calls, and its second delete causes no error because File.Delete does not throw
                // for a missing file; other delete failures are ignored.
                if (isRecursive == 0)
                {
                    //cleanup temporay attachments
                    if (m_tempPathAttachment != null)
                    {
                        foreach (string attachmentpath in m_tempPathAttachment)
                        {
                            try
                            {
                                File.Delete(attachmentpath);
                            }
                            catch (Exception)
                            {
                                //File might have be changed as it is used
                            }
                        }
                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Returns the value with every character from Path.GetInvalidFileNameChars removed,
        /// keeping the rest in order, so "re:port?.pdf" becomes "report.pdf" on Windows. Null or
        /// empty input is returned unchanged.
        /// </summary>
        private static string stripFileNameChars(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            char[] invalidChars = Path.GetInvalidFileNameChars();
            return new string(value.Where(c => Array.IndexOf(invalidChars, c) < 0).ToArray());
        }
    }
}
