using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace PDFWriter
{
    /// <summary>
    /// Base for writers: derived classes supply the folder and item operations, while this class
    /// owns the export events and the helpers that raise them.
    /// </summary>
    public abstract class PDFWriter : IWriter
    {
        #region Abstract Methods

        public abstract bool AddFolder(Folder p_objFolder);
        public abstract bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        public abstract bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        public abstract bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        public abstract System.Guid GetWriterID();
        public abstract void Release();
        #endregion

        #region Events

        public event TORTEZA.Writer.ExportSuccess OnExportSuccess;

        public event TORTEZA.Writer.ExportFailure OnExportFailure;

        public event TORTEZA.Writer.ExportFileNameChanged onExportFileNameChanged;

        public event TORTEZA.Writer.ExportDriveFull OnExportDriveFull;
        #endregion

        #region Events Raising Functions

        /// <summary>
        /// Method to General success event.
        /// </summary>
        /// <param name="p_Info">General information of the item exported</param>
        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            // With no subscribers the event is null, so each raise helper does nothing rather than
            // throwing.
            if (this.OnExportSuccess != null)
            {
                OnExportSuccess(p_Info);
            }
        }

        /// <summary>
        /// Method to General failure event.
        /// </summary>
        /// <param name="p_Info">General information of the item</param>
        public void RaiseOnExportFailure(ItemInfo p_Info)
        {
            if (this.OnExportFailure != null)
            {
                OnExportFailure(p_Info);
            }
        }

        /// <summary>
        /// Method to raise export drive full event.
        /// </summary>
        public void RaiseOnExportDriveFull()
        {
            // Takes no payload; handlers only learn that the drive filled up.
            if (this.OnExportDriveFull != null)
            {
                OnExportDriveFull();
            }
        }

        /// <summary>
        /// Method to raise General file name Changed event.
        /// </summary>
        /// <param name="p_objEptFileInfo">Object has old file name and new file name</param>
        public void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            if (this.onExportFileNameChanged != null)
            {
                onExportFileNameChanged(p_objEptFileInfo);
            }
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it when raising the drive-full event.
        /// </summary>
        public bool DiskFullContinue
        {
            get
            {
                return m_blDiskFullContinue;
            }
            set
            {
                m_blDiskFullContinue = value;
            }
        }

        /// <summary>
        /// Public backing field, so setting it directly has the same effect as setting
        /// DiskFullContinue.
        /// </summary>
        public bool m_blDiskFullContinue;
        #endregion
    }
}
