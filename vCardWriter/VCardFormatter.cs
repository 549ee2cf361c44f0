/*
 * Turns a ContactItem or DistListItem into the text of one vCard, in the version chosen at
 * construction. Each Format call runs Begin, which empties the shared buffer m_objCard and writes
 * the BEGIN and VERSION lines. It then makes a series of Add calls and ends with End, which closes
 * the card and returns the buffer's text. Add drops properties whose parts are all empty and
 * writes the parameters in the version's syntax. It escapes each part with Escape, then writes 2.1
 * lines plain or as quoted-printable, and passes 3.0 and 4.0 lines to AppendFolded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace TORTEZA.VcardWriter
{
    /// <summary>
    /// Builds the text of a vCard 2.1 (RFC 2425 draft), 3.0 (RFC 2426) or 4.0 (RFC 6350).
    /// </summary>
    internal class VCardFormatter
    {
        private readonly VCardVersionType m_Version;
        /// <summary>
        /// Shared by every Format call on this instance; Begin empties it, so each call starts from
        /// a clean card and returns its own string.
        /// </summary>
        private readonly StringBuilder m_objCard = new StringBuilder();

        public VCardFormatter(VCardVersionType p_Version)
        {
            m_Version = p_Version;
        }

        public string Format(ContactItem p_objContact)
        {
            Begin();
            // N takes five parts in the order family, given, additional, prefix, suffix, with
            // Title in the prefix slot; the line is skipped only when all five are empty.
            Add("N", null, false, p_objContact.LastName, p_objContact.FirstName, p_objContact.MiddleName, p_objContact.Title, p_objContact.Suffix);
            // FN falls back to FileAs when FullName is null or empty.
            Add("FN", null, false, string.IsNullOrEmpty(p_objContact.FullName) ? p_objContact.FileAs : p_objContact.FullName);
            if (m_Version != VCardVersionType.V2_1)
                Add("NICKNAME", null, false, p_objContact.NickName);
            Add("ORG", null, false, p_objContact.CompanyName, p_objContact.Department);
            Add("TITLE", null, false, p_objContact.JobTitle);
            // Only the first address carries the preference flag.
            Add("EMAIL", new[] { "INTERNET" }, true, p_objContact.Email1Address);
            Add("EMAIL", new[] { "INTERNET" }, false, p_objContact.Email2Address);
            Add("TEL", new[] { "HOME", "VOICE" }, false, p_objContact.HomeTelephoneNumber);
            Add("TEL", new[] { "HOME", "VOICE" }, false, p_objContact.Home2TelephoneNumber);
            Add("TEL", new[] { "CELL", "VOICE" }, false, p_objContact.MobileTelephoneNumber);
            // The primary number is added, marked preferred, only when it differs from the mobile
            // number, so one number is not listed twice.
            if (p_objContact.PrimaryTelephoneNumber != p_objContact.MobileTelephoneNumber)
                Add("TEL", new[] { "VOICE" }, true, p_objContact.PrimaryTelephoneNumber);
            Add("TEL", new[] { "FAX" }, false, p_objContact.OtherFaxNumber);
            Add("TEL", new[] { "PAGER" }, false, p_objContact.PagerNumber);
            Add("TEL", new[] { "ISDN" }, false, p_objContact.ISDNNumber);
            // ADR has seven parts: post office box and extended address stay empty. The street
            // falls back to HomeAddress only when HomeAddressStreet is null; an empty string is
            // kept.
            Add("ADR", new[] { "HOME" }, false, "", "", p_objContact.HomeAddressStreet ?? p_objContact.HomeAddress, p_objContact.HomeAddressCity, p_objContact.HomeAddressState, p_objContact.HomeAddressPostalCode, p_objContact.HomeAddressCountry);
            // DateTime.MinValue stands for no birthday. 4.0 takes the basic form yyyyMMdd, and
            // earlier versions take yyyy-MM-dd.
            if (p_objContact.Birthday != DateTime.MinValue)
                Add("BDAY", null, false, p_objContact.Birthday.ToString(m_Version == VCardVersionType.V4_0 ? "yyyyMMdd" : "yyyy-MM-dd", CultureInfo.InvariantCulture));
            Add("NOTE", null, false, p_objContact.Notes);
            // Falls back to the generic ID of Contact_ID only when UID is empty and Contact_ID
            // exists; otherwise UID is used even if empty, and Add then drops the line.
            Add("UID", null, false, string.IsNullOrEmpty(p_objContact.UID) && p_objContact.Contact_ID != null ? p_objContact.Contact_ID.m_strUniqueGenericID : p_objContact.UID);
            if (p_objContact.LastModificationTime != DateTime.MinValue)
                Add("REV", null, false, p_objContact.LastModificationTime.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture));
            return End();
        }

        public string Format(DistListItem p_objDistList)
        {
            Begin();
            // 4.0 marks the card as a group with KIND; earlier versions have no such property and
            // get an N line holding the list name instead.
            if (m_Version == VCardVersionType.V4_0)
                Add("KIND", null, false, "group");
            else
                Add("N", null, false, p_objDistList.DLName);
            Add("FN", null, false, p_objDistList.DLName);
            Add("ORG", null, false, p_objDistList.Company);
            if (p_objDistList.Members != null)
            {
                foreach (DistListEntry objEntry in p_objDistList.Members)
                {
                    // Entries without an address are skipped. In 4.0 each member becomes a MEMBER
                    // mailto URI, and earlier versions list it as an EMAIL line.
                    if (string.IsNullOrEmpty(objEntry.EmailID))
                        continue;
                    if (m_Version == VCardVersionType.V4_0)
                        Add("MEMBER", null, false, "mailto:" + objEntry.EmailID);
                    else
                        Add("EMAIL", new[] { "INTERNET" }, false, objEntry.EmailID);
                }
            }
            return End();
        }

        private void Begin()
        {
            m_objCard.Length = 0;
            m_objCard.Append("BEGIN:VCARD\r\n");
            // Any version other than V2_1 and V3_0 is written as 4.0.
            m_objCard.Append("VERSION:").Append(m_Version == VCardVersionType.V2_1 ? "2.1" : m_Version == VCardVersionType.V3_0 ? "3.0" : "4.0").Append("\r\n");
        }

        private string End()
        {
            m_objCard.Append("END:VCARD\r\n");
            return m_objCard.ToString();
        }

        /// <summary>
        /// Adds a property; a structured value has several parts. Empty values are left out.
        /// </summary>
        private void Add(string p_strName, string[] p_strTypes, bool p_blPref, params string[] p_strParts)
        {
            // A property whose parts are all null or empty, or that has no parts, is left out
            // entirely.
            if (Array.TrueForAll(p_strParts, string.IsNullOrEmpty))
                return;
            StringBuilder objLine = new StringBuilder(p_strName);
            // Copied into a list so PREF can be added or types removed without touching the
            // caller's array.
            List<string> objTypes = new List<string>(p_strTypes ?? new string[0]);
            if (m_Version == VCardVersionType.V4_0)
            {
                // 4.0 has no INTERNET or ISDN type. For example, TEL with HOME and VOICE,
                // preferred, gives TEL;TYPE=home,voice;PREF=1;VALUE=text.
                objTypes.RemoveAll(t => t == "INTERNET" || t == "ISDN");
                if (objTypes.Count > 0)
                    objLine.Append(";TYPE=").Append(string.Join(",", objTypes).ToLowerInvariant());
                if (p_blPref)
                    objLine.Append(";PREF=1");
                if (p_strName == "TEL")
                    objLine.Append(";VALUE=text");
            }
            else
            {
                // Preference becomes a PREF type here. For example, TEL with HOME and VOICE gives
                // TEL;HOME;VOICE in 2.1 and TEL;TYPE=HOME,VOICE in 3.0.
                if (p_blPref)
                    objTypes.Add("PREF");
                if (objTypes.Count > 0)
                    objLine.Append(m_Version == VCardVersionType.V2_1 ? ";" + string.Join(";", objTypes) : ";TYPE=" + string.Join(",", objTypes));
            }

            string[] strParts = new string[p_strParts.Length];
            for (int i = 0; i < p_strParts.Length; i++)
            {
                // A value counts as structured when it has more than one part, which changes 2.1
                // escaping; null parts become empty so the separators stay in place.
                strParts[i] = Escape(p_strParts[i] ?? "", p_strParts.Length > 1);
            }
            string strValue = string.Join(";", strParts);

            if (m_Version == VCardVersionType.V2_1)
            {
                // 2.1 lines are not folded; a value with non-ASCII text or line breaks is sent as
                // quoted-printable UTF-8 instead.
                if (NeedsQuotedPrintable(strValue))
                {
                    objLine.Append(";CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:");
                    AppendQuotedPrintable(objLine, strValue);
                }
                else
                {
                    objLine.Append(':').Append(strValue);
                }
                m_objCard.Append(objLine).Append("\r\n");
            }
            else
            {
                objLine.Append(':').Append(strValue);
                // 3.0 and 4.0 values need no transfer encoding because Escape has already turned
                // line breaks into \n; long lines are folded instead.
                AppendFolded(objLine.ToString());
            }
        }

        /// <summary>
        /// 2.1 escapes only the part separator of a structured value; 3.0 and 4.0 escape \ ; , and line breaks.
        /// </summary>
        private string Escape(string p_strValue, bool p_blStructured)
        {
            if (m_Version == VCardVersionType.V2_1)
                return p_blStructured ? p_strValue.Replace(";", "\\;") : p_strValue;
            // Backslash is doubled first so the backslashes added next are not doubled again. CRLF
            // is replaced before lone LF and CR, so one break becomes one \n; for example, a;b
            // becomes a\;b.
            return p_strValue.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,")
                .Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        private static bool NeedsQuotedPrintable(string p_strValue)
        {
            foreach (char c in p_strValue)
            {
                // Characters above 126 and CR or LF force the encoding; other characters are
                // written as they are.
                if (c > 126 || c == '\r' || c == '\n')
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Quoted-printable of the UTF-8 bytes, with soft line breaks so that no line passes 76 characters.
        /// </summary>
        private static void AppendQuotedPrintable(StringBuilder p_objLine, string p_strValue)
        {
            // Counting starts at the length of the name and parameters already in the line, so the
            // first encoded line also stays within the limit.
            int iLineLength = p_objLine.Length;
            // Any mix of line breaks is normalised to CRLF before encoding, so every break comes
            // out as =0D=0A.
            byte[] bytes = Encoding.UTF8.GetBytes(p_strValue.Replace("\r\n", "\n").Replace("\n", "\r\n"));
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                bool blLast = i == bytes.Length - 1;
                // Printable ASCII other than = is kept as it is. A space is kept unless it is the
                // last byte, where it becomes =20 so it cannot be lost as trailing white space.
                // For example, é becomes =C3=A9.
                string strChar = (b >= 33 && b <= 126 && b != '=') || (b == ' ' && !blLast) ? ((char)b).ToString() : "=" + b.ToString("X2");
                // The limit is 75 so the soft break's = keeps the line at no more than 76
                // characters.
                if (iLineLength + strChar.Length > 75)
                {
                    p_objLine.Append("=\r\n");
                    iLineLength = 0;
                }
                p_objLine.Append(strChar);
                iLineLength += strChar.Length;
            }
        }

        /// <summary>
        /// Folds a content line at 75 octets: CRLF and a space start each continuation.
        /// </summary>
        private void AppendFolded(string p_strLine)
        {
            int iOctets = 0;
            foreach (char c in p_strLine)
            {
                // A surrogate pair is counted as 4 octets on its high half and 0 on its low half,
                // so a fold never splits the pair.
                int iCharOctets = char.IsHighSurrogate(c) ? 4 : char.IsLowSurrogate(c) ? 0 : Encoding.UTF8.GetByteCount(new[] { c });
                if (iCharOctets > 0 && iOctets + iCharOctets > 75)
                {
                    m_objCard.Append("\r\n ");
                    // The continuation already holds its leading space, which counts as one octet.
                    iOctets = 1;
                }
                m_objCard.Append(c);
                iOctets += iCharOctets;
            }
            m_objCard.Append("\r\n");
        }
    }
}
