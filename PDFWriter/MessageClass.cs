/*
 * Shared constants of the PDF writer in one static class: a logger named "PDFWriter", the output
 * extension, the names of the issue and temporary folders, a path length limit, the XML file names
 * for contact, calendar, journal, sticky note and task properties together with their attribute
 * names, and fixed error message texts. IssueFilePath is the only member that is not constant or
 * readonly. Any code can change it, and one value holds for the whole process.
 */
using log4net;

namespace PDFWriter
{
    /// <summary>
    /// Logger and constants of the PDF writer.
    /// </summary>
    internal class MessageClass
    {
        /// <summary>
        /// A single static logger; its name "PDFWriter" is the key any log configuration must use
        /// to route these messages.
        /// </summary>
        public static ILog ObjLogger = LogManager.GetLogger("PDFWriter");

        public const string FileExtension = ".pdf";
        public const string IssueFileFolderName = "Issue Files";
        public const string TempEmlFolderName = "TempEml";
        public const string TempHtmlFolderName = "TempHtml";
        public const int LongFilePathLimit = 254;
        /// <summary>
        /// A mutable static, so every writer in the process reads and writes the same path.
        /// </summary>
        public static string IssueFilePath;

        public const string ContactPropertiesXmlFileName = "ContactProperties.xml";
        public const string CalendarPropertiesXmlFileName = "CalendarProperties.xml";
        public const string JournalPropertiesXmlFileName = "JournalProperties.xml";
        public const string StickyNotePropertiesXmlFileName = "StickyNoteProperties.xml";
        public const string TaskPropertiesXmlFileName = "TaskProperties.xml";
        /// <summary>
        /// Attribute names as plain strings; they must match the XML exactly, since XML names are
        /// case-sensitive.
        /// </summary>
        public const string Attribute_Name = "Name";
        public const string Attribute_DisplayName = "DisplayName";
        public const string Attribute_ShowInPDF = "ShowInPDF";

        /// <summary>
        /// Fixed texts; changing one changes every message that uses it.
        /// </summary>
        public const string ErrMsg_AppointmentObj_Is_Null = "Appointment object is null";
        public const string ErrMsg_DestFileName_Is_Null = "Destination file name is null";
        public const string ErrMsg_DestinationFileDoesNotExists = "Destination file does not exist";
        public const string ErrMsg_DestinationFolderPath_Is_Null = "Destination folder path is null";
        public const string ErrMsg_FoderObject_Is_Null = "Folder object is null";
        public const string ErrMsg_FolderCreation_Failed = "Folder creation failed";
        public const string ErrMsg_FolderPath_Is_Null = "Folder path is null";
        public const string ErrMsg_GenericMsgClassObj_Is_Null = "Generic message item is null";
        public const string ErrMsg_ImageFileDoesNotExists = "Image file does not exist";
        public const string ErrMsg_SourceFileDoesNotExists = "Source file does not exist";
        public const string ErrMsg_TempStoragePath_Is_Null = "Temp storage path is null";
        public const string ErrMsg_UnableToCreateHtmlFolder = "Unable to create the html folder";
        public const string ErrMsg_UnableToFindXMLFile = "Unable to find the xml file";
        public const string ErrMsg_UnableToSaveHtmlFormat_To_File = "Unable to save the html format to file";
    }
}
