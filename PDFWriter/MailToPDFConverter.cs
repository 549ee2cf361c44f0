/*
 * Converts a mail item's EML file to a PDF through the Methods helper, and re-raises that helper's
 * drive-full and file-name-changed events to its own subscribers. SaveMail stores the disk-full
 * flag and calls convertMailToPDF. That method validates the parameters, picks a target path,
 * writes the chosen name and folder back into the parameters and runs the conversion, retrying
 * once with a short path. Exceptions are swallowed without logging and reported only as a false
 * result.
 */
using System;
using System.IO;
using System.Windows.Forms;

using MailBee.Mime;
using MailBee.SmtpMail;

using TORTEZA.SysMessagingItems;

namespace PDFWriter
{
    /// <summary>
    /// Class MailToPDFconverter
    /// </summary>
    class MailToPDFConverter
    {
        //properties
        public bool m_diskFullInfo;
        /// <summary>
        /// Shared helper that does the conversion and path work. It stays null if the constructor's
        /// try block fails early, and later calls then end in the swallowed catch blocks.
        /// </summary>
        private Methods objMethods;
        public event ExportDriveFullInfo eDriveFullInfo;
        public event ExportFileNameChanged onExportFileNameChanged;

        /// <summary>
        /// Method to create MailToPDFConverter
        /// </summary>
        public MailToPDFConverter()
        {
            // Defaults to true until SaveMail stores the caller's flag.
            m_diskFullInfo = true;
            try
            {
                // Unlike the journal converter, no property settings are loaded here, because the
                // PDF comes straight from the EML file.
                log4net.Config.XmlConfigurator.Configure();
                objMethods = new Methods();
                objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
                objMethods.onExportFileNameChanged += new Methods.ExportFileNameChanged(objMethods_onExportFileNameChanged);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to send the Export Doc File Name changed information (if any)
        /// </summary>
        /// <param name="p_exportFileNameChangedInfo"></param>
        void objMethods_onExportFileNameChanged(TORTEZA.Writer.ExportFileInfo p_exportFileNameChangedInfo)
        {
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
                // Subscriber exceptions are discarded so that they never propagate back into the
                // helper.
                if (eDriveFullInfo != null)
                    eDriveFullInfo();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mehtod for saving Mail
        /// </summary>
        /// <param name="ObjParams"></param>
        /// <param name="FileNameChanged"></param>
        /// <param name="SavedFilePath"></param>
        /// <returns></returns>
        internal bool SaveMail(TORTEZA.Writer.CreateParams ObjParams, out string SavedFilePath, out bool FileNameChanged, bool p_diskFullInfo)
        {
            bool retValue = false;
            // Stored in the field because convertMailToPDF passes m_diskFullInfo to
            // ConvertEmailToPDF rather than taking it as a parameter.
            m_diskFullInfo = p_diskFullInfo;
            SavedFilePath = null;
            FileNameChanged = false;

            try
            {
                retValue = convertMailToPDF(ObjParams, out SavedFilePath, out FileNameChanged);
                return (retValue);
            }
            catch (Exception)
            {
                return retValue;
            }
            finally
            {
                ObjParams = null;
            }
        }

        /// <summary>
        /// Method to convert mail to PDF
        /// </summary>
        /// <param name="ObjParams"></param>
        /// <param name="FileNameChanged"></param>
        /// <param name="SavedFilePath"></param>
        /// <returns></returns>
        bool convertMailToPDF(TORTEZA.Writer.CreateParams ObjParams,
                              out string SavedFilePath, out bool FileNameChanged)
        {
            bool retValue = false;
            string tempBasePath = null;
            SavedFilePath = null;
            FileNameChanged = false;

            try
            {
                // Only the folder, file name and item are validated here; the temp storage folder
                // is not checked, unlike the journal path.
                if (!objMethods.ValidateParameters(ObjParams.DestinationFolderPath,
                                                   ObjParams.DestinationFileNameWithoutExtension,
                                                   ObjParams.objGenericMsgItem))
                {
                    return retValue;
                }

                // Defaults to false when no PDF page details are supplied.
                bool saveAttachInNativeFormat = false;
                if (ObjParams.pdfPageDetails != null)
                {
                    saveAttachInNativeFormat = ObjParams.pdfPageDetails.SaveAttachNativeFormat;
                }

                ObjParams.DestinationFileNameWithoutExtension = objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension);
                // GetValidPathName receives the folder, the full candidate path built from the
                // trimmed folder, the cleaned name and MessageClass.FileExtension, the short
                // folder, the native-attachment flag and false. It returns the path to use and
                // reports through FileNameChanged whether the name differs.
                tempBasePath = objMethods.GetValidPathName(ObjParams.DestinationFolderPath,
                                         ObjParams.DestinationFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + 
                                         ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension, ObjParams.ShortFolderPath, 
                                         saveAttachInNativeFormat, false, out FileNameChanged);
                // The chosen path is split back into ObjParams, because ConvertEmailToPDF receives
                // ObjParams rather than the path. The folder is everything before the last
                // separator: for example, "D:\Exp\Msg1" plus the extension gives the folder
                // "D:\Exp". A path with no separator makes Substring throw, and the catch then
                // returns false.
                ObjParams.DestinationFileNameWithoutExtension = objMethods.GetFileNameWithoutExtension(tempBasePath);
                ObjParams.DestinationFolderPath = tempBasePath.Substring(0, tempBasePath.LastIndexOf(Path.DirectorySeparatorChar));

                // The cast requires a Mail item. Its EML file path is the source of the
                // conversion.
                retValue = objMethods.ConvertEmailToPDF(((Mail)ObjParams.objGenericMsgItem).m_strEMLFilePath,
                                                                    ObjParams,
                                                                    out SavedFilePath, m_diskFullInfo);
                // The retry rebuilds the path with the last flag set to true, starting from the
                // folder and name already rewritten by the first attempt. It overwrites
                // SavedFilePath and FileNameChanged.
                if (!retValue && objMethods.IsLongFilePath(tempBasePath) && !string.IsNullOrEmpty(ObjParams.ShortFolderPath))
                {
                    tempBasePath = objMethods.GetValidPathName(ObjParams.DestinationFolderPath,
                                                 ObjParams.DestinationFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar +
                                                 ObjParams.DestinationFileNameWithoutExtension + MessageClass.FileExtension,
                                                 ObjParams.ShortFolderPath, saveAttachInNativeFormat, true,
                                                 out FileNameChanged);
                    ObjParams.DestinationFileNameWithoutExtension = objMethods.GetFileNameWithoutExtension(tempBasePath);
                    ObjParams.DestinationFolderPath = tempBasePath.Substring(0, tempBasePath.LastIndexOf(Path.DirectorySeparatorChar));
                    retValue = objMethods.ConvertEmailToPDF(((Mail)ObjParams.objGenericMsgItem).m_strEMLFilePath,
                                                                ObjParams,
                                                                out SavedFilePath, m_diskFullInfo);
                }
                return retValue;
            }
            catch (Exception)
            {
                // Any exception, including a failed cast or a null helper, becomes false with no
                // log entry.
                return retValue;
            }
            finally
            {
                ObjParams = null;
                tempBasePath = null;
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
