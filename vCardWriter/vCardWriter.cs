/*
 * Exports each contact or distribution list given to it as its own UTF-8 .vcf file, building the
 * card text with VCardFormatter. AddFolder creates the folder tree under the destination folder.
 * AddItem picks a file name that does not collide, writes the card, and reports the result through
 * the success, failure, name-change and drive-full events. AddFolderItems runs AddItem for each
 * set of parameters. DiskFullContinue decides whether a write that hit a full disk is tried once
 * more.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace TORTEZA.VcardWriter
{
    /// <summary>
    /// Writer which exports contacts and distribution lists, one .vcf file each.
    /// </summary>
    internal class vCardWriter : IWriter
    {
        #region Declaration

        private const string FileExtension = ".vcf";
        private string m_DestinationFolderPath = null;
        /// <summary>
        /// Created once per instance and returned by GetWriterID, so callers can tell writers
        /// apart.
        /// </summary>
        private Guid m_guid;

        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportFileNameChanged onExportFileNameChanged;
        public event ExportDriveFull OnExportDriveFull;

        /// <summary>
        /// Read by AddItem on each write: when true, a write that fails with a full disk is retried
        /// once after OnExportDriveFull has been raised.
        /// </summary>
        public bool DiskFullContinue { get; set; }

        #endregion

        /// <summary>
        /// Constructor of the class having destination folder path as input parameter
        /// </summary>
        /// <param name="DestinationFolderPath">Destination Folder Path</param>
        public vCardWriter(string DestinationFolderPath)
        {
            log4net.Config.XmlConfigurator.Configure();
            m_DestinationFolderPath = DestinationFolderPath;
            m_guid = Guid.NewGuid();
        }

        #region Methods

        /// <summary>
        /// Creates the folder path of the folder under the destination folder
        /// </summary>
        public bool AddFolder(Folder p_objFolder)
        {
            bool boolRetVal = false;
            try
            {
                // A null folder or empty path is logged and reported as false without touching the
                // file system.
                if (null == p_objFolder || string.IsNullOrEmpty(p_objFolder.m_folderPath))
                {
                    MessageClass.m_ObjLogger.Error("vCardWriter->AddFolder :: Folder path is null");
                    return false;
                }
                string strFolderPath = m_DestinationFolderPath;
                // The path is split on backslash and on the platform separator, so paths from
                // Windows sources also nest on other systems. The . and .. parts are dropped so
                // the tree cannot climb out of the destination folder.
                foreach (string strFolderName in p_objFolder.m_folderPath.Split(new char[] { '\\', Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // As the PDF writer does: only the characters this system refuses, so the folder is the one the host names.
                    if (strFolderName != "." && strFolderName != "..")
                        strFolderPath = Path.Combine(strFolderPath, string.Join("_", strFolderName.Split(Path.GetInvalidFileNameChars())));
                }
                // Creates every missing level and does not fail when the folder already exists.
                Directory.CreateDirectory(strFolderPath);
                boolRetVal = true;
            }
            catch (Exception Exp)
            {
                MessageClass.m_ObjLogger.Error("vCardWriter->AddFolder :: " + Exp.Message);
            }
            return boolRetVal;
        }

        public bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems)
        {
            return false;
        }

        public bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams)
        {
            bool boolRetVal = true;
            foreach (CreateParams objParams in p_objParams)
            {
                // The non-short-circuit &= makes every item be tried even after one fails. The
                // result is true only when all succeed, and true for an empty array.
                boolRetVal &= AddItem(p_objFolder, objParams);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Writes the contact or distribution list of the parameters into a .vcf file
        /// </summary>
        public bool AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            ItemInfo objItemInfo = new ItemInfo();
            objItemInfo.Type = ItemType.Contact;
            bool itemCreated = false;
            try
            {
                string strCard;
                ContactItem objContact = p_objParams.objGenericMsgItem as ContactItem;
                DistListItem objDistList = p_objParams.objGenericMsgItem as DistListItem;
                if (objContact != null)
                {
                    objItemInfo.Subject = GetContactFileName(objContact);
                    // The null-conditional operator only covers a missing Contact_ID; the rest of
                    // the chain is dereferenced directly.
                    objItemInfo.ReaderID = objContact.Contact_ID?.m_objFolderID.m_objMailboxId.m_strReaderID;
                    strCard = new VCardFormatter(p_objParams.VCardVersion).Format(objContact);
                }
                else if (objDistList != null)
                {
                    objItemInfo.Subject = objDistList.DLName;
                    objItemInfo.ReaderID = objDistList.DistList_ID?.m_objFolderID.m_objMailboxId.m_strReaderID;
                    strCard = new VCardFormatter(p_objParams.VCardVersion).Format(objDistList);
                }
                else
                {
                    // Items that are neither contacts nor lists raise one failure event and return
                    // before any file is written.
                    objItemInfo.ErrorMsg = "Item type is not supported";
                    RaiseOnExportFailure(objItemInfo);
                    return false;
                }

                // The target folder comes from the parameters, not from p_objFolder or the
                // constructor's path.
                string strFolderPath = p_objParams.DestinationFolderPath;
                // An explicit file name wins; otherwise the item's subject is used. Both are
                // cleaned by RemoveInvalidChars.
                string strFileName = RemoveInvalidChars(string.IsNullOrEmpty(p_objParams.DestinationFileNameWithoutExtension) ? objItemInfo.Subject : p_objParams.DestinationFileNameWithoutExtension);
                objItemInfo.OriginalFilePath = Path.Combine(strFolderPath, strFileName + FileExtension);
                objItemInfo.SavedFilePath = GetUniqueFilePath(strFolderPath, strFileName);
                // Reported as changed when the unique path differs from the plain name, that is,
                // when a numbered suffix was needed.
                objItemInfo.FileNameChanged = objItemInfo.SavedFilePath != objItemInfo.OriginalFilePath;
                if (objItemInfo.FileNameChanged && onExportFileNameChanged != null)
                {
                    onExportFileNameChanged(new ExportFileInfo { OriginalFileName = objItemInfo.OriginalFilePath, ChangedFileName = objItemInfo.SavedFilePath });
                }

                itemCreated = WriteFile(objItemInfo.SavedFilePath, strCard, DiskFullContinue);
            }
            catch (Exception Exp)
            {
                // Any exception lands here with itemCreated still false, so the failure event
                // below carries its message.
                objItemInfo.ErrorMsg = Exp.Message;
                MessageClass.m_ObjLogger.Error("vCardWriter->AddItem :: " + Exp.Message);
                MessageClass.m_ObjLogger.Error("StackTrace :: " + Exp.StackTrace);
            }

            if (itemCreated)
            {
                if (OnExportSuccess != null)
                    OnExportSuccess(objItemInfo);
            }
            else
            {
                // A write that returned false without an exception, a full disk with no retry
                // left, gets a generic message.
                objItemInfo.ErrorMsg = objItemInfo.ErrorMsg ?? "Fail To Export";
                RaiseOnExportFailure(objItemInfo);
            }
            return itemCreated;
        }

        public Guid GetWriterID()
        {
            return m_guid;
        }

        public void Release()
        {
        }

        private void RaiseOnExportFailure(ItemInfo p_objItemInfo)
        {
            if (OnExportFailure != null)
                OnExportFailure(p_objItemInfo);
        }

        /// <summary>
        /// Writes the file; on a full disk raises the drive full event and, if asked to continue, tries once more
        /// </summary>
        private bool WriteFile(string p_strFilePath, string p_strCard, bool p_blRetry)
        {
            try
            {
                // UTF-8 without a byte order mark, so the file begins directly with BEGIN:VCARD.
                File.WriteAllText(p_strFilePath, p_strCard, new UTF8Encoding(false));
                return true;
            }
            catch (IOException Exp)
            {
                // The low word of HResult holds the Win32 error; 112 and 39 are the disk-full
                // codes, and any other I/O error is rethrown to AddItem.
                int iError = Exp.HResult & 0xFFFF;
                if (iError != 112 && iError != 39)
                    throw;
                if (OnExportDriveFull != null)
                    OnExportDriveFull();
                // The retry passes false, so there are at most two attempts. A second disk-full
                // error raises the event again and returns false.
                return p_blRetry && WriteFile(p_strFilePath, p_strCard, false);
            }
        }

        private static string GetUniqueFilePath(string p_strFolderPath, string p_strFileName)
        {
            string strFilePath = Path.Combine(p_strFolderPath, p_strFileName + FileExtension);
            // Numbers from 1 upward until a free name is found; for example, Ann.vcf exists, so
            // Ann (1).vcf, then Ann (2).vcf.
            for (int i = 1; File.Exists(strFilePath); i++)
            {
                strFilePath = Path.Combine(p_strFolderPath, p_strFileName + " (" + i + ")" + FileExtension);
            }
            return strFilePath;
        }

        private static string RemoveInvalidChars(string p_strName)
        {
            StringBuilder objName = new StringBuilder();
            foreach (char c in (p_strName ?? "").Trim())
            {
                // Besides this system's invalid characters, the Windows set is replaced too, so
                // names stay valid on either system; for example, A/B: C becomes A_B_ C.
                objName.Append(Array.IndexOf(Path.GetInvalidFileNameChars(), c) >= 0 || "\\/:*?\"<>|".IndexOf(c) >= 0 ? '_' : c);
            }
            // A name that is empty after trimming becomes Untitled.
            return objName.Length == 0 ? "Untitled" : objName.ToString();
        }

        /// <summary>
        /// Name of a contact: its full name, else its name parts
        /// </summary>
        private static string GetContactFileName(ContactItem p_objContact)
        {
            if (!string.IsNullOrEmpty(p_objContact.FullName))
                return p_objContact.FullName;
            List<string> objParts = new List<string>();
            foreach (string strPart in new string[] { p_objContact.Title, p_objContact.FirstName, p_objContact.MiddleName, p_objContact.LastName, p_objContact.Suffix })
            {
                if (!string.IsNullOrEmpty(strPart))
                    objParts.Add(strPart);
            }
            // Gives, for example, Dr Ann Lee; with every part empty it returns an empty string,
            // which RemoveInvalidChars turns into Untitled.
            return string.Join(" ", objParts);
        }

        #endregion
    }
}
