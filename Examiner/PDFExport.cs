using System.IO;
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

        /// <summary>The PDF settings (A4 portrait, 10 mm margins, no Bates numbering).</summary>
        public static PDFSettings SavedPDFSettings()
        {
            return new PDFSettings();
        }
    }
}
