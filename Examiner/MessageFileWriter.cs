/*
 * Implements IWriter for the host's EML and MSG export. AddItem does all the work, and both
 * AddFolderItems overloads funnel into it; AddFolder accepts anything. Each mail gets a file name
 * not yet taken in its destination folder, is converted by MailManipulator, and is reported
 * through OnExportSuccess or OnExportFailure. Release frees MailManipulator's attachment data, so
 * it belongs after the last item.
 */
using System;
using System.IO;
using System.Linq;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace Examiner
{
    /// <summary>
    /// The host's EML and MSG export: each mail item becomes an .eml or .msg file through MailManipulator.
    /// </summary>
    public class MessageFileWriter : IWriter
    {
        /// <summary>
        /// A fixed GUID, so every instance and every run reports the same writer ID.
        /// </summary>
        private static readonly Guid WriterID = new Guid("6d1f3c52-9a0e-4b7e-8f43-2c5d0e7a9b11");
        private readonly MailManipulator m_objMailManipulator = new MailManipulator();
        private readonly string m_strExtension;

        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportFileNameChanged onExportFileNameChanged;
        public event ExportDriveFull OnExportDriveFull;

        public bool DiskFullContinue { get; set; }

        /// <param name="p_strType">EML or MSG.</param>
        public MessageFileWriter(string p_strType)
        {
            // Only ".msg" is checked later, so any other type string produces EML output. A null
            // type throws here.
            m_strExtension = "." + p_strType.ToLowerInvariant();
        }

        public bool AddFolder(Folder p_objFolder)
        {
            return true;
        }

        public bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems)
        {
            // ToList makes every item be attempted before All is evaluated. Without it, All would
            // stop converting at the first failure.
            return p_objItems.Select(item => AddItem(p_objFolder, new CreateParams { objGenericMsgItem = item })).ToList().All(done => done);
        }

        public bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams)
        {
            return p_objParams.Select(param => AddItem(p_objFolder, param)).ToList().All(done => done);
        }

        public bool AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            Mail objMail = p_objParams.objGenericMsgItem as Mail;
            // The reported type is Mail even when the item is not one.
            ItemInfo objInfo = new ItemInfo { Type = ItemType.Mail, Subject = objMail != null ? objMail.Subject : p_objParams.DestinationFileNameWithoutExtension };
            bool blnDone = false;
            if (objMail == null)
            {
                // A non-mail item fails without writing a file. A null item throws here instead.
                objInfo.ErrorMsg = "not a mail item: " + p_objParams.objGenericMsgItem.GetType().Name;
            }
            else
            {
                // A null destination means the current directory. CreateDirectory does nothing if
                // the folder already exists.
                string strFolder = p_objParams.DestinationFolderPath ?? Directory.GetCurrentDirectory();
                Directory.CreateDirectory(strFolder);
                // Drops characters not allowed in file names, so "Re: Q?" becomes "Re Q". Only
                // null falls back to "Untitled"; an empty name, or one made entirely of invalid
                // characters, yields a file named just by its extension.
                string strName = new string((p_objParams.DestinationFileNameWithoutExtension ?? "Untitled").Where(c => Array.IndexOf(Path.GetInvalidFileNameChars(), c) < 0).ToArray());
                objInfo.SavedFilePath = Path.Combine(strFolder, strName + m_strExtension);
                // Counts up until a free name is found. For example, if "Report.eml" exists, the
                // next file is "Report (1).eml", then "Report (2).eml".
                for (int i = 1; File.Exists(objInfo.SavedFilePath); i++)
                    objInfo.SavedFilePath = Path.Combine(strFolder, strName + " (" + i + ")" + m_strExtension);
                blnDone = m_strExtension == ".msg"
                    ? m_objMailManipulator.convertEmailItemToMsg(ref objMail, objInfo.SavedFilePath, Path.GetTempPath())
                    : m_objMailManipulator.convertEmailItemToEml(ref objMail, objInfo.SavedFilePath, Path.GetTempPath());
                if (!blnDone)
                    objInfo.ErrorMsg = "not written, see the log";
            }
            // Each event is raised only if it has subscribers. The failure event also covers the
            // non-mail case.
            if (blnDone && OnExportSuccess != null)
                OnExportSuccess(objInfo);
            else if (!blnDone && OnExportFailure != null)
                OnExportFailure(objInfo);
            return blnDone;
        }

        public Guid GetWriterID()
        {
            return WriterID;
        }

        public void Release()
        {
            m_objMailManipulator.release_attachment_Data();
        }
    }
}
