/*
 * Reads contacts and distribution lists from an LDIF-style address book file and publishes them
 * through the reader event interface as one mailbox holding one folder. A constructor checks a key
 * and sets up the dictionaries. Scan then announces the mailbox and then the folder, which set the
 * reader, mailbox and folder IDs that every later contact and distribution list ID is built from.
 * While Scan runs, contacts and lists raised by the static events of LDIFContactStandardReader are
 * routed into this class's found-item handlers, which assign IDs, raise this class's events and
 * store the items. GetContact, GetDistributionList and GetFolderItems later serve or replay the
 * stored items, while most other interface members throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using Logger;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;


namespace PrinoVex.Read.LDIF
{
    /// <summary>
    /// Implements both reader interfaces, but only scanning, folder replay, single contact or list
    /// lookup and Reset do work; the other members throw NotSupportedException.
    /// </summary>
    public class LDIFContactManager : IReader2, IReader
    {
        #region Variable Declaration
        private string CLASS_NAME = "LDIFContactManager";
        /// <summary>
        /// Static, so one logger is shared by every instance.
        /// </summary>
        static ExceptionLogger m_objLogFile = new ExceptionLogger("LDIFContactManager");
        private DataTable Table;

        string m_ReaderID;
        public string m_strSrcFileName;
        internal Guid _ReaderGuid;
        /// <summary>
        /// Holds whatever list the reader returns from the last Scan; Scan's return value depends
        /// only on whether it is non-null.
        /// </summary>
        public ArrayList m_ContactItem;
        public ArrayList m_GroupContactItem;
        public string m_strSourcePath;
        internal string _strDestFolderPath = string.Empty;
        internal string _strSrcFilePath = string.Empty;
        /// <summary>
        /// Folders announced by OnFolderFoundEvent, keyed by folder ID; GetFolderItems uses it to
        /// find the folder for the completion event.
        /// </summary>
        public Dictionary<string, Folder> m_FolderList;
        /// <summary>
        /// Contacts stored by the handler, keyed by their generated contact ID string, which is the
        /// key GetContact looks up; stays null if a constructor's key check fails.
        /// </summary>
        public Dictionary<string, ContactItem> m_ContactDic = null;
        /// <summary>
        /// Distribution lists keyed by the generic ID of their DistributionListID, the same key
        /// GetDistributionList uses.
        /// </summary>
        public Dictionary<string, DistListItem> m_DistListDic = null;
        public string m_strReaderID;
        /// <summary>
        /// Folder ID of the most recently announced folder; contacts and lists found afterwards are
        /// filed under it.
        /// </summary>
        public string m_strFolderID;
        public string m_strContactID;
        public string m_strDistListID;
        bool m_StopReader;
        /// <summary>
        /// Set by OnMailBoxFoundEvent and copied into every folder, contact and list ID.
        /// </summary>
        public string m_strMailBoxID;
        string m_strMailBoxName;
        private long PointerCurrentPos = 0;
        /// <summary>
        /// Highest percentage already reported, so progress events only move upward.
        /// </summary>
        long m_PreviousPercentage = 0;
        decimal PresenceBitArrayForHeaderSize = 0;
        decimal PresenceBitArrayForPropertySize = 0;
        int HeaderProp;
        int TotalIndexPropCount;

        public event NoteFound eventNoteFound;
        public event TaskFound eventTaskFound;
        public event ContactFound eventContactFound;
        public event JournalFound eventJournalFound;
        public event CalendarFound eventCalendarFound;
        public event DistributionListFound eventDistListFound;
        public event MailFound eGetMail;
        public event FolderFound eGetFolder;
        public event MailboxFound eGetMailbox;
        public event AttachmentFound eGetAttachment;
        public event UpdatePercentage eGetPercentage;
        public event FolderItemsCompletion eFolderItemsCompletion;
        LDIFContactStandardReader lDIFContactStandardReader;
        /// <summary>
        /// Static, so Reset on any instance resets the same event for all of them.
        /// </summary>
        static ManualResetEvent f_ResetEvent = new ManualResetEvent(false);
        #endregion

        #region properties
        /// <summary>
        /// Backed by _ReaderGuid, which OnMailBoxFoundEvent turns into the reader ID string used in
        /// all item IDs.
        /// </summary>
        public Guid m_ReaderGuid
        {
            get
            {
                return _ReaderGuid;
            }
            set
            {
                _ReaderGuid = value;
            }
        }
        
        public string m_strDestFolderPath
        {
            get
            {
                return _strDestFolderPath;
            }
            set
            {
                _strDestFolderPath = value;
            }
        }

        public string m_strSrcFilePath
        {
            get
            {
                return _strSrcFilePath;
            }
            set
            {
                _strSrcFilePath = value;
            }
        }
        #endregion
        #region Constructor
        public LDIFContactManager()
        {
        }


        /// <summary>
        /// Builds the reader from deserialise parameters: the source path becomes the file path,
        /// and the file name without extension is kept; no destination path is set. If the key is
        /// empty or differs from the fixed literal, the exception is only logged, so the object
        /// exists but its dictionaries and lists stay null.
        /// </summary>
        public LDIFContactManager(DeSerialiseParams p_objDeSerialiseParams, string p_strkey)
        {
            string Function_Name = "LDIFContactManager";

            try
            {
                if (string.IsNullOrEmpty(p_strkey))
                {
                    throw new ArgumentNullException(p_strkey);
                }
                // The key must match this literal exactly, case included, because string.Equals
                // compares ordinally.
                if (!"{\u0030\u0031\u0042\u0035\u0044\u0035\u0037\u0032\u002d\u0044\u0038\u0042\u0036\u002d\u0034\u0061\u0065\u0030\u002d\u0039\u0035\u0041\u0032\u002d\u0030\u0031\u0041\u0041\u0038\u0031\u0032\u0046\u0035\u0034\u0042\u0034\u007d".Equals(p_strkey))
                {
                    throw new Exception();
                }
                // A new GUID per instance, so two readers of the same file still get distinct
                // reader IDs.
                m_ReaderGuid = Guid.NewGuid();
                this.m_ReaderID = m_ReaderGuid.ToString();
                m_ContactDic = new Dictionary<string, ContactItem>();
                m_DistListDic = new Dictionary<string, DistListItem>();
                m_FolderList = new Dictionary<string, Folder>();
                m_ContactItem = new ArrayList();
                m_GroupContactItem = new ArrayList();
                m_strSourcePath = p_objDeSerialiseParams.m_strSourcePath;
                // Example: a source path ending in book.ldif gives book, which later seeds the
                // mailbox ID.
                m_strSrcFileName = Path.GetFileNameWithoutExtension(p_objDeSerialiseParams.m_strSourcePath);
                m_strSrcFilePath = p_objDeSerialiseParams.m_strSourcePath;

            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e);
            }
        }


        /// <summary>
        /// Same setup and key check as the other constructor, but this one also records the
        /// destination path from the create parameters.
        /// </summary>
        public LDIFContactManager(CreateParam p_Params, string p_strkey)
        {
            string Function_Name = "LDIFContactManager";

            try
            {
                if (string.IsNullOrEmpty(p_strkey))
                {
                    throw new ArgumentNullException(p_strkey);
                }
                if (!"{\u0030\u0031\u0042\u0035\u0044\u0035\u0037\u0032\u002d\u0044\u0038\u0042\u0036\u002d\u0034\u0061\u0065\u0030\u002d\u0039\u0035\u0041\u0032\u002d\u0030\u0031\u0041\u0041\u0038\u0031\u0032\u0046\u0035\u0034\u0042\u0034\u007d".Equals(p_strkey))
                {
                    throw new Exception();
                }

                m_ReaderGuid = Guid.NewGuid();
                this.m_ReaderID = m_ReaderGuid.ToString();
                m_ContactDic = new Dictionary<string, ContactItem>();
                m_DistListDic = new Dictionary<string, DistListItem>();
                m_FolderList = new Dictionary<string, Folder>();
                m_ContactItem = new ArrayList();
                m_GroupContactItem = new ArrayList();

                m_strSourcePath = p_Params.m_strSourcePath;
                m_strDestFolderPath = p_Params.m_strDestinationPath;
                m_strSrcFilePath = p_Params.m_strSourcePath;
                m_strSrcFileName = Path.GetFileNameWithoutExtension(p_Params.m_strSourcePath);

            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e);
            }
        }


        /// <summary>
        /// Announces the source file as a mailbox. The mailbox ID is the string form of the hash
        /// code of the file name without extension, and the reader ID is taken from the reader GUID
        /// here. This must run before any folder, contact or list is announced, since their IDs
        /// copy both values.
        /// </summary>
        private void OnMailBoxFoundEvent()
        {
            string Function_Name = "OnMailBoxEventFound";
            try
            {
                this.m_strMailBoxID = Convert.ToString(m_strSrcFileName.GetHashCode());

                this.m_strReaderID = this._ReaderGuid.ToString();

                int fileIndex = 1;
                // The name is the text after the last backslash, so C:\data\book.ldif gives
                // book.ldif; with no backslash the name is left unchanged (null on a new
                // instance). The initial 1 is always overwritten.
                if ((fileIndex = m_strSourcePath.LastIndexOf("\\")) != -1)
                    m_strMailBoxName = m_strSourcePath.Substring(fileIndex + 1);

                Mailbox objMailBox = new Mailbox(new MailboxID(m_strReaderID, m_strMailBoxID), m_strMailBoxName);

                if (eGetMailbox != null)
                    eGetMailbox(objMailBox);

            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e);
            }
        }
        /// <summary>
        /// The event is raised when the data has been read and the contact item is created
        /// </summary>
        /// <param name="p_ObjContactItem"></param>
        public void OnContactFoundEvent(ContactItem p_ObjContactItem)
        {
            string Function_Name = "OnContactFoundEvent";
            // Each contact gets a fresh GUID as its contact ID; the reader, mailbox and folder
            // parts come from whatever was last announced, so the mailbox and folder must be
            // announced first.
            m_strContactID = System.Guid.NewGuid().ToString();
            try
            {
                p_ObjContactItem.Contact_ID = new ContactID(m_strReaderID,
                                                           m_strMailBoxID,
                                                           m_strFolderID,
                                                           m_strContactID);

              p_ObjContactItem.Contact_ID.m_objFolderID.m_FolderType = FolderType.LDIF;
                p_ObjContactItem.m_objIPMClassType = IPMClassType.CONTACT;
                // The unique generic ID is computed after the folder type is set, so it is derived
                // from the completed ID.
                p_ObjContactItem.Contact_ID.m_strUniqueGenericID = p_ObjContactItem.Contact_ID.GetUniqueID();
                // Listeners see the item before it is stored; if the Add below throws, the event
                // has still fired and the error is only logged.
                if (eventContactFound != null)
                    eventContactFound(p_ObjContactItem);
                // Keyed by the contact ID string, so GetContact later returns this same object.
                m_ContactDic.Add(p_ObjContactItem.Contact_ID.strContactID, p_ObjContactItem);
            }
            catch (Exception e)
            {

                m_objLogFile.LogError(CLASS_NAME, Function_Name, e);
            }
        }
     
        /// <summary>
        /// The event is raised when the data has been read and the DistributionList  item is created
        /// </summary>
        /// <param name="p_DistListItem"></param>
        private void OnDistListFoundEvent(DistListItem p_DistListItem)
        {
            string Function_Name = "OnDistListFoundEvent()";
            // Like contacts, each list gets a fresh GUID and inherits the current reader, mailbox
            // and folder IDs; unlike contacts, no unique generic ID is set here.
            m_strDistListID = System.Guid.NewGuid().ToString();

            try
            {
                p_DistListItem.DistList_ID = new DistributionListID(m_strReaderID,
                                                                   m_strMailBoxID,
                                                                   m_strFolderID,
                                                                   m_strDistListID);

                p_DistListItem.DistList_ID.m_objFolderID.m_FolderType = FolderType.LDIF;
                p_DistListItem.m_objIPMClassType = IPMClassType.IPM_DISTLIST;

                if (eventDistListFound != null)
                    eventDistListFound(p_DistListItem);
                // Stored under the generic ID of the list ID, the key GetDistributionList reads;
                // as for contacts, the event is raised before storing.
                m_DistListDic.Add(p_DistListItem.DistList_ID.m_strGenericID, p_DistListItem);
            }
            catch (Exception e)
            {

                m_objLogFile.LogError(CLASS_NAME, Function_Name, e);

            }
        }
        

        /// <summary>
        /// Announces a folder described by a data row: column 3 gives the folder ID and column 0
        /// the name with every backslash removed. The folder ID becomes current for later items. A
        /// duplicate ID makes the dictionary Add throw after the event has fired, and that is only
        /// logged.
        /// </summary>
        private void OnFolderFoundEvent(DataRow p_dtRow)
        {
            string Function_Name = "OnFolderFoundEvent(DataRow)";

            try
            {
                this.m_strFolderID = p_dtRow[3].ToString();
                string objName = p_dtRow[0].ToString().Replace("\\","");
                Folder objFolder = new Folder(new FolderID(m_strReaderID, m_strMailBoxID, m_strFolderID,
                                          FolderType.LDIF), m_strMailBoxName, m_strMailBoxID, objName);

                objFolder.m_FolderType = FolderType.LDIF;

                if (eGetFolder != null)
                    eGetFolder(objFolder);

                this.m_FolderList.Add(m_strFolderID, objFolder);
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e.Message);
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Announces the single folder for the source file with a new GUID as folder ID, which
        /// becomes current for the contacts and lists read next.
        /// </summary>
        private void OnFolderFoundEvent()
        {
            string Function_Name = "OnFolderFoundEvent";

            try
            {
                string strFileName = Path.GetFileName(m_strSourcePath);
                m_strFolderID = System.Guid.NewGuid().ToString();

                string foldName = null;
                // Extensions are checked in this order and case-sensitively, and Replace removes
                // every occurrence, so book.ldif gives book. A file name containing none of them
                // leaves the folder name null.
                if (strFileName.Contains(".ldif"))
                {
                    foldName = strFileName.Replace(".ldif", "");
                }
                else if (strFileName.Contains(".ldf"))
                {
                    foldName = strFileName.Replace(".ldf", "");
                }
                else if (strFileName.Contains(".ldap"))
                {
                    foldName = strFileName.Replace(".ldap", "");
                }

                Folder objFolder = new Folder(new FolderID(m_strReaderID, m_strMailBoxID, m_strFolderID,
                                          FolderType.LDIF), m_strMailBoxName, m_strMailBoxID, foldName);

                objFolder.m_FolderType = FolderType.LDIF;
                // Only this overload records the source path on the folder.
                objFolder.m_folderPath = this.m_strSourcePath;

                if (eGetFolder != null)
                    eGetFolder(objFolder);

                this.m_FolderList.Add(m_strFolderID, objFolder);
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e);
            }
        }

        /// <summary>
        /// Reports how many items a folder produced. A null folder throws on the first check and
        /// the exception is only logged, so no completion event is raised; with no listener,
        /// nothing is built.
        /// </summary>
        private void OnFolderCompletionEvent(Folder p_objFolder, uint f_SuccessCnt)
        {
            string Function_Name = "OnFolderCompletionEvent";
            try
            {
                if (p_objFolder.m_objFolderID != null && eFolderItemsCompletion != null)
                {
                    ClsFolderCompletion objFolderCompletion = new ClsFolderCompletion();
                    objFolderCompletion.m_objFolderID = p_objFolder.m_objFolderID;
                    objFolderCompletion.m_uiFolderItemsCnt = f_SuccessCnt;

                    if (this.eFolderItemsCompletion != null)
                        eFolderItemsCompletion(objFolderCompletion);

                }
            }
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e.Message);
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e.StackTrace.ToString());
            }
        }


        /// <summary>
        /// The function raises an event to update the percentage of the task completed
        /// </summary>
        /// <param name="p_DataOffset"></param>
        /// <param name="p_FileLength"></param>
        private void OnFileScanningPercentageCompletion(long p_DataOffset, long p_FileLength)
        {
            string Function_Name = "OnFileScanningPercentageCompletion";
            long nPercentage = 0;
            try
            {
                // Multiplying before dividing keeps integer precision: offset 512 of a 2048-byte
                // file gives 25. A zero file length throws DivideByZeroException, which is logged.
                nPercentage = ((p_DataOffset) * 100) / (p_FileLength);
                if (eGetPercentage != null)
                {
                    // A percentage equal to or below the last one reported is dropped, so
                    // listeners get a strictly increasing sequence.
                    if (nPercentage > m_PreviousPercentage)
                    {
                        m_PreviousPercentage = nPercentage;
                        eGetPercentage((int)nPercentage);
                    }
                }

            }

            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e);
            }
        }




        #endregion Constructor
        #region Reader Property Declaration
        
        #endregion Reader Property Declaration

        #region Reader Implemented Functions
        #region IReader


        public bool DeSerialize(string p_strDeSerialiseFilePath)
        {
            throw new NotSupportedException();
        }

        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            throw new NotSupportedException();
        }

        public uint GetAllMailBoxes()
        {
            throw new NotSupportedException();
        }

        public Attachment GetAttachment(AttachmentID p_objAttachmentID)
        {
            throw new NotSupportedException();
        }

        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            throw new NotSupportedException();
        }

        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID)
        {
            throw new NotSupportedException();
        }

        public uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs)
        {
            throw new NotSupportedException();
        }

        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID)
        {
            // Returns null when the ID string is null, when no contact has that ID, or when the
            // lookup throws, for example on a null ID object, which is logged.
            ContactItem objContactItem = null;
            string Function_Name = "GetContact";

            try
            {
                if (p_objContactID.strContactID != null)
                    m_ContactDic.TryGetValue(p_objContactID.strContactID, out objContactItem);
            }

            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e);
            }
            return objContactItem;
        }

        public uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs)
        {
            throw new NotSupportedException();
        }

        public uint GetDistributionItemsList(GetParams p_objGetParams, DistributionListID[] p_objMailId)
        {
            throw new NotSupportedException();
        }

        public DistListItem GetDistributionList(GetParams p_objGetParams, DistributionListID p_objDistributionListID)
        {
            // Returns null for a null generic ID, an unknown ID or a failed lookup, which is
            // logged.
            DistListItem ObjDistListItem = null;
            string Function_Name = "GetDistributionList";

            try
            {
                if (p_objDistributionListID.m_strGenericID != null)
                    m_DistListDic.TryGetValue(p_objDistributionListID.m_strGenericID,out ObjDistListItem);
            }
            
            catch (Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, Function_Name, e);
            }
            return ObjDistListItem;
        }

        public uint GetFolderItems(FolderID p_objFolderIds)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Replays every stored contact and then every distribution list through the found events,
        /// whatever folder ID is passed, since all items share the one folder.
        /// </summary>
        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {

            Folder objFolderInfo = null;

            uint m_uiFolderItemsCntContact = 0;

            foreach (KeyValuePair<string, ContactItem> it in m_ContactDic)
            {
                if (eventContactFound != null)
                    eventContactFound(it.Value);
                m_uiFolderItemsCntContact++;
            }

            uint m_uiFolderItemsCntDist = 0;
            foreach (KeyValuePair<string, DistListItem> it in m_DistListDic)
            {
                if (eventDistListFound != null)
                    eventDistListFound(it.Value);
                m_uiFolderItemsCntDist++;
            }

            // An unknown folder ID leaves objFolderInfo null, and the completion handler then only
            // logs the failure.
            m_FolderList.TryGetValue(p_objFolderIds.m_strFolderID, out objFolderInfo);

            // The completion count covers both kinds, but only contacts are returned: 3 contacts
            // and 2 lists report 5 and return 3.
            uint m_uiTotalFolderItemsCnt = m_uiFolderItemsCntContact + m_uiFolderItemsCntDist;
            OnFolderCompletionEvent(objFolderInfo, m_uiTotalFolderItemsCnt);

            return m_uiFolderItemsCntContact;
        }

        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID)
        {
            throw new NotSupportedException();
        }

        public uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs)
        {
            throw new NotSupportedException();
        }

        public Mail GetMail(MailID p_objMailId)
        {
            throw new NotSupportedException();
        }

        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            throw new NotSupportedException();
        }

        public uint GetMailList(MailID[] p_objMailId)
        {
            throw new NotSupportedException();
        }

        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            throw new NotSupportedException();
        }

        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            throw new NotSupportedException();
        }

        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            throw new NotSupportedException();
        }

        public Guid GetReaderGuid()
        {
            throw new NotSupportedException();
        }

        public string GetReaderSubType()
        {
            throw new NotSupportedException();
        }

        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            throw new NotSupportedException();
        }

        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Resets the static event, which every instance shares.
        /// </summary>
        public void Reset()
        {
            f_ResetEvent.Reset();
        }
        /// <summary>
        /// This function announces the mailbox and folder of the source file and reads its contacts.
        /// </summary>
        /// <param name="p_objScanParams"></param>
        public bool Scan(ScanParams p_objScanParams)
        {
            LDIFContacts ldifContacts = new LDIFContacts();
            
            // Typed as LDIFContactReader but built as the standard reader, whose static events are
            // hooked below.
            LDIFContactReader lDIFContactReader = new LDIFContactStandardReader();

            // Mailbox first, then folder, so the IDs they set are in place before any contact or
            // list event arrives.
            this.OnMailBoxFoundEvent();
            this.OnFolderFoundEvent();

            // the reader's events are static: this manager handles them only while it scans, so other managers' contacts never reach it
            LDIFContactStandardReader.eventContactFound += this.OnContactFoundEvent;
            LDIFContactStandardReader.eventDistListFound += this.OnDistListFoundEvent;
            try
            {
                // Only an exact lowercase .ldf extension on the names file selects the LDF parser;
                // every other extension, .ldif included, goes to ReadInto. The names file path
                // comes from the scan parameters, while the mailbox and folder names come from the
                // source path given at construction.
                if ((Path.GetExtension(p_objScanParams.m_objGetParams.m_NamesFilePath)) == ".ldf")
                {
                    using (StreamReader reader = new StreamReader(p_objScanParams.m_objGetParams.m_NamesFilePath))
                    {
                        m_ContactItem = lDIFContactReader.ReadLDFInto(reader);
                    }
                }
                else
                {
                    using (StreamReader reader = new StreamReader(p_objScanParams.m_objGetParams.m_NamesFilePath))
                    {
                        m_ContactItem = lDIFContactReader.ReadInto(reader);
                    }
                }
            }
            finally
            {
                // Unhooked in finally so a read that throws still detaches; the exception itself
                // is not caught here and reaches the caller.
                LDIFContactStandardReader.eventContactFound -= this.OnContactFoundEvent;
                LDIFContactStandardReader.eventDistListFound -= this.OnDistListFoundEvent;
            }

            // True whenever the reader returned a list, even an empty one; the items themselves
            // are stored by the handlers, not taken from this list.
            return (m_ContactItem != null) ? true : false;
        }
      
        public bool Serialize(string p_strSerialiseFilePath)
        {
            throw new NotSupportedException();
        }

        public bool StopProcess()
        {
            throw new NotSupportedException();
        }
        #endregion IReader

        #endregion
    }
}
