/*
 * Declares an empty internal Constants class with no members.
 */
namespace PDFWriter
{
    class Constants
    {
    }
}
