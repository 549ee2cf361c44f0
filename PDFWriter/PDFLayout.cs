/*
 * Holds two shared static integers, BottomRightX and BottomHeight, which any code in the process
 * can read or set.
 */
using iTextSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;
using log4net;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace PDFWriter
{
    public class PDFLayout
    {
        public static int BottomRightX;
        public static int BottomHeight;
        public PDFLayout()
        {
        }
    }
}
