namespace PrinoVex.Read.LDIF {
    #region usings

    using System.Collections;
    using System.IO;

    #endregion

    /// <summary>
    /// Base class for LDIFContactReader
    /// </summary>
    public abstract class LDIFContactReader : LDIFContactManager {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        protected LDIFContactReader() { }

        #endregion

        /// <summary>
        /// Fills a new LDIFContacts from the reader using the derived class's ReadInto overload and
        /// returns it. How much of the stream is consumed depends on that overload.
        /// </summary>
        public LDIFContacts Read(TextReader reader)
        {
            LDIFContacts p_lidfContact = new LDIFContacts();
            ReadInto(p_lidfContact, reader); return p_lidfContact;
        }

        // Abstract method to read LDIF contacts data from a stream.
        public abstract void ReadInto(LDIFContacts p_lidfContact, TextReader reader);    

        public abstract ArrayList ReadInto(TextReader reader);

        public abstract ArrayList ReadLDFInto(TextReader reader);

      
    }
}
