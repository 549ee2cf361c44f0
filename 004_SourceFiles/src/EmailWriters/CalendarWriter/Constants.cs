namespace PDFWriter
{
    class Constants
    {
    }
}
