/*
 * Holds the export configuration as static state shared by the whole process. It includes the path
 * of the settings XML beside the executable, the tag and attribute names used to read that file,
 * and validity flags. It also holds the general, PDF and vCard values that SettingsCommand prints
 * after a read. Nothing here loads or saves the file. LiveExchange's checks write the Exchange
 * validity flag and the impersonation flag, and SettingsCommand.ReadSaved resets some general
 * values before a read. Because every member is static, a value stays from one read to the next
 * unless something resets it.
 */
using System;
using System.IO;
using System.Xml;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Writer.SysWriterCommon;

namespace ExportModule
{
    /// <summary>
    /// The program's export settings: the settings XML, its tag and attribute names, and the values the export engine reads.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// SettingsCommand parses a type name into this enum ignoring case, so "pdf" and "PDF" both
        /// give PDF, and a name that is not listed throws.
        /// </summary>
        public enum ExportAs { PST, MSG, EML, PDF, PRINT, VCARD, EXCHANGE, Office365 }

        public static class XMLDoc
        {
            /// <summary>
            /// Built from the application's base directory, so the file is looked up beside the
            /// executable rather than in the current working directory.
            /// </summary>
            public static string m_strBasicExportSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BasicExportSettings.xml");
            public static XmlDocument m_xmlDoc;
            public const string m_strTagBasicExportSettings_ExportTypes = "ExportTypes";
            public const string m_strTagBasicExportSettings_CommonTabs = "CommonTabs";
            public const string m_strTagBasicExportSettings_Header = "Header";
            public const string m_strTagBasicExportSettings_Footer = "Footer";
            public const string m_strAttribName = "name";
            public const string m_strVisibility = "visibility";
            public const string m_strAttribFont = "Font";
            public const string m_strAttribDisplayName = "DisplayName";
            public const string m_strAttribValue = "value";
            public const string m_strAttribSetting = "Settings";
            public const string m_strGeneralSettings = "General";
            public const string m_strSameDates = "SameDates";
            public const string m_strAttribDiscription = "Discription";
        }

        public static class Constant
        {
            public static string m_Product = "Mail Examiner";
            /// <summary>
            /// m_IsExchangeSettingsInvalid is recomputed by LiveExchange on every change to its
            /// check box or text boxes.
            /// </summary>
            public static bool m_IsInvalidSettings;
            public static bool m_IsExchangeSettingsInvalid;
            public static bool m_IsCSVOptonSelected;
            /// <summary>Largest split size, in bytes (a PST file holds 50 GB).</summary>
            public const long MAX_SPLIT_LIMIT = 50L * 1024 * 1024 * 1024;
        }

        public static class GeneralSettings
        {
            public static ExchangeUserCredentials m_objExchangeUserCredentials;
            public static ExchangeUserCredentials m_objO365UserCredentials;
            public static bool m_UseImpersonationO365, m_bIsvalidAdminCredentials, m_useImpersonationExch, m_boolSearchInSubdomain;
            public static bool m_bSkipSystemFolder, m_bUseOutlook, m_strExchUseCSV;
            public static string m_strSelectedExportType, m_strDestinationFolderPath, m_strExchCSVFilePath, m_strNamingConvention;
            public static bool m_bApplySplitLimit;
            public static long m_lngPSTSplitLimit;
            /// <summary>
            /// ReadSaved sets both dates to DateTime.MinValue before a read, so an unread filter
            /// shows as MinValue.
            /// </summary>
            public static DateTime m_FromDate, m_ToDate;
            public static bool m_bApplyCategories, ExportMails, ExportContacts, ExportCalenders, ExportTask, ExportNotes, ExportJournals;
            public static bool m_bInternetMessageHeader;
        }

        public static class DefalutPDFSettings
        {
            public static string PaperSize, PaperOrientation, TopMargin, BottomMargin, LeftMargin, RightMargin;
            public static bool f_usePDFBatesNumbering;
            /// <summary>
            /// Created when the class is first used, so its members can be read even before any
            /// settings are loaded.
            /// </summary>
            public static PDFBatesNum f_objPDFBatesNum = new PDFBatesNum();
        }

        public static class DefalutVcardSettings
        {
            /// <summary>
            /// SavedVCardVersion tests Vcard2_1 first and then Vcard4_0, and falls back to 3.0
            /// otherwise, so Vcard3_0 itself is never consulted there.
            /// </summary>
            public static bool Vcard2_1, Vcard3_0, Vcard4_0;
        }
    }
}
