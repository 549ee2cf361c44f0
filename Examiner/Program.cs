/*
 * Command-line entry that exports the items of .ldif/.ldf, .eml and .xml sources through a VCARD,
 * EML, MSG or PDF writer, or runs the hash and settings commands. Export builds the writer and
 * hooks console reporting to its events. For each source it then takes folder-item pairs from
 * ReadSource and drops the items IsExported rejects. It calls AddFolder when the folder changes,
 * then AddItem with parameters from CreateItemParams. ItemName and ItemDate find properties by
 * name through reflection, so they work on any item class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ExportModule;
using PrinoVex.Read.LDIF;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.VcardWriter;
using TORTEZA.Writer;

namespace Examiner
{
    /// <summary>
    /// The examiner's host part: reads the sources through the reader plug-ins and hands their items to a writer plug-in.
    /// </summary>
    public static class Program
    {
        /// <summary>The key the LDIF reader plug-in checks.</summary>
        public const string LDIFReaderKey = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";

        private const string Usage = "usage: Examiner export <TYPE> <destination folder> <source>...\n  TYPE: VCARD, EML, MSG, PDF\n  source: .ldif, .ldf, .eml, .xml\n       Examiner hash <source>...\n       Examiner settings <TYPE>";

        public static int Main(string[] args)
        {
            // This is set before Configure, so a log4net configuration that names LogFolder sees
            // the program's own folder when its appenders are built.
            log4net.GlobalContext.Properties["LogFolder"] = AppDomain.CurrentDomain.BaseDirectory;
            log4net.Config.XmlConfigurator.Configure();
            try
            {
                // export needs a type, a destination and at least one source, so it takes four
                // arguments, and the whole array goes on with sources from index 3. Commands match
                // case-sensitively; only the type is upper-cased.
                if (args.Length >= 4 && args[0] == "export")
                    return Export(args[1].ToUpperInvariant(), args[2], args, 3);
                if (args.Length >= 2 && args[0] == "hash")
                    return MailSources.Hash(args, 1);
                if (args.Length == 2 && args[0] == "settings")
                    return SettingsCommand.Run(args[1]);
                Console.Error.WriteLine(Usage);
                // Exit code 2 means a usage error; any exception thrown by a command gives 1.
                return 2;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("error: " + ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Exports every item of the sources with the writer of the type; prints a line per item, then the counts.
        /// </summary>
        public static int Export(string p_strType, string p_strDestination, string[] p_strSources, int p_iFirstSource)
        {
            p_strDestination = Path.GetFullPath(p_strDestination);
            Directory.CreateDirectory(p_strDestination);
            // The writer is made before ReadSaved runs, so an unknown type fails before any
            // settings are read or any source is opened.
            IWriter objWriter = CreateWriter(p_strType, p_strDestination);
            // IsExported, FileName and CreateItemParams read Settings for each item, so this call
            // comes before the first of them.
            SettingsCommand.ReadSaved(p_strType);
            int iExported = 0, iFailed = 0;
            // These handlers close over iExported and iFailed. They are attached before any
            // AddItem, so no report is missed, and their counts give the summary and the exit
            // code.
            objWriter.OnExportSuccess += info => { iExported++; Console.WriteLine("exported: " + info.Subject + " -> " + info.SavedFilePath); };
            objWriter.OnExportFailure += info => { iFailed++; Console.WriteLine("failed: " + info.Subject + ": " + info.ErrorMsg); };
            objWriter.onExportFileNameChanged += info => Console.WriteLine("renamed: " + info.OriginalFileName + " -> " + info.ChangedFileName);
            objWriter.OnExportDriveFull += () => Console.WriteLine("drive full: " + p_strDestination);

            for (int i = p_iFirstSource; i < p_strSources.Length; i++)
            {
                // This is reset per source, so each source's first folder goes to AddFolder again.
                // An item whose folder is null never triggers AddFolder and lands in the
                // destination root.
                Folder objCurrentFolder = null;
                foreach (KeyValuePair<Folder, GenericMessageItem> objItem in ReadSource(Path.GetFullPath(p_strSources[i]), p_strDestination))
                {
                    // Filtered items are skipped before the folder check, so a folder whose items
                    // are all filtered out is never added.
                    if (!IsExported(objItem.Value))
                    {
                        Console.WriteLine("skipped: " + ItemName(objItem.Value));
                        continue;
                    }
                    // The folder is compared only with the previous pair's folder, so a folder
                    // whose items are not consecutive is added once per run of them.
                    if (objItem.Key != objCurrentFolder)
                    {
                        objCurrentFolder = objItem.Key;
                        objWriter.AddFolder(objCurrentFolder);
                    }
                    objWriter.AddItem(objCurrentFolder, CreateItemParams(objItem.Value, objCurrentFolder, p_strDestination));
                }
            }
            objWriter.Release();
            Console.WriteLine(iExported + " exported, " + iFailed + " failed");
            // A single failure reported by the writer makes the exit code 1, even if other items
            // were exported.
            return iFailed == 0 ? 0 : 1;
        }

        internal static IWriter CreateWriter(string p_strType, string p_strDestination)
        {
            CreateWriterParams objParams = new CreateWriterParams { p_strPath = p_strDestination };
            // p_strType arrives upper-cased from Main. EML and MSG share one writer class, which
            // is told which of the two formats it writes.
            switch (p_strType)
            {
                case "VCARD":
                    return new vCardWriterFactory().CreateInstance(objParams);
                case "EML":
                case "MSG":
                    return new MessageFileWriter(p_strType);
                case "PDF":
                    return PDFExport.CreateWriter(objParams);
                default:
                    throw new ArgumentException("unknown export type " + p_strType);
            }
        }

        /// <summary>
        /// The items of a source file, each with the folder it was found in.
        /// </summary>
        internal static List<KeyValuePair<Folder, GenericMessageItem>> ReadSource(string p_strSource, string p_strDestination)
        {
            // The source type is chosen by its lower-cased extension alone. Any other extension
            // throws and ends the export, after earlier sources were already handed to the writer.
            switch (Path.GetExtension(p_strSource).ToLowerInvariant())
            {
                case ".ldif":
                case ".ldf":
                    return ReadLDIF(p_strSource, p_strDestination);
                case ".eml":
                    return MailSources.ReadEml(p_strSource);
                case ".xml":
                    return MailSources.ReadXml(p_strSource);
                default:
                    throw new ArgumentException("unknown source type " + p_strSource);
            }
        }

        private static List<KeyValuePair<Folder, GenericMessageItem>> ReadLDIF(string p_strSource, string p_strDestination)
        {
            List<KeyValuePair<Folder, GenericMessageItem>> objItems = new List<KeyValuePair<Folder, GenericMessageItem>>();
            IReader2 objReader = new LDIFContactFactory().CreateInstance(new CreateParam { m_strSourcePath = p_strSource, m_strDestinationPath = p_strDestination }, LDIFReaderKey);
            Folder objFolder = null;
            // The folder handler only remembers the latest folder, so each contact or list is
            // paired with the folder raised last, and items raised before any folder get null.
            FolderFound objFolderFound = folder => objFolder = folder;
            ContactFound objContactFound = contact => objItems.Add(new KeyValuePair<Folder, GenericMessageItem>(objFolder, contact));
            DistributionListFound objDistListFound = list => objItems.Add(new KeyValuePair<Folder, GenericMessageItem>(objFolder, list));
            ((IReader)objReader).eGetFolder += objFolderFound;
            objReader.eventContactFound += objContactFound;
            objReader.eventDistListFound += objDistListFound;
            try
            {
                // A false result is reported, not thrown, so the items gathered up to that record
                // are still returned and exported.
                if (!objReader.Scan(new ScanParams { m_objGetParams = new GetParams { m_NamesFilePath = p_strSource } }))
                    Console.Error.WriteLine("error: " + p_strSource + " was read only up to a record the reader could not read");
            }
            finally
            {
                ((IReader)objReader).eGetFolder -= objFolderFound;
                objReader.eventContactFound -= objContactFound;
                objReader.eventDistListFound -= objDistListFound;
            }
            return objItems;
        }

        /// <summary>
        /// The parameters a writer reads for one item: the item, the folder AddFolder made for it, and its file name.
        /// </summary>
        internal static CreateParams CreateItemParams(GenericMessageItem p_objItem, Folder p_objFolder, string p_strDestination)
        {
            string strFolderPath = p_strDestination;
            // A null folder or an empty path leaves the item in the destination itself.
            if (p_objFolder != null && !string.IsNullOrEmpty(p_objFolder.m_folderPath))
            {
                // The path is split on backslash and on the platform separator. Empty, . and ..
                // segments are dropped, so every segment becomes one folder below the destination,
                // and characters invalid in file names become _. On Windows, Inbox\a|b gives
                // destination\Inbox\a_b.
                foreach (string strName in p_objFolder.m_folderPath.Split(new char[] { '\\', Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
                    if (strName != "." && strName != "..")
                        strFolderPath = Path.Combine(strFolderPath, string.Join("_", strName.Split(Path.GetInvalidFileNameChars())));
            }
            // TempFolder, SavedPDFSettings and SavedVCardVersion run for every item, whatever the
            // writer type. The temp folder is created again if it is missing.
            return new CreateParams
            {
                objGenericMsgItem = p_objItem,
                DestinationFolderPath = strFolderPath,
                DestinationFileNameWithoutExtension = FileName(p_objItem),
                TempStorageFolderPath = PDFExport.TempFolder(),
                pdfPageDetails = PDFExport.SavedPDFSettings(),
                VCardVersion = SettingsCommand.SavedVCardVersion(),
            };
        }

        /// <summary>
        /// The name of an item, as the examiner names its files: subject, else what the item is filed as.
        /// </summary>
        internal static string ItemName(GenericMessageItem p_objItem)
        {
            // The first non-empty string among these names wins. A property the class lacks, or
            // one that is not a string, is passed over, and the class name is the last resort: a
            // contact with no Subject, FileAs or FullName is named ContactItem.
            foreach (string strProperty in new string[] { "Subject", "FileAs", "FullName", "DLName" })
            {
                System.Reflection.PropertyInfo objProperty = p_objItem.GetType().GetProperty(strProperty);
                string strValue = objProperty == null ? null : objProperty.GetValue(p_objItem, null) as string;
                if (!string.IsNullOrEmpty(strValue))
                    return strValue;
            }
            return p_objItem.GetType().Name;
        }

        /// <summary>
        /// The date the export filters and names an item by: a mail's SentOn, an appointment's or journal entry's Start,
        /// a task's StartDate, a note's ReceivedTime; DateTime.MinValue for an item with none.
        /// </summary>
        internal static DateTime ItemDate(GenericMessageItem p_objItem)
        {
            // Only the first of these names that the class declares is read. It is returned even
            // when unset, and an unset DateTime.MinValue counts as no date.
            foreach (string strProperty in new string[] { "SentOn", "Start", "StartDate", "ReceivedTime" })
            {
                System.Reflection.PropertyInfo objProperty = p_objItem.GetType().GetProperty(strProperty);
                if (objProperty != null)
                    return (DateTime)objProperty.GetValue(p_objItem, null);
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Whether the saved settings of the export type let the item through: its kind ticked ("Only these items"),
        /// its date within the date filter (read only when the filter is on).
        /// </summary>
        internal static bool IsExported(GenericMessageItem p_objItem)
        {
            // With the category filter on, an item passes only if its kind is ticked. Contacts and
            // lists share ExportContacts, and a kind not named here, such as an Attachment, is not
            // let through.
            if (Settings.GeneralSettings.m_bApplyCategories && !(p_objItem is Mail ? Settings.GeneralSettings.ExportMails
                : p_objItem is ContactItem || p_objItem is DistListItem ? Settings.GeneralSettings.ExportContacts
                : p_objItem is AppointmentItem ? Settings.GeneralSettings.ExportCalenders
                : p_objItem is TaskItem ? Settings.GeneralSettings.ExportTask
                : p_objItem is NoteItem ? Settings.GeneralSettings.ExportNotes
                : p_objItem is JournalItem && Settings.GeneralSettings.ExportJournals))
                return false;
            DateTime objDate = ItemDate(p_objItem);
            // An item with no date, or a filter with no To date, lets the item through. Otherwise
            // both ends are inclusive and compared by day, so an item at 23:59 on the To day
            // passes; an unset From date (MinValue) sets no lower bound.
            return objDate == DateTime.MinValue || Settings.GeneralSettings.m_ToDate == DateTime.MinValue
                || (objDate.Date >= Settings.GeneralSettings.m_FromDate.Date && objDate.Date <= Settings.GeneralSettings.m_ToDate.Date);
        }

        /// <summary>
        /// The file name of an item by the saved naming convention: its name, with its date after (Subject_Date) or before (Date_Subject) it.
        /// </summary>
        internal static string FileName(GenericMessageItem p_objItem)
        {
            DateTime objDate = ItemDate(p_objItem);
            // The format gives a 14-digit stamp of date and time.
            string strDate = objDate.ToString("yyyyMMddHHmmss");
            // An undated item is named by ItemName alone, whatever the naming convention.
            if (objDate == DateTime.MinValue)
                return ItemName(p_objItem);
            if (Settings.GeneralSettings.m_strNamingConvention == "Subject_Date")
                return ItemName(p_objItem) + "_" + strDate;
            if (Settings.GeneralSettings.m_strNamingConvention == "Date_Subject")
                return strDate + "_" + ItemName(p_objItem);
            return ItemName(p_objItem);
        }
    }
}
