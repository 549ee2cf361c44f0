/*
 * Builds comparison strings for mail, appointment, document, contact, journal, task and note
 * items, and computes MD5, SHA-1 and SHA-256 digests of strings and of files on disk. The digest
 * methods for items gather field values in one of two ways: from a caller-given list of property
 * names, read by reflection with a few special keys, or from a fixed set of fields with normalized
 * timestamps. They join the values into one string and pass it to createMD5Hash, CreateSHA1Hash or
 * CreateSHA256Hash, each of which returns uppercase hex. The contact, calendar, journal, task and
 * note methods return their composed text without hashing it. File digests stream the file in
 * ChunkSize pieces through ComputeHashForFile or ComputeAllHashForFile. Every failure is logged
 * through the shared static logger and swallowed, so callers get back an empty string, null or
 * whatever text was built so far, never an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SysMessagingItems = TORTEZA.SysMessagingItems;
using CommonItems = TORTEZA.MailExaminerCommon;
using System.Security.Cryptography;
using System.IO;
using Logger;
namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// Holds no per-item state apart from ChunkSize; every hashing method works only on its
    /// arguments and locals, so one instance can serve many items in turn. The methods come in MD5,
    /// SHA-1 and SHA-256 groups that compose the same text and differ mainly in which digest helper
    /// they call, so a change to how one member of a group builds its text has to be repeated in
    /// its siblings to keep their inputs alike.
    /// </summary>
    class HashCodeCalculator
    {
        /// <summary>
        /// Shared by every instance and every method here: all caught exceptions and the
        /// null-argument notices go through it. Because none of the methods rethrows, this log is
        /// the only place a failure shows up.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        /// <summary>
        /// Size in bytes of each read buffer used by the two file-hashing methods, 10,240,000 bytes
        /// or about 9.8 MiB. The lookahead loop holds two buffers at once, so hashing one file
        /// keeps roughly twice this amount alive.
        /// </summary>
        int ChunkSize;
        /// <summary>
        /// Runs once, before the class is first used, so m_objLogFile exists before any method can
        /// log; the empty-string argument is passed unchanged to ExceptionLogger.
        /// </summary>
        static HashCodeCalculator()
        {
            m_objLogFile = new ExceptionLogger("");
        }
        /// <summary>
        /// The only place ChunkSize is set, and both file methods read it for every buffer they
        /// allocate. Changing the value changes memory use per read but not the resulting digests,
        /// since the hashes still see the same bytes in the same order however they are split.
        /// </summary>
        public HashCodeCalculator()
        {
            ChunkSize = 10240000;
        }
        /// <summary>
        /// Reads each named property from pObj by reflection, appends the text of every non-empty
        /// value with no separator, then digests the result with the algorithm pHash chooses.
        /// Example: names Subject and Size with values "abc" and 12 give "abc12" before hashing.
        /// Because there is no separator, "ab" then "c" and "a" then "bc" produce the same digest.
        /// A pHash outside the three handled cases matches no case, so the raw concatenation is
        /// returned unhashed; a null list throws on Count, is logged, and yields the empty string.
        /// </summary>
        internal string getHash(Object pObj, List<string> pHashPropertiesList, CommonItems.enum_hash pHash)
        {
            string strValue = string.Empty;
            try
            {
                // Properties are visited in list order, so the order is part of the digest:
                // [Subject, Size] and [Size, Subject] hash differently unless one of the values is
                // empty.
                for (int p = 0; p < (pHashPropertiesList.Count); p++)
                {
                    try
                    {
                        // GetProperty with only a name matches public properties case-sensitively,
                        // so an entry whose casing differs from the declared property finds
                        // nothing and contributes nothing. A name that matches more than one
                        // property throws AmbiguousMatchException, which the inner catch logs.
                        Type tMessageType = pObj.GetType();
                        if (tMessageType.GetProperty(pHashPropertiesList[p]) != null)
                        {
                            // Convert.ToString turns a null value into an empty string, so a null
                            // property fails the IsNullOrEmpty check and adds nothing. Numbers and
                            // dates are formatted with the current culture, so the same object can
                            // produce different text under different culture settings.
                            string strTempValue = Convert.ToString(tMessageType.GetProperty(pHashPropertiesList[p]).GetValue(pObj, null));
                            if (!string.IsNullOrEmpty(strTempValue))
                            {
                                strValue = strValue + strTempValue;
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        // Per-property catch: a failing lookup or getter is logged and skipped,
                        // and the loop goes on with the next name, so one bad property changes the
                        // digest instead of stopping it.
                        m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode: While reading property in default case : property is :" + pHashPropertiesList[p], ex2);
                    }
                }
                // Each helper returns uppercase hex of 32, 40 or 64 characters, or an empty string
                // when strValue is empty, so an object with no readable non-empty properties
                // digests to "".
                switch (pHash)
                {
                    case CommonItems.enum_hash.HASH_MD5:
                        {
                            strValue = createMD5Hash(strValue);
                        }
                        break;
                    case CommonItems.enum_hash.HASH_SHA1:
                        {
                            strValue = CreateSHA1Hash(strValue);
                        }
                        break;
                    case CommonItems.enum_hash.HASH_SHA256:
                        {
                            strValue = CreateSHA256Hash(strValue);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", " == getMD5Hash ", ex);
            }
            return strValue;
        }
        /// <summary>
        /// Digests the file at pFilePath and formats the bytes as uppercase hex without dashes,
        /// which is the same format createMD5Hash and its siblings produce, so file and string
        /// digests compare as plain text. A missing file is logged and yields the empty string, and
        /// so does a pHash outside the three cases, because no branch runs.
        /// </summary>
        internal string getHash(string pFilePath, CommonItems.enum_hash pHash)
        {
            string strValue = string.Empty;
            try
            {
                // File.Exists returns false for an inaccessible path as well as a missing one. A
                // file that disappears after this check makes ComputeHashForFile log the open
                // failure and return null.
                if (File.Exists(pFilePath))
                {
                    switch (pHash)
                    {
                        case CommonItems.enum_hash.HASH_MD5:
                            {
                                try
                                {
                                    // BitConverter.ToString renders bytes as "AB-CD-..."; removing
                                    // the dashes leaves two uppercase hex digits per byte. If
                                    // ComputeHashForFile failed and returned null, ToString throws
                                    // ArgumentNullException, which the catch below logs, so
                                    // strValue stays empty.
                                    strValue = BitConverter.ToString(ComputeHashForFile(pFilePath, pHash)).Replace("-", "");
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError("HashCodeCalculator", " ==> getHash ", ex);
                                }
                            }
                            break;
                        // Same call as the MD5 branch: pHash is passed through, so the algorithm
                        // is actually chosen inside ComputeHashForFile and this switch only
                        // decides whether any branch runs at all.
                        case CommonItems.enum_hash.HASH_SHA1:
                            {
                                try
                                {
                                    strValue = BitConverter.ToString(ComputeHashForFile(pFilePath, pHash)).Replace("-", "");
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError("HashCodeCalculator", " ==> getHash ", ex);
                                }
                            }
                            break;
                        // SHA-256 yields 32 bytes, so a successful result here is 64 hex
                        // characters.
                        case CommonItems.enum_hash.HASH_SHA256:
                            {
                                try
                                {
                                    strValue = BitConverter.ToString(ComputeHashForFile(pFilePath, pHash)).Replace("-", "");
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError("HashCodeCalculator", " ==> getHash256 ", ex);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // Logged rather than thrown, so callers have to read an empty return as "no
                    // digest"; every successful result from this method is a non-empty hex string.
                    m_objLogFile.LogError("HashCodeCalculator", " == getMD5Hash : File hash :- Hash is empty since file not present.", "");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", " == getMD5Hash : File hash :- ", ex);
            }
            return strValue;
        }
        /// <summary>
        /// Streams the file through one incremental hash chosen by pHash and returns the raw digest
        /// bytes. It returns null if anything throws or if pHash matches none of the cases. Each
        /// pass hashes the chunk read on the previous pass while reading one chunk ahead. When that
        /// lookahead read returns 0, the held chunk is the last one and goes to
        /// TransformFinalBlock; otherwise it goes to TransformBlock. The lookahead is what lets the
        /// last block be marked without knowing the file length in advance.
        /// </summary>
        public byte[] ComputeHashForFile(string pPath, CommonItems.enum_hash pHash)
        {
            Int32 resultBytes = 0;
            Int32 bytesUpdated = 0;
            // Only the object that matches pHash is created; the other two stay null, and every
            // later switch on pHash touches only the one that was created.
            MD5 objmd5 = null;
            SHA1 objsha1 = null;
            SHA256 objsha256 = null;
            byte[] bufferold = null;
            byte[] bufferToRead = null;
            byte[] byteHash = null;
            Stream fileStream = null;
            try
            {
                switch (pHash)
                {
                    case CommonItems.enum_hash.HASH_MD5:
                        objmd5 = MD5.Create();
                        break;
                    case CommonItems.enum_hash.HASH_SHA1:
                        objsha1 = SHA1.Create();
                        break;
                    case CommonItems.enum_hash.HASH_SHA256:
                        objsha256 = SHA256.Create();
                        break;
                }

                bufferToRead = new byte[ChunkSize];
                // Opened read-only with FileShare.Read: other handles may read the file while it
                // is hashed but cannot open it for writing. The open itself fails with an
                // IOException, which the catch logs, if another handle already holds the file open
                // for writing.
                fileStream = new FileStream(pPath, FileMode.Open, FileAccess.Read, FileShare.Read);

                // Priming read that fills the first buffer before the loop, so that each pass can
                // tell whether the chunk it holds is the last one. For an empty file this returns
                // 0; the loop still runs once and calls TransformFinalBlock with zero bytes, which
                // gives the digest of empty input.
                resultBytes = fileStream.Read(bufferToRead, 0, bufferToRead.Length);

                do
                {
                    // bytesUpdated records how many bytes of the held buffer are valid. A read may
                    // return fewer than ChunkSize bytes before the end of the file, and only that
                    // count is fed to the hash, so short reads still give the correct digest.
                    bytesUpdated = resultBytes;
                    bufferold = bufferToRead;
                    // A fresh array is needed because bufferold now refers to the previous one;
                    // reading into that same array would overwrite the chunk that has not been
                    // hashed yet.
                    bufferToRead = new byte[ChunkSize];
                    resultBytes = fileStream.Read(bufferToRead, 0, bufferToRead.Length);
                    // Zero means end of stream: no data follows the held chunk, so it is finished
                    // as the last block. Example: a 25,000,000-byte file read in full chunks gives
                    // 10,240,000, 10,240,000 and 4,520,000 bytes. The first two chunks go through
                    // TransformBlock, and the 4,520,000-byte chunk goes through
                    // TransformFinalBlock once the fourth read returns 0.
                    if (resultBytes == 0)
                    {
                        switch (pHash)
                        {
                            case CommonItems.enum_hash.HASH_MD5:
                                // bytesUpdated, not the buffer length, bounds the final block, so
                                // the zeroed tail of a partly filled buffer is never hashed.
                                objmd5.TransformFinalBlock(bufferold, 0, bytesUpdated);
                                break;
                            case CommonItems.enum_hash.HASH_SHA1:
                                objsha1.TransformFinalBlock(bufferold, 0, bytesUpdated);
                                break;
                            case CommonItems.enum_hash.HASH_SHA256:
                                objsha256.TransformFinalBlock(bufferold, 0, bytesUpdated);
                                break;
                        }
                    }
                    else
                    {
                        switch (pHash)
                        {
                            case CommonItems.enum_hash.HASH_MD5:
                                // The output arguments point back at the input buffer;
                                // TransformBlock's copy writes the same bytes over themselves and
                                // leaves the chunk unchanged.
                                objmd5.TransformBlock(bufferold, 0, bytesUpdated, bufferold, 0);
                                break;
                            case CommonItems.enum_hash.HASH_SHA1:
                                objsha1.TransformBlock(bufferold, 0, bytesUpdated, bufferold, 0);
                                break;
                            case CommonItems.enum_hash.HASH_SHA256:
                                objsha256.TransformBlock(bufferold, 0, bytesUpdated, bufferold, 0);
                                break;
                        }
                    }
                }
                while (resultBytes != 0);

                // Hash is read only after TransformFinalBlock has run; reading it earlier would
                // throw. The loop makes exactly one final call because it exits only on the pass
                // whose lookahead read returned 0.
                switch (pHash)
                {
                    case CommonItems.enum_hash.HASH_MD5:
                        byteHash = objmd5.Hash;
                        break;
                    case CommonItems.enum_hash.HASH_SHA1:
                        byteHash = objsha1.Hash;
                        break;
                    case CommonItems.enum_hash.HASH_SHA256:
                        byteHash = objsha256.Hash;
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", " ==> ComputeHashForFile ", ex);
            }
            finally
            {
                // Disposes the stream on success and on failure alike; a failed open leaves
                // fileStream null, which the check covers.
                if (fileStream != null)
                    fileStream.Dispose();
            }

            return byteHash;
        }
        /// <summary>
        /// Reads the file once and feeds each chunk to MD5, SHA-1 and SHA-256 in the same lookahead
        /// loop as ComputeHashForFile, so all three digests cost one pass over the file instead of
        /// three. Returns a dictionary keyed by algorithm whose values are uppercase hex without
        /// dashes. If opening or reading fails, the dictionary comes back empty; if formatting one
        /// digest fails, only that key is missing.
        /// </summary>
        public Dictionary<CommonItems.enum_hash,string> ComputeAllHashForFile(string pPath)
        {
            Int32 resultBytes = 0;
            Int32 bytesUpdated = 0;
            MD5 objmd5 = null;
            SHA1 objsha1 = null;
            SHA256 objsha256 = null;
            byte[] bufferold = null;
            byte[] bufferToRead = null;
            Dictionary<CommonItems.enum_hash, string> Hashes = new Dictionary<CommonItems.enum_hash, string>();
            Stream fileStream = null;
            try
            {
                // All three algorithms are created before reading, unlike ComputeHashForFile,
                // because every chunk goes to each of them.
                objmd5 = MD5.Create();
                objsha1 = SHA1.Create();
                objsha256 = SHA256.Create();

                bufferToRead = new byte[ChunkSize];
                fileStream = new FileStream(pPath, FileMode.Open, FileAccess.Read, FileShare.Read);

                // Priming read, as in ComputeHashForFile. An empty file still runs the loop once
                // and finishes all three hashes on zero bytes, which gives the three empty-input
                // digests.
                resultBytes = fileStream.Read(bufferToRead, 0, bufferToRead.Length);

                do
                {
                    bytesUpdated = resultBytes;
                    bufferold = bufferToRead;
                    bufferToRead = new byte[ChunkSize];
                    resultBytes = fileStream.Read(bufferToRead, 0, bufferToRead.Length);
                    if (resultBytes == 0)
                    {
                        // All three hashes receive the same byte ranges in the same order, so each
                        // value equals what ComputeHashForFile returns for that algorithm on
                        // unchanged file contents.
                        objmd5.TransformFinalBlock(bufferold, 0, bytesUpdated);
                        objsha1.TransformFinalBlock(bufferold, 0, bytesUpdated);
                        objsha256.TransformFinalBlock(bufferold, 0, bytesUpdated);
                    }
                    else
                    {
                        // Input and output are the same array, as in ComputeHashForFile; each copy
                        // rewrites identical bytes, so the next algorithm still sees the original
                        // chunk.
                        objmd5.TransformBlock(bufferold, 0, bytesUpdated, bufferold, 0);
                        objsha1.TransformBlock(bufferold, 0, bytesUpdated, bufferold, 0);
                        objsha256.TransformBlock(bufferold, 0, bytesUpdated, bufferold, 0);
                    }
                }
                while (resultBytes != 0);
                // Each Add has its own try, so a failure for one algorithm still lets the other
                // two be recorded. The dictionary is new on every call, so Add never meets a
                // duplicate key here.
                try
                {
                    // This point is reached only after the loop has finished every hash. If
                    // reading threw, control jumped to the outer catch, so no partly fed digest is
                    // ever added.
                    Hashes.Add(CommonItems.enum_hash.HASH_MD5, BitConverter.ToString(objmd5.Hash).Replace("-", ""));
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("HashCodeCalculator", " ==> ComputeAllHashForFile ", ex);
                }

                try
                {
                    Hashes.Add(CommonItems.enum_hash.HASH_SHA1, BitConverter.ToString(objsha1.Hash).Replace("-", ""));
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("HashCodeCalculator", " ==> ComputeAllHashForFile ", ex);
                }
                try
                {
                    Hashes.Add(CommonItems.enum_hash.HASH_SHA256, BitConverter.ToString(objsha256.Hash).Replace("-", ""));
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("HashCodeCalculator", " ==> ComputeAllHashForFile ", ex);
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", " ==> ComputeAllHashForFile ", ex);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Dispose();
            }

            return Hashes;
        }
        /// <summary>
        /// Builds the digest input for a mail from a caller-chosen list of names and returns its
        /// MD5 hex. Names are lowercased and compared with three special keys: attachmentsfilename,
        /// attachmentcount and body. Any other name is read as a public property using its original
        /// casing. Pieces are appended in list order with no separators, so reordering or repeating
        /// names changes the digest. A list that yields no text returns the empty string.
        /// </summary>
        internal string getMailHashCode(SysMessagingItems.Mail p_objMail, List<string> MD5PropertyList)
        {
            // Starts as null. String concatenation treats null as empty, so the first appended
            // piece simply becomes the whole value; if nothing is appended, null reaches
            // createMD5Hash, which returns "".
            string strFinalMD5Hash = null;
            string strAttachedFileNameTotal = string.Empty;

            try
            {
                // The check only logs and does not return. For a null list the foreach below then
                // throws, the outer catch logs again, and the method returns null.
                if (MD5PropertyList == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode: MD5PropertyList is null", "");
                }

                foreach (string MD5PropertyName in MD5PropertyList)
                {
                    try
                    {
                        // Lowercasing makes the special keys case-insensitive, so Body, BODY and
                        // body all match, while the default branch still hands the original name
                        // to case-sensitive reflection. A null entry throws here and is logged by
                        // the per-item catch.
                        string temp = MD5PropertyName.ToLower();
                        switch (temp)
                        {
                            case "attachmentsfilename":
                                {
                                    if (p_objMail.Attachments != null)
                                    {
                                        for (int idx = 0; idx < p_objMail.Attachments.Count; idx++)
                                        {
                                            // Each element is cast to Attachment; an element of
                                            // another type throws InvalidCastException, which the
                                            // per-item catch logs, and nothing from this entry is
                                            // appended. Names are joined with no separator, so
                                            // a.txt and b.txt give "a.txtb.txt".
                                            strAttachedFileNameTotal = strAttachedFileNameTotal + ((SysMessagingItems.Attachment)p_objMail.Attachments[idx]).FileName;
                                        }
                                        if (!string.IsNullOrEmpty(strAttachedFileNameTotal))
                                        {
                                            strFinalMD5Hash = strFinalMD5Hash + strAttachedFileNameTotal;
                                        }
                                        // Cleared so that a second attachmentsfilename entry in
                                        // the list rebuilds the names from scratch instead of
                                        // extending the first set; the names are then appended
                                        // once more.
                                        strAttachedFileNameTotal = null;
                                    }
                                    break;
                                }
                            case "attachmentcount":
                                {
                                    // Counts the Attachments collection itself, not the
                                    // AttachmentCount property that the fixed-field method reads.
                                    // A zero count or a null collection appends nothing, so a mail
                                    // with no attachments hashes as if attachmentcount were absent
                                    // from the list; three attachments append "3".
                                    if (p_objMail.Attachments != null && p_objMail.Attachments.Count > 0)
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.Attachments.Count;

                                    break;
                                }
                            case "body":
                                {
                                    // Only the first non-empty body form is used, in the order
                                    // HTMLBody, ByteArrHtmlBody decoded as UTF-8, RTFBody, Body,
                                    // BodyPrefix. A mail whose HTMLBody is set therefore hashes
                                    // the same whatever its plain-text body says.
                                    if (!string.IsNullOrEmpty(p_objMail.HTMLBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.HTMLBody;
                                    }
                                    else if (p_objMail.ByteArrHtmlBody != null && p_objMail.ByteArrHtmlBody.Length > 0)
                                    {
                                        // The bytes are decoded as UTF-8; bytes that are not valid
                                        // UTF-8 become the replacement character, so different
                                        // invalid sequences can yield the same text.
                                        strFinalMD5Hash = strFinalMD5Hash + Encoding.UTF8.GetString(p_objMail.ByteArrHtmlBody);
                                    }
                                    else if (!string.IsNullOrEmpty(p_objMail.RTFBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.RTFBody;
                                    }
                                    else if (!string.IsNullOrEmpty(p_objMail.Body))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.Body;
                                    }
                                    else if (!string.IsNullOrEmpty(p_objMail.BodyPrefix))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.BodyPrefix;
                                    }
                                    break;
                                }
                            default:
                                {
                                    try
                                    {
                                        // Reflection reads from the runtime type of p_objMail, so
                                        // properties declared on a derived class are reachable by
                                        // name as well.
                                        Type tMessageType = p_objMail.GetType();
                                        if (tMessageType.GetProperty(MD5PropertyName) != null)
                                        {
                                            string strTempValue = Convert.ToString(tMessageType.GetProperty(MD5PropertyName).GetValue(p_objMail, null));
                                            if (!string.IsNullOrEmpty(strTempValue))
                                            {
                                                strFinalMD5Hash = strFinalMD5Hash + strTempValue;
                                            }
                                        }
                                    }
                                    catch (Exception ex2)
                                    {
                                        m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode: While reading property in default case : property is :" + MD5PropertyName, ex2);
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex1)
                    {
                        m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode in For each ", ex1);
                    }
                }
                // createMD5Hash returns "" for null or empty input, so a mail from which no listed
                // field yielded text gets an empty digest, not the MD5 of empty input.
                strFinalMD5Hash = createMD5Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode in main", ex);
            }
            strAttachedFileNameTotal = null;
            return strFinalMD5Hash;
        }
        /// <summary>
        /// Applies the same property-list scheme as the list-based getMailHashCode to an
        /// appointment and returns MD5 hex. The body key considers only HTMLBody, RTFBody and Body,
        /// in that order, with no byte-array or prefix fallback. A null list is logged, the foreach
        /// then throws, and null is returned.
        /// </summary>
        internal string GetCalendarHashCode(SysMessagingItems.AppointmentItem p_objAppointmentItem, List<string> MD5PropertyList)
        {
            string strFinalMD5Hash = null;
            string strAttachedFileNameTotal = string.Empty;
            try
            {
                if (MD5PropertyList == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "GetCalendarHashCode: MD5PropertyList is null", "");
                }
                foreach (string MD5PropertyName in MD5PropertyList)
                {
                    try
                    {
                        string temp = MD5PropertyName.ToLower();
                        switch (temp)
                        {
                            case "attachmentsfilename":
                                {
                                    if (p_objAppointmentItem.Attachments != null)
                                    {
                                        for (int idx = 0; idx < p_objAppointmentItem.Attachments.Count; idx++)
                                        {
                                            // Attachment names are joined without separators, as
                                            // for mail, so the same attachments give the same
                                            // piece in both methods.
                                            strAttachedFileNameTotal = strAttachedFileNameTotal + ((SysMessagingItems.Attachment)p_objAppointmentItem.Attachments[idx]).FileName;
                                        }
                                        if (!string.IsNullOrEmpty(strAttachedFileNameTotal))
                                        {
                                            strFinalMD5Hash = strFinalMD5Hash + strAttachedFileNameTotal;
                                        }
                                        strAttachedFileNameTotal = null;
                                    }
                                    break;
                                }
                            case "attachmentcount":
                                {
                                    // Counts the Attachments collection, whereas the fixed-field
                                    // appointment methods read the AttachmentCount property; the
                                    // two can differ, and each method hashes only its own source.
                                    if (p_objAppointmentItem.Attachments != null && p_objAppointmentItem.Attachments.Count > 0)
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.Attachments.Count;
                                    break;
                                }
                            case "body":
                                {
                                    if (!string.IsNullOrEmpty(p_objAppointmentItem.HTMLBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.HTMLBody;
                                    }

                                    else if (!string.IsNullOrEmpty(p_objAppointmentItem.RTFBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.RTFBody;
                                    }
                                    else if (!string.IsNullOrEmpty(p_objAppointmentItem.Body))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.Body;
                                    }

                                    break;
                                }
                            default:
                                {
                                    try
                                    {
                                        Type tMessageType = p_objAppointmentItem.GetType();
                                        if (tMessageType.GetProperty(MD5PropertyName) != null)
                                        {
                                            // If Start or End is listed, it goes through
                                            // Convert.ToString and takes the current culture's
                                            // date format, not the fixed year-MM-dd layout that
                                            // createDateTime gives the fixed-field methods.
                                            string strTempValue = Convert.ToString(tMessageType.GetProperty(MD5PropertyName).GetValue(p_objAppointmentItem, null));
                                            if (!string.IsNullOrEmpty(strTempValue))
                                            {
                                                strFinalMD5Hash = strFinalMD5Hash + strTempValue;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.LogError("HashCodeCalculator", "getCalendarHashCode: While reading property in default case : property is :" + MD5PropertyName, ex);
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("HashCodeCalculator", "getCalendarHashCode in For each ", ex);
                    }
                }
                // The only step that differs from GetCalendarSHA1HashCode and
                // GetCalendarSHA256HashCode, which build identical text and finish with
                // CreateSHA1Hash or CreateSHA256Hash instead.
                strFinalMD5Hash = createMD5Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getCalendarHashCode in main", ex);
            }
            strAttachedFileNameTotal = null;
            return strFinalMD5Hash;
        }
        /// <summary>
        /// Builds the same text as GetCalendarHashCode and returns its SHA-1 hex, 40 uppercase
        /// characters. A null list is logged, the foreach throws, and null is returned, as in the
        /// MD5 version.
        /// </summary>
        internal string GetCalendarSHA1HashCode(SysMessagingItems.AppointmentItem p_objAppointmentItem, List<string> MD5PropertyList)
        {
            string strFinalMD5Hash = null;
            string strAttachedFileNameTotal = string.Empty;
            try
            {
                if (MD5PropertyList == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "GetCalendarHashCode: MD5PropertyList is null", "");
                }
                foreach (string MD5PropertyName in MD5PropertyList)
                {
                    try
                    {
                        string temp = MD5PropertyName.ToLower();
                        switch (temp)
                        {
                            case "attachmentsfilename":
                                {
                                    if (p_objAppointmentItem.Attachments != null)
                                    {
                                        for (int idx = 0; idx < p_objAppointmentItem.Attachments.Count; idx++)
                                        {
                                            strAttachedFileNameTotal = strAttachedFileNameTotal + ((SysMessagingItems.Attachment)p_objAppointmentItem.Attachments[idx]).FileName;
                                        }
                                        if (!string.IsNullOrEmpty(strAttachedFileNameTotal))
                                        {
                                            strFinalMD5Hash = strFinalMD5Hash + strAttachedFileNameTotal;
                                        }
                                        strAttachedFileNameTotal = null;
                                    }
                                    break;
                                }
                            case "attachmentcount":
                                {
                                    if (p_objAppointmentItem.Attachments != null && p_objAppointmentItem.Attachments.Count > 0)
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.Attachments.Count;
                                    break;
                                }
                            case "body":
                                {
                                    if (!string.IsNullOrEmpty(p_objAppointmentItem.HTMLBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.HTMLBody;
                                    }

                                    else if (!string.IsNullOrEmpty(p_objAppointmentItem.RTFBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.RTFBody;
                                    }
                                    else if (!string.IsNullOrEmpty(p_objAppointmentItem.Body))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.Body;
                                    }

                                    break;
                                }
                            default:
                                {
                                    try
                                    {
                                        Type tMessageType = p_objAppointmentItem.GetType();
                                        if (tMessageType.GetProperty(MD5PropertyName) != null)
                                        {
                                            string strTempValue = Convert.ToString(tMessageType.GetProperty(MD5PropertyName).GetValue(p_objAppointmentItem, null));
                                            if (!string.IsNullOrEmpty(strTempValue))
                                            {
                                                strFinalMD5Hash = strFinalMD5Hash + strTempValue;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.LogError("HashCodeCalculator", "getCalendarHashCode: While reading property in default case : property is :" + MD5PropertyName, ex);
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("HashCodeCalculator", "getCalendarHashCode in For each ", ex);
                    }
                }
                // As with the MD5 version, empty composed text returns an empty string rather than
                // the SHA-1 of empty input.
                strFinalMD5Hash = CreateSHA1Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getCalendarHashCode in main", ex);
            }
            strAttachedFileNameTotal = null;
            return strFinalMD5Hash;
        }
        /// <summary>
        /// Third member of the calendar group: the same property-list text, finished with
        /// CreateSHA256Hash, giving 64 uppercase hex characters, or "" when nothing was collected.
        /// </summary>
        internal string GetCalendarSHA256HashCode(SysMessagingItems.AppointmentItem p_objAppointmentItem, List<string> MD5PropertyList)
        {
            string strFinalMD5Hash = null;
            string strAttachedFileNameTotal = string.Empty;
            try
            {
                if (MD5PropertyList == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "GetCalendarHashCode: MD5PropertyList is null", "");
                }
                foreach (string MD5PropertyName in MD5PropertyList)
                {
                    try
                    {
                        string temp = MD5PropertyName.ToLower();
                        switch (temp)
                        {
                            case "attachmentsfilename":
                                {
                                    if (p_objAppointmentItem.Attachments != null)
                                    {
                                        for (int idx = 0; idx < p_objAppointmentItem.Attachments.Count; idx++)
                                        {
                                            strAttachedFileNameTotal = strAttachedFileNameTotal + ((SysMessagingItems.Attachment)p_objAppointmentItem.Attachments[idx]).FileName;
                                        }
                                        if (!string.IsNullOrEmpty(strAttachedFileNameTotal))
                                        {
                                            strFinalMD5Hash = strFinalMD5Hash + strAttachedFileNameTotal;
                                        }
                                        strAttachedFileNameTotal = null;
                                    }
                                    break;
                                }
                            case "attachmentcount":
                                {
                                    if (p_objAppointmentItem.Attachments != null && p_objAppointmentItem.Attachments.Count > 0)
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.Attachments.Count;
                                    break;
                                }
                            case "body":
                                {
                                    if (!string.IsNullOrEmpty(p_objAppointmentItem.HTMLBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.HTMLBody;
                                    }

                                    else if (!string.IsNullOrEmpty(p_objAppointmentItem.RTFBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.RTFBody;
                                    }
                                    else if (!string.IsNullOrEmpty(p_objAppointmentItem.Body))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objAppointmentItem.Body;
                                    }

                                    break;
                                }
                            default:
                                {
                                    try
                                    {
                                        Type tMessageType = p_objAppointmentItem.GetType();
                                        if (tMessageType.GetProperty(MD5PropertyName) != null)
                                        {
                                            string strTempValue = Convert.ToString(tMessageType.GetProperty(MD5PropertyName).GetValue(p_objAppointmentItem, null));
                                            if (!string.IsNullOrEmpty(strTempValue))
                                            {
                                                strFinalMD5Hash = strFinalMD5Hash + strTempValue;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.LogError("HashCodeCalculator", "getCalendarHash256Code: While reading property in default case : property is :" + MD5PropertyName, ex);
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("HashCodeCalculator", "getCalendarHash256Code in For each ", ex);
                    }
                }
                strFinalMD5Hash = CreateSHA256Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getCalendarHash256Code in main", ex);
            }
            strAttachedFileNameTotal = null;
            return strFinalMD5Hash;
        }
        /// <summary>
        /// Document version of the property-list scheme. It has no special keys, so every name,
        /// including body or attachmentcount, is looked up only as a property of
        /// MetaDataProperties. Values are joined in list order without separators and returned as
        /// MD5 hex; a null list is logged and null is returned.
        /// </summary>
        internal string GetDocumentHashCode(SysMessagingItems.MetaDataProperties p_objMetaDataProperties, List<string> MD5PropertyList)
        {
            string strFinalMD5Hash = null;
            try
            {
                if (MD5PropertyList == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "getDocumentHashCode: MD5PropertyList is null", "");
                }
                foreach (string MD5PropertyName in MD5PropertyList)
                {
                    try
                    {
                        try
                        {
                            // A null name makes GetProperty throw ArgumentNullException; the inner
                            // catch logs any lookup or getter failure, and the loop moves on to
                            // the next name.
                            Type tMessageType = p_objMetaDataProperties.GetType();
                            if (tMessageType.GetProperty(MD5PropertyName) != null)
                            {
                                string strTempValue = Convert.ToString(tMessageType.GetProperty(MD5PropertyName).GetValue(p_objMetaDataProperties, null));
                                if (!string.IsNullOrEmpty(strTempValue))
                                {
                                    strFinalMD5Hash = strFinalMD5Hash + strTempValue;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError("HashCodeCalculator", "getDocumentHashCode : While reading property in default case : property is :" + MD5PropertyName, ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("HashCodeCalculator", "getDocumentHashCode  in For each ", ex);
                    }
                }
                strFinalMD5Hash = createMD5Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getDocumentHashCode in main", ex);
            }
            return strFinalMD5Hash;
        }

        /// <summary>
        /// Fixed-field mail digest. Sender, subject, normalized received time, AttachmentCount and
        /// the dash-joined attachment names are joined with commas. The MD5 hex of the trimmed body
        /// is appended, and the MD5 of the whole string is returned. Example: subject "it's" with
        /// attachments a, b and c gives "&lt;sender&gt;,it''s,&lt;time&gt;,3,a-b-c" followed by the
        /// body digest. On an exception, whatever strFinalMD5Hash holds at that point is returned:
        /// empty, or the composed text before the final hashing.
        /// </summary>
        internal string getMailHashCode(SysMessagingItems.Mail p_objMail)
        {
            string strSubject = string.Empty;
            string strEmailSenderAddress = string.Empty;
            string strReceivedDate = null;
            string strAttachPathsTotal = string.Empty;
            string strBodyText = string.Empty;
            string strFinalMD5Hash = string.Empty;

            try
            {
                // IsNullOrEmpty guards the Trim and Replace calls that follow, so a missing
                // subject simply becomes an empty field.
                if (string.IsNullOrEmpty(p_objMail.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objMail.Subject;
                    strSubject = strSubject.Trim();
                    // Single quotes are doubled, as in SQL string literals. The doubled form is
                    // what gets hashed, so altering this escaping changes every digest this method
                    // produces.
                    strSubject = strSubject.Replace("'", "''");
                }

                if (string.IsNullOrEmpty(p_objMail.SenderEmailAddress))
                {
                    strEmailSenderAddress = "";
                }
                else
                {
                    strEmailSenderAddress = p_objMail.SenderEmailAddress;
                    strEmailSenderAddress = strEmailSenderAddress.Replace("'", "''");
                }

                strReceivedDate = p_objMail.ReceivedDateTime.ToString();



                // Normalizes the received time through createDateTime, whose arguments run day,
                // month, second, minute, hour, year; swapping any two of them changes the digest.
                // A time with zero seconds and a non-zero minute is shifted back one minute:
                // 10:15:00 becomes "10:14:00", while 10:15:01 stays "10:15:01".
                strReceivedDate = createDateTime(p_objMail.ReceivedDateTime.Day, p_objMail.ReceivedDateTime.Month, p_objMail.ReceivedDateTime.Second, p_objMail.ReceivedDateTime.Minute, p_objMail.ReceivedDateTime.Hour, p_objMail.ReceivedDateTime.Year);

                if (p_objMail.Attachments != null)
                {
                    for (int iCount = 0; iCount < p_objMail.Attachments.Count; iCount++)
                    {
                        // Each name is followed by "-", and the TrimEnd below strips the last one,
                        // so a.txt and b.txt give "a.txt-b.txt". TrimEnd removes every trailing
                        // dash, so a final name that itself ends in dashes loses them too.
                        strAttachPathsTotal = strAttachPathsTotal + ((SysMessagingItems.Attachment)p_objMail.Attachments[iCount]).FileName + "-";
                    }
                }

                strAttachPathsTotal = strAttachPathsTotal.TrimEnd(new char[] { '-' });
                // AttachmentCount comes from the mail's property, not from Attachments.Count, and
                // only that value enters the hash. Empty fields keep their commas, which holds
                // every field in a fixed position: a mail with no subject gives
                // "<sender>,,<time>,...".
                strFinalMD5Hash = strEmailSenderAddress.Trim() + "," + strSubject.Trim() + "," + strReceivedDate.Trim() + "," + p_objMail.AttachmentCount + "," + strAttachPathsTotal.Trim();

                // The body is chosen by a null check, not by emptiness: an empty HTMLBody still
                // wins over Body, and since createMD5Hash returns "" for an empty string, such a
                // mail appends nothing for its body. The order is HTMLBody, Body, RTFBody,
                // BodyPrefix, which differs from the list-based method, where RTFBody comes before
                // Body.
                if (p_objMail.HTMLBody != null)
                {
                    strBodyText = p_objMail.HTMLBody.Trim();
                    // The body is reduced to its MD5 hex before it is appended, so any body adds
                    // exactly 32 characters to the outer input.
                    strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                    strBodyText = null;
                }
                else
                {
                    if (p_objMail.Body != null)
                    {
                        strBodyText = p_objMail.Body.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                    else if (p_objMail.RTFBody != null)
                    {
                        strBodyText = p_objMail.RTFBody.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                    else if (p_objMail.BodyPrefix != null)
                    {
                        strBodyText = p_objMail.BodyPrefix.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                }
                // The outer digest covers the header fields plus the body digest, and this MD5 is
                // the value returned.
                strFinalMD5Hash = createMD5Hash(strFinalMD5Hash);

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode", ex);
            }
            finally
            {
                strSubject = null;
                strEmailSenderAddress = null;
                strReceivedDate = null;
                strAttachPathsTotal = null;
                strBodyText = null;
            }
            return strFinalMD5Hash;
        }
        /// <summary>
        /// Fixed-field appointment digest. An empty leading field, subject, location, normalized
        /// start and end, AttachmentCount and the dash-joined attachment names are joined with
        /// commas. The MD5 hex of the trimmed body is appended, and the whole string is hashed with
        /// MD5. Example: subject "Plan", location "Room 1" and attachments x and y give ",Plan,Room
        /// 1,&lt;start&gt;,&lt;end&gt;,2,x-y" before the body digest.
        /// </summary>
        internal string GetAppointmentHashCode(SysMessagingItems.AppointmentItem p_objAppintmentItem)
        {
            string strSubject = string.Empty;
            string strOrganizer = string.Empty;
            string strLocation = string.Empty;
            string strAttachPathsTotal = string.Empty;
            string strStartTime = null;
            string strEndDate = null;
            string strBodyText = string.Empty;
            string strFinalMD5Hash = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(p_objAppintmentItem.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objAppintmentItem.Subject;
                    strSubject = strSubject.Trim();
                    strSubject = strSubject.Replace("'", "''");
                }

                if (string.IsNullOrEmpty(p_objAppintmentItem.Location))
                {
                    strLocation = "";
                }
                else
                {
                    strLocation = p_objAppintmentItem.Location;
                    strLocation = strLocation.Trim();
                    // Location gets the same trim and quote doubling as the subject, so "Room 'A'"
                    // becomes "Room ''A''".
                    strLocation = strLocation.Replace("'", "''");
                }

                strStartTime = p_objAppintmentItem.Start.ToString();
                // Start and End both go through createDateTime, so each loses a minute when its
                // seconds are zero and its minute is not. A meeting from 09:30:00 to 10:45:00 is
                // recorded as "09:29:00" and "10:44:00", while a start at 09:00:00 stays
                // "09:00:00" because minute zero is not decremented.
                strStartTime = createDateTime(p_objAppintmentItem.Start.Day, p_objAppintmentItem.Start.Month, p_objAppintmentItem.Start.Second, p_objAppintmentItem.Start.Minute, p_objAppintmentItem.Start.Hour, p_objAppintmentItem.Start.Year);

                strEndDate = p_objAppintmentItem.End.ToString();
                strEndDate = createDateTime(p_objAppintmentItem.End.Day, p_objAppintmentItem.End.Month, p_objAppintmentItem.End.Second, p_objAppintmentItem.End.Minute, p_objAppintmentItem.End.Hour, p_objAppintmentItem.End.Year);

                if (p_objAppintmentItem.Attachments != null)
                {
                    for (int iCount = 0; iCount < p_objAppintmentItem.Attachments.Count; iCount++)
                    {
                        strAttachPathsTotal = strAttachPathsTotal + ((SysMessagingItems.Attachment)p_objAppintmentItem.Attachments[iCount]).FileName + "-";
                    }
                }

                strAttachPathsTotal = strAttachPathsTotal.TrimEnd(new char[] { '-' });

                //After investigating this, the Hash code is also dependent upon Attachment count.
                //so when an GenericMessageItem is converted from Calender, the header will change
                //and this will cause change in set of EmailAppointment Item (old & new) ,sent to write.
                strFinalMD5Hash = strOrganizer.Trim() + "," + strSubject.Trim() + "," + strLocation.Trim() + "," + strStartTime.Trim() + "," + strEndDate.Trim() + "," + p_objAppintmentItem.AttachmentCount + "," + strAttachPathsTotal.Trim();

                // The body is chosen by null check in the order HTMLBody, Body, RTFBody;
                // BodyPrefix is not used for appointments.
                if (p_objAppintmentItem.HTMLBody != null)
                {
                    strBodyText = p_objAppintmentItem.HTMLBody.Trim();
                    strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                    strBodyText = null;
                }
                else
                {
                    if (p_objAppintmentItem.Body != null)
                    {
                        strBodyText = p_objAppintmentItem.Body.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                    else if (p_objAppintmentItem.RTFBody != null)
                    {
                        strBodyText = p_objAppintmentItem.RTFBody.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                }
                // MD5 over the header and the 32-character body digest; this value is returned.
                strFinalMD5Hash = createMD5Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "GetAppointmentHashCode", ex);
            }

            return strFinalMD5Hash;
        }
        /// <summary>
        /// Fixed-field document digest: GetBasicProperty composes the name, size and three
        /// normalized timestamps, and this method returns the MD5 hex of that text. If
        /// GetBasicProperty fails it returns "", which createMD5Hash turns into "" as well.
        /// </summary>
        internal string GetDocumentHashCode(SysMessagingItems.MetaDataProperties p_objMetaDataProperties)
        {
            string strFinalMD5Hash = string.Empty;
            try
            {
                strFinalMD5Hash = GetBasicProperty(p_objMetaDataProperties);
                strFinalMD5Hash = createMD5Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "GetDocumentHashCode", ex);
            }

            return strFinalMD5Hash;
        }
        /// <summary>
        /// Composes "name,size,created,modified,accessed" from the metadata, doubling single quotes
        /// in the name and size text and formatting each timestamp with createDateTime. The MD5,
        /// SHA-1 and SHA-256 document methods all call it, so all three digest exactly the same
        /// text. On an exception it logs and returns "", because the result is assigned only at the
        /// very end.
        /// </summary>
        private string GetBasicProperty(SysMessagingItems.MetaDataProperties p_objMetaDataProperties)
        {
            string strSubject = string.Empty;
            string strFileSize = string.Empty;
            string strCreationDateTime = null;
            string strLastModifiedDateTime = null;
            string strLastCessTime = null;
            string strBasicProperty = "";
            try
            {
                if (string.IsNullOrEmpty(p_objMetaDataProperties.FileName))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objMetaDataProperties.FileName;
                    strSubject = strSubject.Trim();
                    strSubject = strSubject.Replace("'", "''");
                }
                // Size + "" turns the value into text; a null value becomes "" and takes the empty
                // branch, leaving the size field empty with its comma still in place.
                if (string.IsNullOrEmpty(p_objMetaDataProperties.Size + ""))
                {
                    strFileSize = "";
                }
                else
                {
                    strFileSize = p_objMetaDataProperties.Size + "";
                    strFileSize = strFileSize.Trim();
                    strFileSize = strFileSize.Replace("'", "''");
                }
                strCreationDateTime = p_objMetaDataProperties.CreationDate.ToString();
                // Each timestamp passes through createDateTime, so a time with zero seconds and a
                // non-zero minute is recorded one minute earlier: 14:20:00 becomes "14:19:00".
                strCreationDateTime = createDateTime(p_objMetaDataProperties.CreationDate.Day, p_objMetaDataProperties.CreationDate.Month, p_objMetaDataProperties.CreationDate.Second, p_objMetaDataProperties.CreationDate.Minute, p_objMetaDataProperties.CreationDate.Hour, p_objMetaDataProperties.CreationDate.Year);

                strLastModifiedDateTime = p_objMetaDataProperties.LastModifiedDate.ToString();
                strLastModifiedDateTime = createDateTime(p_objMetaDataProperties.LastModifiedDate.Day, p_objMetaDataProperties.LastModifiedDate.Month, p_objMetaDataProperties.LastModifiedDate.Second, p_objMetaDataProperties.LastModifiedDate.Minute, p_objMetaDataProperties.LastModifiedDate.Hour, p_objMetaDataProperties.LastModifiedDate.Year);

                strLastCessTime = p_objMetaDataProperties.LastAccessTimeDate.ToString();
                // The last-access timestamp is part of the text, so two metadata records that
                // differ only in LastAccessTimeDate digest differently.
                strLastCessTime = createDateTime(p_objMetaDataProperties.LastAccessTimeDate.Day, p_objMetaDataProperties.LastAccessTimeDate.Month, p_objMetaDataProperties.LastAccessTimeDate.Second, p_objMetaDataProperties.LastAccessTimeDate.Minute, p_objMetaDataProperties.LastAccessTimeDate.Hour, p_objMetaDataProperties.LastAccessTimeDate.Year);

                // strLastCessTime is appended without Trim, which gives the same text, since
                // createDateTime output has no leading or trailing spaces.
                strBasicProperty = strSubject.Trim() + "," + strFileSize.Trim() + "," + strCreationDateTime.Trim() + "," + strLastModifiedDateTime.Trim() + "," + strLastCessTime;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "GetBasicProperty", ex);
            }
            return strBasicProperty;
        }
        /// <summary>
        /// Composes the same text as GetAppointmentHashCode, but both the appended body digest and
        /// the final digest use SHA-1. The body therefore adds 40 hex characters instead of 32, and
        /// the result is 40 uppercase hex characters.
        /// </summary>
        internal string GetAppointmentSHA1HashCode(SysMessagingItems.AppointmentItem p_objAppintmentItem)
        {
            string strSubject = string.Empty;
            string strOrganizer = string.Empty;
            string strLocation = string.Empty;
            string strAttachPathsTotal = string.Empty;
            string strStartTime = null;
            string strEndDate = null;
            string strBodyText = string.Empty;
            string strFinalMD5Hash = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(p_objAppintmentItem.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objAppintmentItem.Subject;
                    strSubject = strSubject.Trim();
                    strSubject = strSubject.Replace("'", "''");
                }

                if (string.IsNullOrEmpty(p_objAppintmentItem.Location))
                {
                    strLocation = "";
                }
                else
                {
                    strLocation = p_objAppintmentItem.Location;
                    strLocation = strLocation.Trim();
                    strLocation = strLocation.Replace("'", "''");
                }

                strStartTime = p_objAppintmentItem.Start.ToString();
                strStartTime = createDateTime(p_objAppintmentItem.Start.Day, p_objAppintmentItem.Start.Month, p_objAppintmentItem.Start.Second, p_objAppintmentItem.Start.Minute, p_objAppintmentItem.Start.Hour, p_objAppintmentItem.Start.Year);

                strEndDate = p_objAppintmentItem.End.ToString();
                strEndDate = createDateTime(p_objAppintmentItem.End.Day, p_objAppintmentItem.End.Month, p_objAppintmentItem.End.Second, p_objAppintmentItem.End.Minute, p_objAppintmentItem.End.Hour, p_objAppintmentItem.End.Year);

                if (p_objAppintmentItem.Attachments != null)
                {
                    for (int iCount = 0; iCount < p_objAppintmentItem.Attachments.Count; iCount++)
                    {
                        strAttachPathsTotal = strAttachPathsTotal + ((SysMessagingItems.Attachment)p_objAppintmentItem.Attachments[iCount]).FileName + "-";
                    }
                }

                strAttachPathsTotal = strAttachPathsTotal.TrimEnd(new char[] { '-' });

                //After investigating this, the Hash code is also dependent upon Attachment count.
                //so when an GenericMessageItem is converted from Calender, the header will change
                //and this will cause change in set of EmailAppointment Item (old & new) ,sent to write.
                strFinalMD5Hash = strOrganizer.Trim() + "," + strSubject.Trim() + "," + strLocation.Trim() + "," + strStartTime.Trim() + "," + strEndDate.Trim() + "," + p_objAppintmentItem.AttachmentCount + "," + strAttachPathsTotal.Trim();

                if (p_objAppintmentItem.HTMLBody != null)
                {
                    strBodyText = p_objAppintmentItem.HTMLBody.Trim();
                    strFinalMD5Hash = strFinalMD5Hash + CreateSHA1Hash(strBodyText);
                    strBodyText = null;
                }
                else
                {
                    if (p_objAppintmentItem.Body != null)
                    {
                        strBodyText = p_objAppintmentItem.Body.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + CreateSHA1Hash(strBodyText);
                        strBodyText = null;
                    }
                    else if (p_objAppintmentItem.RTFBody != null)
                    {
                        strBodyText = p_objAppintmentItem.RTFBody.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + CreateSHA1Hash(strBodyText);
                        strBodyText = null;
                    }
                }
                strFinalMD5Hash = CreateSHA1Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "GetAppointmentSHA1HashCode", ex);
            }

            return strFinalMD5Hash;
        }
        /// <summary>
        /// Composes the same fields as the other two appointment methods. The body is reduced with
        /// CreateSHA1Hash, adding a 40-character piece, and only the final step uses
        /// CreateSHA256Hash, which returns 64 uppercase hex characters. The stored values therefore
        /// depend on the SHA-1 of the body, and changing either call changes every value this
        /// method produces.
        /// </summary>
        internal string GetAppointmentSHA256HashCode(SysMessagingItems.AppointmentItem p_objAppintmentItem)
        {
            string strSubject = string.Empty;
            string strOrganizer = string.Empty;
            string strLocation = string.Empty;
            string strAttachPathsTotal = string.Empty;
            string strStartTime = null;
            string strEndDate = null;
            string strBodyText = string.Empty;
            string strFinalMD5Hash = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(p_objAppintmentItem.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objAppintmentItem.Subject;
                    strSubject = strSubject.Trim();
                    strSubject = strSubject.Replace("'", "''");
                }

                if (string.IsNullOrEmpty(p_objAppintmentItem.Location))
                {
                    strLocation = "";
                }
                else
                {
                    strLocation = p_objAppintmentItem.Location;
                    strLocation = strLocation.Trim();
                    strLocation = strLocation.Replace("'", "''");
                }

                strStartTime = p_objAppintmentItem.Start.ToString();
                strStartTime = createDateTime(p_objAppintmentItem.Start.Day, p_objAppintmentItem.Start.Month, p_objAppintmentItem.Start.Second, p_objAppintmentItem.Start.Minute, p_objAppintmentItem.Start.Hour, p_objAppintmentItem.Start.Year);

                strEndDate = p_objAppintmentItem.End.ToString();
                strEndDate = createDateTime(p_objAppintmentItem.End.Day, p_objAppintmentItem.End.Month, p_objAppintmentItem.End.Second, p_objAppintmentItem.End.Minute, p_objAppintmentItem.End.Hour, p_objAppintmentItem.End.Year);

                if (p_objAppintmentItem.Attachments != null)
                {
                    for (int iCount = 0; iCount < p_objAppintmentItem.Attachments.Count; iCount++)
                    {
                        strAttachPathsTotal = strAttachPathsTotal + ((SysMessagingItems.Attachment)p_objAppintmentItem.Attachments[iCount]).FileName + "-";
                    }
                }

                strAttachPathsTotal = strAttachPathsTotal.TrimEnd(new char[] { '-' });

                //After investigating this, the Hash code is also dependent upon Attachment count.
                //so when an GenericMessageItem is converted from Calender, the header will change
                //and this will cause change in set of EmailAppointment Item (old & new) ,sent to write.
                strFinalMD5Hash = strOrganizer.Trim() + "," + strSubject.Trim() + "," + strLocation.Trim() + "," + strStartTime.Trim() + "," + strEndDate.Trim() + "," + p_objAppintmentItem.AttachmentCount + "," + strAttachPathsTotal.Trim();

                if (p_objAppintmentItem.HTMLBody != null)
                {
                    strBodyText = p_objAppintmentItem.HTMLBody.Trim();
                    // The body piece comes from CreateSHA1Hash, the same helper
                    // GetAppointmentSHA1HashCode uses, so the text hashed here with SHA-256 equals
                    // the text that method hashes with SHA-1.
                    strFinalMD5Hash = strFinalMD5Hash + CreateSHA1Hash(strBodyText);
                    strBodyText = null;
                }
                else
                {
                    if (p_objAppintmentItem.Body != null)
                    {
                        strBodyText = p_objAppintmentItem.Body.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + CreateSHA1Hash(strBodyText);
                        strBodyText = null;
                    }
                    else if (p_objAppintmentItem.RTFBody != null)
                    {
                        strBodyText = p_objAppintmentItem.RTFBody.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + CreateSHA1Hash(strBodyText);
                        strBodyText = null;
                    }
                }
                strFinalMD5Hash = CreateSHA256Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "GetAppointmentSHA256HashCode", ex);
            }

            return strFinalMD5Hash;
        }

        /// <summary>
        /// Property-list mail digest finished with SHA-1. The text follows the same rules as the
        /// list-based getMailHashCode, so for the same non-null list both hash identical input. A
        /// null p_objMail is logged here, then every entry throws inside the loop and each is
        /// logged, so the result is "".
        /// </summary>
        internal string getMailSHA1HashCode(SysMessagingItems.Mail p_objMail, List<string> MD5PropertyList)
        {
            string strFinalMD5Hash = null;
            string strAttachedFileNameTotal = string.Empty;
            try
            {
                if (MD5PropertyList == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "getMailHash256Code: MD5PropertyList is null", "");
                }
                if (p_objMail == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "getMailHash256Code: p_objMail is null", "");
                }
                foreach (string MD5PropertyName in MD5PropertyList)
                {
                    try
                    {
                        // Skipping null entries means a list containing null digests the same as
                        // the list without it; the MD5 version reaches the same text by logging
                        // the exception ToLower throws.
                        if (MD5PropertyName == null)
                        {
                            continue;
                        }
                        string temp = MD5PropertyName.ToLower();
                        switch (temp)
                        {
                            case "attachmentsfilename":
                                {
                                    if (p_objMail.Attachments != null)
                                    {
                                        for (int idx = 0; idx < p_objMail.Attachments.Count; idx++)
                                        {
                                            strAttachedFileNameTotal = strAttachedFileNameTotal + ((SysMessagingItems.Attachment)p_objMail.Attachments[idx]).FileName;
                                        }
                                        if (!string.IsNullOrEmpty(strAttachedFileNameTotal))
                                        {
                                            strFinalMD5Hash = strFinalMD5Hash + strAttachedFileNameTotal;
                                        }
                                        strAttachedFileNameTotal = null;
                                    }
                                    break;
                                }
                            case "attachmentcount":
                                {
                                    if (p_objMail.Attachments != null && p_objMail.Attachments.Count > 0)
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.Attachments.Count;

                                    break;
                                }
                            case "body":
                                {
                                    if (!string.IsNullOrEmpty(p_objMail.HTMLBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.HTMLBody;
                                    }
                                    else if (p_objMail.ByteArrHtmlBody != null && p_objMail.ByteArrHtmlBody.Length > 0)
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + Encoding.UTF8.GetString(p_objMail.ByteArrHtmlBody);
                                    }
                                    else if (!string.IsNullOrEmpty(p_objMail.RTFBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.RTFBody;
                                    }
                                    else if (!string.IsNullOrEmpty(p_objMail.Body))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.Body;
                                    }
                                    else if (!string.IsNullOrEmpty(p_objMail.BodyPrefix))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.BodyPrefix;
                                    }
                                    break;
                                }
                            default:
                                {
                                    try
                                    {
                                        Type tMessageType = p_objMail.GetType();
                                        if (tMessageType.GetProperty(MD5PropertyName) != null)
                                        {
                                            string strTempValue = Convert.ToString(tMessageType.GetProperty(MD5PropertyName).GetValue(p_objMail, null));
                                            if (!string.IsNullOrEmpty(strTempValue))
                                            {
                                                strFinalMD5Hash = strFinalMD5Hash + strTempValue;
                                            }
                                        }
                                    }
                                    catch (Exception ex2)
                                    {
                                        m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode: While reading property in default case : property is :" + MD5PropertyName, ex2);
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode in For each ", ex);
                    }
                }
                strFinalMD5Hash = CreateSHA1Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getMailHash1Code in main", ex);
            }
            strAttachedFileNameTotal = null;
            return strFinalMD5Hash;
        }
        /// <summary>
        /// SHA-256 member of the list-based mail group, with the same null checks as
        /// getMailSHA1HashCode. It returns 64 uppercase hex characters, "" when nothing was
        /// collected, or null when the list itself is null.
        /// </summary>
        internal string getMailSHA256HashCode(SysMessagingItems.Mail p_objMail, List<string> MD5PropertyList)
        {
            string strFinalMD5Hash = null;
            string strAttachedFileNameTotal = string.Empty;
            try
            {
                if (MD5PropertyList == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "getMailHash256Code: MD5PropertyList is null", "");
                }
                if (p_objMail == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "getMailHash256Code: p_objMail is null", "");
                }
                foreach (string MD5PropertyName in MD5PropertyList)
                {
                    try
                    {
                        if (MD5PropertyName == null)
                        {
                            continue;
                        }
                        string temp = MD5PropertyName.ToLower();
                        switch (temp)
                        {
                            case "attachmentsfilename":
                                {
                                    if (p_objMail.Attachments != null)
                                    {
                                        for (int idx = 0; idx < p_objMail.Attachments.Count; idx++)
                                        {
                                            strAttachedFileNameTotal = strAttachedFileNameTotal + ((SysMessagingItems.Attachment)p_objMail.Attachments[idx]).FileName;
                                        }
                                        if (!string.IsNullOrEmpty(strAttachedFileNameTotal))
                                        {
                                            strFinalMD5Hash = strFinalMD5Hash + strAttachedFileNameTotal;
                                        }
                                        strAttachedFileNameTotal = null;
                                    }
                                    break;
                                }
                            case "attachmentcount":
                                {
                                    if (p_objMail.Attachments != null && p_objMail.Attachments.Count > 0)
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.Attachments.Count;

                                    break;
                                }
                            case "body":
                                {
                                    if (!string.IsNullOrEmpty(p_objMail.HTMLBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.HTMLBody;
                                    }
                                    else if (p_objMail.ByteArrHtmlBody != null && p_objMail.ByteArrHtmlBody.Length > 0)
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + Encoding.UTF8.GetString(p_objMail.ByteArrHtmlBody);
                                    }
                                    else if (!string.IsNullOrEmpty(p_objMail.RTFBody))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.RTFBody;
                                    }
                                    else if (!string.IsNullOrEmpty(p_objMail.Body))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.Body;
                                    }
                                    else if (!string.IsNullOrEmpty(p_objMail.BodyPrefix))
                                    {
                                        strFinalMD5Hash = strFinalMD5Hash + p_objMail.BodyPrefix;
                                    }
                                    break;
                                }
                            default:
                                {
                                    try
                                    {
                                        Type tMessageType = p_objMail.GetType();
                                        if (tMessageType.GetProperty(MD5PropertyName) != null)
                                        {
                                            string strTempValue = Convert.ToString(tMessageType.GetProperty(MD5PropertyName).GetValue(p_objMail, null));
                                            if (!string.IsNullOrEmpty(strTempValue))
                                            {
                                                strFinalMD5Hash = strFinalMD5Hash + strTempValue;
                                            }
                                        }
                                    }
                                    catch (Exception ex2)
                                    {
                                        m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode: While reading property in default case : property is :" + MD5PropertyName, ex2);
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode in For each ", ex);
                    }
                }
                strFinalMD5Hash = CreateSHA256Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getMailHash256Code in main", ex);
            }
            strAttachedFileNameTotal = null;
            return strFinalMD5Hash;
        }
        /// <summary>
        /// Reflection-only document digest like the list-based GetDocumentHashCode, finished with
        /// SHA-1; the same list and metadata produce the same input text in both.
        /// </summary>
        internal string GetDocumentSHA1HashCode(SysMessagingItems.MetaDataProperties p_objMetaDataProperties, List<string> MD5PropertyList)
        {
            string strFinalMD5Hash = null;
            try
            {
                if (MD5PropertyList == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA1HashCode  : MD5PropertyList is null", "");
                }
                foreach (string MD5PropertyName in MD5PropertyList)
                {
                    try
                    {
                        try
                        {
                            Type tMessageType = p_objMetaDataProperties.GetType();
                            if (tMessageType.GetProperty(MD5PropertyName) != null)
                            {
                                string strTempValue = Convert.ToString(tMessageType.GetProperty(MD5PropertyName).GetValue(p_objMetaDataProperties, null));
                                if (!string.IsNullOrEmpty(strTempValue))
                                {
                                    strFinalMD5Hash = strFinalMD5Hash + strTempValue;
                                }
                            }
                        }
                        catch (Exception ex2)
                        {
                            m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA1HashCode : While reading property in default case : property is :" + MD5PropertyName, ex2);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA1HashCode in For each ", ex);
                    }
                }
                strFinalMD5Hash = CreateSHA1Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA1HashCode in main", ex);
            }
            return strFinalMD5Hash;
        }
        /// <summary>
        /// Same reflection-only text as the other list-based document methods, returned as
        /// 64-character SHA-256 hex, or null after logging when the list is null.
        /// </summary>
        internal string GetDocumentSHA256HashCode(SysMessagingItems.MetaDataProperties p_objMetaDataProperties, List<string> MD5PropertyList)
        {
            string strFinalMD5Hash = null;
            try
            {
                if (MD5PropertyList == null)
                {
                    m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA256HashCode  : MD5PropertyList is null", "");
                }
                foreach (string MD5PropertyName in MD5PropertyList)
                {
                    try
                    {
                        try
                        {
                            Type tMessageType = p_objMetaDataProperties.GetType();
                            if (tMessageType.GetProperty(MD5PropertyName) != null)
                            {
                                string strTempValue = Convert.ToString(tMessageType.GetProperty(MD5PropertyName).GetValue(p_objMetaDataProperties, null));
                                if (!string.IsNullOrEmpty(strTempValue))
                                {
                                    strFinalMD5Hash = strFinalMD5Hash + strTempValue;
                                }
                            }
                        }
                        catch (Exception ex2)
                        {
                            m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA256HashCode : While reading property in default case : property is :" + MD5PropertyName, ex2);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA256HashCode in For each ", ex);
                    }
                }
                strFinalMD5Hash = CreateSHA256Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA256HashCode in main", ex);
            }
            return strFinalMD5Hash;
        }
        /// <summary>
        /// Fixed-field mail digest with the same composed header as getMailHashCode(Mail). The body
        /// piece is still the MD5 hex of the trimmed body, and only the final step uses SHA-1, so
        /// the input to CreateSHA1Hash is exactly the input that getMailHashCode(Mail) passes to
        /// createMD5Hash.
        /// </summary>
        internal string getMailSHA1HashCode(SysMessagingItems.Mail p_objMail)
        {
            string strSubject = string.Empty;
            string strEmailSenderAddress = string.Empty;
            string strReceivedDate = null;
            string strAttachPathsTotal = string.Empty;
            string strBodyText = string.Empty;
            string strFinalMD5Hash = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(p_objMail.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objMail.Subject;
                    strSubject = strSubject.Trim();
                    strSubject = strSubject.Replace("'", "''");
                }

                if (string.IsNullOrEmpty(p_objMail.SenderEmailAddress))
                {
                    strEmailSenderAddress = "";
                }
                else
                {
                    strEmailSenderAddress = p_objMail.SenderEmailAddress;
                    strEmailSenderAddress = strEmailSenderAddress.Replace("'", "''");
                }

                strReceivedDate = p_objMail.ReceivedDateTime.ToString();



                strReceivedDate = createDateTime(p_objMail.ReceivedDateTime.Day, p_objMail.ReceivedDateTime.Month, p_objMail.ReceivedDateTime.Second, p_objMail.ReceivedDateTime.Minute, p_objMail.ReceivedDateTime.Hour, p_objMail.ReceivedDateTime.Year);

                if (p_objMail.Attachments != null)
                {
                    for (int iCount = 0; iCount < p_objMail.Attachments.Count; iCount++)
                    {
                        strAttachPathsTotal = strAttachPathsTotal + ((SysMessagingItems.Attachment)p_objMail.Attachments[iCount]).FileName + "-";
                    }
                }

                strAttachPathsTotal = strAttachPathsTotal.TrimEnd(new char[] { '-' });
                strFinalMD5Hash = strEmailSenderAddress.Trim() + "," + strSubject.Trim() + "," + strReceivedDate.Trim() + "," + p_objMail.AttachmentCount + "," + strAttachPathsTotal.Trim();

                if (p_objMail.HTMLBody != null)
                {
                    strBodyText = p_objMail.HTMLBody.Trim();
                    strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                    strBodyText = null;
                }
                else
                {
                    if (p_objMail.Body != null)
                    {
                        strBodyText = p_objMail.Body.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                    else if (p_objMail.RTFBody != null)
                    {
                        strBodyText = p_objMail.RTFBody.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                    else if (p_objMail.BodyPrefix != null)
                    {
                        strBodyText = p_objMail.BodyPrefix.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                }
                strFinalMD5Hash = CreateSHA1Hash(strFinalMD5Hash);

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode", ex);
            }
            finally
            {
                strSubject = null;
                strEmailSenderAddress = null;
                strReceivedDate = null;
                strAttachPathsTotal = null;
                strBodyText = null;
            }
            return strFinalMD5Hash;
        }
        /// <summary>
        /// Third fixed-field mail variant: its input is identical to that of the other two,
        /// including the MD5 body piece, and only the final CreateSHA256Hash differs.
        /// </summary>
        internal string getMailSHA256HashCode(SysMessagingItems.Mail p_objMail)
        {
            string strSubject = string.Empty;
            string strEmailSenderAddress = string.Empty;
            string strReceivedDate = null;
            string strAttachPathsTotal = string.Empty;
            string strBodyText = string.Empty;
            string strFinalMD5Hash = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(p_objMail.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objMail.Subject;
                    strSubject = strSubject.Trim();
                    strSubject = strSubject.Replace("'", "''");
                }

                if (string.IsNullOrEmpty(p_objMail.SenderEmailAddress))
                {
                    strEmailSenderAddress = "";
                }
                else
                {
                    strEmailSenderAddress = p_objMail.SenderEmailAddress;
                    strEmailSenderAddress = strEmailSenderAddress.Replace("'", "''");
                }

                strReceivedDate = p_objMail.ReceivedDateTime.ToString();

                strReceivedDate = createDateTime(p_objMail.ReceivedDateTime.Day, p_objMail.ReceivedDateTime.Month, p_objMail.ReceivedDateTime.Second, p_objMail.ReceivedDateTime.Minute, p_objMail.ReceivedDateTime.Hour, p_objMail.ReceivedDateTime.Year);

                if (p_objMail.Attachments != null)
                {
                    for (int iCount = 0; iCount < p_objMail.Attachments.Count; iCount++)
                    {
                        strAttachPathsTotal = strAttachPathsTotal + ((SysMessagingItems.Attachment)p_objMail.Attachments[iCount]).FileName + "-";
                    }
                }

                strAttachPathsTotal = strAttachPathsTotal.TrimEnd(new char[] { '-' });
                strFinalMD5Hash = strEmailSenderAddress.Trim() + "," + strSubject.Trim() + "," + strReceivedDate.Trim() + "," + p_objMail.AttachmentCount + "," + strAttachPathsTotal.Trim();

                if (p_objMail.HTMLBody != null)
                {
                    strBodyText = p_objMail.HTMLBody.Trim();
                    strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                    strBodyText = null;
                }
                else
                {
                    if (p_objMail.Body != null)
                    {
                        strBodyText = p_objMail.Body.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                    else if (p_objMail.RTFBody != null)
                    {
                        strBodyText = p_objMail.RTFBody.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                    else if (p_objMail.BodyPrefix != null)
                    {
                        strBodyText = p_objMail.BodyPrefix.Trim();
                        strFinalMD5Hash = strFinalMD5Hash + createMD5Hash(strBodyText);
                        strBodyText = null;
                    }
                }
                strFinalMD5Hash = CreateSHA256Hash(strFinalMD5Hash);

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getMailHashCode", ex);
            }
            finally
            {
                strSubject = null;
                strEmailSenderAddress = null;
                strReceivedDate = null;
                strAttachPathsTotal = null;
                strBodyText = null;
            }
            return strFinalMD5Hash;
        }
        /// <summary>
        /// GetBasicProperty text hashed with SHA-1; an exception there yields "" and so an empty
        /// digest, as in the MD5 and SHA-256 versions.
        /// </summary>
        internal string GetDocumentSHA1HashCode(SysMessagingItems.MetaDataProperties p_objMetaDataProperties)
        {
            string strFinalMD5Hash = string.Empty;
            try
            {
                strFinalMD5Hash = GetBasicProperty(p_objMetaDataProperties);
                strFinalMD5Hash = CreateSHA1Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA1HashCode", ex);
            }

            return strFinalMD5Hash;
        }
        /// <summary>
        /// GetBasicProperty text hashed with SHA-256, returning 64 uppercase hex characters, or ""
        /// when the composed text is empty.
        /// </summary>
        internal string GetDocumentSHA256HashCode(SysMessagingItems.MetaDataProperties p_objMetaDataProperties)
        {
            string strFinalMD5Hash = string.Empty;
            try
            {
                strFinalMD5Hash = GetBasicProperty(p_objMetaDataProperties);
                strFinalMD5Hash = CreateSHA256Hash(strFinalMD5Hash);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "GetDocumentSHA256HashCode", ex);
            }

            return strFinalMD5Hash;
        }


        /// <summary>
        /// Returns the comparison text "FullName,Email1Address,FileAs" without hashing it; each
        /// field has single quotes doubled and is trimmed when joined. Empty or null fields keep
        /// their commas, so a contact with only a name gives "&lt;name&gt;,,". strRevNote first
        /// holds the escaped FileAs and is then replaced by the joined text. If the contact object
        /// is null, the first property access throws and "" is returned.
        /// </summary>
        internal string getContactHashCode(SysMessagingItems.ContactItem p_objContact)
        {
            string strConName = "";
            string strConEmail = "";
            string strRevNote = "";
            try
            {
                if (string.IsNullOrEmpty(p_objContact.FullName))
                {
                    strConName = "";
                }
                else
                {
                    strConName = p_objContact.FullName;
                    strConName = strConName.Replace("'", "''");
                }
                if (string.IsNullOrEmpty(p_objContact.Email1Address))
                {
                    strConEmail = "";
                }
                else
                {
                    strConEmail = p_objContact.Email1Address;
                    strConEmail = strConEmail.Replace("'", "''");
                }
                if (string.IsNullOrEmpty(p_objContact.FileAs))
                {
                    strRevNote = "";
                }
                else
                {
                    strRevNote = p_objContact.FileAs;
                    strRevNote = strRevNote.Replace("'", "''");
                }
                // Trimming happens only here, after quote doubling; quotes are not whitespace, so
                // doing the steps in either order gives the same text.
                strRevNote = strConName.Trim() + ","
                                             + strConEmail.Trim() + ","
                                             + strRevNote.Trim();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getContactHashCode", ex);

            }
            return strRevNote;
        }
        /// <summary>
        /// Returns plain text "Location,Start,Subject" for an appointment, not a digest. Location
        /// has its quotes doubled but is not trimmed, so surrounding spaces stay in the text, while
        /// the subject is trimmed. Start is formatted by ANSIDateFormat to the exact second, unlike
        /// the createDateTime-based appointment methods, so a start of 09:30:00 appears as
        /// "09:30:00" here but as "09:29:00" there.
        /// </summary>
        internal string getCalenderHashCode(SysMessagingItems.AppointmentItem p_objCalender)
        {
            string strSubject = null;
            string strLocation = null;
            string strRevisionNote = "";
            try
            {

                if (string.IsNullOrEmpty(p_objCalender.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objCalender.Subject;
                    strSubject = strSubject.Trim();
                    strSubject = strSubject.Replace("'", "''");
                }

                if (string.IsNullOrEmpty(p_objCalender.Location))
                {
                    strLocation = "";
                }
                else
                {
                    strLocation = p_objCalender.Location;
                    strLocation = strLocation.Replace("'", "''");
                }

                // Start is used at full second precision, and passing false for OnlyDate keeps the
                // time part in the text.
                DateTime dR = p_objCalender.Start;
                string ANSStartDate = ANSIDateFormat(dR.Year, dR.Month, dR.Day, dR.Hour, dR.Minute, dR.Second, false);

                strRevisionNote = strLocation + "," + ANSStartDate + "," + strSubject.Trim();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getCalenderHashCode", ex);
            }
            return strRevisionNote;
        }
        /// <summary>
        /// Returns plain text "Subject,Type,Start" for a journal item. The subject has its quotes
        /// doubled, Type is used as it is, and both are trimmed when joined; Start is formatted to
        /// the second by ANSIDateFormat.
        /// </summary>
        internal string getJournalHashCode(SysMessagingItems.JournalItem p_objJournal)
        {
            string strSubject = "";
            string strChatType = "";
            string strRevNote = "";
            try
            {
                if (string.IsNullOrEmpty(p_objJournal.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objJournal.Subject;
                    strSubject = strSubject.Replace("'", "''");
                }
                if (string.IsNullOrEmpty(p_objJournal.Type))
                {
                    strChatType = "";
                }
                else
                {
                    strChatType = p_objJournal.Type;
                }

                DateTime dR = p_objJournal.Start;
                // AddSeconds(0.0) returns an equal DateTime, so journalItemStartDate carries the
                // same value as Start.
                DateTime journalItemStartDate = dR.AddSeconds(0.0);
                string ANSJournalItemStartDate = ANSIDateFormat(journalItemStartDate.Year, journalItemStartDate.Month, journalItemStartDate.Day, journalItemStartDate.Hour, journalItemStartDate.Minute, journalItemStartDate.Second, false);
                strRevNote = strSubject.Trim() + "," + strChatType.Trim() + "," + ANSJournalItemStartDate.Trim();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getJournalHashCode", ex);
            }
            return strRevNote;
        }
        /// <summary>
        /// Returns plain text "Subject,Categories,Owner,StartDate" for a task; only the subject has
        /// quotes doubled. Example: subject "Call", category "Work" and an empty owner give
        /// "Call,Work,,&lt;start&gt;".
        /// </summary>
        internal string getTaskHashCode(SysMessagingItems.TaskItem p_objTask)
        {
            string strTODO = "";
            string strTaskType = "";
            string strOwner = "";
            string strRevNote = "";
            try
            {
                if (string.IsNullOrEmpty(p_objTask.Subject))
                {
                    strTODO = "";
                }
                else
                {
                    strTODO = p_objTask.Subject;
                    strTODO = strTODO.Replace("'", "''");
                }
                if (string.IsNullOrEmpty(p_objTask.Categories))
                {
                    strTaskType = "";
                }
                else
                {
                    strTaskType = p_objTask.Categories;
                }
                if (string.IsNullOrEmpty(p_objTask.Owner))
                {
                    strOwner = "";
                }
                else
                {
                    strOwner = p_objTask.Owner;
                }
                // AddSeconds(0.0) leaves dt unchanged, and ANSIDateFormat then writes it to the
                // second with no zero-second adjustment.
                DateTime dt = p_objTask.StartDate;
                dt = dt.AddSeconds(0.0);
                string taskItemStartDate = ANSIDateFormat(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, false);
                strRevNote = strTODO.Trim() + "," + strTaskType.Trim() + "," + strOwner.Trim()+","+ taskItemStartDate.Trim();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getTaskHashCode", ex);
            }
            return strRevNote;
        }
        /// <summary>
        /// Returns plain text "&lt;time&gt;,Subject" for a note, where the time is ReceivedTime
        /// written as year-month-day hour:minute:second with the second moved one forward. Example:
        /// received at 10:05:30 gives "…10:05:31"; a subject "it's" appears as "it''s".
        /// </summary>
        internal string getNoteHashCode(SysMessagingItems.NoteItem p_objNote)
        {
            int intDay = 0;
            int intMonth = 0;
            int intMin = 0;
            int intSec = 0;
            int finalSec = 0;
            int nextSec = 0;
            int intHr = 0;
            string strRevNote = "";
            string minute = "";
            string startSec = "";
            string endSec = "";
            string hour = "";
            string useMonth = "";
            string useDay = "";
            string strSubject = "";
            string str_ub = "";
            string str_lb = "";
            try
            {
                if (string.IsNullOrEmpty(p_objNote.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objNote.Subject;
                    strSubject = strSubject.Replace("'", "''");
                }

                intDay = p_objNote.ReceivedTime.Day;
                intMonth = p_objNote.ReceivedTime.Month;
                intMin = p_objNote.ReceivedTime.Minute;
                intSec = p_objNote.ReceivedTime.Second;
                intHr = p_objNote.ReceivedTime.Hour;
                // Hour, minute, day and month are each padded to two digits: hour 7 and minute 4
                // give "07" and "04".
                if (intHr < 10)
                {
                    hour = "0" + intHr.ToString();
                }
                else
                {
                    hour = intHr.ToString();
                }

                if (intMin < 10)
                {
                    minute = "0" + intMin.ToString();
                }
                else
                {
                    minute = intMin.ToString();
                }

                if (intSec > 0)
                {
                    finalSec = intSec - 1;
                    if (finalSec < 10)
                    {
                        startSec = "0" + finalSec.ToString();
                    }
                    else
                    {
                        startSec = finalSec.ToString();
                    }
                }
                else
                {
                    finalSec = intSec;
                    startSec = "0" + finalSec.ToString();
                }

                // endSec is the second after ReceivedTime's, held at 59: second 8 becomes "09",
                // second 58 becomes "59", and second 59 stays "59", so no carry into minutes,
                // hours or days is ever needed.
                if (intSec < 59)
                {
                    nextSec = intSec + 1;
                    if (nextSec < 10)
                    {
                        endSec = "0" + nextSec.ToString();
                    }
                    else
                    {
                        endSec = nextSec.ToString();
                    }
                }
                else
                {
                    finalSec = intSec;
                    endSec = intSec.ToString();
                }

                if (intDay < 10)
                {
                    useDay = "0" + intDay.ToString();
                }
                else
                {
                    useDay = intDay.ToString();
                }

                if (intMonth < 10)
                {
                    useMonth = "0" + intMonth.ToString();
                }
                else
                {
                    useMonth = intMonth.ToString();
                }

                System.Text.StringBuilder ub = new System.Text.StringBuilder(100);
                System.Text.StringBuilder lb = new System.Text.StringBuilder(100);

                ub.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", p_objNote.ReceivedTime.Year, useMonth, useDay, hour, minute, startSec);
                lb.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", p_objNote.ReceivedTime.Year, useMonth, useDay, hour, minute, endSec);
                str_ub = ub.ToString();
                str_lb = lb.ToString();

                // The returned time is the form built with endSec; the subject is trimmed here
                // after its quotes were doubled.
                strRevNote = str_lb + "," + strSubject.Trim();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "getNoteHashCode", ex);
            }
            return strRevNote;
        }



        /// <summary>
        /// Formats date parts as "year-MM-dd HH:mm:ss", padding every part except the year to two
        /// digits. Parameters come in the order day, month, second, minute, hour, year, and every
        /// caller here follows it. When the second is zero and the minute is above zero, the minute
        /// drops by one: 08:45:00 becomes "08:44:00", while 08:00:00 stays "08:00:00" and 08:45:07
        /// is unchanged. The hour and date are never adjusted, and "" is returned if formatting
        /// throws.
        /// </summary>
        private string createDateTime(int p_iDay, int p_iMonth, int p_iSec, int p_iMin, int p_iHr, int p_iYear)
        {
            int intDay = 0;
            int intMonth = 0;
            int intMin = 0;
            int intSec = 0;
            int finalSec = 0;
            int intHr = 0;
            string useDay = "";
            string useMonth = "";
            string startSec = "";
            string hour = "";
            string minute = "";
            string year = "";
            string timestamp = "";
            try
            {
                intDay = p_iDay;
                intMonth = p_iMonth;
                intSec = p_iSec;
                intMin = p_iMin;
                intHr = p_iHr;
                year = p_iYear.ToString();
                // A positive second is kept and padded, so second 7 gives "07".
                if (intSec > 0)
                {
                    finalSec = intSec;
                    if (finalSec < 10)
                    {
                        startSec = "0" + finalSec.ToString();
                    }
                    else
                    {
                        startSec = finalSec.ToString();
                    }
                }
                else
                {
                    // Zero seconds: the minute drops by one only when it is positive, so there is
                    // no borrow from the hour and the minute stays within 00 to 59.
                    finalSec = intSec;
                    if (intMin > 0)
                    {
                        intMin = intMin - 1;
                    }
                    startSec = "0" + finalSec.ToString();
                }
                // Same padding rule for every part: values below 10 get a leading "0", so month 3
                // gives "03" and day 12 stays "12".
                if (intMin < 10)
                {
                    minute = "0" + intMin.ToString();
                }
                else
                {
                    minute = intMin.ToString();
                }
                if (intHr < 10)
                {
                    hour = "0" + intHr.ToString();
                }
                else
                {
                    hour = intHr.ToString();
                }
                if (intDay < 10)
                {
                    useDay = "0" + intDay.ToString();
                }
                else
                {
                    useDay = intDay.ToString();
                }
                if (intMonth < 10)
                {
                    useMonth = "0" + intMonth.ToString();
                }
                else
                {
                    useMonth = intMonth.ToString();
                }

                System.Text.StringBuilder finalString = new System.Text.StringBuilder(100);
                // The year is written as given; DateTime years below 1000 print with fewer than
                // four digits.
                finalString.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", year, useMonth, useDay, hour, minute, startSec);
                timestamp = finalString.ToString();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "createDateTime", ex);
            }
            return timestamp;
        }
        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes of input as 32 uppercase hex characters, or "" for
        /// null or empty input. Example: "abc" gives 900150983CD24FB0D6963F7D28E17F72. Equal input
        /// always gives an equal string, which is what lets the item methods compare their digests
        /// as text.
        /// </summary>
        public string createMD5Hash(string input)
        {

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
            try
            {
                // Null and empty input both return "", so the two cannot be told apart from the
                // result, and neither matches the MD5 of zero bytes.
                if (!string.IsNullOrEmpty(input))
                {
                    // Create a new instance of the MD5CryptoServiceProvider object.
                    MD5 md5Hasher = MD5.Create();

                    // UTF-8 fixes the byte form of the text, so the digest does not depend on the
                    // system's default code page.
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(input);

                    // Convert the input string to a byte array and compute the hash.
                    byte[] hashByte = md5Hasher.ComputeHash(data);

                    // Loop through each byte of the hashed data
                    // and format each one as a hexadecimal string.
                    for (int i = 0; i < hashByte.Length; i++)
                    {
                        // X2 gives exactly two uppercase digits per byte, with a leading zero for
                        // values below 16, so the string length is always twice the digest size.
                        sBuilder.Append(hashByte[i].ToString("X2"));
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "createMD5Hash", ex);
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
        /// <summary>
        /// SHA-1 counterpart of createMD5Hash: it hashes the UTF-8 bytes and returns 40 uppercase
        /// hex characters, or "" for null or empty input. Example: "abc" gives
        /// A9993E364706816ABA3E25717850C26C9CD0D89D.
        /// </summary>
        public string CreateSHA1Hash(string input)
        {
            System.Text.StringBuilder sBuilder = null;
            byte[] data = null;
            byte[] hashByte = null;
            sBuilder = new System.Text.StringBuilder();
            try
            {
                if (!string.IsNullOrEmpty(input))
                {
                    // A new hasher is created for every call, so calls never share hashing state
                    // with one another.
                    SHA1 sha1Hasher = SHA1.Create();
                    data = System.Text.Encoding.UTF8.GetBytes(input);

                    // Convert the input string to a byte array and compute the hash.
                   hashByte = sha1Hasher.ComputeHash(data);

                    // Loop through each byte of the hashed data
                    // and format each one as a hexadecimal string.
                    for (int i = 0; i < hashByte.Length; i++)
                    {
                        sBuilder.Append(hashByte[i].ToString("X2"));
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "CreateSHA1Hash", ex);
            }
            return sBuilder.ToString();
        }
        /// <summary>
        /// SHA-256 counterpart of createMD5Hash: it hashes the UTF-8 bytes and returns 64 uppercase
        /// hex characters, or "" for null or empty input. Example: "abc" gives
        /// BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD.
        /// </summary>
        public string CreateSHA256Hash(string input)
        {
            System.Text.StringBuilder sBuilder = null;
            byte[] data = null;
            byte[] hashByte = null;
            sBuilder = new System.Text.StringBuilder();
            try
            {
                if (!string.IsNullOrEmpty(input))
                {
                    SHA256 sha256Hasher = SHA256.Create();
                    data = System.Text.Encoding.UTF8.GetBytes(input);

                    // Convert the input string to a byte array and compute the hash.
                    hashByte = sha256Hasher.ComputeHash(data);

                    // Loop through each byte of the hashed data
                    // and format each one as a hexadecimal string.
                    for (int i = 0; i < hashByte.Length; i++)
                    {
                        sBuilder.Append(hashByte[i].ToString("X2"));
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "CreateSHA256Hash", ex);
            }
            return sBuilder.ToString();
        }
        /// <summary>
        /// Formats parts as "year-MM-dd HH:mm:ss", or as "year-MM-dd" when OnlyDate is true,
        /// padding month, day, hour, minute and second to two digits. Unlike createDateTime, it
        /// takes the year first and makes no adjustment for zero seconds, so month 3, day 5 at
        /// 09:30:00 gives "&lt;year&gt;-03-05 09:30:00". Every caller in this class passes false.
        /// </summary>
        private string ANSIDateFormat(int p_iYear, int p_iMonth, int p_iDay, int p_iHr, int p_iMin, int p_iSec, Boolean OnlyDate)
        {
            int intDay = 0;
            int intMonth = 0;
            int intMin = 0;
            int intSec = 0;
            int intHr = 0;
            string useHour = "";
            string useMin = "";
            string useSec = "";
            string useDay = "";
            string useMonth = "";
            string timestamp = "";
            string year = "";

            try
            {
                intMonth = p_iMonth;
                intDay = p_iDay;
                intHr = p_iHr;
                intMin = p_iMin;
                intSec = p_iSec;
                year = p_iYear.ToString();
                if (intMonth < 10)
                {
                    useMonth = "0" + intMonth.ToString();
                }
                else
                {
                    useMonth = intMonth.ToString();
                }
                if (intDay < 10)
                {
                    useDay = "0" + intDay.ToString();
                }
                else
                {
                    useDay = intDay.ToString();
                }
                if (intHr < 10)
                {
                    useHour = "0" + intHr.ToString();
                }
                else
                {
                    useHour = intHr.ToString();
                }
                if (intMin < 10)
                {
                    useMin = "0" + intMin.ToString();
                }
                else
                {
                    useMin = intMin.ToString();
                }
                if (intSec < 10)
                {
                    useSec = "0" + intSec.ToString();
                }
                else
                {
                    useSec = intSec.ToString();
                }

                System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
                if (OnlyDate)
                {
                    sb.AppendFormat("{0}-{1}-{2}", year, useMonth, useDay);
                }
                else
                {
                    // Full form with the time; the layout is the same as createDateTime's, so only
                    // the zero-second minute adjustment separates the two results.
                    sb.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", year, useMonth, useDay, useHour, useMin, useSec);
                }
                timestamp = sb.ToString();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("HashCodeCalculator", "ANSIDateFormat", ex);
            }
            return timestamp;
        }

    }
}
