/*
 * Holds one contact's phone-style numbers and a phone type as plain get/set properties. The
 * constructor starts every string field as empty, and each string getter turns a stored null into
 * an empty string, so callers never read null even after assigning it. PhoneType gets no such
 * setup and keeps whatever value it was last given.
 */
namespace PrinoVex.Read.LDIF {
    #region usings

    #endregion

    /// <summary>
    /// Class responsible for phone numbers
    /// </summary>
    public class LDIFContactPhoneNumbers {
        #region Variables

        /// <summary>
        /// The constructor never sets this field, so until PhoneType is assigned it holds the
        /// enum's default, zero-valued member.
        /// </summary>
        private LDIFContactPhoneNumbersType phoneType;

        private string faxNumber;

        private string telephoneNumber;

        private string mobile;

        private string homePhone;

        private string ISDNNumber;

        private string pager;

        private string telexTerminalIdentifier;

        private string telexNumber;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public LDIFContactPhoneNumbers() {
            // Starting the fields empty means a freshly built instance already reads as empty,
            // without relying on the getters' null checks.
            faxNumber = string.Empty;
            telephoneNumber = string.Empty;
            mobile = string.Empty;
            homePhone = string.Empty;
            ISDNNumber = string.Empty;
            pager = string.Empty;
            telexNumber = string.Empty;
            telexTerminalIdentifier = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Phone type (Home, Work or Other)
        /// </summary>
        public LDIFContactPhoneNumbersType PhoneType {
            get {
                return phoneType;
            }

            set {
                // No check is made on the value, so any value of the enum type is stored,
                // including one that matches none of its named members.
                phoneType = value;
            }
        }

        /// <summary>
        /// Fax number
        /// </summary>
        public string FaxNumber {
            get {
                // A null passed to the setter is stored unchanged but read back as empty: after
                // FaxNumber = null, FaxNumber returns "".
                return faxNumber ?? string.Empty;
            }

            set {
                // No trimming or validation is done, so whitespace or non-numeric text is stored
                // exactly as given.
                faxNumber = value;
            }
        }

        /// <summary>
        /// Home Phone Number
        /// </summary>
        public string HomePhone {
            get {
                return homePhone ?? string.Empty;
            }

            set {
                homePhone = value;
            }
        }

        /// <summary>
        /// ISDN Number
        /// </summary>
        public string ISDN_Number {
            get {
                // The property name differs from the field it wraps, but it follows the same
                // null-to-empty rule as the other getters.
                return ISDNNumber ?? string.Empty;
            }

            set {
                ISDNNumber = value;
            }
        }

        /// <summary>
        /// Mobile Number
        /// </summary>       
        public string Mobile {
            get {
                return mobile ?? string.Empty;
            }

            set {
                mobile = value;
            }
        }

        /// <summary>
        /// Pager Number
        /// </summary>
        public string Pager {
            get {
                return pager ?? string.Empty;
            }

            set {
                pager = value;
            }
        }

        /// <summary>
        /// Telephone Number
        /// </summary>
        public string TelephoneNumber {
            get {
                return telephoneNumber ?? string.Empty;
            }

            set {
                telephoneNumber = value;
            }
        }

        /// <summary>
        /// Telex Number
        /// </summary>
        public string TelexNumber {
            get {
                return telexNumber ?? string.Empty;
            }

            set {
                telexNumber = value;
            }
        }

        /// <summary>
        /// Telex Terminal ID
        /// </summary>
        public string TelexTerminalIdentifier {
            get {
                // This getter also falls back to an empty string, so a stored null never reaches
                // the caller.
                return telexTerminalIdentifier ?? string.Empty;
            }

            set {
                telexTerminalIdentifier = value;
            }
        }

        #endregion
    }
}
