/*
 * Plain data holders for LDIF reading: a property's name and value, typed collections of
 * objectClass, domain component and organizational unit values, and a phone number kind.
 */
namespace PrinoVex.Read.LDIF
{
    /// <summary>
    /// One "name: value" line of an LDIF record.
    /// </summary>
    public class LDIFProperty
    {
        public string Name;
        public string Value;
    }

    /// <summary>
    /// Collection&lt;T&gt; subclasses give a typed list that can be named and extended without
    /// generics at each use.
    /// </summary>
    public class LDIFObjectClassCollection : System.Collections.ObjectModel.Collection<LDIFObjectClass> { }

    public class LDIFObjectClass
    {
        public string ObjectClassValue;
    }

    public class LDIFDomainComponentCollection : System.Collections.ObjectModel.Collection<LDIFDomainComponent> { }

    public class LDIFDomainComponent
    {
        public string Dc;
    }

    public class LDIFOrganizationUnitCollection : System.Collections.ObjectModel.Collection<LDIFOrganizationUnit> { }

    public class LDIFOrganizationUnit
    {
        public string OrganizationUnit;
    }

    public enum LDIFContactPhoneNumbersType { Home, Work, Other }
}
