using System;
using System.Windows.Forms;
using ExportModule;
using TORTEZA.Writer;

namespace Examiner
{
    /// <summary>
    /// The Export Settings dialog (ExportModule): `settings TYPE` shows it, and the export reads what it saved.
    /// </summary>
    public static class SettingsCommand
    {
        /// <summary>
        /// Shows the dialog for the type on the settings XML beside the exe, then prints the settings it saved.
        /// </summary>
        public static int Run(string p_strType)
        {
            // Case-insensitive. An unknown type throws ArgumentException, which Main reports with
            // exit code 1.
            Settings.ExportAs objType = (Settings.ExportAs)Enum.Parse(typeof(Settings.ExportAs), p_strType, true);
            // A fault in one of the dialog's event handlers (dragging it calls user32, which Mono lacks) is logged, and the dialog goes on.
            Application.ThreadException += (sender, e) => ExportSettings.m_objLogFile.LogError("SettingsCommand", "Run", e.Exception);
            // The dialog saves on its own; its state is not read back from the object.
            using (ExportSettings objDialog = new ExportSettings(false, objType.ToString()))
            {
                objDialog.ShowDialog();
            }
            // Prints what was saved, read the same way Export reads it, not the dialog's state.
            ReadSaved(objType.ToString());
            // VCARD prints only the version; the general rows are not shown for it.
            if (objType == Settings.ExportAs.VCARD)
            {
                Console.WriteLine("vcard version: " + SavedVCardVersion());
                return 0;
            }
            Console.WriteLine("naming convention: " + Settings.GeneralSettings.m_strNamingConvention);
            Console.WriteLine("split: " + Settings.GeneralSettings.m_bApplySplitLimit + ", " + Settings.GeneralSettings.m_lngPSTSplitLimit + " bytes");
            Console.WriteLine("date filter: " + Settings.GeneralSettings.m_FromDate.ToString("yyyy-MM-dd HH:mm") + " to " + Settings.GeneralSettings.m_ToDate.ToString("yyyy-MM-dd HH:mm"));
            Console.WriteLine("categories: " + Settings.GeneralSettings.m_bApplyCategories + ", mails " + Settings.GeneralSettings.ExportMails + ", contacts " + Settings.GeneralSettings.ExportContacts
                              + ", calendars " + Settings.GeneralSettings.ExportCalenders + ", tasks " + Settings.GeneralSettings.ExportTask + ", notes " + Settings.GeneralSettings.ExportNotes
                              + ", journals " + Settings.GeneralSettings.ExportJournals);
            // Page and Bates settings are printed only for PDF and PRINT.
            if (objType != Settings.ExportAs.PDF && objType != Settings.ExportAs.PRINT)
            {
                return 0;
            }
            Console.WriteLine("page: " + Settings.DefalutPDFSettings.PaperSize + " " + Settings.DefalutPDFSettings.PaperOrientation + ", margins top " + Settings.DefalutPDFSettings.TopMargin
                              + " bottom " + Settings.DefalutPDFSettings.BottomMargin + " left " + Settings.DefalutPDFSettings.LeftMargin + " right " + Settings.DefalutPDFSettings.RightMargin);
            Console.WriteLine("internet message header: " + Settings.GeneralSettings.m_bInternetMessageHeader);
            Console.WriteLine("bates: " + Settings.DefalutPDFSettings.f_usePDFBatesNumbering + ", start " + Settings.DefalutPDFSettings.f_objPDFBatesNum.BatesStartNo
                              + " step " + Settings.DefalutPDFSettings.f_objPDFBatesNum.IncrementedBy + " at " + Settings.DefalutPDFSettings.f_objPDFBatesNum._BatesNumberPosition
                              + "; date stamp " + Settings.DefalutPDFSettings.f_objPDFBatesNum.ChkDateTime + " at " + Settings.DefalutPDFSettings.f_objPDFBatesNum._DateStampPosition
                              + " as " + Settings.DefalutPDFSettings.f_objPDFBatesNum._DateTimeFormat);
            return 0;
        }

        /// <summary>
        /// Reads the settings saved for the export type into the static Settings, as the export engine does.
        /// </summary>
        public static void ReadSaved(string p_strType)
        {
            // A row that is off or that the type lacks leaves its values unread: they start empty (the date filter is on when its dates are read).
            Settings.GeneralSettings.m_FromDate = Settings.GeneralSettings.m_ToDate = DateTime.MinValue;
            // Off unless read, so every kind passes when the categories row is off or missing.
            Settings.GeneralSettings.m_bApplyCategories = false;
            // Null unless read, so FileName falls back to the item name alone.
            Settings.GeneralSettings.m_strNamingConvention = null;
            // Reads the saved file for the type into the static Settings.
            using (ExportSettings objSettings = new ExportSettings(true, null))
            {
                objSettings.GetAllExportSettings((Settings.ExportAs)Enum.Parse(typeof(Settings.ExportAs), p_strType, true));
            }
        }

        /// <summary>
        /// The vCard version the VCARD tab saved (3.0 when none is chosen).
        /// </summary>
        public static VCardVersionType SavedVCardVersion()
        {
            // Vcard2_1 is checked first, so it wins when both flags are set.
            return Settings.DefalutVcardSettings.Vcard2_1 ? VCardVersionType.V2_1
                 : Settings.DefalutVcardSettings.Vcard4_0 ? VCardVersionType.V4_0 : VCardVersionType.V3_0;
        }
    }
}
