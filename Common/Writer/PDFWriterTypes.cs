using System.Collections;
using System.IO;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>
    /// What the PDF writer reads of an item to export: page settings, temp folder, the HTML of a mail and what it shows.
    /// </summary>
    public partial class CreateParams
    {
        public string TempStorageFolderPath;
        public string HtmlContent;
        public PDFSettings pdfPageDetails;
        public WatermarkDetails watermarkDetails;
        public bool ShowSender = true;
        public bool ShowReceiver = true;
        public bool ShowCC = true;
        public bool ShowSubject = true;
        public bool ShowDate = true;
        public bool ShowAttachment = true;
        public bool ShowImages = true;
        public bool ShowRfcHeaders;
        public bool CreateSeperateFolderForAttachment;
        public AttachmentNamingConvention AttachmentConventionObject;
        /// <summary>Mail property name to value.</summary>
        public Hashtable Properties = new Hashtable();
    }

    /// <summary>
    /// An image stamped on the pages of a PDF.
    /// </summary>
    public class WatermarkDetails
    {
        public string sourcePath;
        public string destinationPath;
        public string ImagePath;
        public bool scaleTofit;
        public Position position;
        public float X_Position;
        public float Y_Position;
        public float imageOpacity;
    }

    /// <summary>
    /// How the file name of a saved attachment is made: its parts, joined by the delimiter.
    /// </summary>
    public class AttachmentNamingConvention
    {
        /// <summary>NamingConvention items.</summary>
        public ArrayList AttachmentNamingConventionProperties = new ArrayList();
        public string Delimiter;
    }

    /// <summary>
    /// One part of a file name: a property of the item, with a date format for dates.
    /// </summary>
    public class NamingConvention
    {
        public string PropName;
        /// <summary>"Property" for an item property.</summary>
        public string PType;
        public string Format;
    }
}

namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// Page size, orientation and margins of the PDF, and what is added to it.
    /// </summary>
    public class PDFSettings
    {
        public string Paper_Size = "A4";
        public string Paper_Orientation = "Portrait";
        public string Left_Margin = "10";
        public string Right_Margin = "10";
        public string Top_Margin = "10";
        public string Bottom_Margin = "10";
        public bool MIMEView;
        public bool AppendAttachtoPdf;
        public bool SaveAttachNativeFormat;
        public bool BatesNumbering;
        public PDFBatesNum PdfBatesNum = new PDFBatesNum();
    }

    public partial class PDFBatesNum
    {
        public string BatesStartNoForFile;
        public string BatesNoOfDigit;
        public string BatesNoOfDigitForFile;
        public string PrefixText;
        public string SufixText;
        public string PrefixTextForFile;
        public string SufixTextForFile;
        public string TextSeperator;
        public string _FontType;
        public bool SameBatesNo;
        public System.Drawing.Color? ColorSelected;
    }
}

namespace TORTEZA.MailExaminerCommon
{
    public partial class FileProtection
    {
        /// <summary>The text of an XML file the program ships (kept plain here).</summary>
        public string DecryptXMLFile(string p_strPath)
        {
            return File.ReadAllText(p_strPath);
        }
    }

    public class CustodianDetails
    {
        public string Name;
        public string EmailAddress;
        public string PhoneNumber;
        public string Address;
    }
}
