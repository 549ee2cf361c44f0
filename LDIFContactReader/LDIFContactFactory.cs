/*
 * Hands the reader factory's creation calls to LDIFContactManager, passing the key and parameters
 * to a new manager on each supported overload. The path-only overload first wraps both paths in a
 * CreateParam. The file-type overload and session setup throw NotSupportedException.
 */
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using System;

namespace PrinoVex.Read.LDIF
{
    public class LDIFContactFactory : IReaderFactory2
    {
        public override IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strKey)
        {
            return new LDIFContactManager(p_objDeSerialiseParams, p_strKey);
        }

        public override IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey)
        {
            return new LDIFContactManager(p_objCreateInstanceParams, p_strkey); ;
        }

        /// <summary>
        /// Only the source and destination paths are set on the CreateParam, so its other members
        /// keep their defaults.
        /// </summary>
        public override IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strKey)
        {
            return new LDIFContactManager(new CreateParam { m_strSourcePath = p_strSourcePath, m_strDestinationPath = p_strDestFolderPath }, p_strKey);
        }

        public override IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strFileType, string p_strKey)
        {
            throw new NotSupportedException();
        }

        public override object InitialiseSession()
        {
            throw new NotSupportedException();
        }

    }
}
