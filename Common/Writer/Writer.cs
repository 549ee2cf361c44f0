using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    public delegate void ExportSuccess(ItemInfo p_objItemInfo);
    public delegate void ExportFailure(ItemInfo p_objItemInfo);
    public delegate void ExportFileNameChanged(ExportFileInfo p_objExportFileInfo);
    public delegate void ExportDriveFull();

    /// <summary>
    /// A writer plug-in: the host hands it folders and items to export.
    /// </summary>
    public interface IWriter
    {
        event ExportSuccess OnExportSuccess;
        event ExportFailure OnExportFailure;
        event ExportFileNameChanged onExportFileNameChanged;
        event ExportDriveFull OnExportDriveFull;

        bool DiskFullContinue { get; set; }

        bool AddFolder(Folder p_objFolder);
        bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        Guid GetWriterID();
        void Release();
    }

    public enum Mode { Native }

    public class CreateWriterParams
    {
        public string p_strPath;
        public Mode objMode;
    }

    /// <summary>
    /// What a writer plug-in exports: the host creates its writers through it.
    /// </summary>
    public abstract class IWriterFactory
    {
        public abstract IWriter CreateInstance(CreateWriterParams p_objCreateParam);
    }

    public enum VCardVersionType { V2_1, V3_0, V4_0 }

    /// <summary>
    /// One item to export and where it goes.
    /// </summary>
    public partial class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;
        public string DestinationFolderPath;
        public string DestinationFileNameWithoutExtension;
        public string ShortFolderPath;
        public VCardVersionType VCardVersion;
    }

    /// <summary>
    /// What the writer reports of one exported item.
    /// </summary>
    public partial class ItemInfo
    {
        public string Subject;
        public ItemType Type;
        public string EmlPath;
        public string SavedFilePath;
        public string OriginalFilePath;
        public bool FileNameChanged;
        public string ReaderID;
        public string ErrorMsg;
    }

    public class ExportFileInfo
    {
        public string OriginalFileName;
        public string ChangedFileName;
    }
}
