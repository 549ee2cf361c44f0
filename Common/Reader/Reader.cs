/*
 * Declares the contract between the host and reader plug-ins. A plug-in subclasses IReaderFactory2
 * to create readers. IReader covers mailboxes, folders, mails and attachments. IReader2 adds a
 * scan step and getters for contacts, distribution lists, calendar, journal, note and task items,
 * each taking a GetParams. Both interfaces declare events that use the delegates below, one per
 * kind of item found, plus progress and per-folder completion.
 */
using System;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    /// <summary>
    /// Event signatures: each hands over one found object, except the progress callback, which
    /// takes an int, and the completion callback, which takes a folder ID with its item count.
    /// </summary>
    public delegate void MailboxFound(Mailbox p_objMailbox);
    public delegate void FolderFound(Folder p_objFolder);
    public delegate void MailFound(Mail p_objMail);
    public delegate void AttachmentFound(Attachment p_objAttachment);
    public delegate void ContactFound(ContactItem p_objContact);
    public delegate void DistributionListFound(DistListItem p_objDistList);
    public delegate void NoteFound(NoteItem p_objNote);
    public delegate void TaskFound(TaskItem p_objTask);
    public delegate void JournalFound(JournalItem p_objJournal);
    public delegate void CalendarFound(AppointmentItem p_objAppointment);
    public delegate void UpdatePercentage(int p_iPercentage);
    public delegate void FolderItemsCompletion(ClsFolderCompletion p_objFolderCompletion);

    /// <summary>
    /// A reader of the first generation: mailboxes, folders and mails by ID.
    /// </summary>
    public interface IReader
    {
        event MailboxFound eGetMailbox;
        event FolderFound eGetFolder;
        event MailFound eGetMail;
        event AttachmentFound eGetAttachment;
        event UpdatePercentage eGetPercentage;
        event FolderItemsCompletion eFolderItemsCompletion;

        /// <summary>
        /// Single-item getters return the item. The plural getters return only a uint, so the items
        /// themselves can reach the host only through the matching Found events or through later
        /// single-item calls.
        /// </summary>
        uint GetAllMailBoxes();
        uint GetAllFolders(MailboxID p_objMailBoxId);
        uint GetFolderItems(FolderID p_objFolderIds);
        Mail GetMail(MailID p_objMailId);
        uint GetMailList(MailID[] p_objMailId);
        Attachment GetAttachment(AttachmentID p_objAttachmentID);
        uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds);
        /// <summary>
        /// Serialize and DeSerialize work on file paths. The factory also has an overload that
        /// builds an IReader from DeSerialiseParams, which carries only a source path.
        /// </summary>
        bool Serialize(string p_strSerialiseFilePath);
        bool DeSerialize(string p_strDeSerialiseFilePath);
        bool StopProcess();
        Guid GetReaderGuid();
        string GetReaderSubType();
    }

    /// <summary>
    /// A reader of the second generation: a scan, then every item type through GetParams.
    /// </summary>
    public interface IReader2
    {
        event ContactFound eventContactFound;
        event DistributionListFound eventDistListFound;
        event NoteFound eventNoteFound;
        event TaskFound eventTaskFound;
        event JournalFound eventJournalFound;
        event CalendarFound eventCalendarFound;

        /// <summary>
        /// ScanParams only wraps a GetParams, the same options object every getter below takes as
        /// its first argument. Its one field is a names-file path.
        /// </summary>
        bool Scan(TORTEZA.Reader.Reader2.ScanParams p_objScanParams);
        void Reset();
        uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds);
        Mail GetMail(GetParams p_objGetParams, MailID p_objMailId);
        uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId);
        ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID);
        uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs);
        DistListItem GetDistributionList(GetParams p_objGetParams, DistributionListID p_objDistributionListID);
        uint GetDistributionItemsList(GetParams p_objGetParams, DistributionListID[] p_objMailId);
        AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID);
        uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs);
        JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID);
        uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs);
        NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID);
        uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs);
        TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID);
        uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs);
    }
}

namespace TORTEZA.Reader.Reader2
{
    /// <summary>
    /// Source and destination paths for the factory overload that returns an IReader2.
    /// </summary>
    public class CreateParam
    {
        public string m_strSourcePath;
        public string m_strDestinationPath;
    }

    public class DeSerialiseParams
    {
        public string m_strSourcePath;
    }

    public class ScanParams
    {
        public GetParams m_objGetParams;
    }

    /// <summary>
    /// What a reader plug-in exports: the host creates its readers through it.
    /// </summary>
    public abstract class IReaderFactory2
    {
        /// <summary>
        /// An abstract class, not an interface, so a plug-in subclasses it and must override all
        /// five members. Only the CreateParam overload yields an IReader2. The other three yield an
        /// IReader, either from DeSerialiseParams or from source and destination paths, optionally
        /// with a file type. Every overload takes a key string.
        /// </summary>
        public abstract IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strKey);
        public abstract IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strKey);
        public abstract IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strKey);
        public abstract IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strFileType, string p_strKey);
        /// <summary>
        /// Returns a plain object, so the caller must know its actual type to use it.
        /// </summary>
        public abstract object InitialiseSession();
    }
}
