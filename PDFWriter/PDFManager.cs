/*
 * Exports messaging items (mail, appointments, contacts, journal entries, sticky notes and tasks)
 * as files under a destination folder, and rebuilds a source folder hierarchy beneath that folder.
 * The path-taking constructor creates one helper and one converter per item type, and subscribes
 * to their drive-full and file-name-changed events so they are re-raised through the base class
 * events. AddItem and the CreateParams overload of AddFolderItems both hand each item to Add,
 * which picks a converter by the item's runtime type name, fills an ItemInfo, and may retry once
 * when DiskFullContinue is set. After each item, the callers raise a success or failure event and
 * try to delete the directories queued in the shared static list Methods.m_DeleteFilePaths.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TORTEZA.Writer;
using TORTEZA.SysMessagingItems;

namespace PDFWriter
{
    /// <summary>
    /// Concrete writer behind PDFWriterFactory. Only the constructor that takes a destination path
    /// sets up the helper and the converters. With the default constructor every field stays null,
    /// so AddFolder and Add fail inside their own try blocks and report failure instead of
    /// throwing.
    /// </summary>
    internal class PDFManager : PDFWriter
    {
        #region Declaration

        /// <summary>
        /// Helper used for name sanitizing, folder creation and contact file names. Its own
        /// drive-full and file-name events are forwarded like the converters' events.
        /// </summary>
        private Methods m_objMethods = null;
        /// <summary>
        /// One converter per supported item type. Add picks among these fields by the item's
        /// runtime type name.
        /// </summary>
        private CalendarToPDFConverter m_objCalToPDFConverter = null;
        private ContactToPdfConverter m_objContactToPDFConverter = null;
        private TaskToPDFConverter m_objTaskToPDFConverter = null;
        private JournalToPDFConverter m_objJournalToPDFConverter = null;
        private StickyNotesToPDFConverter m_objStickyNoteToPDFConverter = null;
        private MailToPDFConverter m_objMailToPDFConverter = null;
        /// <summary>
        /// Root folder that AddFolder builds sub-folders under. It is set only by the path-taking
        /// constructor. When it is null, the TrimEnd in AddFolder throws, the error is logged, and
        /// AddFolder returns false.
        /// </summary>
        private string m_DestinationFolderPath = null;
        /// <summary>
        /// Identity returned by GetWriterID. It is assigned once, at the end of the path-taking
        /// constructor, and is left at its default value otherwise.
        /// </summary>
        private Guid m_guid;

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor of the class
        /// </summary>
        public PDFManager()
        {

        }

        /// <summary>
        /// Constructor of the class having destination folder path as input parameter
        /// </summary>
        /// <param name="DestinationFolderPath">Destination Folder Path</param>
        public PDFManager(string DestinationFolderPath)
        {
            // Any exception in this setup is logged and swallowed, so the object is still built.
            // Fields after the failing step stay null. For example, if logger configuration
            // throws, no converter exists and every later Add call fails inside its catch.
            try
            {
                //Configure Logger
                log4net.Config.XmlConfigurator.Configure();

                // Stored before any converter is created, so AddFolder can use the root even if
                // converter construction fails later.
                m_DestinationFolderPath = DestinationFolderPath;
                m_objMethods = new Methods();
                //register events
                m_objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(m_objMethods_eDriveFullInfo);
                m_objMethods.onExportFileNameChanged += new Methods.ExportFileNameChanged(m_objMethods_onExportFileNameChanged);
                m_objCalToPDFConverter = new CalendarToPDFConverter();
                m_objCalToPDFConverter.eDriveFullInfo += new CalendarToPDFConverter.ExportDriveFullInfo(m_objCalToPDFConverter_eDriveFullInfo);
                // The calendar converter's file-name event is bound to the task handler. Every
                // file-name handler here forwards its argument unchanged, so the result is the
                // same.
                m_objCalToPDFConverter.onExportFileNameChanged += new CalendarToPDFConverter.ExportFileNameChanged(m_objTaskToPDFConverter_onExportFileNameChanged);
                m_objContactToPDFConverter = new ContactToPdfConverter();
                // For the contact converter, only the drive-full event is subscribed in this
                // constructor.
                m_objContactToPDFConverter.eDriveFullInfo += new ContactToPdfConverter.ExportDriveFullInfo(m_objContactToPDFConverter_eDriveFullInfo);
                m_objTaskToPDFConverter = new TaskToPDFConverter();
                m_objTaskToPDFConverter.eDriveFullInfo += new TaskToPDFConverter.ExportDriveFullInfo(m_objTaskToPDFConverter_eDriveFullInfo);
                m_objTaskToPDFConverter.onExportFileNameChanged += new TaskToPDFConverter.ExportFileNameChanged(m_objTaskToPDFConverter_onExportFileNameChanged);
                m_objJournalToPDFConverter = new JournalToPDFConverter();
                m_objJournalToPDFConverter.eDriveFullInfo += new JournalToPDFConverter.ExportDriveFullInfo(m_objJournalItem_eDriveFullInfo);
                m_objJournalToPDFConverter.onExportFileNameChanged += new JournalToPDFConverter.ExportFileNameChanged(m_objJournalToPDFConverter_onExportFileNameChanged);
                m_objStickyNoteToPDFConverter = new StickyNotesToPDFConverter();
                m_objStickyNoteToPDFConverter.eDriveFullInfo += new StickyNotesToPDFConverter.ExportDriveFullInfo(m_objStickyNoteToPDFConverter_eDriveFullInfo);
                m_objStickyNoteToPDFConverter.onExportFileNameChanged += new StickyNotesToPDFConverter.ExportFileNameChanged(m_objStickyNoteToPDFConverter_onExportFileNameChanged);
                m_objMailToPDFConverter = new MailToPDFConverter();
                m_objMailToPDFConverter.eDriveFullInfo += new MailToPDFConverter.ExportDriveFullInfo(m_objMailToPDFConverter_eDriveFullInfo);
                m_objMailToPDFConverter.onExportFileNameChanged += new MailToPDFConverter.ExportFileNameChanged(m_objMailToPDFConverter_onExportFileNameChanged);
                // Generated last, so a failure earlier in the try leaves the writer without a
                // fresh identifier.
                m_guid = System.Guid.NewGuid();
            }
            catch (Exception exp)
            {
                // The message and the stack trace are logged separately. The caller gets no signal
                // other than the null fields left behind.
                MessageClass.ObjLogger.Error("PDFManager->PDFManager :: " + exp.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + exp.StackTrace);
            }
        }

        #endregion

        #region File Name Changed Event

        /// <summary>
        /// Method which gets fired when file name is changed due to long file name.
        /// It receives the argument with old file name and new file name
        /// </summary>
        /// <param name="p_objExportFileInfo"></param>
        private void m_objJournalToPDFConverter_onExportFileNameChanged(ExportFileInfo p_objExportFileInfo)
        {
            // Each file-name handler passes the converter's ExportFileInfo (old and new name)
            // straight to RaiseOnFileNameChanged. Subscribers to this writer therefore see every
            // wired rename through one event.
            RaiseOnFileNameChanged(p_objExportFileInfo);
        }
        private void m_objMailToPDFConverter_onExportFileNameChanged(ExportFileInfo p_objExportFileInfo)
        {
            RaiseOnFileNameChanged(p_objExportFileInfo);
        }
        private void m_objTaskToPDFConverter_onExportFileNameChanged(ExportFileInfo p_objExportFileInfo)
        {
            RaiseOnFileNameChanged(p_objExportFileInfo);
        }
        private void m_objStickyNoteToPDFConverter_onExportFileNameChanged(ExportFileInfo p_objExportFileInfo)
        {
            RaiseOnFileNameChanged(p_objExportFileInfo);
        }
        private void m_objMethods_onExportFileNameChanged(TORTEZA.Writer.ExportFileInfo p_exportFileNameChangedInfo)
        {
            RaiseOnFileNameChanged(p_exportFileNameChangedInfo);
        }

        #endregion

        #region  Disk Full Continue log

        /// <summary>
        /// Drive-full notifications carry no data and are re-raised as OnExportDriveFull for this
        /// writer's subscribers.
        /// </summary>
        private void m_objMailToPDFConverter_eDriveFullInfo()
        {
            // The raise is wrapped here, so an exception thrown by an OnExportDriveFull subscriber
            // is logged instead of propagating back into the mail converter's save call.
            try
            {
                RaiseOnExportDriveFull();
            }
            catch (Exception Exp)
            {
                MessageClass.ObjLogger.Error("PDFManager->m_objMailToPDFConverter_eDriveFullInfo :: " + Exp.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + Exp.StackTrace);
            }
        }
        private void m_objPdfManager_eDriveFullInfo()
        {
            try
            {
                RaiseOnExportDriveFull();
            }
            catch (Exception Exp)
            {
                MessageClass.ObjLogger.Error("PDFManager->m_objPdfManager_eDriveFullInfo :: " + Exp.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + Exp.StackTrace);
            }
        }
        /// <summary>
        /// These handlers raise without a catch, so an exception thrown by a subscriber travels
        /// back into the helper or converter that raised the event.
        /// </summary>
        private void m_objMethods_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }
        private void m_objStickyNoteToPDFConverter_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }
        private void m_objJournalItem_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }
        private void m_objTaskToPDFConverter_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }
        private void m_objContactToPDFConverter_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }
        private void m_objCalToPDFConverter_eDriveFullInfo()
        {
            RaiseOnExportDriveFull();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Method to create a folder
        /// </summary>
        /// <param name="p_objFolder">Object of Folder</param>
        /// <returns>Returns true if folder is created</returns>
        public override bool AddFolder(Folder p_objFolder)
        {
            // Used only to tag log messages with the method name.
            const string FunctionName = "AddFolder";

            // Overwritten by every completed CreateFolder call. The result therefore reflects the
            // last segment created, not all of them.
            bool boolRetVal = false;
            string[] strFolderNames = null;

            try
            {
                if (null != p_objFolder)
                {
                    try
                    {
                        // A null or empty folder path logs an error and leaves the result false.
                        if (false == string.IsNullOrEmpty(p_objFolder.m_folderPath))
                        {
                            // Leading and trailing separators are stripped before splitting, so no
                            // empty first or last segment appears. For example, "\Inbox\Projects\"
                            // becomes ["Inbox", "Projects"]. Both '\\' and the platform separator
                            // count, so paths written with backslashes split on any platform.
                            strFolderNames = p_objFolder.m_folderPath.Trim(new char[] { '\\', Path.DirectorySeparatorChar }).Split(new char[] { '\\', Path.DirectorySeparatorChar });

                            //fOLDER PATH
                            string strFolderPath = this.m_DestinationFolderPath;
                            // A trailing separator is removed so that each CreateFolder call
                            // starts from a path without one.
                            strFolderPath = strFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar });
                            // The untrimmed root is tested. A root with no separator at all, such
                            // as "D:", gets one appended and becomes "D:\", which on Windows means
                            // the drive root rather than the drive's current directory.
                            if (1 == m_DestinationFolderPath.Split(new char[] { Path.DirectorySeparatorChar }).Length)
                            {
                                strFolderPath += Path.DirectorySeparatorChar;
                            }

                            // Segments are processed in order, and each new folder becomes the
                            // parent of the next one, so the source hierarchy is rebuilt under the
                            // root.
                            for (int i = 0; i < strFolderNames.Length; i++)
                            {
                                try
                                {
                                    //Replacing Invalid chars in fOLDER NAME
                                    string strFolderName = m_objMethods.RemoveInvalidCharsFromFileName(strFolderNames[i]);
                                    // Checked after sanitizing, so a segment can never refer to
                                    // the current or parent directory of the path built so far.
                                    if (strFolderName == "." || strFolderName == "..")
                                        continue;

                                    // Returns the path of the created folder, which is then used
                                    // as the parent for the next segment. If this call throws,
                                    // strFolderPath keeps its previous value, so the next segment
                                    // is created one level higher than in the source.
                                    strFolderPath = m_objMethods.CreateFolder(strFolderPath, strFolderName, out boolRetVal);
                                }
                                catch (Exception)
                                {
                                    // A failure on one segment is logged and the loop moves on to
                                    // the next segment instead of stopping.
                                    MessageClass.ObjLogger.Error("PDFManager->" + FunctionName + " :: " + MessageClass.ErrMsg_FolderCreation_Failed);
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            MessageClass.ObjLogger.Error("PDFManager->" + FunctionName + " :: " + MessageClass.ErrMsg_FolderPath_Is_Null);
                        }
                    }
                    catch (Exception Exp)
                    {
                        MessageClass.ObjLogger.Error("PDFManager->" + FunctionName + " :: " + Exp.Message);
                    }
                }
                else
                {
                    MessageClass.ObjLogger.Error("PDFManager->" + FunctionName + " :: " + MessageClass.ErrMsg_FoderObject_Is_Null);
                }

            }
            catch (Exception Exp)
            {
                MessageClass.ObjLogger.Error("PDFManager->" + FunctionName + " :: " + Exp.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + Exp.StackTrace);
            }
            finally
            {
                // Only the local copies are cleared. The caller's Folder reference is unaffected.
                p_objFolder = null;
                strFolderNames = null;
            }

            return boolRetVal;
        }

        /// <summary>
        /// Method to add Items in a folder
        /// </summary>
        /// <param name="p_objFolder">Object of Folder</param>
        /// <param name="p_objItems">List of Items</param>
        /// <returns>Always returns false</returns>
        public override bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems)
        {
            // Nothing is written here. The CreateParams overloads are the ones in this class that
            // export items.
            return false;
        }

        /// <summary>
        /// Method to add a single item to the store
        /// </summary>
        /// <param name="p_objFolder">Folder Object</param>
        /// <param name="p_Params">Parameters of the item to be added</param>
        /// <returns>Returns true if item is created</returns>
        public override bool AddItem(Folder p_objFolder, CreateParams p_Params)
        {
            // Passed to Add, but not returned. AddItem's result is itemCreated alone.
            bool boolRetVal = false;
            // Add fills this object, which is then sent with the success or failure event.
            ItemInfo objItemInfo = new ItemInfo();
            bool itemCreated = false;

            try
            {
                // If p_Params is null or the item type matches no case, Add leaves itemCreated
                // false, so a failure event is raised below.
                Add(p_Params, ref itemCreated, ref boolRetVal, ref objItemInfo);

                if (itemCreated)
                {
                    RaiseOnExportSuccess(objItemInfo);
                }
                else
                {
                    // Set only on the failure path. On success ErrorMsg keeps whatever Add left,
                    // which it never sets.
                    objItemInfo.ErrorMsg = "Fail To Export";
                    RaiseOnExportFailure(objItemInfo);
                }
            }
            catch (Exception Exp)
            {
                // This catch also receives exceptions thrown by OnExportSuccess and
                // OnExportFailure subscribers. The return value is still the itemCreated that Add
                // produced.
                MessageClass.ObjLogger.Error("PDFManager->AddItem :: " + Exp.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + Exp.StackTrace);
            }
            finally
            {
                try
                {
                    p_objFolder = null;
                    p_Params = null;
                    objItemInfo = null;
                    // Methods.m_DeleteFilePaths is static, so it is shared by every writer and
                    // helper instance. It is drained here after every single item.
                    if (Methods.m_DeleteFilePaths.Count > 0)
                    {
                        // The loop runs over a snapshot array, so entries can be removed from the
                        // list inside the loop body.
                        foreach (string strDirPath in Methods.m_DeleteFilePaths.ToArray())
                        {
                            try
                            {
                                // Only directories that exist are deleted and dequeued. A queued
                                // path that no longer exists stays in the list.
                                if (Directory.Exists(strDirPath))
                                {
                                    Directory.Delete(strDirPath, true);
                                    Methods.m_DeleteFilePaths.Remove(strDirPath);
                                }
                            }
                            catch (FileNotFoundException)
                            {
                                // Dequeued as if it had been deleted. Any other exception below
                                // leaves the path queued for the next item's cleanup.
                                Methods.m_DeleteFilePaths.Remove(strDirPath);
                            }
                            catch (Exception Exp)
                            {
                                MessageClass.ObjLogger.Error("PDFManager->AddItem :: " + Exp.Message);
                            }
                        }
                    }

                }
                catch (Exception) { }
            }

            return itemCreated;
        }
        /// <summary>
        /// Method to add multiple items to the store
        /// </summary>
        /// <param name="p_objFolder">Folder Object</param>
        /// <param name="p_Params">List of item parameters</param>
        /// <returns>Returns true if all items are created</returns>
        public override bool AddFolderItems(Folder p_objFolder, CreateParams[] p_Params)
        {
            const string FunctionName = "AddFolderItems";
            string strFilePath = string.Empty;
            // Starts true and can only be cleared, either by Add when an item fails or by the
            // null-item branch. A single failure therefore makes the whole batch return false, and
            // an empty array returns true.
            bool boolRetVal = true;
            ItemInfo objItemInfo = null;
            bool itemCreated = false ;

            try
            {
                //Call loop for EDT Export
                for (int i = 0; i < p_Params.Length; i++)
                {
                    try
                    {
                        // A fresh ItemInfo for each item, so a failed item never reports fields
                        // left over from the item before it.
                        objItemInfo = new ItemInfo();
                        // Reset for each item so an earlier success is not reported for this one.
                        itemCreated = false;
                        if (null != p_Params[i].objGenericMsgItem)
                        {
                            Add(p_Params[i], ref itemCreated, ref boolRetVal, ref objItemInfo);
                        }
                        else
                        {
                            // An item without a generic message is counted as a failure and never
                            // reaches a converter.
                            boolRetVal = false;
                            MessageClass.ObjLogger.Error("PDFManager->" + FunctionName + " :: " + MessageClass.ErrMsg_GenericMsgClassObj_Is_Null);
                        }
                    }
                    catch (Exception Exp)
                    {
                        MessageClass.ObjLogger.Error("PDFManager->" + FunctionName + " :: " + Exp.Message);
                        MessageClass.ObjLogger.Error("StackTrace :: " + Exp.StackTrace);
                    }
                    finally
                    {
                        // Placed in the finally block so each item gets exactly one success or
                        // failure event, even when Add or the null check throws.
                        if (itemCreated)
                        {
                            RaiseOnExportSuccess(objItemInfo);
                        }
                        else
                        {
                            objItemInfo.ErrorMsg = "Fail To Export";
                            RaiseOnExportFailure(objItemInfo);
                        }

                        if (Methods.m_DeleteFilePaths.Count > 0)
                        {
                            foreach (string strDirPath in Methods.m_DeleteFilePaths.ToArray())
                            {
                                try
                                {
                                    // Deletion is tried without an existence check. Any exception
                                    // is logged and the path stays queued for the next item.
                                    Directory.Delete(strDirPath, true);
                                    Methods.m_DeleteFilePaths.Remove(strDirPath);
                                }
                                catch (Exception Exp)
                                {
                                    MessageClass.ObjLogger.Error("PDFManager->" + FunctionName + " :: " + Exp.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exp)
            {
                // A null array, which throws on Length, ends here and returns false. Exceptions
                // inside the loop are caught per item and do not reach this catch.
                boolRetVal = false;
                MessageClass.ObjLogger.Error("PDFManager->" + FunctionName + " :: " + Exp.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + Exp.StackTrace);
            }
            finally
            {
                p_objFolder = null;
                p_Params = null;
            }
            return boolRetVal;
        }

        /// <summary>
        /// itemCreated receives the converter's result. created is only ever set to false here,
        /// never true, so callers must start it true if they want it to track failures. f_InfoObj
        /// is filled in place.
        /// </summary>
        private void Add(CreateParams p_Params, ref bool itemCreated, ref bool created, ref ItemInfo f_InfoObj)
        {
            string strFileName = null;
            Mail objMail = null;
            AppointmentItem objApp = null;
            ContactItem objContact = null;
            JournalItem objJournal = null;
            NoteItem objNote = null;
            TaskItem objTask = null;
           
            // Captured before the first save and passed to both attempts. DiskFullContinue is read
            // again after a failed save, so a change made during that save, for instance by an
            // OnExportDriveFull subscriber, decides whether the single retry happens.
            bool localCheckForDisk = DiskFullContinue;
            try
            {
                // Matching uses the exact runtime type name in lower case. An instance of a
                // derived type falls through every case and leaves both flags untouched. A null
                // p_Params or a null item throws here and is caught below.
                switch (p_Params.objGenericMsgItem.GetType().ToString().ToLower())
                {
                    case "torteza.sysmessagingitems.mail":
                        string originalFilePath = null;
                        if (p_Params != null && !string.IsNullOrEmpty(p_Params.DestinationFolderPath)
                                && !string.IsNullOrEmpty(p_Params.DestinationFileNameWithoutExtension))
                        {
                            // The path the mail would take without renaming. For example, folder
                            // "C:\Out\" and name "Report" give "C:\Out\Report" followed by
                            // MessageClass.FileExtension. It is reported next to the saved path so
                            // a rename can be traced.
                            originalFilePath = p_Params.DestinationFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar })
                                + Path.DirectorySeparatorChar + p_Params.DestinationFileNameWithoutExtension + MessageClass.FileExtension;
                        }

                        bool isFileNameChanged;
                        // The converter outputs the file name it actually wrote and whether that
                        // name differs from the requested one.
                        itemCreated = m_objMailToPDFConverter.SaveMail(p_Params, out strFileName, out isFileNameChanged, localCheckForDisk);
                        // A failed save is retried at most once, and only when DiskFullContinue is
                        // set at this point. The second result replaces the first.
                        if (itemCreated == false && DiskFullContinue)
                            itemCreated = m_objMailToPDFConverter.SaveMail(p_Params, out strFileName, out isFileNameChanged, localCheckForDisk);

                        if (itemCreated == false)
                        {
                            created = false;
                        }
                        if (null != p_Params)
                        {
                            // The cast matches the case label, so it cannot fail on type.
                            objMail = (Mail)p_Params.objGenericMsgItem;
                            f_InfoObj.Subject = objMail.Subject;
                            f_InfoObj.Type = ItemType.Mail;
                            // Only mail records an EML path. The other item types set EmlPath to
                            // null.
                            f_InfoObj.EmlPath = objMail.m_strEMLFilePath;
                            f_InfoObj.SavedFilePath = strFileName;
                            f_InfoObj.OriginalFilePath = originalFilePath;
                            f_InfoObj.FileNameChanged = isFileNameChanged;
                            // The reader ID is read through a chain of nested identifiers. A null
                            // anywhere in the chain throws into the catch below after itemCreated
                            // has already been set.
                            f_InfoObj.ReaderID = objMail.m_objMail_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        }
                        break;

                    case "torteza.sysmessagingitems.appointmentitem":
                        // Same save-then-retry pattern as mail, but without the original path or
                        // the rename flag. OriginalFilePath and FileNameChanged are not assigned
                        // for non-mail items.
                        itemCreated = m_objCalToPDFConverter.SaveCalendar(p_Params, out strFileName, localCheckForDisk);
                        if (itemCreated == false && DiskFullContinue)
                            itemCreated = m_objCalToPDFConverter.SaveCalendar(p_Params, out strFileName, localCheckForDisk);

                        if (itemCreated == false)
                        {
                            created = false;
                        }
                        if (null != p_Params)
                        {
                            objApp = (AppointmentItem)p_Params.objGenericMsgItem;
                            f_InfoObj.Subject = objApp.Subject;
                            f_InfoObj.Type = ItemType.Calendar;
                            f_InfoObj.EmlPath = null;
                            f_InfoObj.SavedFilePath = strFileName;
                            f_InfoObj.ReaderID = objApp.Appointment_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        }
                        break;

                    case "torteza.sysmessagingitems.contactitem":
                        itemCreated = m_objContactToPDFConverter.SaveContact(p_Params, out strFileName, localCheckForDisk);
                        if (itemCreated == false && DiskFullContinue)
                            itemCreated = m_objContactToPDFConverter.SaveContact(p_Params, out strFileName, localCheckForDisk);

                        if (itemCreated == false)
                        {
                            created = false;
                        }
                        if (null != p_Params)
                        {
                            objContact = (ContactItem)p_Params.objGenericMsgItem;
                            // Contacts report the name produced by m_objMethods.GetContactFileName
                            // as their subject, rather than a Subject property.
                            f_InfoObj.Subject = m_objMethods.GetContactFileName(objContact);
                            f_InfoObj.Type = ItemType.Contact;
                            f_InfoObj.EmlPath = null;
                            f_InfoObj.SavedFilePath = strFileName;
                            f_InfoObj.ReaderID = objContact.Contact_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        }
                        break;

                    case "torteza.sysmessagingitems.journalitem":
                        // Journal entries follow the same one-retry pattern as the other types.
                        itemCreated = m_objJournalToPDFConverter.SaveJournal(p_Params, out strFileName, localCheckForDisk);
                        if (itemCreated == false && DiskFullContinue)
                            itemCreated = m_objJournalToPDFConverter.SaveJournal(p_Params, out strFileName, localCheckForDisk);

                        if (itemCreated == false)
                        {
                            created = false;
                        }

                        if (null != p_Params)
                        {
                            objJournal = (JournalItem)p_Params.objGenericMsgItem;
                            f_InfoObj.Subject = objJournal.Subject;
                            f_InfoObj.Type = ItemType.Journal;
                            f_InfoObj.EmlPath = null;
                            f_InfoObj.SavedFilePath = strFileName;
                            f_InfoObj.ReaderID = objJournal.Journal_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        }
                        break;

                    case "torteza.sysmessagingitems.noteitem":
                        // Sticky notes are saved by the StickyNotes converter and reported as
                        // ItemType.StickyNote.
                        itemCreated = m_objStickyNoteToPDFConverter.SaveStickyNotes(p_Params, out strFileName, localCheckForDisk);
                        if (itemCreated == false && DiskFullContinue)
                            itemCreated = m_objStickyNoteToPDFConverter.SaveStickyNotes(p_Params, out strFileName, localCheckForDisk);

                        if (itemCreated == false)
                        {
                            created = false;
                        }
                        if (null != p_Params)
                        {
                            objNote = (NoteItem)p_Params.objGenericMsgItem;
                            f_InfoObj.Subject = objNote.Subject;
                            f_InfoObj.Type = ItemType.StickyNote;
                            f_InfoObj.EmlPath = null;
                            f_InfoObj.SavedFilePath = strFileName;
                            f_InfoObj.ReaderID = objNote.Note_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        }
                        break;

                    case "torteza.sysmessagingitems.taskitem":
                        // Tasks follow the same pattern. If saving succeeds and only the ID lookup
                        // fails, the catch still clears created.
                        itemCreated = m_objTaskToPDFConverter.SaveTask(p_Params, out strFileName, localCheckForDisk);
                        if (itemCreated == false && DiskFullContinue)
                            itemCreated = m_objTaskToPDFConverter.SaveTask(p_Params, out strFileName, localCheckForDisk);

                        if (itemCreated == false)
                        {
                            created = false;
                        }
                        if (null != p_Params)
                        {
                            objTask = (TaskItem)p_Params.objGenericMsgItem;
                            f_InfoObj.Subject = objTask.Subject;
                            f_InfoObj.Type = ItemType.Task;
                            f_InfoObj.EmlPath = null;
                            f_InfoObj.SavedFilePath = strFileName;
                            f_InfoObj.ReaderID = objTask.Task_ID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        }
                        break;
                }
            }
            catch (Exception Exp)
            {
                // Any exception here clears created but leaves itemCreated as last assigned.
                // AddItem reports by itemCreated, while the batch method also checks created.
                created = false;
                MessageClass.ObjLogger.Error("PDFManager->Add :: " + Exp.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + Exp.StackTrace);
            }
            // Only the local references are cleared. The objects stay reachable through p_Params.
            objMail = null;
            objApp = null;
            objContact = null;
            objJournal = null;
            objNote = null;
            objTask = null;
        }

        #endregion
        /// <summary>
        /// Returns the same value for the whole life of the instance, so callers can tell writer
        /// instances apart.
        /// </summary>
        public override Guid GetWriterID()
        {
            return m_guid;
        }
        /// <summary>
        /// Nothing is released. The converters, the helper and the event subscriptions remain in
        /// place after this call.
        /// </summary>
        public override void Release()
        {
        }
    }
}
