/*
 * Computes hash strings for mail, appointment and document items through HashCodeCalculator,
 * copies parsed header dictionaries into Aspose messages, and writes a mail item out as an EML
 * file with Chilkat. The typed hash methods each build a fresh calculator, pass MD5PropertyList
 * when it holds entries and otherwise call the calculator's default overload, and return an empty
 * string after logging any failure. convertEmailItemToEml fills a Chilkat email in a fixed order:
 * date, headers, body text, attachments (which may rewrite inline image references in the HTML),
 * body, recipients, sender, subject and priority, then saves. Nested mail attachments are written
 * to sibling files by recursive calls and recorded in the shared m_tempPathAttachment list, which
 * only the outermost call (isRecursive 0) deletes. convertEmlToMsg and GetFileExtension convert a
 * saved EML to MSG and take the extension from a name.
 */
using Aspose.Email;
using TORTEZA;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using Chilkat;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using Itenso.Rtf;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Support;
using System.Diagnostics;


namespace TORTEZA.MessagingHelper
{
    public partial class MailManipulator
    {
        //######################################## METHODS ########################################

        #region PrivateMethods
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] convertDateTime(DateTime dateTime)
        {
            // ToFileTime converts the value to UTC and returns Windows file time as a count of
            // 100-nanosecond ticks. It throws ArgumentOutOfRangeException for dates earlier than
            // the file-time epoch, and the caller receives that exception because nothing here
            // catches it.
            long lValue = dateTime.ToFileTime();

            // Each byte is isolated with a mask and shifted down, so the array comes out least
            // significant byte first (little-endian). For example, 0x0102030405060708 becomes {
            // 08, 07, 06, 05, 04, 03, 02, 01 }.
            byte b0 = (byte)((lValue & 0x00000000000000ff) >> 0);
            byte b1 = (byte)((lValue & 0x000000000000ff00) >> 8);
            byte b2 = (byte)((lValue & 0x0000000000ff0000) >> 16);
            byte b3 = (byte)((lValue & 0x00000000ff000000) >> 24);
            byte b4 = (byte)((lValue & 0x000000ff00000000) >> 32);
            byte b5 = (byte)((lValue & 0x0000ff0000000000) >> 40);
            byte b6 = (byte)((lValue & 0x00ff000000000000) >> 48);
            // The top byte is shifted first and masked afterwards. A 0xff00000000000000 mask
            // literal has type ulong, and C# cannot combine it with a long through &. The
            // sign-extending shift of a negative value is harmless here because only the low eight
            // bits survive the mask and the byte cast.
            byte b7 = (byte)((lValue >> 56) & 0xff);

            // The result always holds exactly eight bytes, the full width of the 64-bit file time.
            return new byte[8] { b0, b1, b2, b3, b4, b5, b6, b7 };
        }

        #endregion



        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSHA256ValueOfGivenObject(object pObj, List<string> psha256HashPropertiesList)
        {
            // Stays empty when the calculator throws, so callers cannot tell a failure apart from
            // an empty hash except through the log.
            string gettingSha256Value = string.Empty;
            try
            {
                //Getting Hash Value
                var objHashCalculator = new HashCodeCalculator();
                // The caller supplies the list of properties that feed the hash, and the algorithm
                // is fixed to SHA-256. Unlike the typed overloads below, this method does not
                // consult MD5PropertyList.
                gettingSha256Value = objHashCalculator.getHash(pObj, psha256HashPropertiesList, enum_hash.HASH_SHA256);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "GetSHA256ValueOfGivenObject", ex);
            }
            return gettingSha256Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSHA256Value(Mail p_objMail)
        {
            // Only this string appears in the log prefix when hashing fails.
            string strMethodName = "GetSHA1Value()";
            string SHA256StrHash = string.Empty;
            HashCodeCalculator objHashCalculator = null;
            try
            {
                //Getting Hash Value
                objHashCalculator = new HashCodeCalculator();
                // A non-empty MD5PropertyList limits the hash input to the configured properties.
                // A null or empty list falls back to the calculator's own default selection for
                // mail items.
                if (MD5PropertyList != null && MD5PropertyList.Count > 0)
                {
                    SHA256StrHash = objHashCalculator.getMailSHA256HashCode(p_objMail, MD5PropertyList);
                }
                else
                {
                    SHA256StrHash = objHashCalculator.getMailSHA256HashCode(p_objMail);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + strMethodName, ex);
            }
            return SHA256StrHash;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSHA1ValueGeneric(object p_obj)
        {
            string strMethodName = "GetSHA1ValueGeneric";
            string sha1StrHash = string.Empty;
            HashCodeCalculator objHashCalculator = null;
            // The dispatch uses the runtime type's simple name only. A subclass with a different
            // name, or any other type, matches no case, and the method returns an empty string
            // without logging. A null p_obj throws NullReferenceException here, before any try
            // block can catch it.
            switch (p_obj.GetType().Name)
            {
                case "AppointmentItem":
                    // Each case has its own try block, so a failed cast or hash is logged and the
                    // method still returns the empty string.
                    try
                    {
                        //Getting Hash Value
                        AppointmentItem p_objAppointmentItem = (AppointmentItem)p_obj;
                        objHashCalculator = new HashCodeCalculator();
                        // For appointments, a configured property list selects the calendar
                        // variant of the hash. Without a list, the appointment variant with
                        // default properties is used.
                        if (MD5PropertyList != null && MD5PropertyList.Count > 0)
                        {
                            sha1StrHash = objHashCalculator.GetCalendarSHA1HashCode(p_objAppointmentItem, MD5PropertyList);
                        }
                        else
                        {
                            sha1StrHash = objHashCalculator.GetAppointmentSHA1HashCode(p_objAppointmentItem);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + strMethodName, ex);
                    }
                    break;
                case "Mail":
                    try
                    {
                        //Getting Hash Value
                        Mail p_objMail = (Mail)p_obj;
                        objHashCalculator = new HashCodeCalculator();
                        if (MD5PropertyList != null && MD5PropertyList.Count > 0)
                        {
                            // Mail items use the same overloaded method name in both branches.
                            // Only the presence of the property list changes which overload runs.
                            sha1StrHash = objHashCalculator.getMailSHA1HashCode(p_objMail, MD5PropertyList);
                        }
                        else
                        {
                            sha1StrHash = objHashCalculator.getMailSHA1HashCode(p_objMail);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + strMethodName, ex);
                    }
                    break;
                case "MetaDataProperties":
                    try
                    {
                        //Getting Hash Value
                        MetaDataProperties p_objMetaDataProperties = (MetaDataProperties)p_obj;
                        objHashCalculator = new HashCodeCalculator();
                        if (MD5PropertyList != null && MD5PropertyList.Count > 0)
                        {
                            // Document metadata follows the same pattern: the list-restricted
                            // overload when MD5PropertyList has entries, and the default overload
                            // otherwise.
                            sha1StrHash = objHashCalculator.GetDocumentSHA1HashCode(p_objMetaDataProperties, MD5PropertyList);
                        }
                        else
                        {
                            sha1StrHash = objHashCalculator.GetDocumentSHA1HashCode(p_objMetaDataProperties);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + strMethodName, ex);
                    }
                    break;
            }
            // Also returned unchanged when no case matched.
            return sha1StrHash;
        }

   
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSHA256Value(AppointmentItem p_objAppointmentItem)
        {
            string strMethodName = "GetSHA256Value : AppointmentItem";
            string SHA256StrHash = string.Empty;
            HashCodeCalculator objHashCalculator = null;
            try
            {
                //Getting Hash Value
                objHashCalculator = new HashCodeCalculator();
                // Same property-list rule as the SHA-1 path: with entries the calendar SHA-256
                // variant runs, otherwise the appointment SHA-256 variant with defaults.
                if (MD5PropertyList != null && MD5PropertyList.Count > 0)
                {
                    SHA256StrHash = objHashCalculator.GetCalendarSHA256HashCode(p_objAppointmentItem, MD5PropertyList);
                }
                else
                {
                    SHA256StrHash = objHashCalculator.GetAppointmentSHA256HashCode(p_objAppointmentItem);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + strMethodName, ex);
            }
            return SHA256StrHash;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSHA256Value(MetaDataProperties p_objMetaDataProperties)
        {
            string strMethodName = "GetSHA256Value()";
            string SHA256StrHash = string.Empty;
            HashCodeCalculator objHashCalculator = null;
            try
            {
                //Getting Hash Value
                objHashCalculator = new HashCodeCalculator();
                // With a configured list only those metadata properties are hashed. Otherwise the
                // document defaults apply.
                if (MD5PropertyList != null && MD5PropertyList.Count > 0)
                {
                    SHA256StrHash = objHashCalculator.GetDocumentSHA256HashCode(p_objMetaDataProperties, MD5PropertyList);

                }
                else
                {
                    SHA256StrHash = objHashCalculator.GetDocumentSHA256HashCode(p_objMetaDataProperties);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + strMethodName, ex);
            }
            return SHA256StrHash;
        }

        #region Extract section
        /// <summary>
        /// This function is used to add dictionary values to MailItem Internet Headers
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean addDictValuesToMsgHeader(Dictionary<string, ArrayList> p_dictInternetHeadProps, ref Aspose.Email.MailMessage f_createMSG, Boolean p_bAddContenTypeToHeader)
        {
            // A missing message, or one whose header collection renders to an empty string, is
            // rejected before any header is touched, and the method returns false.
            if (f_createMSG == null || string.IsNullOrEmpty(f_createMSG.Headers.ToString()))
                return false;


            Boolean blnReturn = false;
            // This exclusion test is case-sensitive. "From" and "Subject" in exactly this spelling
            // are skipped, while a key such as "from" would still pass here and be added.
            ArrayList addHeaderPropNotContains = new ArrayList()
            {
                "To",
                "From",
                "Cc",
                "Subject",
                "BCc"
            };
            try
            {
                String strHeaders = f_createMSG.Headers.ToString();
                if (p_dictInternetHeadProps != null && p_dictInternetHeadProps.Count > 0)
                {
                    foreach (KeyValuePair<string, ArrayList> item in p_dictInternetHeadProps)
                    {
                        // Content-Type is copied only when the caller asks for it through
                        // p_bAddContenTypeToHeader. Every other key passes this test regardless of
                        // the flag.
                        if (p_bAddContenTypeToHeader == true || item.Key.CompareTo("Content-Type") != 0)
                        {
                            // To avoid ASPOSE elemnts adding in-case of MSGs
                            if (addHeaderPropNotContains.Contains(item.Key) == false)
                            {
                                if (item.Value != null && item.Value.Count > 0)
                                {
                                    // Only entries whose first value is a non-empty string are
                                    // written. An entry with an empty first value is skipped
                                    // entirely, even if later values in its list hold text.
                                    if (string.IsNullOrEmpty((string)item.Value[0]) == false)
                                    {
                                        try
                                        {
                                            // Recipient keys are also dropped case-insensitively
                                            // here. The continue skips the blnReturn assignment
                                            // below, so recipient-only dictionaries leave the
                                            // result false.
                                            if (item.Key.ToLower() == "to" || item.Key.ToLower() == "cc" ||
                                            item.Key.ToLower() == "bcc")
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                // Every value in the list becomes its own header
                                                // line under the same key. For example, Received
                                                // with three values produces three Received headers,
                                                // added in list order.
                                                f_createMSG.Headers.Add_(item.Key, (string)item.Value[0]);
                                                if (item.Value.Count > 1)
                                                {
                                                    for (int i = 1; i < item.Value.Count; i++)
                                                    {
                                                        f_createMSG.Headers.Add_(item.Key, (string)item.Value[i]);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }

                                    }
                                    else
                                    {
                                        // A Message-ID entry whose first value is empty still sets
                                        // MessageId to that empty string, rather than adding a
                                        // header line.
                                        if (item.Key == "Message-ID")
                                            f_createMSG.MessageId = (string)item.Value[0];
                                    }
                                    // True means at least one non-recipient entry with values got
                                    // through the filters. It is set even if Add_ threw and the
                                    // exception was swallowed above, so it does not prove a header
                                    // was actually written.
                                    blnReturn = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            // Any exception from the outer loop is swallowed, and whatever blnReturn held at that
            // point is returned.
            return blnReturn;
        }
        #endregion

        /// <summary>
        /// This method creates .eml file from message item parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean convertEmailItemToEml(ref Mail p_emailItem, string p_emlFilePath, string p_tempFolderPath)
        {
            // Delegates with isRecursive 0, which marks this as the outermost call and makes it
            // responsible for deleting temporary nested-message files.
            return convertEmailItemToEml(ref p_emailItem, p_emlFilePath, p_tempFolderPath, 0);
        }

        /// <summary>
        /// This method creates .eml file from message item parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean convertEmailItemToEml(ref Mail p_emailItem, string p_emlFilePath, string p_tempFolderPath, int isRecursive = 0)
        {
            Boolean returnResult = false;
            string sHTMLBody = null;
            string StrCharSet = string.Empty;
            string bodyText = "";
            // Records whether BCC went out as a raw header field, so the post-save step does not
            // write a second Bcc line into the file.
            bool IsBccAddedInHeader = false;

            Chilkat.Email email = null;

            //Creating New Email Object for Eml
            try
            {
                #region Email Properties set
                email = new Chilkat.Email();

                string propName;

                /* Setting Date for the EMl*/
                #region Setting EmailSendDate
                if (p_emailItem.SentOn != DateTime.MinValue)
                {
                    // SpecifyKind only relabels the stored value as local time without shifting
                    // it. The sent time is preferred, the received time is the fallback, and the
                    // date is left unset when both are MinValue.
                    DateTime localDate = DateTime.SpecifyKind(p_emailItem.SentOn, DateTimeKind.Local);
                    email.LocalDate = localDate;
                }
                else if (p_emailItem.ReceivedDateTime != DateTime.MinValue)
                {
                    DateTime localDate = DateTime.SpecifyKind(p_emailItem.ReceivedDateTime, DateTimeKind.Local);
                    email.LocalDate = localDate;
                }
                #endregion

                #region Setting HEader Properties
                if (!string.IsNullOrEmpty(p_emailItem.TransportMessageHeader))
                {
                    Boolean addHeaderInBody = false;
                    // The raw transport header text is parsed into the item's own dictionary,
                    // replacing whatever was there before. That dictionary is then copied onto the
                    // email, so the item is changed as a side effect of this call.
                    getInternetHeaderProps(p_emailItem.TransportMessageHeader, out p_emailItem.m_dictInternetHeaderProps, addHeaderInBody);
                    addDictValuesToEmlHeader(p_emailItem.m_dictInternetHeaderProps, ref email, addHeaderInBody);
                }
                else
                {
                    // Without raw transport headers, a previously parsed dictionary is reused,
                    // with Content-Type excluded by the false flag.
                    if (p_emailItem.m_dictInternetHeaderProps != null && p_emailItem.m_dictInternetHeaderProps.Count > 0)
                    {
                        addDictValuesToEmlHeader(p_emailItem.m_dictInternetHeaderProps, ref email, false);
                    }
                }

                // An empty dictionary is created so the Message-ID lookup below and the later
                // writes never operate on null.
                if (p_emailItem.m_dictInternetHeaderProps == null)
                {
                    p_emailItem.m_dictInternetHeaderProps = new Dictionary<string, ArrayList>();
                }

                // Add Message-ID header-property is not present.
                propName = "Message-ID";
                // A Message-ID is added only when the header dictionary lacks one. The value comes
                // from InternetMessageID, or is an empty string when that is blank. The same entry
                // is stored back into the item's dictionary so later readers see it.
                if (p_emailItem.m_dictInternetHeaderProps.ContainsKey(propName) == false)
                {
                    Dictionary<string, ArrayList> dummyDict = new Dictionary<string, ArrayList>();
                    ArrayList alValue = new ArrayList();
                    if (string.IsNullOrEmpty(p_emailItem.InternetMessageID) == false)
                        alValue.Add(p_emailItem.InternetMessageID);
                    else
                        alValue.Add("");
                    dummyDict.Add(propName, alValue);
                    addDictValuesToEmlHeader(dummyDict, ref email, false);
                    p_emailItem.m_dictInternetHeaderProps.Add(propName, alValue);
                }
                #endregion

                #region Setting Message Body

                // Raw HTML bytes take precedence over the HTMLBody string and the RTF body. The
                // bytes are first read as UTF-8 only so that getCharSet can look for a declared
                // character set inside the markup.
                if (p_emailItem.ByteArrHtmlBody != null && p_emailItem.ByteArrHtmlBody.Length > 0)
                {
                    UTF8Encoding encoding = new UTF8Encoding();
                    string html = encoding.GetString(p_emailItem.ByteArrHtmlBody);

                    StrCharSet = getCharSet(html);

                    Encoding enc = null;

                    // An explicit InternetCodepage wins over the declared charset, and its
                    // BodyName becomes the charset later written to the email. For example, code
                    // page 65001 yields "utf-8".
                    if (p_emailItem.InternetCodepage != -1)
                    {
                        enc = Encoding.GetEncoding(p_emailItem.InternetCodepage);
                        StrCharSet = enc.BodyName;
                    }
                    else if (StrCharSet.Contains("utf-8") || StrCharSet.Contains("unicode") || StrCharSet.Trim() == "")
                    {
                        enc = Encoding.GetEncoding("utf-8");
                    }
                    else
                    {
                        try
                        {
                            // An unknown charset name raises ArgumentException. In that case
                            // StrCharSet becomes "utf-8" and enc stays null, so the fallback below
                            // decodes the bytes as UTF-8.
                            enc = Encoding.GetEncoding(StrCharSet);
                            email.Charset = StrCharSet;
                        }
                        catch (ArgumentException)
                        {
                            StrCharSet = "utf-8";
                        }
                    }

                    if (enc == null)
                        enc = Encoding.GetEncoding("utf-8");

                    // The bytes are decoded a second time with the chosen encoding. This makes the
                    // HTML text match the charset declared on the email rather than the initial
                    // UTF-8 read.
                    sHTMLBody = enc.GetString(p_emailItem.ByteArrHtmlBody);
                }
                else if (string.IsNullOrEmpty(p_emailItem.HTMLBody) == false)
                {
                    // A ready-made HTML string is used as is. Its declared charset only affects
                    // the Charset value set on the email later.
                    StrCharSet = getCharSet(p_emailItem.HTMLBody);

                    sHTMLBody = p_emailItem.HTMLBody;
                }
                else if (!String.IsNullOrEmpty(p_emailItem.RTFBody))
                {
                    try
                    {

                        // Aspose converts the RTF body to HTML. The HTML is written back to the
                        // item's HTMLBody as well as used for this export.
                        using (Aspose.Email.Mapi.MapiMessage msgDest = new Aspose.Email.Mapi.MapiMessage())
                        {
                            msgDest.SetBodyContent(p_emailItem.RTFBody, Aspose.Email.Mapi.BodyContentType.Rtf);

                            try
                            {
                                p_emailItem.HTMLBody = msgDest.BodyHtml;
                                sHTMLBody = p_emailItem.HTMLBody;
                            }
                            catch (Exception e)
                            {
                            }
                            finally
                            {
                                msgDest.Dispose();
                            }
                        }

                    }
                    catch (Exception)
                    {
                    }

                    // bodyText is still empty at this point, so whenever RTFBody is present the
                    // RichTextBox extracts its plain text. That text serves as a plain-body
                    // fallback if the HTML conversion produced nothing.
                    if (!string.IsNullOrEmpty(p_emailItem.RTFBody) && (string.IsNullOrEmpty(bodyText)))
                    {
                        using (System.Windows.Forms.RichTextBox RTFConverter = new System.Windows.Forms.RichTextBox())
                        {
                            RTFConverter.Rtf = p_emailItem.RTFBody;
                            if (string.IsNullOrEmpty(RTFConverter.Text) == false)
                            {
                                bodyText = RTFConverter.Text;
                            }
                        }
                    }
                    else
                    {
                        sHTMLBody = bodyText;
                    }

                }
                #endregion

                #region To update the email's attachments
                // To Add the attachments
                if (p_emailItem.Attachments != null && p_emailItem.Attachments.Count > 0)
                {
                    string strAttachmentFileName = string.Empty;
                    string strExtension = string.Empty;
                    string strAttachmentPath = string.Empty;
                    Boolean oResult = false;
                    int NotValidAttachmentCount = 0;
                    int InlineCount = 0;
                    int Addcount = 0;
                                        
                    // This list is a field shared with the recursive calls made for nested
                    // messages. Temporary files written at any depth accumulate in it until the
                    // outermost call deletes them.
                    if (m_tempPathAttachment == null)
                    {
                        m_tempPathAttachment = new List<string>();
                    }

                    foreach (TORTEZA.SysMessagingItems.Attachment oMsgAttachment in p_emailItem.Attachments)
                    {
                        if (oMsgAttachment != null)
                        {
                            try
                            {
                                if (oMsgAttachment.AsArray != null)
                                {
                                    // Attachments whose in-memory data is 50,000,000 bytes or more
                                    // are skipped silently and are not counted in any of the
                                    // logged totals.
                                    if (oMsgAttachment.AsArray.Length >= 50000000)
                                    {
                                        continue;
                                    }
                                }

                                // Each pass overwrites strExtension and strAttachmentFileName;
                                // neither is reset between attachments. If both the naming block
                                // and its fallback fail, the name from the previous attachment is
                                // reused.
                                strExtension = oMsgAttachment.Extension;                                
                                try
                                {
                                    string uniqueName = string.Empty;
                                    if (string.IsNullOrEmpty(strExtension) && !string.IsNullOrEmpty(oMsgAttachment.Attachment_Path))
                                    {
                                        strExtension = Path.GetExtension(oMsgAttachment.Attachment_Path);
                                    }

                                    if (!string.IsNullOrEmpty(oMsgAttachment.Extension))
                                    {
                                        // The base name is a fresh GUID plus the attachment's
                                        // extension, taken from Extension first and otherwise from
                                        // FileName. After the last dot is cut off below,
                                        // strAttachmentFileName holds only the GUID text.
                                        uniqueName = Guid.NewGuid() + oMsgAttachment.Extension;
                                    }
                                    else if (!string.IsNullOrEmpty(Path.GetExtension(oMsgAttachment.FileName)))
                                    {
                                        uniqueName = Guid.NewGuid() + Path.GetExtension(oMsgAttachment.FileName);
                                    }

                                    // When neither source gave an extension, the DisplayName's
                                    // extension is tried. If that also fails, uniqueName stays
                                    // empty and so does strAttachmentFileName.
                                    if (string.IsNullOrEmpty(uniqueName))
                                    {
                                        if (!string.IsNullOrEmpty(oMsgAttachment.Extension))
                                        {
                                            uniqueName = Guid.NewGuid() + oMsgAttachment.Extension;
                                        }
                                        else if (!string.IsNullOrEmpty(Path.GetExtension(oMsgAttachment.DisplayName)))
                                        {
                                            uniqueName = Guid.NewGuid() + Path.GetExtension(oMsgAttachment.DisplayName);
                                        }
                                    }
                                    uniqueName = removeInvalidChar(uniqueName);
                                    if (uniqueName.Contains("."))
                                    {
                                        strAttachmentFileName = uniqueName.Substring(0, uniqueName.LastIndexOf("."));
                                    }
                                    else
                                    {
                                        strAttachmentFileName = uniqueName;
                                    }
                                }
                                catch(Exception)
                                {
                                    // If building the GUID name threw, the name part before the
                                    // last dot of FileName, DisplayName or FileNameLong is used
                                    // instead. A name without a dot makes Substring(0, -1) throw,
                                    // which is swallowed and leaves the previous name in place.
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(oMsgAttachment.FileName))
                                        {
                                            strAttachmentFileName = oMsgAttachment.FileName.Substring(0, oMsgAttachment.FileName.LastIndexOf('.')); // strFileNameAttachment;
                                        }
                                        else if (!string.IsNullOrEmpty(oMsgAttachment.DisplayName))
                                        {
                                            strAttachmentFileName = oMsgAttachment.DisplayName.Substring(0, oMsgAttachment.DisplayName.LastIndexOf('.')); // strFileNameAttachment;
                                        }
                                        else if (!string.IsNullOrEmpty(oMsgAttachment.FileNameLong))
                                        {
                                            strAttachmentFileName = oMsgAttachment.FileNameLong.Substring(0, oMsgAttachment.FileNameLong.LastIndexOf('.')); // strFileNameAttachment;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }

                                if (oMsgAttachment.IsEmbeded)
                                {
                                    // Only an embedded object whose exact runtime type is
                                    // TORTEZA.SysMessagingItems.Mail is exported recursively.
                                    // Other embedded objects take the byte or file path in the
                                    // else branch.
                                    if (oMsgAttachment.EmbeddedMessage != null && oMsgAttachment.EmbeddedMessage.GetType().ToString().ToLower().Equals("torteza.sysmessagingitems.mail"))
                                    {
                                        //check file name is exist or not
                                        int intAttachmentFile = 1;
                                        string mailFileDir = System.IO.Path.GetDirectoryName(p_emlFilePath);

                                        // Defaults for the nested file: extension ".eml" and base
                                        // name "Untitled" when no name could be derived.
                                        if (string.IsNullOrEmpty(strExtension))
                                        {
                                            strExtension = ".eml";
                                        }
                                        if (string.IsNullOrEmpty(strAttachmentFileName))
                                        {
                                            strAttachmentFileName = "Untitled";
                                        }

                                        strAttachmentPath = mailFileDir + @"\" + strAttachmentFileName + strExtension;
                                        // A counter is appended until the path is free. For
                                        // example, if Untitled.eml exists, Untitled1.eml is tried,
                                        // then Untitled2.eml. The nested file lands in the same
                                        // folder as the target EML.
                                        while (File.Exists(strAttachmentPath))
                                        {
                                            //Double check to make sure
                                            strAttachmentPath = mailFileDir + @"\" + strAttachmentFileName + intAttachmentFile++ + strExtension;
                                        }
                                        Mail EmbededMessageMailItem = (Mail)(oMsgAttachment.EmbeddedMessage);
                                        if (strExtension == ".msg")
                                        {
                                            // Passing 1 as the recursion flag keeps the nested
                                            // call from deleting temporary files, so the file
                                            // written here survives until it has been read back
                                            // below.
                                            oResult = convertEmailItemToMsg(ref EmbededMessageMailItem, strAttachmentPath, p_tempFolderPath, 1);
                                        }
                                        else
                                        {
                                            oResult = convertEmailItemToEml(ref EmbededMessageMailItem, strAttachmentPath, p_tempFolderPath, 1);
                                        }

                                        if (oResult)
                                        {
                                            //success
                                            //to get length greater than 30MB
                                            FileInfo info = new FileInfo(strAttachmentPath);

                                            // Nested messages larger than 30,000,000 bytes on disk
                                            // are logged and left out of this email. They are
                                            // still recorded as temporary files and still counted
                                            // as added.
                                            if (info.Length <= 30000000)
                                            {
                                                try
                                                {
                                                    // A null Extension becomes ".eml". Extension is then
                                                    // cleared when FileName already ends with it, so the
                                                    // attachment name does not get the extension twice,
                                                    // for example "Note.eml" + ".eml".
                                                    if (oMsgAttachment.Extension == null)
                                                        oMsgAttachment.Extension = ".eml";
                                                    if (!string.IsNullOrEmpty(oMsgAttachment.Extension) && oMsgAttachment.FileName.ToLower().EndsWith(oMsgAttachment.Extension.ToLower()))
                                                    {
                                                        //We should not add extension if FileName already having extension
                                                        oMsgAttachment.Extension = "";
                                                    }
                                                }
                                                catch { }

                                                // The nested file's bytes are read back in full and
                                                // attached under the cleaned FileName. This changes
                                                // the attachment object's Extension as a side
                                                // effect.
                                                email.AddDataAttachment(removeInvalidChar(oMsgAttachment.FileName) + oMsgAttachment.Extension, System.IO.File.ReadAllBytes(strAttachmentPath));
                                            }
                                            else
                                            {
                                                m_objLogFile.Error("File Size greater than 30MB" + info.Length.ToString());
                                                m_objLogFile.Error("Attachment name => " + oMsgAttachment.FileName);
                                            }

                                            // The path is queued for deletion by the outermost
                                            // call.
                                            m_tempPathAttachment.Add(strAttachmentPath);

                                            Addcount++;
                                        }

                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Embedded content that is not a Mail object is
                                            // attached from memory when bytes are available. If
                                            // FileName has no extension, ".eml" is appended to the
                                            // attachment's FileName itself.
                                            if (oMsgAttachment.AsArray != null)
                                            {
                                                string strAttachmentExt = GetFileExtension(removeInvalidChar(oMsgAttachment.FileName));
                                                if (string.IsNullOrEmpty(strAttachmentExt))
                                                {
                                                    strAttachmentExt = ".eml";
                                                    oMsgAttachment.FileName = oMsgAttachment.FileName + strAttachmentExt;
                                                }
                                                email.AddDataAttachment(removeInvalidChar(oMsgAttachment.FileName), oMsgAttachment.AsArray);
                                            }
                                            else
                                            {
                                                // Without in-memory bytes, the content is read from
                                                // Attachment_Path. The Extension is appended only
                                                // when the cleaned FileName has none.
                                                if (File.Exists(oMsgAttachment.Attachment_Path))
                                                {
                                                    if (string.IsNullOrEmpty(Path.GetExtension(removeInvalidChar(oMsgAttachment.FileName))))
                                                    {
                                                        email.AddDataAttachment(removeInvalidChar(oMsgAttachment.FileName) + oMsgAttachment.Extension, File.ReadAllBytes(oMsgAttachment.Attachment_Path));
                                                    }
                                                    else
                                                    {
                                                        email.AddDataAttachment(removeInvalidChar(oMsgAttachment.FileName), File.ReadAllBytes(oMsgAttachment.Attachment_Path));
                                                    }
                                                    Addcount++;
                                                }
                                                else
                                                {
                                                    // When neither bytes nor an existing file are
                                                    // available, the attachment is left out. Its names
                                                    // and embedded type are logged, and it is counted as
                                                    // not added.
                                                    m_objLogFile.Debug("################### Attachment Object Got Skipped in EML");
                                                    if (!String.IsNullOrEmpty(oMsgAttachment.FileName))
                                                    {
                                                        m_objLogFile.Debug("File Name =>" + oMsgAttachment.FileName);
                                                    }
                                                    else
                                                    {
                                                        m_objLogFile.Debug("File Name Not Present !!!!!!!!!!!");
                                                    }

                                                    if (!String.IsNullOrEmpty(oMsgAttachment.DisplayName))
                                                    {
                                                        m_objLogFile.Debug("Display Name =>" + oMsgAttachment.DisplayName);
                                                    }
                                                    else
                                                    {
                                                        m_objLogFile.Debug("Display Name Not Present !!!!!!!!!!!");
                                                    }
                                                    if (oMsgAttachment.EmbeddedMessage != null && (!String.IsNullOrEmpty(oMsgAttachment.EmbeddedMessage.GetType().ToString())))
                                                    {
                                                        m_objLogFile.Debug("This item is currently not supported for Export");
                                                        m_objLogFile.Debug("Item type =>" + oMsgAttachment.EmbeddedMessage.GetType().ToString());
                                                    }
                                                    NotValidAttachmentCount++;
                                                }
                                                m_objLogFile.Error("Created Successfully !!");
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                                        }
                                    }
                                }
                                else if (oMsgAttachment.Hidden)
                                {
                                    // Hidden attachments become related (inline) parts. Chilkat
                                    // returns the content ID it assigned, and every occurrence of
                                    // the original ContentID in the HTML is replaced with it. This
                                    // is why attachments are processed before the body is added
                                    // further down.
                                    String AttachmentID = email.AddRelatedData(removeInvalidChar(oMsgAttachment.FileName),oMsgAttachment.AsArray);

                                    if (!String.IsNullOrEmpty(sHTMLBody) && !String.IsNullOrEmpty(oMsgAttachment.ContentID))
                                    {
                                        sHTMLBody = sHTMLBody.Replace(oMsgAttachment.ContentID, AttachmentID);
                                    }

                                    InlineCount++;
                                }
                                else
                                {
                                    // Ordinary attachments are added from memory. The Extension is
                                    // appended only when FileName lacks one, for example "invoice"
                                    // + ".pdf" but "invoice.pdf" left as is.
                                    if (string.IsNullOrEmpty(Path.GetExtension(oMsgAttachment.FileName)))
                                    {
                                        email.AddDataAttachment(removeInvalidChar(oMsgAttachment.FileName) + oMsgAttachment.Extension, oMsgAttachment.AsArray);

                                        Addcount++;
                                    }
                                    else
                                    {
                                        email.AddDataAttachment(removeInvalidChar(oMsgAttachment.FileName), oMsgAttachment.AsArray);
                                        Addcount++;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one attachment is logged and the loop continues
                                // with the next, so one bad attachment does not abort the export.
                                m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                            }
                        }
                    }
                    m_objLogFile.Debug("XXXXXX Attachment in Eml NOT added XXXXXXX  => " + NotValidAttachmentCount);
                    m_objLogFile.Debug("!!!!!!!! Attachment in Eml ADDED !!!!!!!!!  =>  " + Addcount);
                    m_objLogFile.Debug("###########Inline body Image attachment   =>  " + (InlineCount).ToString());

                }
                #endregion

                #region Set Body of Email
                // HTML, when present, is added as an alternative body part. Otherwise the first
                // non-empty plain source wins, in this order: Body, the RTF-extracted text, then
                // BodyPrefix.
                if (!String.IsNullOrEmpty(sHTMLBody))
                {
                    email.AddHtmlAlternativeBody(sHTMLBody);
                }
                else
                {
                    if (!String.IsNullOrEmpty(p_emailItem.Body))
                    {
                        email.Body = p_emailItem.Body;
                    }
                    else if (!String.IsNullOrEmpty(bodyText))
                    {
                        email.Body = bodyText;
                    }
                    else if (!string.IsNullOrEmpty(p_emailItem.BodyPrefix))
                    {
                        email.Body = p_emailItem.BodyPrefix;
                    }
                }
                #endregion

                #region Add the Email's ReceicerAddress
                // The charset found or chosen during body decoding is applied. When none was
                // found, utf-8 is used.
                if (!string.IsNullOrEmpty(StrCharSet))
                {
                    email.Charset = StrCharSet;
                }
                else
                {
                    email.Charset = "utf-8";
                }

                //updating BCC receipient
                if (!string.IsNullOrEmpty(p_emailItem.BCC))
                {
                    // Values containing "CN=" are split on commas when present, otherwise on
                    // semicolons. Each piece has its quotes removed and a ";" appended, and is
                    // used as both name and address. For example, "CN=A,CN=B" adds "CN=A;" and
                    // "CN=B;".
                    if (p_emailItem.BCC.Contains("CN="))
                    {
                        if (p_emailItem.BCC.Contains(","))
                        {
                            string[] sResult = p_emailItem.BCC.ToString().Split(new Char[] { ',' });
                            foreach (string stemp in sResult)
                            {
                                if (!string.IsNullOrEmpty(stemp))
                                {
                                    string stemp1 = stemp.Replace("\"", "") + ";";
                                    email.AddBcc(stemp1, stemp1);
                                }
                            }
                        }
                        else
                        {
                            string[] sResult = p_emailItem.BCC.ToString().Split(new Char[] { ';' });
                            foreach (string stemp in sResult)
                            {
                                if (!string.IsNullOrEmpty(stemp))
                                {
                                    string stemp1 = stemp.Replace("\"", "") + ";";
                                    email.AddBcc(stemp1, stemp1);
                                }
                            }
                        }
                    }
                    else if (p_emailItem.BCC.Contains(@";") || p_emailItem.BCC.Contains(","))
                    {
                        // Plain multi-address BCC text goes in unchanged as a raw BCC header
                        // field. The flag set here stops the post-save step from adding a second
                        // Bcc line.
                        email.AddHeaderField("BCC", p_emailItem.BCC);
                        IsBccAddedInHeader = true;
                    }
                    else
                    {
                        // A single plain BCC address, or any form not handled above, is passed to
                        // Chilkat's multi-address BCC method.
                        email.AddMultipleBcc(p_emailItem.BCC);
                    }
                }

                //Updating CC receipient
                if (!string.IsNullOrEmpty(p_emailItem.CC))
                {
                    if (p_emailItem.CC.Contains("CN="))
                    {
                        if (p_emailItem.CC.Contains(","))
                        {
                            string[] sresult = p_emailItem.CC.ToString().Split(new Char[] { ',' });
                            foreach (string stemp in sresult)
                            {
                                if (!string.IsNullOrEmpty(stemp))
                                {
                                    string stemp1 = stemp.Replace("\"", "") + ";";
                                    email.AddCC(stemp1, stemp1);
                                }
                            }
                        }
                        else
                        {
                            string[] sresult = p_emailItem.CC.ToString().Split(new Char[] { ';' });
                            foreach (string stemp in sresult)
                            {
                                if (!string.IsNullOrEmpty(stemp))
                                {
                                    string stemp1 = stemp.Replace("\"", "") + ";";
                                    email.AddCC(stemp1, stemp1);
                                }
                            }
                        }
                    }
                    else if (p_emailItem.CC.Contains(@";") || p_emailItem.CC.Contains(","))
                    {
                        // A plain multi-address CC list goes in as a raw CC header field. Unlike
                        // BCC, no flag is kept because CC needs no post-save handling.
                        email.AddHeaderField("CC", p_emailItem.CC);
                    }
                    else
                    {
                        email.AddMultipleCC(p_emailItem.CC);
                    }
                }

                //Updating to receipient
                if (!string.IsNullOrEmpty(p_emailItem.To))
                {
                    if (p_emailItem.To.Contains("CN="))
                    {
                        if (p_emailItem.To.Contains(","))
                        {
                            string[] ssResult = p_emailItem.To.ToString().Split(new Char[] { ',' });
                            foreach (string stemp in ssResult)
                            {
                                if (!string.IsNullOrEmpty(stemp))
                                {
                                    string stemp1 = stemp.Replace("\"", "") + ";";
                                    email.AddTo(stemp1, stemp1);
                                }
                            }
                        }
                        else
                        {
                            string[] ssResult = p_emailItem.To.ToString().Split(new Char[] { ';' });
                            foreach (string stemp in ssResult)
                            {
                                if (!string.IsNullOrEmpty(stemp))
                                {
                                    string stemp1 = stemp.Replace("\"", "") + ";";
                                    email.AddTo(stemp1, stemp1);
                                }
                            }
                        }
                    }
                    else if (p_emailItem.To.Contains(@";") || p_emailItem.To.Contains(","))
                    {
                        p_emailItem.To = p_emailItem.To.TrimEnd();
                        p_emailItem.To = p_emailItem.To.Trim(';');
                        email.AddHeaderField("TO", p_emailItem.To);
                    }
                    else
                    {
                        email.AddMultipleTo(p_emailItem.To);
                    }
                }

                //To update the sender's address
                if (!string.IsNullOrEmpty(p_emailItem.SenderEmailAddress))
                {
                    // Without an email address, SenderName fills both the From address and the
                    // display name.
                    email.From = p_emailItem.SenderEmailAddress;
                    email.FromName = p_emailItem.SenderName;
                }
                else
                {
                    email.From = p_emailItem.SenderName;
                    email.FromName = p_emailItem.SenderName;
                }

                #endregion

                #region To set the Subject
                if (!String.IsNullOrEmpty(p_emailItem.Subject))
                {
                    email.Subject = p_emailItem.Subject;
                }
                #endregion

                #region To set High Importance 
                try
                {
                    int Importance = p_emailItem.Importance;
                    // Importance maps onto X-Priority: low gives 5, normal gives 3 and high gives
                    // 1. Any other value adds no priority header.
                    switch (Importance)
                    {
                        case (int)OlImportance.olImportanceLow:
                            email.AddHeaderField("X-Priority", "5");
                            break;
                        case (int)OlImportance.olImportanceNormal:
                            email.AddHeaderField("X-Priority", "3");
                            break;
                        case (int)OlImportance.olImportanceHigh:
                            email.AddHeaderField("X-Priority", "1");
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                    //Done to avoid return result of Importance
                }
                #endregion

                #region Save the file
                //To Save the EML File
                if (email.SaveEml(p_emlFilePath))
                {
                    // BCC that went through Chilkat's recipient methods rather than a raw header
                    // is also written as a text line ahead of the first line of the saved file.
                    // The line uses the BCC value with all spaces removed, and that space-free
                    // value is stored back on the item.
                    if (!string.IsNullOrEmpty(p_emailItem.BCC) && !IsBccAddedInHeader)
                    {
                        #region Add BCC to the 1st line
                        //Add BCC to the 1st line
                        string[] arrLine = File.ReadAllLines(p_emlFilePath);
                        p_emailItem.BCC = p_emailItem.BCC.Replace(" ", "");
                        arrLine[0] = "Bcc : " + p_emailItem.BCC.Trim() + Environment.NewLine + arrLine[0];
                        // The whole file is rewritten line by line, so line endings become the
                        // platform's newline sequence.
                        File.WriteAllLines(p_emlFilePath, arrLine);
                        #endregion
                    }
                    returnResult = true;
                }
                else
                {
                    // A false return from SaveEml is reported as failure. Any exception in the
                    // steps above also leaves the result false, after logging.
                    returnResult = false;
                }
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                // Only the outermost call deletes the temporary nested-message files, so files
                // still needed by an outer level are never removed mid-export. Entries remain in
                // the list after deletion, and deletion errors are ignored.
                if (isRecursive == 0 && m_tempPathAttachment != null)
                {
                    foreach (string tempAttachmentPath in m_tempPathAttachment)
                    {
                        try
                        {
                            File.Delete(tempAttachmentPath);
                        }
                        catch (Exception ex) { }
                    }
                }
                // The Chilkat email is disposed on every path, including after an exception.
                if (email != null)
                {
                    email.Dispose();
                    email = null;
                }
            }

            return returnResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void convertEmlToMsg(string MSGFileName, string EMLFileName)
        {
            MailMessage objMailMsg = null;
            try
            {
                // Validation runs once per instance. The IsValidated flag is set only if
                // ValidatePSTAspose returns without throwing.
                if (!IsValidated)
                {
                    ValidatePSTAspose();
                    IsValidated = true;
                }

                // convert EML to MSG format / Unicode msg format
                objMailMsg = MailMessage.Load(EMLFileName, new EmlLoadOptions());
                // The EML is loaded with default EML options and saved as a Unicode MSG. Failures
                // are only logged; the void return gives callers no signal.
                objMailMsg.Save(MSGFileName, SaveOptions.DefaultMsgUnicode);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                if (objMailMsg != null)
                {
                    objMailMsg.Dispose();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetFileExtension(string pFile)
        {
            string sExtension = null;
            int index = 0;
            try
            {
                // Null or empty input returns null rather than an empty string.
                if (string.IsNullOrEmpty(pFile))
                {
                    return sExtension;
                }

                // Invalid characters are removed before the search, so the extension comes from
                // the cleaned name.
                pFile = removeInvalidChar(pFile);
                if (pFile.Contains("."))
                {
                    // The extension runs from the last dot to the end, dot included. For example,
                    // "report.final.pdf" gives ".pdf", "archive." gives "." and a name with no dot
                    // gives null.
                    index = pFile.LastIndexOf('.');
                    sExtension = pFile.Substring(index);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
            }

            return sExtension;
        }
    }
}
