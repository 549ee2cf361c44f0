using System;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;
using System.Collections;
using TORTEZA.MailExaminerCommon;
using System.Runtime.CompilerServices;

namespace PrinoVex.Read.LDIF
{
    /// <summary>
    /// Summary description for LDIFContactStandardReader.
    /// </summary>
    internal class LDIFContactStandardReader : LDIFContactReader
    {
        string CLASS_NAME;

        /// <summary>
        /// The events are static, so every reader instance raises to the same subscribers. A
        /// handler attached anywhere receives records from all instances.
        /// </summary>
        public delegate void OnContactFoundevent(ContactItem LDIFContact);
        public static event OnContactFoundevent eventContactFound;

        public delegate void OnDistListFoundEvent(DistListItem LDIFDistListContact);
        public static event OnDistListFoundEvent eventDistListFound;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LDIFContactStandardReader()
        {
            CLASS_NAME = "LDIFContactStandardReader";
        }

        /// <summary>
        /// Read one LDIF card into a property object. Properties should be read
        /// one after another until null is returned to know all the properties
        /// of the card.
        /// </summary>
        /// <param name="contact">Card to read the property into.</param>
        /// <param name="property">Property object to read.</param>
        /// <returns>Property read if success, null if end of card, 
        /// otherwise exception is thrown.</returns>
        /// <exception cref="ArgumentNullException">
        /// <br>contact is null</br>
        /// <br>OR</br>
        /// <br>property is null</br>
        /// </exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LDIFProperty ReadInto(LDIFContacts contact, LDIFProperty property)
        {
            // Validate input
            if (contact == null)
                throw new ArgumentNullException("contact");
            if (property == null)
                throw new ArgumentNullException("property");
            // A property without a name returns null, which callers of this overload take as the
            // end of the card.
            if (property.Name == null || property.Name.Length == 0)
                return null;
            
            // Any exception from a field reader, such as a non-numeric birth year, is swallowed.
            // The property is still returned, so one bad attribute does not abort the card.
            try
            {
                // Names are matched in lowercase. Unrecognised names fall through to default and
                // are still returned as read, so unknown attributes never end a card.
                switch (property.Name.ToLowerInvariant())
                {
                        //ldap_Struct way
                    case "dn": ReadIntoDistinguishedName(contact, property); break;
                    case "objectclass": ReadInto_Objclass(contact, property); break;
                    case "cn": ReadInto_CommonName(contact, property); break;
                    case "description": ReadInto_Discription(contact, property); break;
                    case "pager": ReadInto_Pager(contact, property); break;
                    case "givenname": ReadInto_GivenName(contact, property); break;
                    case "sn": ReadInto_SN(contact, property); break;
                    case "mozillanickname": ReadInto_NickName(contact, property); break;
                    case "mail": ReadInto_Mail(contact, property); break;
                    case "mozillasecondemail": ReadInto_SecMail(contact, property); break;
                    case "nsaimid": ReadInto_AIM(contact, property); break;
                    case "modifytimestamp": ReadInto_ModifyTime(contact, property); break;

                        //v_Card way
                    case "telephonenumber": ReadInto_TelPhone(contact, property); break;
                    case "homephone": ReadInto_HomePhone(contact, property); break;
                    case "facsimiletelephonenumber": ReadInto_Fax(contact, property); break;
                    case "mobile": ReadInto_Mobile(contact, property); break;
                    case "mozillahomeurl": ReadInto_HomeUrl(contact, property); break;
                    case "mozillahomestreet": ReadInto_HomeStreet(contact, property); break;
                    case "mozillahomestreet2": ReadInto_HomeStreet2(contact, property); break;
                    case "mozillahomelocalityname": ReadInto_HomeCity(contact, property); break;
                    case "mozillahomestate": ReadInto_HomeState(contact, property); break;
                    case "mozillahomepostalcode": ReadInto_HomePostal(contact, property); break;
                    case "mozillahomecountryname": ReadInto_HomeCountry(contact, property); break;
                    case "mozillaworkstreet2": ReadInto_WorkStreet(contact, property); break;
                    case "street": ReadInto_Street(contact, property); break;
                    case "l": ReadInto_Location(contact, property); break;
                    case "mozillaworkurl": ReadInto_WorkUrl(contact, property); break;
                    case "ou": ReadInto_Department(contact, property); break;
                    case "c": ReadInto_CountryName(contact, property); break;
                    case "st": ReadInto_State(contact, property); break;
                    case "title": ReadInto_Title(contact, property); break;
                    case "birthyear": ReadInto_BirthYear(contact, property); break;
                    case "birthmonth": ReadInto_BirthMonth(contact, property); break;
                    case "birthday": ReadInto_BirthDate(contact, property); break;
                    case "postalcode": ReadInto_PostalCode(contact, property); break;
                    case "o": ReadInto_Organization(contact, property); break;
                    case "mozillacustom1": ReadInto_Custom1(contact, property); break;
                    case "mozillacustom2": ReadInto_Custom2(contact, property); break;
                    case "mozillacustom3": ReadInto_Custom3(contact, property); break;
                    case "mozillacustom4": ReadInto_Custom4(contact, property); break;
                        //disList way
                    case "member": ReadInto_Member(contact, property); break;
                    default: break;

                }
            }
            catch (Exception ex)
            {
            }
            // Returns the same instance that was passed in, not a copy.
            return property;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override System.Collections.ArrayList ReadInto(System.IO.TextReader reader)
        {
            LDIFProperty property = null;
            bool isStartOfObject = false;
            LDIFContactManager objLDIFcontact = new LDIFContactManager();

            LDIFContacts objLDIfcontacts;
            ContactItem objContactItem;
            DistListItem objDistListItem;
            ArrayList alstDistListProperties, alstContactProperties;
            alstDistListProperties = new ArrayList();
            alstContactProperties = new ArrayList();

            objLDIFcontact.m_ContactItem = new ArrayList();
            try
            {
                // Each pass of the outer loop starts a fresh LDIFContacts, so values never carry
                // from one entry into the next.
                while (true)
                {
                    objLDIfcontacts = new LDIFContacts();
                    objContactItem = null;
                    objDistListItem = null;
                    property = ReadProperty(reader);
                    // A null property at the top of an entry means a blank line. Reading stops
                    // only when Peek reports end of stream; otherwise runs of blank lines are
                    // skipped.
                    if (property == null) { if (reader.Peek() == -1) break; continue; }
                    while (property != null)
                    {
                        if (property.Name == "dn")
                        {
                            // isStartOfObject is only ever set to true in this method. Once the
                            // first "dn" has been seen, entries without their own dn are processed
                            // as well.
                            isStartOfObject = true;
                        }
                        if (isStartOfObject == true)
                        {
                            // Until an objectclass decides the kind of entry, each property is
                            // applied to objLDIfcontacts and its result is collected for both
                            // kinds.
                            alstContactProperties.Add(ReadInto(objLDIfcontacts, property));
                            alstDistListProperties.Add(ReadInto(objLDIfcontacts, property));
                            // The kind is decided by the first objectclass value that is exactly
                            // "person" or "groupOfNames", compared case-sensitively. Attributes
                            // before that line, such as dn, are already applied to
                            // objLDIfcontacts.
                            if (property.Name == "objectclass" && property.Value.ToString() == "person")
                            {
                                alstDistListProperties.Clear();
                                // Drains the rest of the entry, starting with the current
                                // objectclass property, until a blank line or the end of the
                                // stream.
                                while (property != null)
                                {
                                    // A new ContactItem is created on every pass, so only the
                                    // instance from the last pass reaches the mapper.
                                    objContactItem = new ContactItem();
                                    alstContactProperties.Add(ReadInto(objLDIfcontacts, property));
                                    property = ReadProperty(reader);
                                }
                                mapLDIFContactToContactItem(objLDIfcontacts, objContactItem);
                                // A handler must be subscribed before reading. Without one this
                                // invocation throws, and the outer catch makes the method return
                                // null.
                                eventContactFound(objContactItem);
                                alstContactProperties.Clear();
                                // The property is null here, so the inner loop ends and the outer
                                // loop begins the next entry.
                                continue;

                            }
                            else if (property.Name == "objectclass" && property.Value.ToString() == "groupOfNames")
                            {
                                alstContactProperties.Clear();
                                while (property != null)
                                {
                                    objDistListItem = new DistListItem();
                                    alstDistListProperties.Add(ReadInto(objLDIfcontacts, property));
                                    property = ReadProperty(reader);
                                }
                                mapLDIFContactDistListToDistListItem(objLDIfcontacts, objDistListItem);
                                // A handler must be subscribed to eventDistListFound before
                                // reading groups. Without one the outer catch makes the method
                                // return null.
                                eventDistListFound(objDistListItem);
                                alstDistListProperties.Clear();
                                continue;
                            }
                            else
                            {
                                // Other attributes and other objectclass values only advance. An
                                // entry whose blank line arrives before a matching objectclass is
                                // dropped without any event.
                                property = ReadProperty(reader);
                            }

                        }
                        else
                        {
                            // Properties before the first "dn" in the stream are read and
                            // discarded.
                            property = ReadProperty(reader);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends reading and returns null. Entries already raised through the
                // events stay delivered.
                return null;
            }
            // Entries are delivered only through the events. m_ContactItem is created empty above,
            // and nothing in this method adds to it.
            return objLDIFcontact.m_ContactItem;
        }

        /* Reads the LDFContactList
         * Takes No Parameters
         * Returns an ArrayList
         */

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override System.Collections.ArrayList ReadLDFInto(System.IO.TextReader reader)
        {
            LDIFProperty property = null;
            bool isStartOfObject = false;
            LDIFContactManager objLDIFcontact = new LDIFContactManager();
            ArrayList alstContactProperties;
            alstContactProperties = new ArrayList();

            objLDIFcontact.m_ContactItem = new ArrayList();
            try
            {
                while (true)
                {
                    LDIFContacts objLDIfcontacts = new LDIFContacts();
                    ContactItem objContactItem = null;
                    property = ReadProperty(reader);
                    // Same blank-line rule as ReadInto: stop at end of stream, otherwise skip to
                    // the next entry.
                    if (property == null) { if (reader.Peek() == -1) break; continue; }
                    while (property != null)
                    {
                        if (property.Name == "dn")
                        {
                            isStartOfObject = true;
                        }
                        if (isStartOfObject == true)
                        {
                            alstContactProperties.Add(ReadInto(objLDIfcontacts, property));
                            // Only objectclass "contact" or "user", compared case-sensitively,
                            // produces a ContactItem. Groups and all other entries are read to
                            // their end without an event.
                            if (property.Name == "objectclass" && (property.Value.ToString() == "contact" || property.Value.ToString() == "user"))
                            {
                                while (property != null)
                                {
                                    objContactItem = new ContactItem();
                                    alstContactProperties.Add(ReadInto(objLDIfcontacts, property));
                                    property = ReadProperty(reader);
                                }
                                mapLDIFContactToContactItem(objLDIfcontacts, objContactItem);
                                // eventContactFound must have a subscriber. Otherwise the
                                // invocation throws and the method returns null.
                                eventContactFound(objContactItem);
                                alstContactProperties.Clear();
                                continue;
                            }
                        }
                        // Advances within the entry. A null here ends the inner loop, and the next
                        // outer pass starts a new entry.
                        property = ReadProperty(reader);
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                return null;
            }
            return objLDIFcontact.m_ContactItem;
        }

        /* Maps the all propeties Of LDIFContact To ContactItem..Which Completes Contact Object..
         *Takes LDIFContacts, ContactItem 
         *Returns Nothing
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void mapLDIFContactToContactItem(LDIFContacts p_LDIFContact, ContactItem p_ObjContactItem)
        {
            // If any source access throws, the remaining assignments are skipped. FileAs below is
            // still computed from whatever was already set.
            try
            {
                // Stays MinValue when the birth year, month and day do not form a real date.
                DateTime VcardDate = DateTime.MinValue;
                p_ObjContactItem.FirstName = p_LDIFContact.GivenName;
                p_ObjContactItem.LastName = p_LDIFContact.LastName;
                p_ObjContactItem.FullName = p_LDIFContact.CommonName;
                p_ObjContactItem.NickName = p_LDIFContact.NickName;
                p_ObjContactItem.Title = p_LDIFContact.Title;
                p_ObjContactItem.Notes = p_LDIFContact.Description.Text;
                p_ObjContactItem.Email1Address = p_LDIFContact.Email;
                // The mobile number fills both the primary and mobile slots, while telephoneNumber
                // goes to Home2.
                p_ObjContactItem.PrimaryTelephoneNumber = p_LDIFContact.Mobile;
                p_ObjContactItem.MobileTelephoneNumber = p_LDIFContact.Mobile;
                p_ObjContactItem.HomeTelephoneNumber = p_LDIFContact.HomePhone;
                p_ObjContactItem.Home2TelephoneNumber = p_LDIFContact.TelephoneNumber;
                p_ObjContactItem.HomeAddressPostalCode = p_LDIFContact.HomePostalCode;
                p_ObjContactItem.HomeAddressCountry = p_LDIFContact.HomeCountry;
                p_ObjContactItem.OtherFaxNumber = p_LDIFContact.FaxNumber;
                p_ObjContactItem.CompanyName = p_LDIFContact.OrganizationName;
                p_ObjContactItem.LastModificationTime = p_LDIFContact.ModifyTimeStamp;
                p_ObjContactItem.Email1DisplayName = p_LDIFContact.GivenName;
                p_ObjContactItem.HomeAddress = p_LDIFContact.HomeStreet;
                p_ObjContactItem.HomeAddressStreet = p_LDIFContact.HomeStreet;
                p_ObjContactItem.HomeAddressCity = p_LDIFContact.HomeCity;
                p_ObjContactItem.HomeAddressState = p_LDIFContact.HomeState;
                p_ObjContactItem.Location = p_LDIFContact.City;
                p_ObjContactItem.OfficeLocation = p_LDIFContact.WorkStreet2;
                p_ObjContactItem.ISDNNumber = p_LDIFContact.ISDN_Number;
                p_ObjContactItem.PagerNumber = p_LDIFContact.Pager;
                p_ObjContactItem.UID = p_LDIFContact.UID;
                p_ObjContactItem.Department = p_LDIFContact.Department;
                p_ObjContactItem.Custom1 = p_LDIFContact.Custom1;
                p_ObjContactItem.Custom2 = p_LDIFContact.Custom2;
                p_ObjContactItem.Custom3 = p_LDIFContact.Custom3;
                p_ObjContactItem.Custom4 = p_LDIFContact.Custom4;
                p_ObjContactItem.Email2Address = p_LDIFContact.SecondEmail;
                // Given and last names are joined with no separator. For example "Jo", "Ray" and
                // "Org" give "JoRay Org".
                p_ObjContactItem.FullNameAndCompany = p_LDIFContact.GivenName + p_LDIFContact.LastName + " " + p_LDIFContact.OrganizationName;
                p_ObjContactItem.JobTitle = p_LDIFContact.Title;
                int year = p_LDIFContact.BirthYear;
                int month = p_LDIFContact.BirthMonth;
                int day = p_LDIFContact.BirthDate;
                // The range checks short-circuit before DaysInMonth, so a month outside 1 to 12
                // never reaches it. For example, year 2023, month 2, day 29 fails because February
                // 2023 has 28 days.
                if (year >= 1 && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month))
                    VcardDate = new DateTime(year, month, day);
                p_ObjContactItem.Birthday = VcardDate;
            }
            catch (Exception ex)
            {
            }
            // FileAs prefers the full name taken from cn, then the title. If both are empty,
            // FileAs is left untouched.
            if (!string.IsNullOrEmpty(p_ObjContactItem.FullName))
            {
                p_ObjContactItem.FileAs = p_ObjContactItem.FullName;
            }
            else if (!string.IsNullOrEmpty(p_ObjContactItem.Title))
            {
                p_ObjContactItem.FileAs = p_ObjContactItem.Title;
            }
        }


        /*This Method Reads LDIFDistList And Brings DistList to generic DC DistList Item Object 
         * Takes LDIFContacts And DistList Item Object
         * Returns Nothing
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void mapLDIFContactDistListToDistListItem(LDIFContacts p_LDIFContact, DistListItem p_DistListItem)
        {

            ArrayList memberList = new ArrayList();
            try
            {
                // Members come from the cNameComponent entries collected from dn and member lines.
                // An entry whose name equals the group's own cn is left out.
                for (int z = 0; z < p_LDIFContact.cNameComponent.Count; z++)
                {
                    if (!p_LDIFContact.cNameComponent[z].cName.Equals(p_LDIFContact.CommonName))
                    {
                        DistListEntry objDistListEntry = new DistListEntry();
                        objDistListEntry.EmailID = p_LDIFContact.cNameComponent[z].cMail;
                        objDistListEntry.Name = p_LDIFContact.cNameComponent[z].cName;
                        memberList.Add(objDistListEntry);
                    }
                }
                p_DistListItem.Members = memberList;
                p_DistListItem.Company = p_LDIFContact.OrganizationName;
                // A non-empty cn sets both Title and DLName. For example, cn "" with title "Staff"
                // gives Title "Staff" and DLName "Group Contact". When both are empty, the empty
                // cn is used.
                if (p_LDIFContact.Title == "" || p_LDIFContact.CommonName != "")
                {
                    p_DistListItem.Title = p_LDIFContact.CommonName;
                    p_DistListItem.DLName = p_LDIFContact.CommonName;
                }
                else
                {
                    p_DistListItem.Title = p_LDIFContact.Title;
                    p_DistListItem.DLName = "Group Contact";
                }
            }
            catch (Exception ex)
            {
            }
            // FileAs prefers the company from "o", then the title.
            if (!string.IsNullOrEmpty(p_DistListItem.Company))
            {
                p_DistListItem.FileAs = p_DistListItem.Company;
            }
            else if (!string.IsNullOrEmpty(p_DistListItem.Title))
            {
                p_DistListItem.FileAs = p_DistListItem.Title;
            }
        }

        /*This Method Decodes The Raw Encoded Value 
         *Takes String The Row Encoded value
         *Returns The Decoded String Value
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string DecodeValue(string p_strRawValue)
        {
            // Strips the second colon of "::" and the surrounding spaces so that only base64 text
            // reaches FromBase64String. Malformed text throws FormatException, which ReadProperty
            // absorbs.
            p_strRawValue = p_strRawValue.Trim(new char[] { ':', ' ' });
            byte[] Value = System.Convert.FromBase64String(p_strRawValue);
            return System.Text.Encoding.UTF8.GetString(Value);
        }

        /*This Method Reads the property values acording to the RFC Standards
         *Takes string The Value to Read 
         *Returns LDIfProperty Object Which Holds the properties of LDIFContact lines
         */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LDIFProperty ReadProperty(string text)
        {
            // An empty string throws ArgumentNullException just as null does.
            if (string.IsNullOrEmpty(text))
                throw new ArgumentNullException("text");

            // Reads only the first property in the text, with its folded continuation lines.
            // Anything after it is not parsed.
            using (StringReader reader = new StringReader(text))
                return ReadProperty(reader);
        }

        /*This Method Reads the property values acording to the RFC Standards
        *Takes TextReader The  Textreader Object Whch Read string 
        *Returns LDIfProperty Object Which Holds the properties of LDIFContact lines
        */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LDIFProperty ReadProperty(TextReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            string line;
            int index;
            do
            {
                line = reader.ReadLine();

                // An empty line or the end of the stream returns null. Callers treat null as the
                // end of the current entry; it is not always the end of the data.
                if (line == null || line.Length == 0)
                    return null;

                // LDIF line folding: a following line that starts with one space continues the
                // current line, and the space is dropped. So "cn: Jo" followed by " hn" gives "cn:
                // John".
                while (reader.Peek() == ' ')
                    line += reader.ReadLine().Substring(1);
                // Lines without a colon, and lines starting with "#", are skipped. A "#" line
                // still has its folded continuation lines joined before it is dropped, so those
                // continuations are skipped too.
                index = line.IndexOf(":");
            }
            while (index == -1 || line.StartsWith("#"));


            #region Property name Values
            // Each listed character is removed from the attribute name, so "mozilla_home-url" and
            // "given name" become "mozillahomeurl" and "givenname" and still match the switch in
            // ReadInto.
            string[] specialChar = { ",", "/", "!", "@", "#", "$", "$", "%", "^", "&", "*", "(", ")", "-", "_", "+", "[", "]", "{", "}", "|", "\\", " " };
            #endregion

            LDIFProperty property = null;
            // If base64 decoding throws, the exception is swallowed. The returned property then
            // has its Name set but no Value assigned.
            try
            {
                string name = line.Substring(0, index);
                // The record loops compare names with "dn" and "objectclass" exactly. That only
                // works because the name is lowercased here.
                name = name.ToLower();
                for (int i = 0; i < specialChar.Length; i++)
                {
                    if (name.Contains(specialChar[i]))
                    {
                        name = name.Replace(specialChar[i], "");
                    }
                }
                name = name.Trim();
                property = new LDIFProperty();
                property.Name = name;
                // The value is everything after the first colon, so later colons in times or URLs
                // are kept.
                string value = line.Substring(index + 1);
                // A second colon ("name:: value") marks a base64 value, which is decoded as UTF-8.
                // A plain "name: value" is only trimmed.
                if (value.Length > 0 && value[0] == ':')
                {
                    value = DecodeValue(value);
                }
                value = value.Trim();
                property.Value = value;
            }
            catch (Exception ex)
            {
            }
            return property;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        #region ADD TO GENERIC CONTACT
        public override void ReadInto(LDIFContacts p_lidfContact, TextReader reader)
        {
            // Consumes properties only up to the next blank line, so one call fills a single
            // entry. The values returned by ReadInto are not used.
            LDIFProperty property;
            while ((property = ReadProperty(reader)) != null)
                ReadInto(p_lidfContact, property);
        }


        /// <summary>
        /// ReadIntoDistinguishedName:This method reads the DN Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadIntoDistinguishedName(LDIFContacts contact, LDIFProperty property)
        {
            try
            {
                contact.DistinguishedName = property.Value.ToString();
                // Splits the DN on every comma. Each component is expected to start directly with
                // its key, with no space after the comma.
                string[] strNameComponent = contact.DistinguishedName.Split(',');
                // One instance of each kind is created before the loop. Repeated keys add the same
                // object again: "dc=example,dc=com" adds one component twice, and both read "com".
                LDIFOrganizationUnit OrganizationUnit = new LDIFOrganizationUnit();
                LDIFDomainComponent DomainComponent = new LDIFDomainComponent();
                LDIFCommonNameComponent cNameComponent = new LDIFCommonNameComponent();
                LDIFCommonNameComponent cMailComponent = new LDIFCommonNameComponent();
                foreach (string strncvalue in strNameComponent)
                {
                    // Keys are tested in the order ou, dc, cn, mail, and only the first match
                    // applies. Substring drops the three-character key, e.g. "ou=Sales" gives
                    // "Sales".
                    if (strncvalue.Contains("ou="))
                    {
                        OrganizationUnit.OrganizationUnit = strncvalue.Substring(3);
                        contact.OrganizationUnit.Add(OrganizationUnit);
                    }
                    else if (strncvalue.Contains("dc="))
                    {
                        DomainComponent.Dc = strncvalue.Substring(3);
                        contact.DomainComponent.Add(DomainComponent);
                    }
                    else if (strncvalue.Contains("cn="))
                    {
                        cNameComponent.cName = strncvalue.Substring(3);
                        contact.cNameComponent.Add(cNameComponent);
                    }
                    else if (strncvalue.Contains("mail="))
                    {
                        cMailComponent.cMail = strncvalue.Substring(5);
                        // The mail part is stored as its own cNameComponent entry with only cMail
                        // set.
                        contact.cNameComponent.Add(cMailComponent);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// ReadInto_Objclass:This method reads the ObjClass Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Objclass(LDIFContacts contact, LDIFProperty property)
        {
            LDIFObjectClass ObjectClass = new LDIFObjectClass();
            ObjectClass.ObjectClassValue = property.Value.ToString();
            contact.ObjectClass.Add(ObjectClass);
        }

        /// <summary>
        /// ReadInto_CommonName:This method reads the CN Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_CommonName(LDIFContacts contact, LDIFProperty property)
        {
            contact.CommonName = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Discription:This method reads the Discription Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Discription(LDIFContacts contact, LDIFProperty property)
        {
            contact.Description.Text = property.Value.ToString();
        }


        /// <summary>
        /// ReadInto_Pager:This method reads the Pager Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Pager(LDIFContacts contact, LDIFProperty property)
        {
            contact.Pager = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_GivenName:This method reads the Given Name Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_GivenName(LDIFContacts contact, LDIFProperty property)
        {
            contact.GivenName = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_SN:This method reads the SN Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_SN(LDIFContacts contact, LDIFProperty property)
        {
            contact.LastName = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_NickName:This method reads the NickName Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_NickName(LDIFContacts contact, LDIFProperty property)
        {
            contact.NickName = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Mail:This method reads the Email Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Mail(LDIFContacts contact, LDIFProperty property)
        {
            contact.Email = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_SecMail:This method reads the Secondary Email Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_SecMail(LDIFContacts contact, LDIFProperty property)
        {
            contact.SecondEmail = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_AIM:This method reads the AIM Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_AIM(LDIFContacts contact, LDIFProperty property)
        {
            contact.NSAIMID = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_ModifyTime:This method reads the ModifyTime Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_ModifyTime(LDIFContacts contact, LDIFProperty property)
        {
            string LDIFVCardDt = property.Value.ToString();
            DateTime TimeStamp;
            // A value containing "Z" is read as YYYYMMDDhhmmssZ by fixed positions and marked as
            // UTC. Characters 0-3 are the year and 12-13 the seconds.
            if (LDIFVCardDt.Contains("Z"))
            {
                int year = Convert.ToInt32(LDIFVCardDt.Substring(0, 4));
                int month = Convert.ToInt32(LDIFVCardDt.Substring(4, 2));
                int day = Convert.ToInt32(LDIFVCardDt.Substring(6, 2));
                int hr = Convert.ToInt32(LDIFVCardDt.Substring(8, 2));
                int min = Convert.ToInt32(LDIFVCardDt.Substring(10, 2));
                int sec = Convert.ToInt32(LDIFVCardDt.Substring(12, 2));

                TimeStamp = new System.DateTime(year, month, day, hr, min, sec, DateTimeKind.Utc);
            }
            else
            {
                // Any other value is taken as seconds since 1970-01-01 and converted to local
                // time; 86400 is one day later. A non-numeric value throws, and the previous
                // timestamp is kept.
                double sec = Convert.ToDouble(LDIFVCardDt);
                DateTime datetime = new DateTime(1970, 1, 1);
                datetime = datetime.AddSeconds(sec);
                // The base DateTime has an unspecified kind, which ToLocalTime treats as UTC.
                TimeStamp = datetime.ToLocalTime();
            }

            contact.ModifyTimeStamp = TimeStamp;
        }

        /// <summary>
        /// ReadInto_TelPhone:This method reads the TelepHone Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_TelPhone(LDIFContacts contact, LDIFProperty property)
        {
            contact.TelephoneNumber = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_HomePhone:This method reads the Home Phone Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_HomePhone(LDIFContacts contact, LDIFProperty property)
        {
            contact.HomePhone = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Fax:This method reads the Fax Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Fax(LDIFContacts contact, LDIFProperty property)
        {
            contact.FaxNumber = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Mobile:This method reads the Mobile Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Mobile(LDIFContacts contact, LDIFProperty property)
        {
            contact.Mobile = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_HomeStreet:This method reads the Home Street Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_HomeStreet(LDIFContacts contact, LDIFProperty property)
        {
            contact.HomeStreet = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_HomeStreet2:This method reads the Home Street2 Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_HomeStreet2(LDIFContacts contact, LDIFProperty property)
        {
            contact.HomeStreet2 = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_HomeCity:This method reads the Home City Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_HomeCity(LDIFContacts contact, LDIFProperty property)
        {
            contact.HomeCity = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_HomeState:This method reads the Home State Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_HomeState(LDIFContacts contact, LDIFProperty property)
        {
            contact.HomeState = property.Value.ToString();
        }
        /// <summary>
        /// ReadInto_Location:This method reads the Location Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Location(LDIFContacts contact, LDIFProperty property)
        {
            contact.Location = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_WorkUrl:This method reads the Work URL Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_WorkUrl(LDIFContacts contact, LDIFProperty property)
        {
            contact.WorkUrl = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Department:This method reads the Department Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Department(LDIFContacts contact, LDIFProperty property)
        {
            contact.Department = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_CountryName:This method reads the Country Name Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_CountryName(LDIFContacts contact, LDIFProperty property)
        {
            contact.Country = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_State:This method reads the State Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_State(LDIFContacts contact, LDIFProperty property)
        {
            contact.State = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Title:This method reads the Title Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Title(LDIFContacts contact, LDIFProperty property)
        {
            contact.Title = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_BirthYear:This method reads the BirthYear Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_BirthYear(LDIFContacts contact, LDIFProperty property)
        {
            // Only the first four characters are used, so a value like "1990-05" gives 1990. A
            // shorter value throws, and ReadInto absorbs the exception.
            contact.BirthYear = Convert.ToInt32(property.Value.ToString().Substring(0, 4));
        }

        /// <summary>
        /// ReadInto_BirthMonth:This method reads the BirthMonth Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_BirthMonth(LDIFContacts contact, LDIFProperty property)
        {
            int BirthMonth;
            string Month = property.Value.ToString();
            // Uses the first two characters, or the only one, so "07" and "7" both give 7. An
            // empty value throws in Substring.
            if (Month.Length > 1)
            {
                BirthMonth = Convert.ToInt32(Month.Substring(0, 2));
            }
            else
            {
                BirthMonth = Convert.ToInt32(Month.Substring(0, 1));
            }
            contact.BirthMonth = BirthMonth;
        }

        /// <summary>
        /// ReadInto_BirthDate:This method reads the BirthDate Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_BirthDate(LDIFContacts contact, LDIFProperty property)
        {
            int BirthDate;
            string Date = property.Value.ToString();
            // Same rule as the birth month: "05" and "5" both give 5, and an empty value throws.
            if (Date.Length > 1)
            {
                BirthDate = Convert.ToInt32(Date.Substring(0, 2));
            }
            else
            {
                BirthDate = Convert.ToInt32(Date.Substring(0, 1));
            }
            contact.BirthDate = BirthDate;
        }

        /// <summary>
        /// ReadInto_HomePostal:This method reads the Home Postal Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_HomePostal(LDIFContacts contact, LDIFProperty property)
        {
            contact.HomePostalCode = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_HomeCountry:This method reads the Home Country Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_HomeCountry(LDIFContacts contact, LDIFProperty property)
        {
            contact.HomeCountry = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Street:This method reads the Street Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Street(LDIFContacts contact, LDIFProperty property)
        {
            contact.Street = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_WorkStreet:This method reads the Work Street Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_WorkStreet(LDIFContacts contact, LDIFProperty property)
        {
            contact.WorkStreet2 = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_PostalCode:This method reads the Postal Code Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_PostalCode(LDIFContacts contact, LDIFProperty property)
        {
            contact.PostalCode = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Organization:This method reads the Organization Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Organization(LDIFContacts contact, LDIFProperty property)
        {
            contact.OrganizationName = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_HomeUrl:This method reads the HomeUrl Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_HomeUrl(LDIFContacts contact, LDIFProperty property)
        {
            contact.HomeUrl = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Custom1:This method reads the Custom1 Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Custom1(LDIFContacts contact, LDIFProperty property)
        {
            contact.Custom1 = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Custom2:This method reads the Custom2 Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Custom2(LDIFContacts contact, LDIFProperty property)
        {
            contact.Custom2 = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Custom3:This method reads the Custom3 Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Custom3(LDIFContacts contact, LDIFProperty property)
        {
            contact.Custom3 = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_Custom4:This method reads the Custom4 Property from the LDIF Dataset.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Custom4(LDIFContacts contact, LDIFProperty property)
        {
            contact.Custom4 = property.Value.ToString();
        }

        /// <summary>
        /// ReadInto_member:This method reads the Member Property from the mozilla addreess book.
        /// </summary>
        /// <param name="contact">Takes LDIFContacts As Input</param>
        /// <param name="property">Takes LDIFProperty As Input</param>  
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadInto_Member(LDIFContacts contact, LDIFProperty property)
        {
            try
            {
                // Overwrites DistinguishedName, so after a member line it holds the last member's
                // DN rather than the group's.
                contact.DistinguishedName = property.Value.ToString();
                string[] strNameComponent = contact.DistinguishedName.Split(',');
                LDIFCommonNameComponent cNameComponent = new LDIFCommonNameComponent();
                foreach (string strncvalue in strNameComponent)
                {
                    if (strncvalue.Contains("cn="))
                    {
                        cNameComponent.cName = strncvalue.Substring(3);
                    }
                    // Matches "mail" without the "=". Substring(5) then drops the five characters
                    // of "mail=".
                    if (strncvalue.Contains("mail"))
                    {
                        cNameComponent.cMail = strncvalue.Substring(5);
                    }
                }
                contact.cNameComponent.Add(cNameComponent);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
    }
}
