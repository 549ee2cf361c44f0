/*
 * Declares an internal class with no members in the LDIF reader namespace.
 */
using
    TORTEZA;
namespace PrinoVex.Read.LDIF
{
    internal class LDIFContactAddressCollection
    {
    }
}
