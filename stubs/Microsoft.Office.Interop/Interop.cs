// Stand-ins for Microsoft.Office.Interop.Word/Excel/PowerPoint and Microsoft.Office.Core: Microsoft Office is a
// host program that is not on this system. Opening a document keeps its path; exporting it as PDF hands it to
// LibreOffice headless (through the SautinSoft.UseOffice stand-in) and throws when that fails.
using System;
using SautinSoft;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoFalse = 0, msoTrue = -1 }
}

namespace Microsoft.Office.Interop
{
    internal static class LibreOfficeExport
    {
        internal static void ToPdf(string p_strSource, string p_strPdf)
        {
            if (new UseOffice().ConvertFile(p_strSource, p_strPdf, UseOffice.eDirection.DOC_to_PDF) != 0)
                throw new Exception("LibreOffice could not convert " + p_strSource);
        }
    }
}

namespace Microsoft.Office.Interop.Word
{
    public enum WdExportFormat { wdExportFormatPDF = 17 }
    public enum WdExportOptimizeFor { wdExportOptimizeForPrint = 0 }
    public enum WdExportRange { wdExportAllDocument = 0 }
    public enum WdExportItem { wdExportDocumentContent = 0 }
    public enum WdExportCreateBookmarks { wdExportCreateNoBookmarks = 0 }
    public enum WdSaveOptions { wdDoNotSaveChanges = 0 }

    public class Application
    {
        public bool Visible;
        public bool ScreenUpdating;
        public Documents Documents = new Documents();

        /// <summary>
        /// Does nothing, unlike Word's Quit, which ends the application.
        /// </summary>
        public void Quit(ref object a, ref object b, ref object c) { }
    }

    public class Documents
    {
        /// <summary>
        /// Only FileName is kept. The other options are ignored and no file is opened here, so a
        /// bad path fails at export rather than at Open as in Word.
        /// </summary>
        public Document Open(ref object FileName, ref object a, ref object b, ref object c, ref object d, ref object e, ref object f, ref object g,
            ref object h, ref object i, ref object j, ref object k, ref object l, ref object m, ref object n, ref object o)
        {
            return new Document { m_strPath = (string)FileName };
        }
    }

    public class Document
    {
        internal string m_strPath;

        public void Activate() { }

        /// <summary>
        /// Only OutputFileName is used. Range, page numbers, bookmarks and PDF/A settings are
        /// ignored, and the whole document is exported.
        /// </summary>
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport, WdExportOptimizeFor OptimizeFor,
            WdExportRange Range, int From, int To, WdExportItem Item, bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks,
            bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1, ref object FixedFormatExtClassPtr)
        {
            LibreOfficeExport.ToPdf(m_strPath, OutputFileName);
        }

        public void Close(ref object SaveChanges, ref object a, ref object b) { }
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFixedFormatType { xlTypePDF = 0 }

    public class Application
    {
        public bool Visible;
        public bool DisplayAlerts;
        public Workbooks Workbooks = new Workbooks();

        public void Quit() { }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename, object a, object b, object c, object d, object e, object f, object g, object h, object i,
            object j, object k, object l, object m, object n)
        {
            return new Workbook { m_strPath = Filename };
        }
    }

    public class Workbook
    {
        internal string m_strPath;

        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object a, object b, object c, object d, object e, object f, object g)
        {
            LibreOfficeExport.ToPdf(m_strPath, (string)Filename);
        }

        public void Close(object SaveChanges, object a, object b) { }
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;

    public enum PpFixedFormatType { ppFixedFormatTypePDF = 2 }
    public enum PpFixedFormatIntent { ppFixedFormatIntentScreen = 1 }
    public enum PpPrintHandoutOrder { ppPrintHandoutHorizontalFirst = 2 }
    public enum PpPrintOutputType { ppPrintOutputSlides = 1 }
    public enum PpPrintRangeType { ppPrintAll = 1 }

    public class PrintRange { }

    public class Application
    {
        public Presentations Presentations = new Presentations();

        public void Quit() { }
    }

    public class Presentations
    {
        public _Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow)
        {
            return new _Presentation { m_strPath = FileName };
        }
    }

    public class _Presentation
    {
        internal string m_strPath;

        /// <summary>
        /// Only Path is used. Output type, hidden slides, handout order and print range are
        /// ignored, and all slides are exported as LibreOffice lays them out.
        /// </summary>
        public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent, MsoTriState FrameSlides,
            PpPrintHandoutOrder HandoutOrder, PpPrintOutputType OutputType, MsoTriState PrintHiddenSlides, PrintRange PrintRange,
            PpPrintRangeType RangeType, string SlideShowName, bool IncludeDocProperties, bool KeepIRMSettings, bool DocStructureTags,
            bool BitmapMissingFonts, bool UseISO19005_1, object ExternalExporter)
        {
            LibreOfficeExport.ToPdf(m_strPath, Path);
        }

        public void Close() { }
    }
}
