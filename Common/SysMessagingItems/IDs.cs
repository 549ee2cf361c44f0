/*
 * Builds the chain reader, mailbox, folder, item: every item ID holds a FolderID, which holds a
 * MailboxID. The constructors create that whole chain from four strings. The typed subclasses add
 * only constructors (ContactID also adds one property), so IReader2's typed getters reject the
 * wrong kind of ID at compile time. GetUniqueID flattens the chain into one string key.
 */
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.SysMessagingItems
{
    public class MailboxID
    {
        public string m_strReaderID;
        public string m_strMailboxID;

        public MailboxID(string p_strReaderID, string p_strMailboxID)
        {
            m_strReaderID = p_strReaderID;
            m_strMailboxID = p_strMailboxID;
        }
    }

    public class FolderID
    {
        public MailboxID m_objMailboxId;
        public string m_strFolderID;
        public FolderType m_FolderType;

        /// <summary>
        /// Each FolderID creates its own MailboxID. None of these classes override Equals, so two
        /// IDs built from equal strings compare as different objects. Compare their strings or
        /// GetUniqueID instead.
        /// </summary>
        public FolderID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, FolderType p_FolderType)
        {
            m_objMailboxId = new MailboxID(p_strReaderID, p_strMailboxID);
            m_strFolderID = p_strFolderID;
            m_FolderType = p_FolderType;
        }
    }

    /// <summary>
    /// ID of an item: the folder it stands in and its own ID there.
    /// </summary>
    public class GenericItemID
    {
        public FolderID m_objFolderID;
        public string m_strGenericID;
        /// <summary>
        /// Not assigned by the constructor; GetUniqueID computes the key each time rather than
        /// reading this field.
        /// </summary>
        public string m_strUniqueGenericID;

        /// <summary>
        /// Item IDs always place the item in a Normal folder. For an LDIF folder, the type must be
        /// changed on m_objFolderID afterwards.
        /// </summary>
        public GenericItemID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strID)
        {
            m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID, FolderType.Normal);
            m_strGenericID = p_strID;
        }

        /// <summary>
        /// Joins the reader, mailbox, folder and item IDs with underscores. For example, reader
        /// "R1", mailbox "M", folder "F2" and item "7" give "R1_M_F2_7". A null part becomes an
        /// empty segment, so a null mailbox gives "R1__F2_7". The folder type is not part of the
        /// key.
        /// </summary>
        public string GetUniqueID()
        {
            return m_objFolderID.m_objMailboxId.m_strReaderID + "_" + m_objFolderID.m_objMailboxId.m_strMailboxID + "_"
                + m_objFolderID.m_strFolderID + "_" + m_strGenericID;
        }
    }

    public class ContactID : GenericItemID
    {
        public ContactID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID, p_strID) { }

        /// <summary>
        /// Returns only the item's own ID within its folder, not the unique key.
        /// </summary>
        public string strContactID
        {
            get { return m_strGenericID; }
        }
    }

    public class DistributionListID : GenericItemID
    {
        public DistributionListID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID, p_strID) { }
    }

    public class MailID : GenericItemID
    {
        public MailID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID, p_strID) { }
    }

    public class AttachmentID : GenericItemID
    {
        public AttachmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID, p_strID) { }
    }

    public class AppointmentID : GenericItemID
    {
        public AppointmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID, p_strID) { }
    }

    public class JournalID : GenericItemID
    {
        public JournalID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID, p_strID) { }
    }

    public class NoteID : GenericItemID
    {
        public NoteID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID, p_strID) { }
    }

    public class TaskID : GenericItemID
    {
        public TaskID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID, p_strID) { }
    }
}
