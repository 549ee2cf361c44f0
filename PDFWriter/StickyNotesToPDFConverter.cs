/*
 * Converts a sticky note (a NoteItem) into a PDF file. The constructor loads property definitions
 * from an XML file under the application's XML folder and hooks the Methods helper's drive-full
 * and file-name-changed events, which this class re-raises through its own events. SaveStickyNotes
 * records the disk-full flag and hands off to convertStickyNoteToPDF. That method validates the
 * parameters, cleans the file name, builds a destination path and calls CreatePDF, retrying once
 * with a shortened path when a long path fails. CreatePDF fills a two-column table with one row
 * per property flagged ShowInPDF, and Methods.CreatePdfFile writes it together with the
 * attachments. Errors are logged and turned into false or null results instead of being thrown.
 */
using System;
using log4net;
using TORTEZA.SysMessagingItems;
using System.IO;
using TORTEZA.Writer;
using System.Collections.Generic;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using TORTEZA;
namespace PDFWriter
{
    /// <summary>
    /// Holds one Methods helper and one property dictionary for its lifetime, so each instance can
    /// convert many notes in turn.
    /// </summary>
    internal class StickyNotesToPDFConverter
    {
        #region Delegates

        /// <summary>
        /// Raised, through objMethods_eDriveFullInfo, whenever the Methods helper reports that the
        /// chosen drive ran out of space.
        /// </summary>
        public event ExportDriveFullInfo eDriveFullInfo;
        /// <summary>
        /// Raised with the helper's ExportFileInfo whenever Methods reports a changed export file
        /// name.
        /// </summary>
        public event ExportFileNameChanged onExportFileNameChanged;

        /// <summary>
        /// Takes no arguments; subscribers learn only that the drive is full.
        /// </summary>
        public delegate void ExportDriveFullInfo();
        public delegate void ExportFileNameChanged(ExportFileInfo p_objExportFileInfo);

        #endregion

        #region Global declarations

        // used to check whether retrieval process is disk full or user threshold criteria.
        public bool m_diskFullInfo;
        /// <summary>
        /// Shared helper that does the validation, path handling, value formatting and the actual
        /// PDF writing; every private method below depends on it.
        /// </summary>
        private Methods objMethods;
        /// <summary>
        /// Maps property keys to PropertyDetails read from the XML file; its enumeration order
        /// decides the order of rows in the output.
        /// </summary>
        private Dictionary<string, Methods.PropertyDetails> m_dictPropertyDetails;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="StickyNotesToPDFConverter"/> class
        /// </summary>
        public StickyNotesToPDFConverter()
        {
            // Defaults to true until SaveStickyNotes overwrites it with the caller's value on each
            // call.
            m_diskFullInfo = true;

            // If anything here throws, the error is only logged, so objMethods or the dictionary
            // may be left unset; a later conversion then fails inside its own try block and
            // returns false.
            try
            {
                // Configures log4net from the application's configuration file before anything is
                // logged.
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new Methods();
                // Both subscriptions only forward the helper's notifications to this class's
                // subscribers.
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                objMethods.onExportFileNameChanged += new Methods.ExportFileNameChanged(objMethods_onExportFileNameChanged);
                // Replaced on the next line; if that load throws, this empty dictionary stays, so
                // notes produce tables with no property rows.
                m_dictPropertyDetails = new Dictionary<string, Methods.PropertyDetails>();
                // Builds the path as the application path, then "XML", then the sticky-note
                // properties file name.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(Path.Combine(objMethods.getApplicationPath(), "XML", MessageClass.StickyNotePropertiesXmlFileName));
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToPDFConverter->StickyNotesToPDFConverter :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Passes the helper's ExportFileInfo through unchanged; the null check skips the call when
        /// nobody has subscribed.
        /// </summary>
        void objMethods_onExportFileNameChanged(ExportFileInfo p_exportFileNameChangedInfo)
        {
            if (onExportFileNameChanged != null)
                onExportFileNameChanged(p_exportFileNameChangedInfo);
        }

        /// <summary>
        /// Occurs when chosen drive has no free space and for remaining messages not able to convert.
        /// </summary>
        private void objMethods_eDriveFullInfo()
        {
            // Exceptions thrown by subscribers are logged here and do not travel back into the
            // Methods helper.
            try
            {
                if (eDriveFullInfo != null)
                    eDriveFullInfo();
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToPDFConverter->objMethods_eDriveFullInfo :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Method used to save sticky notes as PDF files
        /// </summary>
        /// <param name="ObjParams">Holds all parameters required to create a sticky note as PDF</param>
        /// <param name="SavedFilePath">Resultant saved file path</param>
        /// <param name="p_diskFullInfo">Indicates whether retrieval process is disk full or user threshold criteria</param>
        /// <returns>True - If save is successful.
        /// False - If save has failed</returns>
        internal bool SaveStickyNotes(CreateParams ObjParams, out string SavedFilePath, bool p_diskFullInfo)
        {
            // Kept in a field because CreatePDF reads it later when it calls CreatePdfFile; each
            // call overwrites it, so the instance uses the flag of the most recent call.
            m_diskFullInfo = p_diskFullInfo;
            bool blnIsSuccess = false;
            // An out parameter must be assigned on every path; it stays null whenever the
            // conversion fails or throws.
            SavedFilePath = null;

            try
            {
                blnIsSuccess = convertStickyNoteToPDF(ObjParams, out SavedFilePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToPDFConverter->SaveStickyNotes :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
            finally
            {
                // Clears only the local copy of the reference; the caller's CreateParams object is
                // untouched.
                ObjParams = null;
            }
            return blnIsSuccess;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Used to convert StickyNote to PDF
        /// </summary>
        /// <param name="ObjParams">Stores sticky note related arguments</param>
        /// <param name="SavedFilePath">Resultant PDF file path</param>
        /// <returns></returns>
        private bool convertStickyNoteToPDF(CreateParams ObjParams, out string SavedFilePath)
        {
            bool blnIsSuccess = false;
            string strDestinationFilePath = null;
            SavedFilePath = null;
            try
            {
                // Validation failure returns false at once, with SavedFilePath still null and no
                // file attempted.
                if (!objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem, ObjParams.TempStorageFolderPath))
                {
                    return blnIsSuccess;
                }
                // The cleaned name is written back into ObjParams, so both the first attempt and
                // the retry build their paths from it.
                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
                // The folder has trailing separators trimmed and exactly one added, so "C:\Out\"
                // and "C:\Out" both give "C:\Out\Note1" plus MessageClass.FileExtension for a name
                // of Note1; this first attempt passes false as the last argument.
                strDestinationFilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath,
                ObjParams.DestinationFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, false);
                // The cast requires the generic item to be a NoteItem; any other type throws
                // InvalidCastException, which the catch below logs before returning false.
                blnIsSuccess = CreatePDF((NoteItem)ObjParams.objGenericMsgItem, strDestinationFilePath, ObjParams.TempStorageFolderPath, out SavedFilePath);
                // The retry happens only when the first attempt failed, the path counts as long
                // for IsLongFilePath, and a short folder path was supplied.
                if (!blnIsSuccess && objMethods.IsLongFilePath(strDestinationFilePath) && !string.IsNullOrEmpty(ObjParams.ShortFolderPath))
                {
                    // Builds the same full path again but passes true, asking the helper for the
                    // shortened form based on ShortFolderPath.
                    strDestinationFilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath,
                    ObjParams.DestinationFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, true);
                    // The second attempt overwrites SavedFilePath and the result, so the caller
                    // sees only the outcome of the retry.
                    blnIsSuccess = CreatePDF((NoteItem)ObjParams.objGenericMsgItem, strDestinationFilePath, ObjParams.TempStorageFolderPath, out SavedFilePath);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToPDFConverter->convertStickyNoteToPDF :: ", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
                strDestinationFilePath = null;
            }
            return blnIsSuccess;
        }

        /// <summary>
        /// Builds an html table of the sticky note properties
        /// </summary>
        /// <param name="objNoteItem">NoteItem object</param>
        /// <returns>Html text with the note subject and its properties</returns>
        private string GetPropertiesInHtmlFormat(NoteItem objNoteItem)
        {
            // Builds the HTML version of the same property set that CreatePDF puts into the PDF
            // table.
            StringBuilder sb = new StringBuilder();
            StringReader sr = null;
            StringWriter sw = null;
            try
            {
                // The subject is inserted as-is between the heading tags.
                sb.Append("<h1 align=center>" + objNoteItem.Subject + "</h1>");
                sb.Append("<table border=1 align=center>");
                // With no loaded properties the result is just the heading and an empty table.
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (KeyValuePair<string, Methods.PropertyDetails> _item in m_dictPropertyDetails)
                    {
                        if (_item.Value.ShowInPDF)
                        {
                            // Rows are appended to the same builder in dictionary order; the
                            // builder is passed by ref.
                            GeneratePropertyNameAndValueInHtmlFormat(objNoteItem, _item.Value, ref sb);
                        }
                    }
                }
                sb.Append("</table>");
                // Re-reads the markup line by line so that every line break becomes an HTML break;
                // for example "a\nb" becomes "a<br>b<br>", and text with no newline gains a single
                // trailing "<br>".
                sr = new StringReader(sb.ToString());
                sw = new StringWriter();
                while (sr.Peek() > -1)
                {
                    String strLine = sr.ReadLine();
                    sw.Write(strLine + "<br>");
                }
                // Returning inside the try still runs the finally block, so the reader and writer
                // are closed after the string is taken.
                return sw.GetStringBuilder().ToString();

            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToPDFConverter->GetPropertiesInHtmlFormat :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                sb = null;
                objNoteItem = null;
                if (sr != null)
                {
                    sr.Close();
                    sr = null;
                }
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
            }
            // Reached only after an exception, so callers get null rather than partial markup.
            return null;
        }

        /// <summary>
        /// To create the PDF file
        /// </summary>
        /// <param name="objNoteItem">NoteItem object</param>
        /// <param name="DestinationFilePath">Destination PDF file path</param>
        /// <param name="TempStoragePath">TempStoragePath</param>
        /// <param name="SavedFilePath">Saved file path</param>
        /// <returns></returns>
        private bool CreatePDF(NoteItem objNoteItem, string DestinationFilePath, string TempStoragePath, out string SavedFilePath)
        {
            bool blnIsSuccess = false;
            PdfPTable table = null;
            SavedFilePath = null;
            try
            {
                // Two columns, one for the property name and one for its value; the Methods append
                // calls fill the cells in that order.
                table = new PdfPTable(2);
                // A missing or empty dictionary still creates a PDF, just with an empty table.
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (KeyValuePair<string, Methods.PropertyDetails> _item in m_dictPropertyDetails)
                    {
                        if (_item.Value.ShowInPDF)
                        {
                            AddPropertyNameAndValueToPdfPTable(objNoteItem, _item.Value, ref table);
                        }
                    }
                }
                // Attachments, the temp folder and the disk-full flag from SaveStickyNotes all go
                // to the helper, which writes the file and reports the path it actually saved.
                blnIsSuccess = objMethods.CreatePdfFile(DestinationFilePath, table, objNoteItem.Attachments, TempStoragePath, out SavedFilePath, m_diskFullInfo);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("StickyNotesToPDFConverter->CreatePDF :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                // Clears only the local parameter copies; nothing the caller holds is changed.
                objNoteItem = null;
                DestinationFilePath = null;
                table = null;
                TempStoragePath = null;
            }
            return blnIsSuccess;
        }

        /// <summary>
        /// Append property name and its corresponding value to the PdfPTable
        /// </summary>
        /// <param name="objNoteItem">NoteItem object</param>
        /// <param name="objPropDetails">Property details from xml file</param>
        /// <param name="objPdfPTable">PdfPTable object to which property name and value to be appended</param>
        private void AddPropertyNameAndValueToPdfPTable(NoteItem objNoteItem, Methods.PropertyDetails objPropDetails, ref PdfPTable objPdfPTable)
        {
            // strValue and blnUseCustomValue work as a pair: cases that set the flag leave a
            // string for the single append after the switch, while cases that append rows
            // themselves clear the flag so that no second row is added.
            string strValue = null;
            bool blnUseCustomValue = false;
            object objValue = null;
            try
            {
                // Lower-casing lets the XML names match the case labels whatever their case; names
                // with no matching label fall to the default branch.
                string propertyName = objPropDetails.Name.ToLower();
                switch (propertyName)
                {
                    case "top":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.Top.ToString();
                        break;
                    case "taskmode":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.TaskMode.ToString();
                        break;
                    case "priority":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.Priority.ToString();
                        break;
                    case "left":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.Left.ToString();
                        break;
                    case "color":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.Color.ToString();
                        break;
                    // Leaves the flag false and appends nothing, so recipients never appear in the
                    // table.
                    case "recipients":
                        break;
                    case "attachments":
                        blnUseCustomValue = true;
                        strValue = objMethods.GetAttachmentNames(objNoteItem.Attachments);
                        break;
                    case "m_objcustompropertieshash":
                        blnUseCustomValue = false;
                        // Custom properties write their own rows straight into the table, possibly
                        // several of them.
                        objMethods.AppendCustomProperties(objNoteItem.m_objCustomPropertiesHash, ref objPdfPTable);
                        break;
                    case "importance":
                        strValue = objMethods.GetImportanceString(objNoteItem.Importance);
                        blnUseCustomValue = true;
                        break;
                    case "ipmclass":
                        strValue = objMethods.GetIPMClassString(objNoteItem.IPMClass);
                        blnUseCustomValue = true;
                        break;
                    case "rtfbody":
                        // Tries to turn the RTF into HTML first; a null or empty result falls back
                        // to plain text extracted from the RTF, shown as an ordinary row.
                        strValue = objMethods.ConvertRtfToHtml(objNoteItem.RTFBody);
                        if (string.IsNullOrEmpty(strValue))
                        {
                            blnUseCustomValue = true;
                            strValue = objMethods.GetPlainTextFromRtfScript(objNoteItem.RTFBody);
                        }
                        else
                        {
                            blnUseCustomValue = false;
                            // A successful conversion is added as an HTML value, so the flag is
                            // cleared to avoid a duplicate plain row.
                            objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, strValue);
                        }
                        break;
                    case "rtfscript":
                        blnUseCustomValue = true;
                        // Shows the raw RTF text unchanged, as opposed to the converted body
                        // above.
                        strValue = objNoteItem.RTFBody;
                        break;
                    case "htmlbody":
                        blnUseCustomValue = false;
                        if (!string.IsNullOrEmpty(objNoteItem.HTMLBody))
                        {
                            // this condition is to adjust the font size without changing the original html body.
                            objNoteItem.HTMLBody = objNoteItem.HTMLBody.Replace("font-size: 0px;", "font-size: 16px;");
                        }
                        // Appended even when HTMLBody is null or empty; how such a value is shown
                        // is left to AppendHtmlValue.
                        objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, (objNoteItem.HTMLBody));
                        break;
                    default:
                        blnUseCustomValue = false;
                        // Looks up the value on the note by the property's original, not
                        // lower-cased, name; a null result adds no row.
                        objValue = objMethods.GetFieldValue(objNoteItem, objPropDetails.Name);
                        if (objValue != null)
                        {
                            objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, objValue);
                        }
                        break;
                }

                if (blnUseCustomValue)
                {
                    // The single append for every case that set the flag; strValue may be null,
                    // for example from GetAttachmentNames or the RTF fallback.
                    objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, strValue);
                }
            }
            catch (Exception ex)
            {
                // A failure on one property is logged and swallowed, so the caller's loop goes on
                // and the rest of the table is still built.
                MessageClass.ObjLogger.Error("StickyNotesToPDFConverter->AddPropertyNameAndValueToPdfPTable :: ", ex);
            }
            finally
            {
                objNoteItem = null;
                objPropDetails = null;
                objValue = null;
                strValue = null;
            }
        }

        /// <summary>
        /// Append property name and its corresponding value to the Stringbuilder
        /// </summary>
        /// <param name="objNoteItem">NoteItem object</param>
        /// <param name="objPropDetails">Property details from xml file</param>
        /// <param name="sb">StringBuilder object to which property name and value to be appended</param>
        private void GeneratePropertyNameAndValueInHtmlFormat(NoteItem objNoteItem, Methods.PropertyDetails objPropDetails, ref StringBuilder sb)
        {
            // Mirrors AddPropertyNameAndValueToPdfPTable but writes HTML into a StringBuilder,
            // with the same flag-and-string pattern deciding when the append after the switch
            // runs.
            string strValue = null;
            bool blnUseCustomValue = false;
            object objValue = null;
            try
            {
                // The same case-insensitive matching as the PDF version, so the XML file drives
                // both outputs alike.
                string propertyName = objPropDetails.Name.ToLower();
                switch (propertyName)
                {
                    case "top":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.Top.ToString();
                        break;
                    case "taskmode":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.TaskMode.ToString();
                        break;
                    case "priority":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.Priority.ToString();
                        break;
                    case "left":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.Left.ToString();
                        break;
                    case "color":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.Color.ToString();
                        break;
                    // As in the PDF version, recipients add nothing to the HTML.
                    case "recipients":
                        break;
                    case "attachments":
                        blnUseCustomValue = true;
                        strValue = objMethods.GetAttachmentNames(objNoteItem.Attachments);
                        break;
                    case "m_objcustompropertieshash":
                        blnUseCustomValue = false;
                        // Custom properties append their own markup directly to the shared
                        // builder.
                        objMethods.AppendCustomProperties(objNoteItem.m_objCustomPropertiesHash, ref sb);
                        break;
                    case "importance":
                        strValue = objMethods.GetImportanceString(objNoteItem.Importance);
                        blnUseCustomValue = true;
                        break;
                    case "ipmclass":
                        strValue = objMethods.GetIPMClassString(objNoteItem.IPMClass);
                        blnUseCustomValue = true;
                        break;
                    case "rtfbody":
                        blnUseCustomValue = true;
                        // Unlike the PDF path, the RTF body here is always reduced to plain text
                        // and is never converted to HTML.
                        strValue = objMethods.GetPlainTextFromRtfScript(objNoteItem.RTFBody);
                        break;
                    case "rtfscript":
                        blnUseCustomValue = true;
                        strValue = objNoteItem.RTFBody;
                        break;
                    // There is no htmlbody label here, so an HTML body property reaches this
                    // branch and is read through GetFieldValue like any other field.
                    default:
                        blnUseCustomValue = false;
                        objValue = objMethods.GetFieldValue(objNoteItem, objPropDetails.Name);
                        if (objValue != null)
                        {
                            // This overload takes the builder last and by ref, the reverse of the
                            // PDF table overload's argument order.
                            objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, objValue, ref sb);
                        }
                        break;
                }

                if (blnUseCustomValue)
                {
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, strValue, ref sb);
                }
            }
            catch (Exception ex)
            {
                // Logs without a stack trace and returns, leaving whatever rows earlier properties
                // already added to the builder.
                MessageClass.ObjLogger.Error("StickyNotesToPDFConverter->GeneratePropertyNameAndValueInHtmlFormat :: ", ex);
            }
            finally
            {
                objNoteItem = null;
                objPropDetails = null;
            }
        }
        #endregion
    }
}
