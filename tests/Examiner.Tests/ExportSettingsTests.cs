/*
 * Tests for the export settings dialog: it builds one tab per export type from the settings XML,
 * saves edited controls back to that XML, and the export reads the result back. The constructor
 * copies the shipped XML into a fresh temp folder and points the static settings path at the copy.
 * It also swaps the static message-box hook for a recorder, so every save leaves its alert text in
 * a list. Tests reach the dialog's private control map and Save handler by reflection, then check
 * the XML with XPath or call SettingsCommand.ReadSaved and inspect the static Settings objects.
 * Because this state is static and shared, Dispose restores the path and the hook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ExportModule;
using ExportModule.UserControls;
using SysFramework.Tools;
using SysFramework.Tools.SysCheckBox;
using Xunit;

namespace Examiner.Tests
{
    /// <summary>
    /// The Export Settings dialog (ExportModule): its tabs built from the shipped settings XML, Save, and the settings read back for the export.
    /// </summary>
    public class ExportSettingsTests : IDisposable
    {
        /// <summary>
        /// The alert text that a refused save is expected to show, compared exactly against the
        /// recorded alerts.
        /// </summary>
        private const string Invalid = "Some settings are invalid, please check the settings and try again.";

        /// <summary>
        /// Keeps the shipped XML path: the constructor copies from it and Dispose puts it back.
        /// </summary>
        private readonly string m_strDefaultXml = Settings.XMLDoc.m_strBasicExportSettings;
        /// <summary>
        /// A new GUID per instance means each test has its own folder; xUnit creates a new class
        /// instance for every test.
        /// </summary>
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "examiner-settings-" + Guid.NewGuid().ToString("N"));
        private readonly List<string> m_objAlerts = new List<string>();

        public ExportSettingsTests()
        {
            Directory.CreateDirectory(m_strDir);
            // Repoints the static path before any dialog is built, so Save and ReadSaved use the
            // copy and never the shipped file.
            Settings.XMLDoc.m_strBasicExportSettings = Path.Combine(m_strDir, "BasicExportSettings.xml");
            File.Copy(m_strDefaultXml, Settings.XMLDoc.m_strBasicExportSettings);
            // The recorder always answers OK, so no modal box blocks the test, and it keeps each
            // message in order.
            SysUtil.Show = (message, caption, buttons, icon) => { m_objAlerts.Add(message); return DialogResult.OK; };
        }

        public void Dispose()
        {
            // Undoes both static changes before the folder is deleted, so later tests read the
            // shipped settings and see real message boxes.
            Settings.XMLDoc.m_strBasicExportSettings = m_strDefaultXml;
            SysUtil.Show = MessageBox.Show;
            Directory.Delete(m_strDir, true);
        }

        /// <summary>
        /// Reads the dialog's private map of tab name to (control key to control) and returns one
        /// tab's inner map; an unknown tab name throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<string, object> TabControls(ExportSettings p_objDialog, string p_strTab)
        {
            FieldInfo objField = typeof(ExportSettings).GetField("_TabWiseControlList", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((Dictionary<string, Dictionary<string, object>>)objField.GetValue(p_objDialog))[p_strTab];
        }

        private static void ClickSave(ExportSettings p_objDialog)
        {
            // Calls the private Save click handler directly with a null sender, so the save runs
            // without showing the form.
            typeof(ExportSettings).GetMethod("sysBtnSave_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p_objDialog, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Loads the saved file again on each call, so it sees only what Save wrote to disk.
        /// SelectSingleNode returns null for a missing node, and the next step then throws.
        /// </summary>
        private static string Saved(string p_strXPath)
        {
            XmlDocument objXml = new XmlDocument();
            objXml.Load(Settings.XMLDoc.m_strBasicExportSettings);
            return objXml.SelectSingleNode(p_strXPath).Attributes["value"].Value;
        }

        /// <summary>
        /// Edits one value attribute in the copied XML and writes it back, so ReadSaved can be
        /// tested without the dialog.
        /// </summary>
        private static void SetSaved(string p_strXPath, string p_strValue)
        {
            XmlDocument objXml = new XmlDocument();
            objXml.Load(Settings.XMLDoc.m_strBasicExportSettings);
            objXml.SelectSingleNode(p_strXPath).Attributes["value"].Value = p_strValue;
            objXml.Save(Settings.XMLDoc.m_strBasicExportSettings);
        }

        /// <summary>
        /// Each row gives an export type, the expected tab caption, and the control keys expected
        /// in that tab, separated by spaces and in the same order as the XML.
        /// </summary>
        [Theory]
        [InlineData("PST", "PST Settings", "NamingConvention SplitPSTControl DateFilterControl CategoriesFilterControl")]
        [InlineData("PDF", "PDF Settings", "NamingConvention PaperPreference PaperMargin DateFilterControl BatesNumberFormat DateStamp InternetMessageHeader CategoriesFilterControl")]
        [InlineData("VCARD", "vCard Settings", "VCARDAdvance")]
        [InlineData("LIVE EXCHANGE", "Live Exchange Settings", "LiveExchangeControl DateFilterControl CategoriesFilterControl")]
        [InlineData("office365", "Office 365 Settings", "UserImpersonationControl Office365Control DateFilterControl CategoriesFilterControl")]
        public void TabIsBuiltFromTheSettingsXml(string p_strType, string p_strTitle, string p_strKeys)
        {
            using (ExportSettings objDialog = new ExportSettings(false, p_strType))
            {
                // Single fails unless exactly one tab control exists and it holds exactly one
                // page, so only the requested type's tab may be built.
                TabPage objPage = ((TabControl)objDialog.Controls.Find("exportTabControl", true).Single()).TabPages.Cast<TabPage>().Single();
                Assert.Equal(p_strTitle, objPage.Text);
                // The expected keys and the tab's keys are compared as ordered sequences, so both
                // the order and the set of controls must match.
                Assert.Equal(p_strKeys.Split(' '), TabControls(objDialog, objPage.Name).Keys);
            }
        }

        [Fact]
        public void SavedPdfSettingsComeBackForTheExport()
        {
            using (ExportSettings objDialog = new ExportSettings(false, "PDF"))
            {
                Dictionary<string, object> objControls = TabControls(objDialog, "PDF");
                // The left margin is not edited; its shipped value of 10 is checked here and again
                // after ReadSaved.
                Assert.Equal("10", ((PaperMargin)objControls["PaperMargin"]).tbxLeftMargin.Text);
                ((PaperMargin)objControls["PaperMargin"]).tbxTopMargin.Text = "25";
                ((PaperPreference)objControls["PaperPreference"]).rdbLandscape.Checked = true;
                // Bates numbering is switched on with a start value of 100, which ReadSaved must
                // return as BatesStartNo.
                BatesNumberControl objBates = (BatesNumberControl)objControls["BatesNumberFormat"];
                objBates.sysChkBatesNumber.Checked = true;
                objBates.sysTxtNumber.Text = "100";
                ((DateStampControl)objControls["DateStamp"]).sysChkDateStamp.Checked = true;
                ((DateStampControl)objControls["DateStamp"]).sysCmbDatePosition.SelectedItem = "Top Right";
                ((SysCheckBox)objControls["InternetMessageHeader"]).Checked = true;
                // Save runs inside the using block, while the controls are still alive.
                ClickSave(objDialog);
            }

            // Exactly one alert, the success message, is expected; any validation alert would make
            // this list longer.
            Assert.Equal(new[] { "Settings saved successfully." }, m_objAlerts);
            Assert.Equal("25", Saved("//PDFAdvanceSettings/PaperMargin/Top"));
            Assert.Equal("100", Saved("//PDFAdvanceSettings/BatesNumberFormat/Start"));
            // ReadSaved("PDF") copies the saved XML into the static settings that the export uses.
            SettingsCommand.ReadSaved("PDF");
            Assert.Equal("25", Settings.DefalutPDFSettings.TopMargin);
            Assert.Equal("10", Settings.DefalutPDFSettings.LeftMargin);
            Assert.Equal("Landscape", Settings.DefalutPDFSettings.PaperOrientation);
            Assert.True(Settings.DefalutPDFSettings.f_usePDFBatesNumbering);
            Assert.Equal("100", Settings.DefalutPDFSettings.f_objPDFBatesNum.BatesStartNo);
            Assert.True(Settings.DefalutPDFSettings.f_objPDFBatesNum.ChkDateTime);
            // The combo box text "Top Right" is expected to become the TopRight position value.
            Assert.Equal(TORTEZA.Writer.SysWriterCommon.Position.TopRight, Settings.DefalutPDFSettings.f_objPDFBatesNum._DateStampPosition);
            // The message-header checkbox sits on the PDF tab, but its value is expected in
            // GeneralSettings rather than the PDF settings.
            Assert.True(Settings.GeneralSettings.m_bInternetMessageHeader);
        }

        [Fact]
        public void SavedDateFilterAndSplitSizeComeBackForTheExport()
        {
            using (ExportSettings objDialog = new ExportSettings(false, "PST"))
            {
                Dictionary<string, object> objControls = TabControls(objDialog, "PST");
                DateFilterControl objDates = (DateFilterControl)objControls["DateFilterControl"];
                objDates.sysCheckBoxDateFilter.Checked = true;
                // The dates run from 1 March to 31 March 2020. The next assertion expects the from
                // date on disk as day-month-year without zero padding.
                objDates.dateTimePickerFromDate.Value = new DateTime(2020, 3, 1);
                objDates.dateTimePickerToDate.Value = new DateTime(2020, 3, 31);
                SplitControl objSplit = (SplitControl)objControls["SplitPSTControl"];
                objSplit.sysChkPST_Split.Checked = true;
                objSplit.cmbSplitType.SelectedItem = "MB";
                objSplit.numericUpDownSplitLimit.Value = 50;
                ClickSave(objDialog);
            }

            // The date of 1 March 2020 is expected on disk as "1-3-2020".
            Assert.Equal("1-3-2020", Saved("//PSTSettings/DateFilterControl/FromDate"));
            Assert.Equal("MB", Saved("//PSTSettings/SplitPSTControl/SplitType"));
            SettingsCommand.ReadSaved("PST");
            Assert.Equal(new DateTime(2020, 3, 1), Settings.GeneralSettings.m_FromDate);
            Assert.Equal(new DateTime(2020, 3, 31), Settings.GeneralSettings.m_ToDate);
            Assert.True(Settings.GeneralSettings.m_bApplySplitLimit);
            // 50 MB with a deduction of 100 KB: 50 × 1048576 = 52428800, minus 102400 = 52326400
            // bytes.
            Assert.Equal(50L * 1024 * 1024 - 102400, Settings.GeneralSettings.m_lngPSTSplitLimit);
        }

        [Fact]
        public void ExportWritesTheSavedVCardVersion()
        {
            using (ExportSettings objDialog = new ExportSettings(false, "VCARD"))
            {
                ((VcardVersion)TabControls(objDialog, "VCARD")["VCARDAdvance"]).rdbv2.Checked = true;
                ClickSave(objDialog);
            }
            string strSource = Path.Combine(m_strDir, "book.ldif");
            File.WriteAllText(strSource, "dn: cn=John Smith,mail=john@example.com\nobjectclass: person\ncn: John Smith\nmail: john@example.com\n");

            // Program.Export is expected to return 0 on success; it reads the saved vCard version
            // from the copied XML.
            Assert.Equal(0, Program.Export("VCARD", Path.Combine(m_strDir, "out"), new[] { strSource }, 0));

            // The search includes subfolders because the export may nest its output; Single
            // requires exactly one vCard.
            Assert.Contains("VERSION:2.1", File.ReadAllText(Directory.GetFiles(Path.Combine(m_strDir, "out"), "*.vcf", SearchOption.AllDirectories).Single()));
        }

        [Fact]
        public void ExportKeepsTheSavedKindsAndDatesAndNamesByTheSavedConvention()
        {
            using (ExportSettings objDialog = new ExportSettings(false, "PDF"))
            {
                Dictionary<string, object> objControls = TabControls(objDialog, "PDF");
                ((NamingConvention)objControls["NamingConvention"]).cmbNamingConvention.SelectedItem = "Subject_Date";
                DateFilterControl objDates = (DateFilterControl)objControls["DateFilterControl"];
                objDates.sysCheckBoxDateFilter.Checked = true;
                objDates.dateTimePickerFromDate.Value = new DateTime(2026, 1, 1);
                // The range ends on 7 January, yet the Budget mail sent at 16:45 that day is kept,
                // so the end date covers that whole day.
                objDates.dateTimePickerToDate.Value = new DateTime(2026, 1, 7);
                CategoryControl objCategories = (CategoryControl)objControls["CategoriesFilterControl"];
                objCategories.sysChkFilterCategories.Checked = true;
                // Calendars are unticked, so the appointment on 6 January is dropped even though
                // its date is in range.
                objCategories.sysChkBxCalenders.Checked = false;
                ClickSave(objDialog);
            }
            string strSource = Path.Combine(m_strDir, "items.xml");
            // Of the three items, only the 7 January mail passes. The December mail is before the
            // range and the appointment's kind is filtered out.
            File.WriteAllText(strSource, "<Items><Mail Subject=\"Budget\" Body=\"b\" SentOn=\"2026-01-07T16:45:10\" /><Mail Subject=\"Old\" Body=\"o\" SentOn=\"2025-12-20T08:00:00\" />"
                + "<AppointmentItem Subject=\"Sync\" Start=\"2026-01-06T09:00:00\" End=\"2026-01-06T10:00:00\" /></Items>");

            Assert.Equal(0, Program.Export("PDF", Path.Combine(m_strDir, "out"), new[] { strSource }, 0));

            // The single output name is its subject plus 2026-01-07T16:45:10 written as
            // 20260107164510.
            Assert.Equal(new[] { "Budget_20260107164510.pdf" }, Directory.GetFiles(Path.Combine(m_strDir, "out"), "*", SearchOption.AllDirectories).Select(Path.GetFileName));
        }

        [Fact]
        public void SavedPrintCategoriesComeBackForTheExport()
        {
            using (ExportSettings objDialog = new ExportSettings(false, "PRINT"))
            {
                CategoryControl objCategories = (CategoryControl)TabControls(objDialog, "PRINT")["CategoriesFilterControl"];
                objCategories.sysChkFilterCategories.Checked = true;
                objCategories.sysChkBxCalenders.Checked = false;
                ClickSave(objDialog);
            }

            // A passing save writes "True", while the refused saves below leave the shipped
            // "false".
            Assert.Equal("True", Saved("//PRINTAdvanceSettings/CategoriesFilterControl"));
            SettingsCommand.ReadSaved("PRINT");
            Assert.True(Settings.GeneralSettings.m_bApplyCategories);
            // Mails were never unticked, so they stay exported while calendars are off.
            Assert.True(Settings.GeneralSettings.ExportMails);
            Assert.False(Settings.GeneralSettings.ExportCalenders);
        }

        [Fact]
        public void DateFilterStartingAfterItsEndIsRefused()
        {
            using (ExportSettings objDialog = new ExportSettings(false, "PST"))
            {
                DateFilterControl objDates = (DateFilterControl)TabControls(objDialog, "PST")["DateFilterControl"];
                objDates.sysCheckBoxDateFilter.Checked = true;
                objDates.dateTimePickerFromDate.Value = new DateTime(2021, 1, 2);
                objDates.dateTimePickerToDate.Value = new DateTime(2021, 1, 1);
                ClickSave(objDialog);
            }

            // A from date later than the to date must produce only the invalid-settings alert,
            // with no success message.
            Assert.Equal(new[] { Invalid }, m_objAlerts);
            // The refused save writes nothing, so the filter keeps its shipped "false".
            Assert.Equal("false", Saved("//PSTSettings/DateFilterControl"));
        }

        [Fact]
        public void MarginThatIsNotANumberIsRefused()
        {
            using (ExportSettings objDialog = new ExportSettings(false, "PDF"))
            {
                ((PaperMargin)TabControls(objDialog, "PDF")["PaperMargin"]).tbxTopMargin.Text = "ten";
                ClickSave(objDialog);
                // Clears the static invalid-settings flag before the dialog is disposed, so a
                // value left by the refused save does not carry into later dialogs or tests.
                Settings.Constant.m_IsInvalidSettings = false;
            }

            Assert.Equal(new[] { Invalid }, m_objAlerts);
            // The top margin on disk is still the shipped 10, not "ten".
            Assert.Equal("10", Saved("//PDFAdvanceSettings/PaperMargin/Top"));
        }

        [Fact]
        public void CategoryFilterWithNoKindTickedIsRefused()
        {
            using (ExportSettings objDialog = new ExportSettings(false, "PST"))
            {
                CategoryControl objCategories = (CategoryControl)TabControls(objDialog, "PST")["CategoriesFilterControl"];
                objCategories.sysChkFilterCategories.Checked = true;
                // All six item kinds are unticked while the category filter is on, which leaves
                // nothing to export.
                foreach (CheckBox objKind in new[] { objCategories.sysChkBxMail, objCategories.sysChkBxContacts, objCategories.sysChkBxCalenders, objCategories.sysChkBxTask, objCategories.sysChkBxNotes, objCategories.sysChkBxJournals })
                    objKind.Checked = false;
                ClickSave(objDialog);
            }

            Assert.Equal(new[] { Invalid }, m_objAlerts);
            Assert.Equal("false", Saved("//PSTSettings/CategoriesFilterControl"));
        }

        /// <summary>
        /// Expected bytes: 2 GB is 2147483648 minus 104857600, giving 2042626048, so a GB size is
        /// expected to lose 100 MB. 51201 MB, just above 50 × 1024, is expected to turn splitting
        /// off and leave the limit at 0.
        /// </summary>
        [Theory]
        [InlineData("2", "GB", true, 2L * 1024 * 1024 * 1024 - 104857600)]
        [InlineData("51201", "MB", false, 0)]
        public void SplitSizeIsReadInItsUnitUpToTheLargestSplit(string p_strSize, string p_strUnit, bool p_bSplit, long p_lngBytes)
        {
            // The split settings are written straight into the XML, so only ReadSaved's parsing is
            // tested.
            SetSaved("//PSTSettings/SplitPSTControl", "true");
            SetSaved("//PSTSettings/SplitPSTControl/SplitType", p_strUnit);
            SetSaved("//PSTSettings/SplitPSTControl/SplitNumericValue", p_strSize);
            // Sets the static limit to 0 first, so a value left by an earlier test cannot pass or
            // fail the second row.
            Settings.GeneralSettings.m_lngPSTSplitLimit = 0;

            SettingsCommand.ReadSaved("PST");

            Assert.Equal(p_bSplit, Settings.GeneralSettings.m_bApplySplitLimit);
            Assert.Equal(p_lngBytes, Settings.GeneralSettings.m_lngPSTSplitLimit);
        }
    }
}
