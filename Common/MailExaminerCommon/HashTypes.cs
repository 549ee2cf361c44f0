namespace TORTEZA.MailExaminerCommon
{
    /// <summary>Hash algorithms of HashCodeCalculator.</summary>
    public enum enum_hash { HASH_MD5, HASH_SHA1, HASH_SHA256 }
}
