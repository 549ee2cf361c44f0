// Stand-in for SautinSoft.UseOffice, which drives Microsoft Office (a host program, not on this system):
// ConvertFile hands the document to LibreOffice headless (Debian's libreoffice-*-nogui, program soffice).
// There is no route for Access databases, so InitAccess reports failure.
using System;
using System.Diagnostics;
using System.IO;

namespace SautinSoft
{
    public class UseOffice : IDisposable
    {
        public enum eDirection { ACCESS_to_PDF, RTF_to_PDF, DOC_to_PDF, DOCX_to_PDF, PPT_to_PDF, PPTX_to_PDF, XLS_to_PDF, XLSX_to_PDF, TEXT_to_PDF }

        /// <summary>Page size and orientation; LibreOffice keeps the document's own.</summary>
        public class CPageStyle
        {
            public CPageSize PageSize = new CPageSize();
            public CPageOrientation PageOrientation = new CPageOrientation();

            public class CPageSize
            {
                public void Auto() { }
                public void Letter() { }
                public void A4() { }
                public void A3() { }
            }

            public class CPageOrientation
            {
                public void Landscape() { }
                public void Portrait() { }
            }
        }

        public string Serial;
        public CPageStyle PageStyle;

        /// <summary>0 when soffice can be run, 1 otherwise.</summary>
        public int InitOffice()
        {
            try
            {
                using (Process objProcess = Process.Start(new ProcessStartInfo("soffice", "--version") { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    objProcess.StandardOutput.ReadToEnd();
                    objProcess.WaitForExit();
                    return objProcess.ExitCode == 0 ? 0 : 1;
                }
            }
            catch (Exception)
            {
                return 1;
            }
        }

        public int InitWord() { return InitOffice(); }
        public int InitExcel() { return InitOffice(); }
        public int InitPowerPoint() { return InitOffice(); }
        public int InitAccess() { return 1; }

        /// <summary>Converts the source file to the PDF file; 0 on success.</summary>
        public int ConvertFile(string p_strSource, string p_strDestination, eDirection p_eDirection)
        {
            if (p_eDirection == eDirection.ACCESS_to_PDF)
                return 1;
            p_strSource = Path.GetFullPath(p_strSource);
            string strOutDir = Path.Combine(Path.GetTempPath(), "uo" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strOutDir);
            try
            {
                // A profile of its own, so that a running LibreOffice does not take the job.
                string strArgs = "-env:UserInstallation=file://" + strOutDir + "/profile --headless --norestore --convert-to pdf --outdir \""
                    + strOutDir + "\" \"" + p_strSource + "\"";
                using (Process objProcess = Process.Start(new ProcessStartInfo("soffice", strArgs) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
                {
                    objProcess.StandardOutput.ReadToEnd();
                    objProcess.StandardError.ReadToEnd();
                    objProcess.WaitForExit();
                }
                string strPdf = Path.Combine(strOutDir, Path.GetFileNameWithoutExtension(p_strSource) + ".pdf");
                if (!File.Exists(strPdf))
                    return 1;
                File.Copy(strPdf, p_strDestination, true);
                return 0;
            }
            finally
            {
                Directory.Delete(strOutDir, true);
            }
        }

        public void CloseOffice() { }
        public void CloseWord() { }
        public void CloseExcel() { }
        public void ClosePowerPoint() { }
        public void CloseAccess() { }
        public void KillProcesses(string p_strName) { }
        public void Dispose() { }
    }
}
