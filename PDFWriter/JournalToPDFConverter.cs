/*
 * Turns a journal item into a PDF whose two-column table holds the properties listed in an XML
 * settings file, and re-raises the drive-full and file-name-changed events of its Methods helper
 * to its own subscribers. SaveJournal is the entry point: it stores the disk-full flag, then
 * convertJournalToPDF validates the parameters and builds the target path. CreatePDF then fills
 * the table one property at a time through AddPropertyNameAndValueToPdfPTable and hands it to
 * Methods to write the file. GetPropertiesInHtmlFormat and
 * GeneratePropertyNameAndValueInHtmlFormat build an HTML version of the same property list.
 * Failures are logged through MessageClass.ObjLogger and come back as false or null rather than as
 * exceptions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

using TORTEZA.SysMessagingItems;

using Itenso.Rtf.Converter.Html;

namespace PDFWriter
{
    /// <summary>
    /// Class JournalToPDFConverter
    /// </summary>
    class JournalToPDFConverter
    {
        //properties
        public bool m_diskFullInfo;        
        /// <summary>
        /// Raised with no arguments when the Methods helper reports that the target drive is
        /// running out of space; it is forwarded by objMethods_eDriveFullInfo.
        /// </summary>
        public event ExportDriveFullInfo eDriveFullInfo;
        /// <summary>
        /// Raised with the helper's ExportFileInfo when the export file name had to change; it is
        /// forwarded by objMethods_onExportFileNameChanged.
        /// </summary>
        public event ExportFileNameChanged onExportFileNameChanged;
        /// <summary>
        /// Shared helper that does the actual PDF writing, value formatting and path handling. It
        /// stays null if its constructor throws, and later calls then fail inside their own try
        /// blocks.
        /// </summary>
        private Methods objMethods;
        /// <summary>
        /// Maps property keys to their display settings. CreatePDF and GetPropertiesInHtmlFormat
        /// walk it in enumeration order, so its order sets the row order of the output.
        /// </summary>
        private Dictionary<string, Methods.PropertyDetails> m_dictPropertyDetails;

        /// <summary>
        /// Method to create JournalToPDFConverter
        /// </summary>
        public JournalToPDFConverter()
        {
            // Starts as true so that a converter used before SaveJournal still passes a defined
            // flag to CreatePdfFile.
            m_diskFullInfo = true;
            try
            {
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new Methods();
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                // An empty dictionary is assigned first, so if loading the XML throws, the loops
                // later see zero entries rather than null.
                m_dictPropertyDetails = new Dictionary<string, Methods.PropertyDetails>();
                objMethods.onExportFileNameChanged += new Methods.ExportFileNameChanged(objMethods_onExportFileNameChanged);
                // Loads the settings from the XML subfolder of the application path, using the
                // file name given by MessageClass.JournalPropertiesXmlFileName.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(Path.Combine(objMethods.getApplicationPath(), "XML", MessageClass.JournalPropertiesXmlFileName));
            }
            catch (Exception error)
            {
                MessageClass.ObjLogger.Error("JournalToPDFConverter->JournalToPDFConverter :: ", error);
                MessageClass.ObjLogger.Error(" StackTrace:: " + error.StackTrace);
            }
        }

        /// <summary>
        /// Method to send the Export Doc File Name changed information (if any)
        /// </summary>
        /// <param name="p_exportFileNameChangedInfo"></param>
        void objMethods_onExportFileNameChanged(TORTEZA.Writer.ExportFileInfo p_exportFileNameChangedInfo)
        {
            // The null check skips the call when nothing has subscribed to this class's event.
            if (onExportFileNameChanged != null)
                onExportFileNameChanged(p_exportFileNameChangedInfo);
        }

        /// <summary>
        /// Method to send the disk information as the target drive is getting full
        /// </summary>
        void objMethods_eDriveFullInfo()
        {
            try
            {
                // Exceptions thrown by a subscriber are logged here and do not reach the Methods
                // helper that raised the event.
                if (eDriveFullInfo != null)
                    eDriveFullInfo();
            }
            catch (Exception error)
            {
                MessageClass.ObjLogger.Error("JournalToPDFConverter->objMethods_eDriveFullInfo :: ", error);
                MessageClass.ObjLogger.Error(" StackTrace:: " + error.StackTrace);
            }
        }

        /// <summary>
        /// Method to create PDF file
        /// </summary>
        /// <param name="objJournalItem"></param>
        /// <param name="DestinationFilePath"></param>
        /// <param name="TempStoragePath"></param>
        /// <param name="SavedFilePath"></param>
        /// <returns></returns>
        bool CreatePDF(JournalItem objJournalItem, string DestinationFilePath,
                            string TempStoragePath, out string SavedFilePath)
        {
            bool retValue = false;
            iTextSharp.text.pdf.PdfPTable objpdfPTable = null;
            SavedFilePath = null;

            try
            {
                // The table has two columns, one for the property display name and one for its
                // value.
                objpdfPTable = new iTextSharp.text.pdf.PdfPTable(2);
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (KeyValuePair<string, Methods.PropertyDetails> kvp in m_dictPropertyDetails)
                    {
                        // Properties whose ShowInPDF flag is false are left out of the PDF
                        // entirely.
                        if (kvp.Value.ShowInPDF)
                        {
                            AddPropertyNameAndValueToPdfPTable(objJournalItem, kvp.Value, ref objpdfPTable);
                        }
                    }
                }
                // The attachments and the temp folder go to CreatePdfFile with the table.
                // m_diskFullInfo is the value that SaveJournal set just before this call.
                retValue = objMethods.CreatePdfFile(DestinationFilePath, objpdfPTable,
                                            objJournalItem.Attachments, TempStoragePath, out SavedFilePath, m_diskFullInfo);
                return retValue;
            }
            catch (Exception error)
            {
                MessageClass.ObjLogger.Error("JournalToPDFConverter->CreatePDF :: ", error);
                MessageClass.ObjLogger.Error("StackTrace :: " + error.StackTrace);
                // Returns false on any exception, because retValue is only set by a CreatePdfFile
                // call that completed.
                return retValue;
            }
            finally
            {
                objJournalItem = null;
                DestinationFilePath = null;
                objpdfPTable = null;
                TempStoragePath = null;
            }
        }

        /// <summary>
        /// Method to add name and value for the property to PdfPTable
        /// </summary>
        /// <param name="objJournalItem"></param>
        /// <param name="objPropDetails"></param>
        /// <param name="objPdfPTable"></param>
        void AddPropertyNameAndValueToPdfPTable(JournalItem objJournalItem, Methods.PropertyDetails objPropDetails, ref iTextSharp.text.pdf.PdfPTable objPdfPTable)
        {
            string propValue = null;
            bool isCustomValue = false;
            Object objFieldValue = null;

            try
            {
                // Names are matched in lower case, so keys in the XML file may use any casing.
                // When isCustomValue is true, the case only produces a string and the shared call
                // after the switch appends it. When it is false, the case appends its own rows, or
                // none.
                switch (objPropDetails.Name.ToLower())
                {
                    case "attachments":
                        isCustomValue = true;
                        propValue = objMethods.GetAttachmentNames(objJournalItem.Attachments);
                        break;
                    case "body":
                        isCustomValue = true;
                        propValue = objJournalItem.Body;
                        break;
                    case "importance":
                        isCustomValue = true;
                        propValue = objMethods.GetImportanceString(objJournalItem.Importance);
                        break;
                    case "priority":
                        isCustomValue = true;
                        propValue = objJournalItem.Priority.ToString();
                        break;
                    case "bodyformat":
                        isCustomValue = true;
                        propValue = objJournalItem.BodyFormat.ToString();
                        break;
                    case "logflags":
                        isCustomValue = true;
                        propValue = objJournalItem.LogFlags.ToString();
                        break;
                    case "taskmode":
                        isCustomValue = true;
                        propValue = objJournalItem.TaskMode.ToString();
                        break;
                    case "m_objcustompropertieshash":
                        isCustomValue = false;
                        // Custom properties may add several rows, so they are appended directly
                        // instead of as one name/value pair.
                        objMethods.AppendCustomProperties(objJournalItem.m_objCustomPropertiesHash, ref objPdfPTable);
                        break;
                    case "rtfbody":
                        // Tries to render the RTF body as HTML first. If the conversion gives null
                        // or empty, the plain text taken from the RTF is appended as an ordinary
                        // value instead.
                        propValue = objMethods.ConvertRtfToHtml(objJournalItem.RTFBody);
                        if (string.IsNullOrEmpty(propValue))
                        {
                            isCustomValue = true;
                            propValue = objMethods.GetPlainTextFromRtfScript(objJournalItem.RTFBody);
                        }
                        else
                        {
                            isCustomValue = false;
                            objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, propValue);
                        }
                        break;
                    case "rtfscript":
                        isCustomValue = true;
                        // The raw RTF markup itself is shown as the value, without any conversion.
                        propValue = objJournalItem.RTFBody;
                        break;
                    case "htmlbody":
                        isCustomValue = false;
                        objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, objJournalItem.HTMLBody);
                        break;
                    default:
                        isCustomValue = false;                      
                        // Every other property is read by its name exactly as written in the XML
                        // file, not the lowercased form used by the switch.
                        objFieldValue = objMethods.GetFieldValue(objJournalItem, objPropDetails.Name);
                        // Fills in an unset End time. This applies only when the value is a
                        // DateTime equal to DateTime.MinValue, the property is named exactly
                        // "End", and Start is set. For example, a Start of 10:00 with a Duration
                        // of 90 gives an End of 11:30. The type-name check comes before the cast
                        // so that the cast cannot fail.
                        if (objFieldValue != null && objFieldValue.GetType().Name.Equals("DateTime") && ((DateTime)objFieldValue == DateTime.MinValue
                            && (objPropDetails.Name == "End" && objJournalItem.Start != DateTime.MinValue)))
                            objFieldValue = objJournalItem.Start.AddMinutes(objJournalItem.Duration);
                        // Null field values add no row to the table.
                        if (objFieldValue != null)
                            objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, objFieldValue);
                        break;
                }

                if (isCustomValue)
                {
                    objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, propValue);
                }
            }
            catch (Exception error)
            {
                // A failure is logged for this one property only, so CreatePDF goes on with the
                // remaining properties.
                MessageClass.ObjLogger.Error("JournalToPDFConverter->AddPropertyNameAndValueToPdfPTable :: ", error);
            }
            finally
            {
                objJournalItem = null;
                objPropDetails = null;
                propValue = null;
                objFieldValue = null;
            }
        }

        /// <summary>
        /// Mehtod for saving Journal
        /// </summary>
        /// <param name="ObjParams"></param>
        /// <param name="SavedFilePath"></param>
        /// <returns></returns>
        internal bool SaveJournal(TORTEZA.Writer.CreateParams ObjParams, out string SavedFilePath, bool p_diskFullInfo)
        {
            bool retValue = false;
            // The flag must be stored before the conversion runs, because CreatePDF reads the
            // field rather than taking a parameter.
            m_diskFullInfo = p_diskFullInfo;
            SavedFilePath = null;

            try
            {
                retValue = convertJournalToPDF(ObjParams, out SavedFilePath);
                return (retValue);
            }
            catch (Exception error)
            {
                MessageClass.ObjLogger.Error("JournalToPDFConverter->SaveJournal :: ", error);
                MessageClass.ObjLogger.Error(" StackTrace:: " + error.StackTrace);
                return retValue;
            }
            finally
            {
                ObjParams = null;
            }
        }

        /// <summary>
        /// Method to convert to Journal to PDF
        /// </summary>
        /// <param name="ObjParams"></param>
        /// <param name="SavedFilePath"></param>
        /// <returns></returns>
        bool convertJournalToPDF(TORTEZA.Writer.CreateParams ObjParams, out string SavedFilePath)
        {
            bool retValue = false;
            string tempBasePath = null;
            SavedFilePath = null;

            try
            {
                // If validation of the destination folder, file name, item and temp folder fails,
                // the method returns false without writing anything.
                if (!objMethods.ValidateParameters(ObjParams.DestinationFolderPath, 
                                                                ObjParams.DestinationFileNameWithoutExtension, 
                                                                ObjParams.objGenericMsgItem, 
                                                                ObjParams.TempStorageFolderPath))
                {
                    return retValue;
                }

                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(
                                                                    ObjParams.DestinationFileNameWithoutExtension);
                // Builds the full target path from the folder with any trailing separator removed,
                // plus a separator, the cleaned name and MessageClass.FileExtension. For example,
                // a folder of "C:\Out\" and a name of "Trip" give "C:\Out\Trip" followed by the
                // extension. The false argument is passed on this first attempt.
                tempBasePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + 
                                            ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, 
                                            false);
                // The cast throws if the item is not a JournalItem; the catch below then returns
                // false.
                retValue = CreatePDF((JournalItem)ObjParams.objGenericMsgItem, 
                                    tempBasePath, ObjParams.TempStorageFolderPath, out SavedFilePath);

                // A second attempt runs only when the first one failed, the path counts as long,
                // and a short folder path was supplied. It rebuilds the path with the last
                // argument set to true.
                if (!retValue && objMethods.IsLongFilePath(tempBasePath) && !string.IsNullOrEmpty(ObjParams.ShortFolderPath))
                {
                    tempBasePath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, ObjParams.DestinationFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar +
                                    ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension,
                                    true);
                    retValue = CreatePDF((JournalItem)ObjParams.objGenericMsgItem, tempBasePath, ObjParams.TempStorageFolderPath, out SavedFilePath);
                }
                return retValue;
            }
            catch (Exception error)
            {
                MessageClass.ObjLogger.Error("JournalToPDFConverter->convertJournalToPDF :: ", error);
                MessageClass.ObjLogger.Error("Stack Strace :: " + error.StackTrace);
                return retValue;
            }
            finally
            {
                ObjParams = null;
                tempBasePath = null;
            }
        }

        /// <summary>
        /// Method to get the properties info in HTML format
        /// </summary>
        /// <param name="objJournalItem"></param>
        /// <returns></returns>
        string GetPropertiesInHtmlFormat(JournalItem objJournalItem)
        {
            StringBuilder sb = new StringBuilder();
            StringReader sr = null;
            StringWriter sw = null;
            try
            {
                // The subject is inserted into the heading as it is, and each property row is
                // added inside a bordered table.
                sb.Append("<h1 align=center>" + objJournalItem.Subject + "</h1>");
                sb.Append("<table border=1 align=center>");
                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (KeyValuePair<string, Methods.PropertyDetails> kvp in m_dictPropertyDetails)
                    {
                        if (kvp.Value.ShowInPDF)
                        {
                            GeneratePropertyNameAndValueInHtmlFormat(objJournalItem, kvp.Value, ref sb);
                        }
                    }
                }
                sb.Append("</table>");

                sr = new StringReader(sb.ToString());
                sw = new StringWriter();

                // Splits the built markup into lines and appends "<br>" after each line, including
                // the last one. For example, "a\nb" becomes "a<br>b<br>".
                while (sr.Peek() > (-1))
                {
                    string eachLine = sr.ReadLine();
                    sw.Write(eachLine + "<br>");
                }
                return sw.GetStringBuilder().ToString();
            }
            catch (Exception error)
            {
                MessageClass.ObjLogger.Error("JournalToPDFConverter->GetPropertiesInHtmlFormat :: ", error);
                MessageClass.ObjLogger.Error("StackTrace :: " + error.StackTrace);
                // Returns null, not an empty string, when building fails, so callers must check
                // for null.
                return null;
            }
            finally
            {
                sb = null;
                objJournalItem = null;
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
        }
      
        /// <summary>
        /// Method to generate the property name and value in HTML format
        /// </summary>
        /// <param name="objJournalItem"></param>
        /// <param name="objPropDetails"></param>
        /// <param name="sb"></param>
        void GeneratePropertyNameAndValueInHtmlFormat(JournalItem objJournalItem, Methods.PropertyDetails objPropDetails, ref StringBuilder sb)
        {
            string propValue = null;
            bool isCustomValue = false;
            Object objFieldValue = null;

            try
            {
                // Mirrors AddPropertyNameAndValueToPdfPTable but writes into the StringBuilder.
                // "body" and "htmlbody" have no case here, so they go through the default branch.
                // "rtfbody" is always shown as plain text, with no HTML attempt.
                switch (objPropDetails.Name.ToLower())
                {
                    case "attachments":
                        isCustomValue = true;
                        propValue = objMethods.GetAttachmentNames(objJournalItem.Attachments);
                        break;
                    case "importance":
                        isCustomValue = true;
                        propValue = objMethods.GetImportanceString(objJournalItem.Importance);
                        break;
                    case "priority":
                        isCustomValue = true;
                        propValue = objJournalItem.Priority.ToString();
                        break;
                    case "bodyformat":
                        isCustomValue = true;
                        propValue = objJournalItem.BodyFormat.ToString();
                        break;
                    case "logflags":
                        isCustomValue = true;
                        propValue = objJournalItem.LogFlags.ToString();
                        break;
                    case "taskmode":
                        isCustomValue = true;
                        propValue = objJournalItem.TaskMode.ToString();
                        break;
                    case "m_objcustompropertieshash":
                        isCustomValue = false;
                        objMethods.AppendCustomProperties(objJournalItem.m_objCustomPropertiesHash, ref sb);
                        break;
                    case "rtfbody":
                        isCustomValue = true;
                        propValue = objMethods.GetPlainTextFromRtfScript(objJournalItem.RTFBody);
                        break;
                    case "rtfscript":
                        isCustomValue = true;
                        propValue = objJournalItem.RTFBody;
                        break;
                    default:
                        isCustomValue = false;
                        // Unlike the PDF path, this branch does not fill in an unset End time, and
                        // the value is turned into a string with Convert.ToString before it is
                        // appended.
                        objFieldValue = objMethods.GetFieldValue(objJournalItem, objPropDetails.Name);
                        if (objFieldValue != null)
                            objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, Convert.ToString(objFieldValue), ref sb);
                        break;
                }

                if (isCustomValue)
                {
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, propValue, ref sb);
                }
            }
            catch (Exception error)
            {
                // The error is logged and the remaining properties are still written.
                MessageClass.ObjLogger.Error("JournalToPDFConverter->GeneratePropertyNameAndValueInHtmlFormat :: ", error);
            }
            finally
            {
                objJournalItem = null;
                objPropDetails = null;
            }
        }

        /// <summary>
        /// Delegate handler for informing to parent about the driver having
        /// only xx MB space left
        /// </summary>
        public delegate void ExportDriveFullInfo();

        /// <summary>
        /// Delegate handler for informing to parent about the Export File Name change
        /// due to any unexpected issue.
        /// </summary>
        public delegate void ExportFileNameChanged(TORTEZA.Writer.ExportFileInfo p_objExportFileInfo);
    }
}
