using System.IO;
using ExportModule;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace Examiner
{
    /// <summary>
    /// What the PDF writer reads beside the item: a temp folder and the PDF settings.
    /// </summary>
    public static class PDFExport
    {
        /// <summary>
        /// The PDF writer, told that the export goes on (it writes only while the host has not stopped it on a full drive).
        /// </summary>
        public static IWriter CreateWriter(CreateWriterParams p_objParams)
        {
            IWriter objWriter = new PDFWriter.PDFWriterFactory().CreateInstance(p_objParams);
            objWriter.DiskFullContinue = true;
            return objWriter;
        }

        /// <summary>The folder the PDF writer keeps its temporary files in.</summary>
        public static string TempFolder()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), "Examiner");
            Directory.CreateDirectory(strFolder);
            return strFolder;
        }

        /// <summary>
        /// The PDF settings the Export Settings dialog saved (read by the export for its type): page size, orientation,
        /// margins, Bates numbering and date stamp, MIME header page. What is not saved keeps its default.
        /// </summary>
        public static PDFSettings SavedPDFSettings()
        {
            PDFSettings objSettings = new PDFSettings();
            if (!string.IsNullOrEmpty(Settings.DefalutPDFSettings.PaperSize))
            {
                objSettings.Paper_Size = Settings.DefalutPDFSettings.PaperSize;
                objSettings.Paper_Orientation = Settings.DefalutPDFSettings.PaperOrientation;
                objSettings.Top_Margin = Settings.DefalutPDFSettings.TopMargin;
                objSettings.Bottom_Margin = Settings.DefalutPDFSettings.BottomMargin;
                objSettings.Left_Margin = Settings.DefalutPDFSettings.LeftMargin;
                objSettings.Right_Margin = Settings.DefalutPDFSettings.RightMargin;
            }
            objSettings.BatesNumbering = Settings.DefalutPDFSettings.f_usePDFBatesNumbering;
            objSettings.PdfBatesNum = Settings.DefalutPDFSettings.f_objPDFBatesNum;
            objSettings.MIMEView = Settings.GeneralSettings.m_bInternetMessageHeader;
            // The dialog has no attachment option: a mail's attachments follow it as pages.
            objSettings.AppendAttachtoPdf = true;
            return objSettings;
        }
    }
}
