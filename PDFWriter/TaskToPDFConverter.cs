/*
 * Turns a TaskItem into a PDF file. The constructor loads per-property display settings from an
 * XML file into m_dictPropertyDetails. SaveTask stores the disk-full flag and calls
 * convertTaskToPDF, which validates the input, builds the target path and calls CreatePDF,
 * retrying once with the short folder path when the first write fails on a long path. CreatePDF
 * fills a two-column iTextSharp table one property at a time and hands it, with the attachments,
 * to Methods.CreatePdfFile. Disk-full and file-rename notifications from the Methods object are
 * re-raised to this class's own subscribers, and failures are logged and reported as false or null
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using log4net;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Data;
using System.Drawing.Imaging;

namespace PDFWriter
{
    class TaskToPDFConverter
    {
        /// <summary>
        /// Handler shape for eDriveFullInfo; it carries no arguments, so subscribers learn only
        /// that the disk filled, not which file or path was involved.
        /// </summary>
        public delegate void ExportDriveFullInfo();
        /// <summary>
        /// this event is raised by DLL whenever Disk is Full at any stage
        /// </summary>
        public event ExportDriveFullInfo eDriveFullInfo;
        /// <summary>
        /// Handler shape for onExportFileNameChanged; the ExportFileInfo it receives is passed
        /// through unchanged from the matching Methods event.
        /// </summary>
        public delegate void ExportFileNameChanged(ExportFileInfo p_objExportFileInfo);
        /// <summary>
        /// this event is fired as soon as DLL get to know about generated filename which is different then that of asked by user
        /// </summary>
        public event ExportFileNameChanged onExportFileNameChanged;
        
        /// <summary>
        /// this variable is used to tell DLL whether to raise exportDrivefullinfo or not
        /// </summary>
        public bool m_diskFullInfo;

        /// <summary>
        /// this object provides all Utility Methods
        /// </summary>
        Methods objMethods;
        /// <summary>
        /// this dictionary contains PropertyDetails of TaskItem fetched from XML
        /// </summary>
        Dictionary<string, Methods.PropertyDetails> m_dictPropertyDetails;

        /// <summary>
        /// Everything after the flag default runs in one try block, so construction never throws.
        /// If the Methods setup fails, objMethods stays null and later conversions fail and return
        /// false. If only the XML load fails, the dictionary stays empty and CreatePDF writes a
        /// table with no property rows.
        /// </summary>
        public TaskToPDFConverter()
        {
            // Defaults to raising disk-full notifications; SaveTask replaces this value with its
            // caller's choice on every call.
            m_diskFullInfo = true;

            try
            {
                // Loads log4net settings from the application's configuration file; this runs
                // again each time a converter is constructed.
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new Methods();
                // Both subscriptions are made before any conversion can run, because these
                // handlers are the only route by which Methods notifications reach this class's
                // subscribers.
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                objMethods.onExportFileNameChanged += new Methods.ExportFileNameChanged(objMethods_onExportFileNameChanged);
                
                m_dictPropertyDetails = new Dictionary<string, Methods.PropertyDetails>();
                // The order in which this dictionary enumerates its entries becomes the row order
                // of the PDF table, and each entry's ShowInPDF decides whether the property
                // appears at all. The file is read from an XML subfolder of the application path.
                m_dictPropertyDetails = objMethods.GetPropertyDetailsFromXMLFile(Path.Combine(objMethods.getApplicationPath(), "XML", MessageClass.TaskPropertiesXmlFileName));
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("TaskToPDFConverter->TaskToPDFConverter :: ", ex);
                MessageClass.ObjLogger.Error(" StackTrace:: " + ex.StackTrace);
            }
            finally { }
        }
        void objMethods_eDriveFullInfo()
        {
            //bubbling process of event
            try
            {
                // The event is null when nobody has subscribed, and this check prevents a
                // NullReferenceException. Any exception a subscriber throws is logged here and is
                // not passed back into Methods.
                if (eDriveFullInfo != null)
                {
                    eDriveFullInfo();
                }
            }

            catch (Exception oEx)
            {
                MessageClass.ObjLogger.Error("TaskToPDFConverter->objMethods_eDriveFullInfo :: " + oEx.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + oEx.StackTrace);
            }
            
        }
        /// <summary>
        /// Re-raises the rename notice unchanged. Unlike the disk-full handler there is no try
        /// block, so an exception thrown by a subscriber propagates back to the Methods code that
        /// raised the event.
        /// </summary>
        void objMethods_onExportFileNameChanged(ExportFileInfo p_exportFileNameChangedInfo)
        {
            //bubbling process of event
            if (onExportFileNameChanged != null)
            {
                onExportFileNameChanged(p_exportFileNameChangedInfo);
            }
        }

        /// <summary>
        /// This method returns true if task item has been successfully written to PDF file.
        /// </summary>
        /// <param name="objTaskItem"></param>
        /// <param name="DestinationFilePath"></param>
        /// <param name="TempStoragePath"></param>
        /// <returns></returns>
        private bool CreatePDF(TaskItem objTaskItem, string DestinationFilePath, string TempStoragePath,out string SavedFilePath)
        {
            // Stays false unless CreatePdfFile reports success; any exception along the way leaves
            // it false.
            bool bCreated = false;
            iTextSharp.text.pdf.PdfPTable objPdfPTable = null;
            SavedFilePath = null;
            
            try
            {
                // Two columns, so that each row can hold a property's display name beside its
                // value.
                objPdfPTable = new iTextSharp.text.pdf.PdfPTable(2);

                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (var entry in m_dictPropertyDetails)
                    {
                        // Properties flagged not to show are skipped entirely; the rest are added
                        // in the dictionary's enumeration order.
                        if (entry.Value.ShowInPDF)
                        {
                            // The table is passed by ref to match the helper's signature; the
                            // helper appends rows to this same table object.
                            AddPropertyNameAndValueToPdfPTable(objTaskItem, entry.Value, ref objPdfPTable);
                        }
                    }
                }
                // Writes the table together with the task's attachments to the destination.
                // m_diskFullInfo is handed on so CreatePdfFile knows whether a full disk should be
                // reported through eDriveFullInfo, and SavedFilePath is filled in by
                // CreatePdfFile.
                bCreated = objMethods.CreatePdfFile(DestinationFilePath, objPdfPTable,
                    objTaskItem.Attachments, TempStoragePath, out SavedFilePath, m_diskFullInfo);
            }
            catch (Exception ex)
            {
                // After a failure the method returns false, and SavedFilePath keeps whatever value
                // it held when the exception was thrown.
                MessageClass.ObjLogger.Error("TaskToPDFConverter->CreatePDF :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                objTaskItem = null;
                DestinationFilePath = null;
                objPdfPTable = null;
                TempStoragePath = null;
            }
                        
            return bCreated;
        }
        /// <summary>
        /// Add PropertyName and Value to the passed pdf table
        /// </summary>
        /// <param name="objTaskItem"></param>
        /// <param name="objPropDetails"></param>
        /// <param name="objPdfPTable"></param>
        private void AddPropertyNameAndValueToPdfPTable(TaskItem objTaskItem, Methods.PropertyDetails objPropDetails, ref iTextSharp.text.pdf.PdfPTable objPdfPTable)
        {
            string strValue = null;

            bool bIsString = false;
            object propvalue = null;

            try
            {
                // Names are compared in lower case, so the XML may spell them in any case, but
                // every case label below must be written in lower case to match.
                string propName = objPropDetails.Name.ToLower();
                switch (propName)
                {
                    case "actualwork":
                        // bIsString marks cases whose value goes through the single append at the
                        // end of the method. Cases that add their own rows set it false so that no
                        // extra row is added.
                        bIsString = true;
                        strValue = objTaskItem.ActualWork.ToString();
                        break;
                    case "attachments":
                        bIsString = true;
                        strValue = objMethods.GetAttachmentNames(objTaskItem.Attachments);
                        break;
                    case "bodyformat":
                        bIsString = true;
                        strValue = objTaskItem.BodyFormat.ToString();
                        break;
                    case "delegationstate":
                        bIsString = true;
                        strValue = objTaskItem.DelegationState.ToString();
                        break;
                    case "flagicon":
                        bIsString = true;
                        strValue = objTaskItem.FlagIcon.ToString();
                        break;
                    case "flags":
                        bIsString = true;
                        strValue = objTaskItem.Flags.ToString();
                        break;
                    case "flagstatus":
                        bIsString = true;
                        strValue = objTaskItem.FlagStatus.ToString();
                        break;
                    case "importance":
                        bIsString = true;
                        // Importance and IPMClass are turned into text by Methods helpers instead
                        // of a plain ToString.
                        strValue = objMethods.GetImportanceString(objTaskItem.Importance);
                        break;
                    case "ipmclass":
                        bIsString = true;
                        strValue = objMethods.GetIPMClassString(objTaskItem.IPMClass);
                        break;
                    case "m_objcustompropertieshash":
                        bIsString = false;
                        // Custom properties and recurrence add their own rows straight into the
                        // table, so they take no part in the common append at the end.
                        objMethods.AppendCustomProperties(objTaskItem.m_objCustomPropertiesHash, ref objPdfPTable);
                        break;
                    case "objectrecurrence": //collection of properties
                        bIsString = false;
                        // The whole property dictionary is passed along with the recurrence
                        // object.
                        objMethods.AppendRecurrenceProperties(objTaskItem.ObjectRecurrence, m_dictPropertyDetails, ref objPdfPTable);
                        break;
                    case "ownership":
                        bIsString = true;
                        strValue = objTaskItem.Ownership.ToString();
                        break;
                    case "priority":
                        bIsString = true;
                        strValue = objTaskItem.Priority.ToString();
                        break;
                    case "rtfscript":
                        bIsString = true;
                        // rtfscript shows the raw RTF text unconverted, whereas rtfbody below
                        // converts the same RTFBody.
                        strValue = objTaskItem.RTFBody;
                        break;
                    case "rtfbody":
                        // HTML conversion is tried first. An empty or null result falls back to a
                        // plain-text row built from the same RTF; otherwise the HTML is appended
                        // under the display name and no second row is added.
                        strValue = objMethods.ConvertRtfToHtml(objTaskItem.RTFBody);
                        if (string.IsNullOrEmpty(strValue))
                        {
                            bIsString = true;
                            strValue = objMethods.GetPlainTextFromRtfScript(objTaskItem.RTFBody);
                        }
                        else
                        {
                            bIsString = false;
                            objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, strValue);
                        }
                        break;
                    case "htmlbody":
                        bIsString = false;

                        if (!string.IsNullOrEmpty(objTaskItem.HTMLBody))
                        {
                            // Zero-size fonts would make text invisible in the PDF, so this exact
                            // style text is changed to 14px. The match is literal and
                            // case-sensitive, so "font-size:0px;" without the space is left as it
                            // is. The change is written back to the caller's TaskItem.
                            objTaskItem.HTMLBody = objTaskItem.HTMLBody.Replace("font-size: 0px;", "font-size: 14px;");
                        }

                        // Called even when HTMLBody is null or empty; the helper receives that
                        // value as it is.
                        objMethods.AppendHtmlValue(ref objPdfPTable, objPropDetails.DisplayName, objTaskItem.HTMLBody);
                        break;
                    case "sensitivity":
                        bIsString = true;
                        strValue = objTaskItem.Sensitivity.ToString();
                        break;
                    case "taskhistory":
                        bIsString = true;
                        strValue = objTaskItem.TaskHistory.ToString();
                        break;
                    case "taskmode":
                        bIsString = true;
                        strValue = objTaskItem.TaskMode.ToString();
                        break;
                    case "taskstate":
                        bIsString = true;
                        strValue = objTaskItem.TaskState.ToString();
                        break;
                    default:
                        bIsString = false;
                        // Any property without its own case is read by its original-case name
                        // through GetFieldValue. A null result adds no row, whereas the string
                        // cases above still add a row when their value is null.
                        propvalue = objMethods.GetFieldValue(objTaskItem, objPropDetails.Name);
                        if (propvalue != null)
                        {
                            objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, propvalue);
                        }
                        break;
                }

                // This is the single append point for every string case, and it labels the row
                // with the XML display name rather than the property name.
                if (bIsString)
                {
                    objMethods.AppendPropertyNameAndValue(ref objPdfPTable, objPropDetails.DisplayName, strValue);
                }
            }
            catch (Exception ex)
            {
                // An exception drops only this property: rows added before it stay in the table,
                // and CreatePDF's loop goes on to the next entry.
                MessageClass.ObjLogger.Error("TaskToPDFConverter->AddPropertyNameAndValueToPdfPTable :: ", ex);
            }
            finally
            {
                objTaskItem = null;
                objPropDetails = null;
                propvalue = null;
                strValue = null;
            }
        }
        /// <summary>
        /// The flag is stored on the instance before converting, so it also governs disk-full
        /// reporting for any later conversion on this object until SaveTask sets it again. Any
        /// exception is logged, and false is returned.
        /// </summary>
        internal bool SaveTask(CreateParams ObjParams,out string SavedFilePath,bool p_diskFullInfo)
        {
            m_diskFullInfo = p_diskFullInfo;
                       
            bool ret = false;

            SavedFilePath = null;
            
            try
            {
                ret = convertTaskToPDF(ObjParams, out SavedFilePath);
            }
            catch (Exception exp)
            {
                MessageClass.ObjLogger.Error("TaskToPDFConverter->SaveTask :: ", exp);
                MessageClass.ObjLogger.Error(" StackTrace:: " + exp.StackTrace);
            }
            finally
            {
                ObjParams = null;
            }

            return ret;
        }

        /// <summary>
        /// Converts the  task into pdf data format
        /// </summary>
        /// <returns></returns>
        private bool convertTaskToPDF(CreateParams ObjParams, out string SavedFilePath)
        {
            bool bCreated = false;
            bool bShortPathName = false;
            bool bTrunCated = false;
            string strPDFPath = null;

            SavedFilePath = null;

            try
            {
                //validate input
                if (!objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, ObjParams.objGenericMsgItem, ObjParams.TempStorageFolderPath))
                {
                    // A missing or invalid destination folder, file name, message item or temp
                    // folder ends the call with false and a null SavedFilePath, before any file
                    // work is done.
                    return false;
                }

                //While all other works, use a long filename
                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);

                //While opening file, use short name folder path
                strPDFPath = objMethods.GetValidPathName(ObjParams.DestinationFolderPath,
                    ObjParams.DestinationFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension,
                    ObjParams.ShortFolderPath, bShortPathName, false, out bTrunCated);

                // The target path is the destination folder with any trailing separator trimmed,
                // then one separator, the cleaned file name and MessageClass.FileExtension. For
                // example, folder "C:\Out\" and name "Task1" give "C:\Out\Task1" plus the
                // extension rather than a doubled separator. That path went through
                // GetValidPathName first. The cast throws if the message item is not a TaskItem,
                // and the catch below then returns false.
                bCreated = CreatePDF((TaskItem)ObjParams.objGenericMsgItem, strPDFPath, ObjParams.TempStorageFolderPath, out SavedFilePath);

                // A retry happens once, and only when the first write failed, IsLongFilePath
                // judges the path long, and a short folder path was supplied. The retry keeps the
                // long file name but uses the short folder; if it also fails, false is returned.
                if (!bCreated && objMethods.IsLongFilePath(strPDFPath) && !string.IsNullOrEmpty(ObjParams.ShortFolderPath))
                {
                    //truncated file, use shortfolder path, but long file name
                    strPDFPath = objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath,
                        ObjParams.DestinationFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, true);

                    bCreated = CreatePDF((TaskItem)ObjParams.objGenericMsgItem, strPDFPath, ObjParams.TempStorageFolderPath, out SavedFilePath);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast, ends up here, and the method returns
                // false.
                MessageClass.ObjLogger.Error("TaskToPDFConverter->convertTaskToPDF :: ", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                ObjParams = null;
                strPDFPath = null;
            }

            return bCreated;
        }
        /// <summary>
        /// this method returns the task item data in html format
        /// </summary> 
        private string GetPropertiesInHtmlFormat(TaskItem objTaskItem)
        {
            // Builds an HTML page with the subject as a heading and a bordered table. Its rows use
            // the same ShowInPDF filter and dictionary order as CreatePDF.
            StringBuilder strbTable = new StringBuilder();
            StringReader strReader = null;
            StringWriter strWriter = null;

            try
            {
                strbTable.Append("<h1 align=center>" + objTaskItem.Subject + "</h1>");
                strbTable.Append("<table border=1 align=center>");

                if (m_dictPropertyDetails != null && m_dictPropertyDetails.Count > 0)
                {
                    foreach (var entry in m_dictPropertyDetails)
                    {
                        if (entry.Value.ShowInPDF)
                        {
                            GeneratePropertyNameAndValueInHtmlFormat(objTaskItem, entry.Value, ref strbTable);
                        }
                    }
                }
                strbTable.Append("</table>");

                strReader = new StringReader(strbTable.ToString());
                strWriter = new StringWriter();

                // Peek returns -1 only at the end of the text, so every line is copied with "<br>"
                // after it, the last line included. For example, "a\nb" becomes "a<br>b<br>". The
                // line breaks themselves are dropped, so the result is a single line.
                while (strReader.Peek() > -1)
                {
                    string readLine = strReader.ReadLine();
                    strWriter.Write(readLine + "<br>");
                }

                // The value is returned from inside try; the finally block still runs afterwards
                // and closes the reader and writer.
                return strWriter.GetStringBuilder().ToString();
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("TaskToPDFConverter->GetPropertiesInHtmlFormat :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                strbTable = null;
                objTaskItem = null;
                if (strReader != null)
                {
                    strReader.Close();
                    strReader = null;
                }
                if (strWriter != null)
                {
                    strWriter.Close();
                    strWriter = null;
                }
            }
            // Reached only after an exception has been caught, so callers get null on failure.
            return null;
        }
        
        /// <summary>
        /// Method adds 'property Name' and 'property Value' in HTML format
        /// </summary>
        /// <param name="objTaskItem"></param>
        /// <param name="objPropDetails"></param>
        /// <param name="sb"></param>
        private void GeneratePropertyNameAndValueInHtmlFormat(TaskItem objTaskItem, Methods.PropertyDetails objPropDetails, ref StringBuilder sb)
        {
            string strValue = null;

            bool bIsString = false;
            object propvalue = null;

            try
            {
                // This mirrors the PDF table switch but writes into the HTML builder. Two cases
                // differ: rtfbody always becomes plain text, and with no htmlbody case HTMLBody
                // falls to the default branch and is written as its string value.
                string propName = objPropDetails.Name.ToLower();
                switch (propName)
                {
                    case "actualwork":
                        bIsString = true;
                        strValue = objTaskItem.ActualWork.ToString();
                        break;
                    case "attachments":
                        bIsString = true;
                        strValue = objMethods.GetAttachmentNames(objTaskItem.Attachments);
                        break;
                    case "bodyformat":
                        bIsString = true;
                        strValue = objTaskItem.BodyFormat.ToString();
                        break;
                    case "delegationstate":
                        bIsString = true;
                        strValue = objTaskItem.DelegationState.ToString();
                        break;
                    case "flagicon":
                        bIsString = true;
                        strValue = objTaskItem.FlagIcon.ToString();
                        break;
                    case "flags":
                        bIsString = true;
                        strValue = objTaskItem.Flags.ToString();
                        break;
                    case "flagstatus":
                        bIsString = true;
                        strValue = objTaskItem.FlagStatus.ToString();
                        break;
                    case "importance":
                        bIsString = true;
                        strValue = objMethods.GetImportanceString(objTaskItem.Importance);
                        break;
                    case "ipmclass":
                        bIsString = true;
                        strValue = objMethods.GetIPMClassString(objTaskItem.IPMClass);
                        break;
                    case "m_objcustompropertieshash":
                        bIsString = false;
                        objMethods.AppendCustomProperties(objTaskItem.m_objCustomPropertiesHash, ref sb);
                        break;
                    case "objectrecurrence":
                        bIsString = false;
                        // The recurrence helper here takes the builder before the dictionary, the
                        // reverse of the table overload's argument order.
                        objMethods.AppendRecurrenceProperties(objTaskItem.ObjectRecurrence, ref sb, m_dictPropertyDetails);
                        break;
                    case "ownership":
                        bIsString = true;
                        strValue = objTaskItem.Ownership.ToString();
                        break;
                    case "priority":
                        bIsString = true;
                        strValue = objTaskItem.Priority.ToString();
                        break;
                    case "rtfscript":
                        bIsString = true;
                        strValue = objTaskItem.RTFBody;
                        break;
                    case "rtfbody":
                        bIsString = true;
                        strValue = objMethods.GetPlainTextFromRtfScript(objTaskItem.RTFBody);
                        break;
                    case "sensitivity":
                        bIsString = true;
                        strValue = objTaskItem.Sensitivity.ToString();
                        break;
                    case "taskhistory":
                        bIsString = true;
                        strValue = objTaskItem.TaskHistory.ToString();
                        break;
                    case "taskmode":
                        bIsString = true;
                        strValue = objTaskItem.TaskMode.ToString();
                        break;
                    case "taskstate":
                        bIsString = true;
                        strValue = objTaskItem.TaskState.ToString();
                        break;
                    default:
                        bIsString = false;
                        propvalue = objMethods.GetFieldValue(objTaskItem, objPropDetails.Name);
                        if (propvalue != null)
                        {
                            // Convert.ToString turns the value into text. Null values were skipped
                            // just above, so they produce no row.
                            objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, Convert.ToString(propvalue), ref sb);
                        }
                        break;
                }
                if (bIsString)
                {
                    objMethods.AppendPropertyNameAndValue(objPropDetails.DisplayName, strValue, ref sb);
                }
            }
            catch (Exception ex)
            {
                // An exception drops only this property; anything already appended to the builder
                // stays, and the caller's loop goes on.
                MessageClass.ObjLogger.Error("TaskToPDFConverter->GeneratePropertyNameAndValueInHtmlFormat :: ", ex);
            }
            finally
            {
                objTaskItem = null;
                objPropDetails = null;
            }
        }
    }
}
