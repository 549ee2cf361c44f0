/*
 * Holds a name string and a mail string for one entry, and a collection of such entries; both
 * getters return an empty string in place of null.
 */
using System;

namespace PrinoVex.Read.LDIF
{
    public class LDIFCommonNameCollection : System.Collections.ObjectModel.Collection<LDIFCommonNameComponent> { }

    public class LDIFCommonNameComponent
    {
        private string m_ObjCn;
        private string m_Objmail;

        public LDIFCommonNameComponent()
        {
            m_ObjCn = string.Empty;
        }

        public string cName
        {
            get { return m_ObjCn ?? ""; }
            set { m_ObjCn = value; }
        }

        public string cMail
        {
            get { return m_Objmail ?? ""; }
            set { m_Objmail = value; }
        }

        /// <summary>
        /// Reads the raw field, so null and empty both count as empty; setting false leaves the
        /// name unchanged.
        /// </summary>
        public bool IsCNameEmpty
        {
            get { return String.IsNullOrEmpty(this.m_ObjCn); }
            set { if (value) m_ObjCn = string.Empty; }
        }
    }
}
