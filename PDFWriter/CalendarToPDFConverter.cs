/*
 * Converts one calendar appointment item into a PDF file. The constructor loads the per-property
 * display settings from an XML file once, and every later save reuses them. SaveCalendar records
 * the disk-full flag and calls convertCalToPDF, which validates the parameters, builds the
 * destination path and calls CreatePDF. CreatePDF fills a two-column PdfPTable with each property
 * marked ShowInPDF and hands the table and the attachments to the Methods helper for writing.
 * Drive-full and file-renamed events raised by the helper are forwarded to this object's
 * subscribers, and each method logs exceptions instead of rethrowing them.
 */
using TORTEZA;
using iTextSharp.text.pdf;
using log4net;
using System;
using System.Collections.Generic;
using System.Text;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;
using System.IO;

namespace PDFWriter
{
    class CalendarToPDFConverter
    {
        #region Declarations
        /// <summary>
        /// Raised when the helper reports a full drive during export; it is forwarded through
        /// objMethods_eDriveFullInfo.
        /// </summary>
        public delegate void ExportDriveFullInfo();
        public event ExportDriveFullInfo eDriveFullInfo;
        /// <summary>
        /// Raised when the file was written under a path other than the one requested, carrying
        /// both the requested and the actual file name.
        /// </summary>
        public delegate void ExportFileNameChanged(ExportFileInfo p_exportFileNameChangedInfo);
        public event ExportFileNameChanged onExportFileNameChanged;
        /// <summary>
        /// Overwritten by every SaveCalendar call and read by CreatePDF, so it always reflects the
        /// flag of the most recent save.
        /// </summary>
        public Boolean m_diskFullInfo = true;
        /// <summary>
        /// Shared helper that does validation, path shortening, table building and file writing;
        /// its events are wired to this object in the constructor.
        /// </summary>
        Methods objMethods;
        /// <summary>
        /// Property settings keyed by string; the order of this dictionary's enumeration is the
        /// order in which rows are added to the PDF table.
        /// </summary>
        Dictionary<string, Methods.PropertyDetails> m_dictPropertyDetails;
        #endregion

        #region Constructor
        public CalendarToPDFConverter()
        {
            try
            {
                // Configures log4net from the application configuration before any logging below
                // can run.
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new Methods();
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                objMethods.onExportFileNameChanged += new Methods.ExportFileNameChanged(objMethods_onExportFileNameChanged);
                m_dictPropertyDetails = new Dictionary<string, Methods.PropertyDetails>();
                // If loading throws, the exception is logged and the dictionary stays the empty
                // one created above, so later PDFs get a table with no property rows.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(Path.Combine(objMethods.getApplicationPath(), "XML", MessageClass.CalendarPropertiesXmlFileName));
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->CalendarToPDFConverter :: ", exp);
                MessageClass.ObjLogger.Error(" StackTrace:: " + exp.StackTrace);
            }
        }
        #endregion

        #region Private Methods

        #region Event handlers to pass events from methods class to calling application.
        private void objMethods_onExportFileNameChanged(ExportFileInfo p_exportFileNameChangedInfo)
        {
            try
            {
                // The null check skips forwarding when nobody has subscribed, which would
                // otherwise throw a NullReferenceException.
                if (onExportFileNameChanged != null)
                {
                    this.onExportFileNameChanged(p_exportFileNameChangedInfo);
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->objMethods_onExportFileNameChanged :: " + exp.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exp.StackTrace);
            }
        }

        private void objMethods_eDriveFullInfo()
        {
            try
            {
                // Same guard as the file-name forwarder: with no subscriber the helper's
                // notification is dropped.
                if (eDriveFullInfo != null)
                {
                    this.eDriveFullInfo();
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->objMethods_eDriveFullInfo :: ", exp);
                MessageClass.ObjLogger.Error(" StackTrace:: " + exp.StackTrace);
            }
        }
        #endregion 
        #endregion

        #region Public Methods
        /// <summary>
        /// This method converts the specified calendar item into PDF file format.
        /// It returns the saved file path in the output parameter.
        /// </summary>
        internal bool SaveCalendar(CreateParams ObjParams, out string SavedFilePath, Boolean p_diskFullInfo)
        {
            Boolean bResult = false;
            // Stored in a field because CreatePDF has no parameter for it but must pass it on to
            // CreatePdfFile.
            m_diskFullInfo = p_diskFullInfo;
            // The out parameter must be assigned before the try block; it stays null if the
            // conversion throws.
            SavedFilePath = null;
            try
            {
                bResult = convertCalToPDF(ObjParams, out SavedFilePath);
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->SaveCalendar :: ", exp);
                MessageClass.ObjLogger.Error(" StackTrace:: " + exp.StackTrace);
            }

            finally
            {
                // This clears only the local parameter; the caller's CreateParams object is not
                // affected.
                ObjParams = null;
            }
            return bResult;
        }
        #endregion

        #region Conversion Methods
        private bool convertCalToPDF(CreateParams ObjParams, out string SavedFilePath)
        {
            Boolean bResult = false;
            string File = null;
            string strBateFile = string.Empty;
            SavedFilePath = null;
            Boolean blongFilePath = false;
            try
            {
                // On failed validation this returns false with SavedFilePath still null and no
                // file written.
                if (!objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem, ObjParams.TempStorageFolderPath))
                {
                    return bResult;
                }
                // The cleaned name is written back into ObjParams, so the path rebuilt for the
                // retry and for the rename event uses the same cleaned name.
                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
                // TrimEnd prevents a doubled separator: folder "C:\Out\" and name "Meeting" give
                // "C:\Out\Meeting" plus MessageClass.FileExtension.
                File = ObjParams.DestinationFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension;

                // Handle destination file paths that exceed the allowed path length
                blongFilePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ref File);
                // The generic item is cast to AppointmentItem; if it is another type, the cast
                // throws, the catch below logs it and the result stays false.
                bResult = CreatePDF(((AppointmentItem)ObjParams.objGenericMsgItem), File, ObjParams.TempStorageFolderPath, out SavedFilePath);
                // Retry with the short folder path when the long path could not be written
                if (!bResult && objMethods.IsLongFilePath(File) && !string.IsNullOrEmpty(ObjParams.ShortFolderPath))
                {
                    // The path is rebuilt from the parameters instead of reusing File, because
                    // File may already have been altered by the call above.
                    File = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, true);
                    bResult = CreatePDF(((AppointmentItem)ObjParams.objGenericMsgItem), File, ObjParams.TempStorageFolderPath, out SavedFilePath);
                    // Marks the path as changed, so the rename event below is raised for the
                    // retried path.
                    blongFilePath = true;
                }

                // Apply Bates numbering
                if (bResult && ObjParams.pdfPageDetails != null && ObjParams.pdfPageDetails.BatesNumbering)
                {
                    // Bates numbering is written to a separate file, then copied over the
                    // generated PDF and deleted; an empty result leaves the PDF unnumbered.
                    strBateFile = objMethods.GeneratePdfBates(File, ObjParams);
                    if (!string.IsNullOrEmpty(strBateFile))
                    {
                        System.IO.File.Copy(strBateFile, File, true);
                        System.IO.File.Delete(strBateFile);
                    }
                    strBateFile = null;
                }

                // The non-short-circuit & still gives true only when the path was changed and the
                // PDF was created.
                if (blongFilePath & bResult)
                {
                    ExportFileInfo objExportFileInfo = new ExportFileInfo();
                    // The requested path is rebuilt here so subscribers can compare it with the
                    // path actually written.
                    objExportFileInfo.OriginalFileName = ObjParams.DestinationFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension;
                    objExportFileInfo.ChangedFileName = File;
                    if (onExportFileNameChanged != null)
                    {
                        this.onExportFileNameChanged(objExportFileInfo);
                    }
                }
                // Replaces whatever CreatePDF put in SavedFilePath with the final, possibly
                // shortened path, or null on failure.
                SavedFilePath = bResult ? File : null;
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->convertCalToPDF :: ", exp);
                MessageClass.ObjLogger.Error("Stack Strace :: " + exp.StackTrace);
            }
            finally
            {
                ObjParams = null;
                File = null;
            }
            return bResult;
        }

        /// <summary>
        /// Builds an HTML version of the same property rows: a centered heading with the subject,
        /// then a bordered table with one row per property marked ShowInPDF.
        /// </summary>
        private string GetPropertiesInHtmlFormat(AppointmentItem objAppointItem)
        {
            StringBuilder sb = new StringBuilder();
            StringReader reader = null;
            StringWriter writer = null;
            try
            {
                sb.Append("<h1 align=" + "center" + ">" + objAppointItem.Subject + "</h1>");
                sb.Append("<table border=1 align=" + "center" + ">");
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (KeyValuePair<string, Methods.PropertyDetails> kvp in m_dictPropertyDetails)
                    {
                        if (kvp.Value.ShowInPDF == true)
                        {
                            GeneratePropertyNameAndValueInHtmlFormat(objAppointItem, kvp.Value, ref sb);
                        }
                    }
                }
                sb.Append("</table>");
                // Reading the string back line by line turns each line break into "<br>"; for
                // example "a\nb" becomes "a<br>b<br>", because ReadLine strips the newline.
                reader = new StringReader(sb.ToString());
                writer = new StringWriter();
                while ((reader.Peek() > -1))
                {
                    string strLine = reader.ReadLine();
                    writer.Write(strLine + "<br>");
                }

                // Returning from inside the try still runs the finally block, which closes the
                // reader and writer.
                return writer.GetStringBuilder().ToString();
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->GetPropertiesInHtmlFormat :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            finally
            {
                sb = null;
                objAppointItem = null;
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
                if (writer != null)
                {
                    writer.Close();
                    writer = null;
                }
            }
            // Reached only when an exception was caught, so callers get null instead of partial
            // HTML.
            return null;
        }

        private bool CreatePDF(AppointmentItem objAppointItem, string DestinationFilePath, string TempStoragePath, out string SavedFilePath)
        {
            Boolean bResult = false;
            SavedFilePath = null;
            PdfPTable pdfTable = null;
            try
            {
                // Two columns: the property display name in the first and its value in the second.
                pdfTable = new PdfPTable(2);
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (KeyValuePair<string, Methods.PropertyDetails> kvp in m_dictPropertyDetails)
                    {
                        if (kvp.Value.ShowInPDF == true)
                        {
                            AddPropertyNameAndValueToPdfPTable(objAppointItem, kvp.Value, ref pdfTable);
                        }
                    }
                }

                // The attachments go to the helper along with the table, and the stored disk-full
                // flag is passed on to it.
                bResult = objMethods.CreatePdfFile(DestinationFilePath, pdfTable, objAppointItem.Attachments, TempStoragePath, out SavedFilePath, m_diskFullInfo);
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->CreatePDF :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            finally
            {
                objAppointItem = null;
                DestinationFilePath = null;
                pdfTable = null;
                TempStoragePath = null;
            }
            return bResult;
        }

        private void AddPropertyNameAndValueToPdfPTable(AppointmentItem objAppointmentItem, Methods.PropertyDetails objPropDetails, ref PdfPTable objPdfPTable)
        {
            string strFinalPropertyValue = null;
            Boolean htmlValue = false;
            object objResultValue = null;
            try
            {
                // Names are matched in lower case, so the XML name must lower-case to exactly
                // these spellings, including "appoinmenttype".
                switch (objPropDetails.Name.ToLower())
                {
                    case "appoinmenttype":
                        // In the cases that set htmlValue to true, a string is produced and the
                        // row is appended once after the switch.
                        strFinalPropertyValue = objMethods.GetAppointmentString(objAppointmentItem.AppoinmentType);
                        htmlValue = true;
                        break;
                    case "attachments":
                        strFinalPropertyValue = objMethods.GetAttachmentNames(objAppointmentItem.Attachments);
                        htmlValue = true;
                        break;
                    case "busystatus":
                        strFinalPropertyValue = objMethods.GetBusyString(objAppointmentItem.BusyStatus);
                        htmlValue = true;
                        break;
                    case "recurrencetype":
                        strFinalPropertyValue = GetRecurrenceTypeString(objAppointmentItem.RecurrenceType);
                        htmlValue = true;
                        break;
                    case "importance":
                        strFinalPropertyValue = objMethods.GetImportanceString(objAppointmentItem.Importance);
                        htmlValue = true;
                        break;

                    case "ipmclass":
                        strFinalPropertyValue = objMethods.GetIPMClassString(objAppointmentItem.IPMClass);
                        htmlValue = true;
                        break;
                    case "recurrenceobject":
                        htmlValue = false;
                        // Recurrence details append their own rows, using the same settings
                        // dictionary to decide which of them to show.
                        objMethods.AppendRecurrenceProperties(objAppointmentItem.RecurrenceObject, m_dictPropertyDetails, ref objPdfPTable);
                        break;
                    case "rtfbody":
                        // RTF is first converted to HTML; a non-empty result is appended as HTML
                        // and the break leaves the switch early.
                        strFinalPropertyValue = objMethods.ConvertRtfToHtml(objAppointmentItem.RTFBody);
                        if (!string.IsNullOrEmpty(strFinalPropertyValue))
                        {
                            htmlValue = false;
                            objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, strFinalPropertyValue);
                            break;
                        }
                        // Fallback when the HTML conversion yields nothing: the plain text taken
                        // from the RTF is shown instead.
                        htmlValue = true;
                        strFinalPropertyValue = objMethods.GetPlainTextFromRtfScript(objAppointmentItem.RTFBody);
                        break;
                    case "rtfscript":
                        htmlValue = true;
                        // Puts the unconverted RTF text into the table.
                        strFinalPropertyValue = objAppointmentItem.RTFBody;
                        break;
                    case "htmlbody":
                        htmlValue = false;
                        // The HTML body is appended as HTML and needs no deferred text row.
                        objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, objAppointmentItem.HTMLBody);
                        break;
                    default:
                        htmlValue = false;
                        // Any other name is read from the item by that name; a null value adds no
                        // row at all.
                        objResultValue = objMethods.GetFieldValue(objAppointmentItem, objPropDetails.Name);
                        if (objResultValue != null)
                        {
                            objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, objResultValue);
                        }
                        break;
                }
                // Appends the deferred row, even when the computed string is null.
                if (htmlValue)
                {
                    objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, strFinalPropertyValue);
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->AddPropertyNameAndValueToPdfPTable :: ", exp);
            }
            finally
            {
                objAppointmentItem = null;
                objPropDetails = null;
                objResultValue = null;
                strFinalPropertyValue = null;
            }
        }

        private void GeneratePropertyNameAndValueInHtmlFormat(AppointmentItem objAppointmentItem, Methods.PropertyDetails objPropDetails, ref StringBuilder sb)
        {
            string strFinalPropertyValue = null;
            Boolean htmlValue = false;
            object objResultValue = null;
            try
            {
                // Mirrors the PDF-table switch for the HTML output, except that rtfbody always
                // uses plain text and htmlbody has no own case, so it goes through the default
                // lookup.
                switch (objPropDetails.Name.ToLower())
                {
                    case "appoinmenttype":
                        strFinalPropertyValue = objMethods.GetAppointmentString(objAppointmentItem.AppoinmentType);
                        htmlValue = true;
                        break;
                    case "attachments":
                        strFinalPropertyValue = objMethods.GetAttachmentNames(objAppointmentItem.Attachments);
                        htmlValue = true;
                        break;
                    case "busystatus":
                        strFinalPropertyValue = objMethods.GetBusyString(objAppointmentItem.BusyStatus);
                        htmlValue = true;
                        break;
                    case "recurrencetype":
                        strFinalPropertyValue = this.GetRecurrenceTypeString(objAppointmentItem.RecurrenceType);
                        htmlValue = true;
                        break;
                    case "importance":
                        strFinalPropertyValue = objMethods.GetImportanceString(objAppointmentItem.Importance);
                        htmlValue = true;
                        break;

                    case "ipmclass":
                        strFinalPropertyValue = objMethods.GetIPMClassString(objAppointmentItem.IPMClass);
                        htmlValue = true;
                        break;
                    case "recurrenceobject":
                        htmlValue = false;
                        // Uses the StringBuilder overload, so recurrence rows are appended as HTML
                        // instead of table cells.
                        objMethods.AppendRecurrenceProperties(objAppointmentItem.RecurrenceObject, ref sb, m_dictPropertyDetails);
                        break;
                    case "rtfbody":
                        htmlValue = true;
                        strFinalPropertyValue = objMethods.GetPlainTextFromRtfScript(objAppointmentItem.RTFBody);
                        break;
                    case "rtfscript":
                        htmlValue = true;
                        strFinalPropertyValue = objAppointmentItem.RTFBody;
                        break;
                    default:
                        htmlValue = false;
                        objResultValue = objMethods.GetFieldValue(objAppointmentItem, objPropDetails.Name);
                        if (objResultValue != null)
                        {
                            // As in the PDF version, a null field value adds no row.
                            objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, objResultValue, ref sb);
                        }
                        break;
                }
                if (htmlValue)
                {
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, strFinalPropertyValue, ref sb);
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->GeneratePropertyNameAndValueInHtmlFormat :: ", exp);
            }
            finally
            {
                objAppointmentItem = null;
                objPropDetails = null;
            }
        }



        /// <summary>
        /// Returns the display name of the recurrence type.
        /// </summary>
        private string GetRecurrenceTypeString(int RecurrenceType)
        {
            string valueToGetAsString = null;
            try
            {
                // The number is matched as text: 0 gives "Daily", 1 "Weekly", 2 "Monthly", 3
                // "Yearly", 4 "Custom".
                valueToGetAsString = RecurrenceType.ToString();

                switch (valueToGetAsString)
                {
                    case "0":
                        return "Daily";
                    case "1":
                        return "Weekly";
                    case "2":
                        return "Monthly";
                    case "3":
                        return "Yearly";
                    case "4":
                        return "Custom";
                }
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("CalendarToPDFConverter->GetRecurrenceTypeString :: ", exp);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
            // Any other value, such as 7, matches no case and yields null, which the callers show
            // as an empty value.
            return null;
        }


        #endregion
    }
}
