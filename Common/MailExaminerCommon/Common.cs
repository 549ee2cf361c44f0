/*
 * Shared folder and item-class kinds, and the options object that reader Get calls take.
 */
namespace TORTEZA.MailExaminerCommon
{
    public enum FolderType { Normal, LDIF }

    public enum IPMClassType { NOTE, CONTACT, IPM_DISTLIST }

    public class GetParams
    {
        public string m_NamesFilePath;
    }
}
