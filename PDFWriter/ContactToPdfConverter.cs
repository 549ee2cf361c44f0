/*
 * Converts a contact item into a PDF by turning the properties listed in an XML file into rows of
 * a two-column iTextSharp table. That table and the contact's attachments then go to a Methods
 * helper that writes the file. The constructor loads the property list once. SaveContact is the
 * entry point: it validates the parameters, cleans the file name and builds the destination path,
 * and if the first attempt fails on a long path it tries once more with a shortened one. A
 * full-drive event from Methods is forwarded through this class's own event. Each method catches
 * and logs its exceptions, so callers see failure only as a false or null result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TORTEZA.SysMessagingItems;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.IO;
using TORTEZA.Writer;

namespace PDFWriter
{
    class ContactToPdfConverter
    {
        /// <summary>
        /// Raised, with no arguments, whenever the Methods instance reports a full drive.
        /// </summary>
        public event ExportDriveFullInfo eDriveFullInfo;
        public delegate void ExportDriveFullInfo();

        /// <summary>
        /// Overwritten by every SaveContact call before conversion starts, then passed to
        /// CreatePdfFile; it is true only until the first save.
        /// </summary>
        public bool m_diskFullInfo = true;
        Methods objMethods;

        /// <summary>
        /// Stays null if the constructor fails. Both table builders check for null or empty and
        /// then produce no property rows. Rows come out in this dictionary's enumeration order.
        /// </summary>
        Dictionary<string, Methods.PropertyDetails> m_dictPropertyDetails;

        /// <summary>
        /// The Methods instance must exist before its event can be subscribed to and before it can
        /// read the XML. If any step throws, the exception is only logged, and later calls that use
        /// objMethods or the dictionary run in that partial state.
        /// </summary>
        public ContactToPdfConverter()
        {
            try
            {
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new Methods();
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                // Reads from the XML subfolder of the application path, using the file name held
                // in MessageClass.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(Path.Combine(objMethods.getApplicationPath(), "XML", MessageClass.ContactPropertiesXmlFileName));
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("ContactToPdfConverter->ContactToPdfConverter :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// The null check stops the forwarding from throwing when nobody has subscribed to
        /// eDriveFullInfo.
        /// </summary>
        void objMethods_eDriveFullInfo()
        {
            try
            {
                if (eDriveFullInfo != null)
                {
                    eDriveFullInfo();
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("ContactToPdfConverter->objMethods_eDriveFullInfo :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Stores the disk-full flag in the field before converting, because CreatePDF reads it
        /// from there rather than from a parameter. It returns false on any failure, and
        /// SavedFilePath stays null unless CreatePdfFile sets it.
        /// </summary>
        internal bool SaveContact(TORTEZA.Writer.CreateParams ObjParams, out string SavedFilePath, bool p_diskFullInfo)
        {
            bool blnFlag = false;
            m_diskFullInfo = p_diskFullInfo;
            SavedFilePath = null;
            try
            {
                blnFlag = convertContactToPDF(ObjParams, out SavedFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("ContactToPdfConverter->SaveContact :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
            finally
            {
                // Clears only this method's copy of the reference; the caller's object is
                // unchanged.
                ObjParams = null;
            }
            return blnFlag;
        }

        /// <summary>
        /// Returns true only if one of at most two CreatePDF attempts succeeds; SavedFilePath comes
        /// from the attempt that ran last.
        /// </summary>
        bool convertContactToPDF(CreateParams ObjParams, out string SavedFilePath)
        {
            bool blnResult = false;
            string FilePath = null;
            SavedFilePath = null;
            try
            {
                // Stops before any path work or file writing when ValidateParameters rejects the
                // folders, the file name or the message item.
                if (!objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem, ObjParams.TempStorageFolderPath))
                {
                    return blnResult;
                }

                // The cleaned name is written back into ObjParams, so both attempts below use the
                // same sanitized name.
                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
                
                // Trailing separators are trimmed before exactly one is added back. For example,
                // folder "C:\Out\\" and name "Bob" give "C:\Out\Bob" followed by
                // MessageClass.FileExtension. The final false marks the first attempt; the retry
                // passes true.
                FilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, false);
                // The item is cast to ContactItem. Any other item type throws InvalidCastException
                // here, which is logged below and gives false.
                blnResult = CreatePDF((ContactItem)ObjParams.objGenericMsgItem, FilePath, ObjParams.TempStorageFolderPath, out SavedFilePath);

                // The retry runs only when all three hold: the first attempt failed, the path
                // counts as long, and a short folder path was supplied.
                if (!blnResult && objMethods.IsLongFilePath(FilePath) && !string.IsNullOrEmpty(ObjParams.ShortFolderPath))
                {
                    FilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, true);
                    blnResult = CreatePDF((ContactItem)ObjParams.objGenericMsgItem, FilePath, ObjParams.TempStorageFolderPath, out SavedFilePath);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("ContactToPdfConverter->convertContactToPDF :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
                FilePath = null;
            }
            return blnResult;
        }

        /// <summary>
        /// Builds an HTML rendering of the shown properties: the contact's Subject as a centred
        /// heading, then a bordered table filled row by row, then "&lt;br&gt;" after each line of
        /// the result. It returns null if anything throws.
        /// </summary>
        string GetPropertiesInHtmlFormat(ContactItem objContactItem)
        {
            StringBuilder sbHtmlBodyStyle = new StringBuilder();
            StringReader objStringReader = null;
            StringWriter objStringWriter = null;
            try
            {
                sbHtmlBodyStyle.Append("<h1 align=center>" + objContactItem.Subject + "</h1>");
                sbHtmlBodyStyle.Append("<table border=1 align=center>");
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (var objentry in m_dictPropertyDetails)
                    {
                        if (objentry.Value.ShowInPDF)
                        {
                            GeneratePropertyNameAndValueInHtmlFormat(objContactItem, objentry.Value, ref sbHtmlBodyStyle);
                        }
                    }
                }
                sbHtmlBodyStyle.Append("</table>");
                objStringReader = new StringReader(sbHtmlBodyStyle.ToString());
                objStringWriter = new StringWriter();
                // Peek returns -1 once the string is used up. Each line gets "<br>", so "a\nb"
                // becomes "a<br>b<br>", and the last line gets one too.
                while (objStringReader.Peek() > -1)
                {
                    String str = objStringReader.ReadLine();
                    objStringWriter.Write(str + "<br>");
                }
                return objStringWriter.GetStringBuilder().ToString();
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("ContactToPdfConverter->GetPropertiesInHtmlFormat :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                sbHtmlBodyStyle = null;
                objContactItem = null;
                if (objStringReader != null)
                {
                    objStringReader.Close();
                    objStringReader = null;
                }
                if (objStringWriter != null)
                {
                    objStringWriter.Close();
                    objStringWriter = null;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches property names without regard to case, because the name is lower-cased first.
        /// The special cases compute a display string and share one append at the end. Custom
        /// properties and ordinary fields append their own rows, and ordinary fields are skipped
        /// when their value is null.
        /// </summary>
        private void GeneratePropertyNameAndValueInHtmlFormat(ContactItem objContactItem, Methods.PropertyDetails objPropDetails, ref StringBuilder sb)
        {
            string str = null;
            bool doAppendInOtherFormat = false;
            object objFieldValue = null;

            try
            {
                switch (objPropDetails.Name.ToLower())
                {
                    case "attachments":
                        str = objMethods.GetAttachmentNames(objContactItem.Attachments);
                        doAppendInOtherFormat = true;
                        break;
                    case "importance":
                        str = objMethods.GetImportanceString(objContactItem.Importance);
                        doAppendInOtherFormat = true;
                        break;
                    case "ipmclass":
                        str = objMethods.GetIPMClassString(objContactItem.IPMClass);
                        doAppendInOtherFormat = true;
                        break;
                    case "m_objcustompropertieshash":
                        doAppendInOtherFormat = false;
                        objMethods.AppendCustomProperties(objContactItem.m_objCustomPropertiesHash, ref sb);
                        break;
                    case "rtfbody":
                        doAppendInOtherFormat = true;
                        // Unlike the PDF table builder, this branch calls the converter without
                        // first checking whether RTFBody is null.
                        str = objMethods.GetPlainTextFromRtfScript(objContactItem.RTFBody);
                        break;
                    case "rtfscript":
                        doAppendInOtherFormat = true;
                        // Here the raw RTF text is shown as the value, while the PDF builder
                        // converts it to HTML.
                        str = objContactItem.RTFBody;
                        break;
                    default:
                        doAppendInOtherFormat = false;
                        objFieldValue = objMethods.GetFieldValue(objContactItem, objPropDetails.Name);
                        if (objFieldValue != null)
                        {
                            // The value is converted to a string here; the PDF builder passes the
                            // object itself.
                            objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, Convert.ToString(objFieldValue), ref sb);
                        }
                        break;
                }
                // Only the attachments, importance, ipmclass, rtfbody and rtfscript branches set
                // this flag, so each row is added exactly once.
                if (doAppendInOtherFormat)
                {
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, str, ref sb);
                }
            }
            catch (Exception ex)
            {
                // Errors are caught per property, so the caller's loop goes on to the remaining
                // properties after one of them fails.
                MessageClass.ObjLogger.Error("ContactToPdfConverter->GeneratePropertyNameAndValueInHtmlFormat :: ", ex);
            }
            finally
            {
                objContactItem = null;
                objPropDetails = null;
            }
        }

        /// <summary>
        /// Fills a new two-column table with every property whose ShowInPDF flag is set, then
        /// passes the table, the attachments, the temp folder and the disk-full flag to
        /// CreatePdfFile. The result is whatever CreatePdfFile reports, or false if building the
        /// table throws.
        /// </summary>
        bool CreatePDF(ContactItem objContactItem, string DestinationFilePath, string TempStoragePath, out string SavedFilePath)
        {
            bool blnResult = false;
            iTextSharp.text.pdf.PdfPTable objPdfPTable = null;
            SavedFilePath = null;
            try
            {
                objPdfPTable = new iTextSharp.text.pdf.PdfPTable(2);
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (var objentry in m_dictPropertyDetails)
                    {
                        if (objentry.Value.ShowInPDF)
                        {
                            AddPropertyNameAndValueToPdfPTable(objContactItem, objentry.Value, ref objPdfPTable);
                        }
                    }
                }
                blnResult = objMethods.CreatePdfFile(DestinationFilePath, objPdfPTable, objContactItem.Attachments, TempStoragePath, out SavedFilePath, m_diskFullInfo);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("ContactToPdfConverter->CreatePDF :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                objContactItem = null;
                DestinationFilePath = null;
                objPdfPTable = null;
                TempStoragePath = null;
            }
            return blnResult;
        }

        /// <summary>
        /// Adds one property's row or rows to the PDF table. It differs from the HTML builder in
        /// three ways: it skips RTF-to-text conversion when RTFBody is null, it renders RTF script
        /// as HTML, and it handles an htmlbody property. An exception is logged here rather than
        /// rethrown, so one bad property does not stop the other rows.
        /// </summary>
        private void AddPropertyNameAndValueToPdfPTable(ContactItem objContactItem, Methods.PropertyDetails objPropDetails, ref PdfPTable objPdfPTable)
        {
            string str = null;
            bool doAppendAsOtherFormat = false;
            object objFieldValue = null;

            try
            {
                switch (objPropDetails.Name.ToLower())
                {
                    case "attachments":
                        str = objMethods.GetAttachmentNames(objContactItem.Attachments);
                        doAppendAsOtherFormat = true;
                        break;
                    case "importance":
                        str = objMethods.GetImportanceString(objContactItem.Importance);
                        doAppendAsOtherFormat = true;
                        break;
                    case "ipmclass":
                        str = objMethods.GetIPMClassString(objContactItem.IPMClass);
                        doAppendAsOtherFormat = true;
                        break;
                    case "m_objcustompropertieshash":
                        doAppendAsOtherFormat = false;
                        objMethods.AppendCustomProperties(objContactItem.m_objCustomPropertiesHash, ref objPdfPTable);
                        break;
                    case "rtfbody":
                        doAppendAsOtherFormat = true;
                        // When RTFBody is null, str stays null, but a row is still appended below
                        // with the display name.
                        if (objContactItem.RTFBody != null)
                        {
                            str = objMethods.GetPlainTextFromRtfScript(objContactItem.RTFBody);
                        }
                        break;
                    case "rtfscript":
                        // A null or empty conversion result falls back to plain text taken from
                        // the same RTF. A non-empty result is added as an HTML value, and the
                        // shared append is skipped.
                        str = objMethods.ConvertRtfToHtml(objContactItem.RTFBody);
                        if (String.IsNullOrEmpty(str))
                        {
                            doAppendAsOtherFormat = true;
                            str = objMethods.GetPlainTextFromRtfScript(objContactItem.RTFBody);
                        }
                        else
                        {
                            doAppendAsOtherFormat = false;
                            objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, str);
                        }
                        break;
                    case "htmlbody":
                        doAppendAsOtherFormat = false;
                        // The HTML body is passed as it is, without a null check; how
                        // AppendHtmlValue treats a null value decides what appears in the row.
                        objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, objContactItem.HTMLBody);
                        break;
                    default:
                        doAppendAsOtherFormat = false;
                        objFieldValue = objMethods.GetFieldValue(objContactItem, objPropDetails.Name);
                        if (objFieldValue != null)
                        {
                            // The raw field object goes to the table overload; null values are
                            // skipped, so a missing field adds no row.
                            objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, objFieldValue);
                        }
                        break;
                }
                if (doAppendAsOtherFormat)
                {
                    // Uses the display name from the XML entry as the row label and str as the
                    // value, even when str is null.
                    objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, str);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("ContactToPdfConverter->AddPropertyNameAndValueToPdfPTable :: ", ex);
            }
            finally
            {
                objContactItem = null;
                objPropDetails = null;
                objFieldValue = null;
                str = null;

            }
        }
    }
}
