// Replacement for NReco.PdfGenerator (not served): HtmlToPdfConverter runs the wkhtmltopdf program
// (Debian package wkhtmltopdf) with the page size, orientation and margins set on it.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace NReco.PdfGenerator
{
    public enum PageOrientation { Default, Portrait, Landscape }

    public enum PageSize { Default, A3, A4, A5, B4, B5, Letter, Legal, Tabloid, Ledger, Executive }

    /// <summary>Page margins in millimetres.</summary>
    public class PageMargins
    {
        public float? Top;
        public float? Bottom;
        public float? Left;
        public float? Right;
    }

    public class HtmlToPdfConverter
    {
        public PageOrientation Orientation = PageOrientation.Default;
        public PageSize Size = PageSize.Default;
        public PageMargins Margins = new PageMargins();

        /// <summary>Writes the HTML as a PDF to the output path (the cover page is not used).</summary>
        public void GeneratePdf(string htmlContent, string coverHtml, string outputPdfFilePath)
        {
            string strHtmlPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(strHtmlPath, htmlContent ?? "", Encoding.UTF8);
            try
            {
                StringBuilder sbArgs = new StringBuilder("-q --encoding utf-8");
                if (Orientation != PageOrientation.Default)
                    sbArgs.Append(" -O " + Orientation);
                if (Size != PageSize.Default)
                    sbArgs.Append(" -s " + Size);
                AppendMargin(sbArgs, "-T", Margins.Top);
                AppendMargin(sbArgs, "-B", Margins.Bottom);
                AppendMargin(sbArgs, "-L", Margins.Left);
                AppendMargin(sbArgs, "-R", Margins.Right);
                sbArgs.Append(" \"" + strHtmlPath + "\" \"" + Path.GetFullPath(outputPdfFilePath) + "\"");

                ProcessStartInfo objInfo = new ProcessStartInfo("wkhtmltopdf", sbArgs.ToString());
                objInfo.UseShellExecute = false;
                objInfo.RedirectStandardError = true;
                using (Process objProcess = Process.Start(objInfo))
                {
                    string strError = objProcess.StandardError.ReadToEnd();
                    objProcess.WaitForExit();
                    // Failure is judged only by whether the PDF exists. It surfaces as a plain
                    // Exception, unlike NReco, whose GeneratePdf throws its own
                    // WkHtmlToPdfException.
                    if (!File.Exists(outputPdfFilePath))
                        throw new Exception("wkhtmltopdf failed (exit code " + objProcess.ExitCode + "): " + strError);
                }
            }
            finally
            {
                File.Delete(strHtmlPath);
            }
        }

        private static void AppendMargin(StringBuilder p_sbArgs, string p_strOption, float? p_fMargin)
        {
            if (p_fMargin.HasValue)
                p_sbArgs.Append(" " + p_strOption + " " + p_fMargin.Value.ToString(CultureInfo.InvariantCulture) + "mm");
        }
    }
}
