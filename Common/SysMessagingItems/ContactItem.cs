/*
 * Contact and distribution-list item types that a reader fills and a writer reads. Both derive
 * from GenericMessageItem, and GenericMessageItem's IPMClassType field is declared here. No member
 * has logic: every string here starts null, and the DateTime members start at DateTime.MinValue
 * until a reader sets them.
 */
using System;
using System.Collections;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Base of every item a reader hands to a writer.
    /// </summary>
    public partial class GenericMessageItem
    {
        public IPMClassType m_objIPMClassType;
    }

    public partial class ContactItem : GenericMessageItem
    {
        public ContactID Contact_ID;

        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Suffix { get; set; }
        /// <summary>
        /// Program.ItemName checks Subject, then FileAs, then FullName, so a contact is named by
        /// FullName only when both Subject and FileAs are empty.
        /// </summary>
        public string FullName { get; set; }
        public string NickName { get; set; }
        public string Title { get; set; }
        public string JobTitle { get; set; }
        public string FileAs { get; set; }
        public string FullNameAndCompany { get; set; }
        public string CompanyName { get; set; }
        public string Department { get; set; }
        public string OfficeLocation { get; set; }
        public string Location { get; set; }
        public string Notes { get; set; }
        public string Email1Address { get; set; }
        public string Email1DisplayName { get; set; }
        public string Email2Address { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string OtherFaxNumber { get; set; }
        public string PagerNumber { get; set; }
        public string ISDNNumber { get; set; }
        public string HomeAddress { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressCountry { get; set; }
        public string UID { get; set; }
        public string Custom1 { get; set; }
        public string Custom2 { get; set; }
        public string Custom3 { get; set; }
        public string Custom4 { get; set; }
        /// <summary>
        /// These DateTime members are not nullable, so an unset birthday holds DateTime.MinValue.
        /// Program.ItemDate looks for none of these names, so a contact's date never limits it
        /// under the date filter.
        /// </summary>
        public DateTime Birthday { get; set; }
        public DateTime LastModificationTime { get; set; }
    }

    public class DistListEntry
    {
        public string Name { get; set; }
        public string EmailID { get; set; }
    }

    public partial class DistListItem : GenericMessageItem
    {
        public DistributionListID DistList_ID;

        /// <summary>
        /// ArrayList is untyped, so code reading Members must cast each entry. Members stays null
        /// until a reader assigns a list.
        /// </summary>
        public ArrayList Members { get; set; }
        /// <summary>
        /// Program.ItemName finds no Subject on a list. It names the list by FileAs, and by DLName
        /// only when FileAs is empty.
        /// </summary>
        public string DLName { get; set; }
        public string Title { get; set; }
        public string Company { get; set; }
        public string FileAs { get; set; }
    }
}
