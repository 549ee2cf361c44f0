/*
 * Holds one contact entry from an LDIF source as a flat set of attribute fields plus six child
 * objects, all exposed through get/set or get-only properties. The parameterless constructor puts
 * every field into a known starting state: almost all strings are empty, the four Uri fields are
 * null, the timestamp is DateTime.MinValue and each child object is a fresh instance. The other
 * two constructors chain to it and then pass the object to an LDIFContactStandardReader along with
 * a text source, so the reader fills in an already-initialised contact. No property validates its
 * value. Some string getters turn a stored null into an empty string, while others return exactly
 * what was stored.
 */
namespace PrinoVex.Read.LDIF
{
    using System;
    using System.IO;
    using global::PrinoVex.ErrorHandling2;

    /// <summary>
    /// This file contains all classes related to the 'Contact' object of the Reader2 namespace.
    /// </summary>
    /// <internal>!!** (std::x) naming is according to Directory Information Standard (LDAP V3; RFC 2256) not LDIF. **!!</internal>

    public class LDIFContacts
    {
        /// <summary>
        /// Single-valued text attributes. The parameterless constructor sets every one of these to
        /// an empty string except faxNumber, which stays null; its property hides that by returning
        /// an empty string.
        /// </summary>
        string distinguishedName, commonName, lastName, givenName, uid,
        email, faxNumber, telephoneNumber, mobile, homePhone, organizationName,
        postalAddress, street, city, state, location, postalCode, country,
        title;

        /// <summary>
        /// Birth year and month are separate integers with no range check. Both start at 0 and keep
        /// that value until a setter or the reader assigns them.
        /// </summary>
        int birthyear, birthmonth;
        /// <summary>
        /// Unlike year and month, the birth day is kept as text. BirthDay returns the stored string
        /// without parsing it or checking it against the month.
        /// </summary>
        string birthday;
        /// <summary>
        /// An integer birth value separate from the three fields above. Nothing in this class keeps
        /// it consistent with them; setting BirthDate changes none of BirthDay, BirthMonth or
        /// BirthYear.
        /// </summary>
        int birthDate;

        /// <summary>
        /// Starts at DateTime.MinValue. Because DateTime is a value type this field can never be
        /// null, so MinValue is the value a caller sees until ModifyTimeStamp is assigned.
        /// </summary>
        DateTime modifyTimeStamp;

        string secondEmail;
        /// <summary>
        /// Home address parts. Every property over these maps a stored null to an empty string, so
        /// home address getters never return null.
        /// </summary>
        string homeStreet, homeStreet2, homeCityName, homeState, homePostalCode,
        homeCountryName;
        /// <summary>
        /// NickName returns its field as stored, while the WorkStreet2, WorkUrl and HomeUrl getters
        /// map null to an empty string.
        /// </summary>
        string nickName, workStreet2, workUrl, homeUrl;
        string nsAIMid;

        /// <summary>
        /// The four Uri fields (audio, jpegPhoto, labeledURI, photo) start null and their getters
        /// pass null straight through. Callers must check for null here, unlike with the coalescing
        /// string properties.
        /// </summary>
        Uri audio;

        string businessCategory;

        string departmentNumber;

        string carLicense;

        string destinationIndicator;

        string displayName;

        string employeeNumber;
        string employeeType;

        string homePostalAddress;

        string initials;

        /// <summary>
        /// This one field backs both ISDN_Number and ISDN, so writing through either changes what
        /// both return.
        /// </summary>
        string ISDNNumber;

        Uri jpegPhoto;

        Uri labeledURI;

        string manager;

        string pager;

        string department;

        Uri photo;

        string physicalDeliveryOfficeName;

        string postOfficeBox;

        string preferedDeliveryMethod;

        string language;

        string registeredAddress;

        string roomNumber;

        string secretary;

        string seeAlso;

        string telexTerminalIdentifier;

        string telexNumber;

        string userCertificate;

        string userPassword;

        //x330
        string custom1, custom2, custom3, custom4;

        /// <summary>
        /// The child objects are created once in the parameterless constructor and exposed only
        /// through getters, so every instance has non-null children. Callers change their contents;
        /// they cannot replace them.
        /// </summary>
        LDIFObjectClassCollection objectclass;
        LDIFContactAddressCollection address;
        /// <summary>
        /// A single description object rather than a collection, unlike its neighbours.
        /// </summary>
        LDIFContactDescription description;
        LDIFDomainComponentCollection domainComponent;
        LDIFOrganizationUnitCollection organizationalUnit;
        LDIFCommonNameCollection commonNameComponent;


        /// <summary>
        /// Establishes the defaults the other two constructors depend on, between LogManager entry
        /// and exit calls. Any field assigned here but never touched by a later reader keeps this
        /// value.
        /// </summary>
        public LDIFContacts()
        {
            LogManager.MethodEntry("LDIFContacts:ctor()");
            birthDate = 0;
            birthday = string.Empty;
            birthmonth = 0;
            birthyear = 0;
            businessCategory = string.Empty;
            carLicense = string.Empty;
            city = string.Empty;
            commonName = string.Empty;
            country = string.Empty;
            departmentNumber = string.Empty;
            department = string.Empty;
            location = string.Empty;
            destinationIndicator = string.Empty;
            displayName = string.Empty;
            distinguishedName = string.Empty;
            email = string.Empty;
            employeeNumber = string.Empty;
            employeeType = string.Empty;
            givenName = string.Empty;
            homeCityName = string.Empty;
            homeCountryName = string.Empty;
            homePhone = string.Empty;
            homePostalAddress = string.Empty;
            homePostalCode = string.Empty;
            homeState = string.Empty;
            homeStreet = string.Empty;
            homeStreet2 = string.Empty;
            homeUrl = string.Empty;
            initials = string.Empty;
            ISDNNumber = string.Empty;
            language = string.Empty;
            lastName = string.Empty;
            manager = string.Empty;
            mobile = string.Empty;
            // DateTime.MinValue is used because a DateTime field needs some value and cannot be
            // null.
            modifyTimeStamp = DateTime.MinValue;
            nickName = string.Empty;
            nsAIMid = string.Empty;
            organizationName = string.Empty;
            pager = string.Empty;
            physicalDeliveryOfficeName = string.Empty;
            postalAddress = string.Empty;
            postalCode = string.Empty;
            postOfficeBox = string.Empty;
            preferedDeliveryMethod = string.Empty;
            registeredAddress = string.Empty;
            roomNumber = string.Empty;
            secondEmail = string.Empty;
            secretary = string.Empty;
            seeAlso = string.Empty;
            state = string.Empty;
            street = string.Empty;
            telephoneNumber = string.Empty;
            telexNumber = string.Empty;
            telexTerminalIdentifier = string.Empty;
            title = string.Empty;
            uid = string.Empty;
            userCertificate = string.Empty;
            userPassword = string.Empty;
            workStreet2 = string.Empty;
            workUrl = string.Empty;
            // The Uri fields are the only reference-type fields set to null on purpose. Their
            // getters do not coalesce, so they return null until assigned.
            audio = null;
            jpegPhoto = null;
            labeledURI = null;
            photo = null;

            // Fresh collection instances per contact, so two contacts never share child
            // collections through this constructor.
            objectclass = new LDIFObjectClassCollection();
            address = new LDIFContactAddressCollection();
            description = new LDIFContactDescription();
            domainComponent = new LDIFDomainComponentCollection();
            organizationalUnit = new LDIFOrganizationUnitCollection();
            commonNameComponent = new LDIFCommonNameCollection();
            LogManager.MethodExit();
        }

        // constructor (2) //distinguishedName is the unique name, 'dn' can be left as NULL
        public LDIFContacts(TextReader input)
               : this()
        {
            // Because ": this()" runs first, every field already holds its default before the
            // reader sees the object.
            LogManager.MethodEntry("LDIFContacts:ctor(TextReader input)");
            LDIFContactStandardReader reader = new LDIFContactStandardReader();
            // ReadInto receives this half-built instance and the caller's reader. Any attribute it
            // does not assign keeps the default from the parameterless constructor. The input is
            // not disposed here, so the caller keeps ownership of it.
            reader.ReadInto(this, input);
            LogManager.MethodExit();
        }

        // constructor (3) //distinguishedName is the unique name, 'dn' can be left as NULL
        public LDIFContacts(string path)
            : this()
        {
            // Runs after the defaults are set, just like the TextReader constructor.
            LogManager.MethodEntry("LDIFContacts:ctor(string path)");
            // The StreamReader constructor opens the file at path. A null or empty path or a
            // missing file makes it throw before any reading starts. The using block disposes the
            // stream once ReadInto returns or throws.
            using (StreamReader input = new StreamReader(path))
                new LDIFContactStandardReader().ReadInto(this, input);
            LogManager.MethodExit();
        }

        #region address
        //////////////////
        // address /////


        #region city

        /// <summary>
        /// Touple-Name: city
        /// </summary>
        /// <description>Value: A single string.</description>
        /// <remarks>(1448_std_11.22)</remarks>
        public string City
        {
            get
            {
                // Null-coalescing getter. After City = null the field holds null, but City returns
                // an empty string, so readers of City never see null.
                return city ?? string.Empty;
            }
            set
            {
                city = value;
            }
        }

        #endregion

        #region country

        /// <summary>
        /// Touple-Name: country
        /// </summary>
        /// <description>Value: A single string.</description>
        /// <remarks>(1448_std_11.23)</remarks>
        public string Country
        {
            get
            {
                // Same null-to-empty mapping as City. The setter stores whatever it is given.
                return country ?? string.Empty;
            }
            set
            {
                country = value;
            }
        }


        #endregion

        #region street

        /// <summary>
        /// Touple-Name: street
        /// </summary>
        /// <description>Value: A single string.</description>
        /// <remarks>(1448_std_11.24)</remarks>
        public string Street
        {
            get
            {
                return street ?? string.Empty;
            }
            set
            {
                street = value;
            }
        }


        #endregion

        /// <summary>
        /// A second work street line, independent of Street. Neither property reads or updates the
        /// other.
        /// </summary>
        public string WorkStreet2
        {
            get
            {
                return workStreet2 ?? string.Empty;
            }
            set
            {
                workStreet2 = value;
            }
        }

        #region state

        /// <summary>
        /// Touple-Name: state
        /// </summary>
        /// <description>Value: A single string.</description>
        /// <remarks>(1448_std_11.25)</remarks>
        public string State
        {
            get
            {
                // Maps a stored null to an empty string, like the other address getters in this
                // region.
                return state ?? string.Empty;
            }
            set
            {
                state = value;
            }
        }

        #endregion

        #region string postalAddress

        /// <summary>
        /// The whole postal address as a single string, kept separately from Street, City, State,
        /// PostalCode and Country. Setting one does not update the other, so the two forms can
        /// disagree.
        /// </summary>
        public string PostalAddress
        {
            get
            {
                return postalAddress ?? string.Empty;
            }
            set
            {
                postalAddress = value;
            }
        }

        #endregion

        #region postalCode

        /// <summary>
        /// Touple-Name: postalCode
        /// </summary>
        /// <description>Value: A single string.</description>
        /// <remarks>(1448_std_11.26)</remarks>
        public string PostalCode
        {
            get
            {
                // Stored as text, so postal codes with letters or leading zeros keep their exact
                // form.
                return postalCode ?? string.Empty;
            }
            set
            {
                postalCode = value;
            }
        }

        #endregion

        public string RoomNumber
        {
            get
            {
                // Null-to-empty mapping. The room number is free text and is not tied to any
                // address field.
                return roomNumber ?? string.Empty;
            }
            set
            {
                roomNumber = value;
            }
        }

        /// <summary>
        /// Touple-Name: homeStreet
        /// </summary>
        /// <description>Value: A single string.</description>
        /// <remarks>(1448_std_11.24)</remarks>
        public string HomeStreet
        {
            get
            {
                return homeStreet ?? string.Empty;
            }
            set
            {
                homeStreet = value;
            }
        }

        public string HomeStreet2
        {
            get
            {
                return homeStreet2 ?? string.Empty;
            }
            set
            {
                homeStreet2 = value;
            }
        }

        /// <summary>
        /// The property is named HomeCity but its backing field is homeCityName, the same pattern
        /// as HomeCountry and homeCountryName.
        /// </summary>
        public string HomeCity
        {
            get
            {
                return homeCityName ?? string.Empty;
            }
            set
            {
                homeCityName = value;
            }
        }

        public string HomeState
        {
            get
            {
                return homeState ?? string.Empty;
            }
            set
            {
                homeState = value;
            }
        }


        public string HomePostalCode
        {
            get
            {
                return homePostalCode ?? string.Empty;
            }
            set
            {
                homePostalCode = value;
            }
        }

        public string HomeCountry
        {
            get
            {
                return homeCountryName ?? string.Empty;
            }
            set
            {
                homeCountryName = value;
            }
        }

        /// <summary>
        /// Like PostalAddress, this single-string home address is separate from the individual home
        /// fields above and is not derived from them.
        /// </summary>
        public string HomePostalAddress
        {
            get
            {
                return homePostalAddress ?? string.Empty;
            }
            set
            {
                homePostalAddress = value;
            }
        }

        public string PhysicalDeliveryOfficeName
        {
            get
            {
                // Null-to-empty mapping. The value is free text with no check against the other
                // address fields.
                return physicalDeliveryOfficeName ?? string.Empty;
            }
            set
            {
                physicalDeliveryOfficeName = value;
            }
        }

        public string PostOfficeBox
        {
            get
            {
                return postOfficeBox ?? string.Empty;
            }
            set
            {
                postOfficeBox = value;
            }
        }

        public string PreferedDeliveryMethod
        {
            get
            {
                // Returns the stored text as is, apart from null becoming empty. No set of allowed
                // delivery methods is enforced here.
                return preferedDeliveryMethod ?? string.Empty;
            }
            set
            {
                preferedDeliveryMethod = value;
            }
        }

        public string RegisteredAddress
        {
            get
            {
                return registeredAddress ?? string.Empty;
            }
            set
            {
                registeredAddress = value;
            }
        }

        #endregion /address

        #region Touple prefixes

        /// <summary>
        /// Get-only. Each call returns the same collection instance created in the constructor.
        /// </summary>
        public LDIFObjectClassCollection ObjectClass
        {
            get { return objectclass; }
        }

        public LDIFContactDescription Description
        {
            // Returns the single description object created in the constructor, never null unless
            // the reader replaces it, which it cannot do through this getter.
            get { return description; }
        }

        public LDIFDomainComponentCollection DomainComponent
        {
            get { return domainComponent; }
        }

        public LDIFOrganizationUnitCollection OrganizationUnit
        {
            get { return organizationalUnit; }
        }
        /// <summary>
        /// Exposes the collection held in commonNameComponent. It is separate from the CommonName
        /// string, and changing one does not affect the other.
        /// </summary>
        public LDIFCommonNameCollection cNameComponent
        {
            get { return commonNameComponent; }
        }
        #endregion /Touple prefixes

        #region Touple-value binaries prefixes as LDIFString

        #region Uri audio

        public Uri Audio
        {
            get
            {
                return audio;
            }
            set
            {
                // Stores the given value, null included, so this behaves like the plain
                // assignments in the other Uri setters.
                audio = (value == null) ? null : value;
            }
        }

        #endregion

        #region Uri jpegPhoto

        public Uri JpegPhoto
        {
            get
            {
                return jpegPhoto;
            }
            set
            {
                // Plain assignment. A null stored here comes back from the getter as null.
                jpegPhoto = value;
            }
        }

        #endregion

        #region Uri labeledURI

        public Uri LabeledURI
        {
            get
            {
                return labeledURI;
            }
            set
            {
                labeledURI = value;
            }
        }

        #endregion

        #region Uri photo

        public Uri Photo
        {
            get
            {
                return photo;
            }
            set
            {
                photo = value;
            }
        }

        #endregion

        #endregion /Touple-value binaries prefixes as LDIFString

        #region int birthDate

        /// <summary>
        /// Holds any integer. Nothing links it to BirthDay, BirthMonth or BirthYear.
        /// </summary>
        public int BirthDate
        {
            get
            {
                return birthDate;
            }
            set
            {
                birthDate = value;
            }
        }

        #endregion

        #region string location

        public string Location
        {
            get
            {
                // Returns the raw field. It starts empty, but after Location = null this returns
                // null, unlike City.
                return location;
            }
            set
            {
                location = value;
            }
        }

        #endregion

        #region Email

        public string Email
        {
            get
            {
                // No coalescing. For example, Email = null makes Email return null, whereas City =
                // null makes City return an empty string.
                return email;
            }
            set
            {
                email = value;
            }
        }

        #region secondEmail

        /// <summary>
        /// Touple-Name: secondEmail
        /// </summary>
        /// <description>Value: String</description>
        public string SecondEmail
        {
            get
            {
                // Independent of Email. Nothing requires Email to be set first or the two
                // addresses to differ.
                return secondEmail;
            }
            set
            {
                secondEmail = value;
            }
        }

        #endregion

        #endregion

        #region string birthday

        public string BirthDay
        {
            get
            {
                // Returns the stored text unparsed. It starts as an empty string.
                return birthday;
            }
            set
            {
                birthday = value;
            }
        }

        #endregion

        #region int birthmonth

        public int BirthMonth
        {
            get
            {
                // No range check. For example, BirthMonth = 13 is stored and returned as 13.
                return birthmonth;
            }
            set
            {
                birthmonth = value;
            }
        }

        #endregion

        #region int birthyear

        public int BirthYear
        {
            get
            {
                // Any integer is accepted, including 0, which is the constructor default.
                return birthyear;
            }
            set
            {
                birthyear = value;
            }
        }

        #endregion

        #region x330 7.5 custom1-4

        /// <summary>
        /// custStr1
        /// </summary>
        /* Custom String 1 x330 */
        public string Custom1
        {
            // custom1 to custom4 are not assigned by any constructor, so these four are the only
            // string getters that return null on a freshly constructed contact.
            get { return custom1; }
            set { custom1 = value; }
        }

        /// <summary>
        /// custStr2
        /// </summary>
        /* Custom String 2 x330 */
        public string Custom2
        {
            get { return custom2; }
            set { custom2 = value; }
        }

        /// <summary>
        /// custStr3
        /// </summary>
        /* Custom String 3 x330 */
        public string Custom3
        {
            get { return custom3; }
            set { custom3 = value; }
        }

        /// <summary>
        /// custStr4
        /// </summary>
        /* Custom String 4 x330 */
        public string Custom4
        {
            get { return custom4; }
            set { custom4 = value; }
        }

        #endregion

        #region string businessCategory

        public string BusinessCategory
        {
            get
            {
                // Raw field. It starts empty and can be set to null.
                return businessCategory;
            }
            set
            {
                businessCategory = value;
            }
        }

        #endregion

        #region string carLicense

        public string CarLicense
        {
            get
            {
                return carLicense;
            }
            set
            {
                carLicense = value;
            }
        }

        #endregion /string carLicense

        #region String FaxNumber

        public string FaxNumber
        {
            get
            {
                // faxNumber is the one text attribute the constructor leaves unassigned. This
                // coalescing getter still returns an empty string on a new contact.
                return faxNumber ?? string.Empty;
            }
            set
            {
                faxNumber = value;
            }
        }
        #endregion /string FaxNumber

        #region String TelephoneNumber

        public string TelephoneNumber
        {
            get
            {
                // The phone number is held as unvalidated text. Null comes back as empty.
                return telephoneNumber ?? string.Empty;
            }
            set
            {
                telephoneNumber = value;
            }
        }
        #endregion /String TelephoneNumber

        #region String Mobile

        public string Mobile
        {
            get
            {
                // Null comes back as empty, like the other phone getters in this block.
                return mobile ?? string.Empty;
            }
            set
            {
                mobile = value;
            }
        }
        #endregion /String Mobile

        #region String homePhone

        public string HomePhone
        {
            get
            {
                // Same mapping as the other phone getters. It is not linked to TelephoneNumber or
                // Mobile.
                return homePhone ?? string.Empty;
            }
            set
            {
                homePhone = value;
            }
        }
        #endregion /String homePhone
        #region ISDNN

        /// <summary>
        /// ISDN_Number
        /// </summary>
        /// <remarks>(1448_std_11.9)</remarks>
        public string ISDN_Number
        {
            get
            {
                // Reads the same field as ISDN but coalesces. For example, after ISDN = null,
                // ISDN_Number returns an empty string while ISDN returns null.
                return ISDNNumber ?? string.Empty;
            }
            set
            {
                ISDNNumber = value;
            }
        }

        #endregion

        #region Background Info

        #region dn

        /// <summary>
        /// Touple-Name: dn
        /// </summary>
        /// <description>Value: String</description>
        public string DistinguishedName
        {
            get
            {
                // Stores any string with no uniqueness or format check, and returns null if null
                // was stored.
                return distinguishedName;
            }
            set
            {
                distinguishedName = value;
            }
        }

        /// <summary>
        /// Touple-Name: displayName
        /// </summary>
        /// <description>Value: String</description>
        public string DisplayName
        {
            get
            {
                // Independent of CommonName, GivenName and LastName. Nothing builds it from them.
                return displayName;
            }
            set
            {
                displayName = value;
            }


        }

        #endregion

        #region cn

        /// <summary>
        /// Touple-Name: cn
        /// </summary>
        /// <description>Value: String</description>
        public string CommonName
        {
            get
            {
                // Plain string, separate from the cNameComponent collection.
                return commonName;
            }
            set
            {
                commonName = value;
            }
        }

        #endregion

        #region manager

        /// <summary>
        /// Touple-Name: manager
        /// </summary>
        /// <description>Value: String</description>
        public string Manager
        {
            get
            {
                // Free text, returned as stored.
                return manager;
            }
            set
            {
                manager = value;
            }
        }

        #endregion

        #region SeeAlso

        /// <summary>
        /// Touple-Name: seeAlso
        /// </summary>
        /// <description>Value: String</description>
        public string SeeAlso
        {
            get
            {
                return seeAlso;
            }
            set
            {
                seeAlso = value;
            }
        }

        #endregion

        #region Secretary

        /// <summary>
        /// Touple-Name: secretary
        /// </summary>
        /// <description>Value: String</description>
        public string Secretary
        {
            get
            {
                // Raw getter. It starts as an empty string from the constructor.
                return secretary;
            }
            set
            {
                secretary = value;
            }
        }

        #endregion

        #region ModifyTimeStamp

        /// <summary>
        /// Touple-Name: modifyTimestamp
        /// </summary>
        /// <description>Value: DateTime</description>
        public DateTime ModifyTimeStamp
        {
            get
            {
                // Returns DateTime.MinValue until a value is assigned.
                return modifyTimeStamp;
            }
            set
            {
                modifyTimeStamp = value;
            }
        }


        #endregion

        #endregion /Background Info

        public string DepartmentNumber
        {
            get
            {
                // Department and DepartmentNumber use separate fields. Neither property reads the
                // other.
                return departmentNumber;
            }
            set
            {
                departmentNumber = value;
            }
        }

        #region string department

        public string Department
        {
            get
            {
                return department;
            }
            set
            {
                department = value;
            }
        }


        #endregion

        #region string destinationIndicator

        public string DestinationIndicator
        {
            get
            {
                // Raw field, empty by default, with no format check.
                return destinationIndicator;
            }
            set
            {
                destinationIndicator = value;
            }
        }


        #endregion

        public string EmployeeNumber
        {
            get
            {
                // Kept as text, so values with letters or leading zeros are not altered.
                return employeeNumber;
            }
            set
            {
                employeeNumber = value;
            }
        }

        public string EmployeeType
        {
            get
            {
                return employeeType;
            }
            set
            {
                employeeType = value;
            }
        }

        #region string givenName

        public string GivenName
        {
            get
            {
                // Not combined with LastName anywhere in this class.
                return givenName;
            }
            set
            {
                givenName = value;
            }
        }


        #endregion

        public string Initials
        {
            get
            {
                // Stored as given. It is not derived from GivenName or LastName.
                return initials;
            }
            set
            {
                initials = value;
            }
        }


        public string HomeUrl
        {
            get
            {
                // Kept as a string, not a Uri like LabeledURI, so no parsing happens and malformed
                // text is accepted. Null comes back as empty.
                return homeUrl ?? string.Empty;
            }
            set
            {
                homeUrl = value;
            }
        }


        public string ISDN
        {
            get
            {
                // Raw read of the field shared with ISDN_Number. This getter returns null if null
                // was stored, while ISDN_Number maps it to empty.
                return ISDNNumber;
            }
            set
            {
                ISDNNumber = value;
            }
        }

        public string Language
        {
            get
            {
                // Free text with no list of allowed codes.
                return language;
            }
            set
            {
                language = value;
            }
        }

        #region lastName

        public string LastName
        {
            get
            {
                // Raw getter. It starts empty and returns null only if null is assigned.
                return lastName;
            }
            set
            {
                lastName = value;
            }
        }

        #endregion

        public string NickName
        {
            get
            {
                return nickName;
            }
            set
            {
                nickName = value;
            }
        }

        #region string nsAIMid

        public string NSAIMID
        {
            get
            {
                // Stored and returned unchanged.
                return nsAIMid;
            }
            set
            {
                nsAIMid = value;
            }
        }

        #endregion

        #region string organizationName

        public string OrganizationName
        {
            get
            {
                // A single organisation string, separate from the OrganizationUnit collection.
                return organizationName;
            }
            set
            {
                organizationName = value;
            }
        }

        #endregion



        public string Pager
        {
            get
            {
                // Null-to-empty mapping, matching the phone getters.
                return pager ?? string.Empty;
            }
            set
            {
                pager = value;
            }
        }

        public string TelexNumber
        {
            get
            {
                // Coalescing getter. It is not tied to TelexTerminalIdentifier.
                return telexNumber ?? string.Empty;
            }
            set
            {
                telexNumber = value;
            }
        }

        public string TelexTerminalIdentifier
        {
            get
            {
                // Null comes back as empty.
                return telexTerminalIdentifier ?? string.Empty;
            }
            set
            {
                telexTerminalIdentifier = value;
            }
        }

        public string Title
        {
            get
            {
                // Raw getter, empty by default.
                return title;
            }
            set
            {
                title = value;
            }
        }


        public string UID
        {
            get
            {
                // No uniqueness check across contacts. Duplicates are stored as given.
                return uid;
            }
            set
            {
                uid = value;
            }
        }

        public string UserCertificate
        {
            get
            {
                // Kept as a plain string. No decoding or parsing is done here.
                return userCertificate;
            }
            set
            {
                userCertificate = value;
            }
        }

        public string UserPassword
        {
            get
            {
                // Returned exactly as stored, with no transformation in this class.
                return userPassword;
            }
            set
            {
                userPassword = value;
            }
        }

        public string WorkUrl
        {
            get
            {
                // A string like HomeUrl, with no Uri parsing. Null comes back as empty.
                return workUrl ?? string.Empty;
            }
            set
            {
                workUrl = value;
            }
        }
    }


}
