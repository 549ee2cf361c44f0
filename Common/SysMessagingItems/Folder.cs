/*
 * Data carriers that readers report: a mailbox, a folder with its owning mailbox's name and ID
 * string, and a folder's completed item count. All fields are public and assigned directly.
 */
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.SysMessagingItems
{
    public class Mailbox
    {
        public MailboxID m_objMailboxID;
        public string m_strMailboxName;

        public Mailbox(MailboxID p_objMailboxID, string p_strMailboxName)
        {
            m_objMailboxID = p_objMailboxID;
            m_strMailboxName = p_strMailboxName;
        }
    }

    public class Folder
    {
        public FolderID m_objFolderID;
        public string m_strMailboxName;
        public string m_strMailboxID;
        public string m_strFolderName;
        public string m_folderPath;
        /// <summary>
        /// The constructor does not set the folder type or m_folderPath, so they stay Normal (the
        /// enum's first member) and null until assigned.
        /// </summary>
        public FolderType m_FolderType;

        public Folder(FolderID p_objFolderID, string p_strMailboxName, string p_strMailboxID, string p_strFolderName)
        {
            m_objFolderID = p_objFolderID;
            m_strMailboxName = p_strMailboxName;
            m_strMailboxID = p_strMailboxID;
            m_strFolderName = p_strFolderName;
        }
    }

    public class ClsFolderCompletion
    {
        public FolderID m_objFolderID;
        public uint m_uiFolderItemsCnt;
    }
}
