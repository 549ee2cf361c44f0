/*
 * Shows a borderless dialog whose settings tabs and input controls are described by an XML file,
 * checks what the user enters and writes it back, and offers helpers that copy saved values into
 * the static Settings fields an export reads. The constructor loads the file into m_xmlDoc.
 * setPropertiesFromXML then normalises the chosen export type, styles header and footer, and
 * SetTabsVisibility builds the matching tab, storing its controls in _TabWiseControlList under
 * that type. The Save button validates those controls, then saveAllTabSettings passes each one to
 * a Save method that edits its element and saves the file. LoadExportSettingsXml must run before
 * any method that reads m_xmlDoc.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Logger;
using System.Diagnostics;
using ExportModule.UserControls;
using TORTEZA.MailExaminerCommon;
using System.Runtime.CompilerServices;
using TORTEZA.Writer.SysWriterCommon;

namespace ExportModule
{
    /// <summary>
    /// Export Settings View 
    /// </summary>
    public class ExportSettings : Form
    {
        #region Variables & Constants

        /// <summary>
        /// Holds the parsed settings file and stays null until LoadExportSettingsXml finds the
        /// file. Every tab builder, Save and Get method dereferences it, so without the file they
        /// throw. Several of them catch that; others, such as ReadHeaderPropertiesFromXml, let it
        /// reach the caller.
        /// </summary>
        XmlDocument m_xmlDoc = null;
        /// <summary>
        /// Holds the result of the latest GetElementsByTagName call. Each method that reads it
        /// assigns it first, so no value carries meaning from one method to the next.
        /// </summary>
        XmlNodeList f_nodeList = null;

        /// <summary>
        /// SetTabsVisibility appends a name here for every control node it dispatches, whether or
        /// not the builder actually added the control, and sysBtnSave_Click tests these names to
        /// choose which checks run. In places the names differ from the dictionary keys: a
        /// PaperMargin node records "Margine", PDFAdvance and PRINTAdvance record
        /// "PDFExportControl", and LiveExchangeAdvance records "LiveExchangeControl".
        /// </summary>
        List<string> m_lstControl;
        /// <summary>
        /// Maps a built tab's display text to m_lstControl itself rather than a copy, so every
        /// entry points at the same growing list.
        /// </summary>
        Dictionary<string, List<string>> m_DictTabControls;
        Color objColor;
        /// <summary>
        /// Holds the page most recently created by AddNewTab. SetTabsVisibility styles and adds it
        /// right after that call, so the two steps must stay in that order.
        /// </summary>
        TabPage tabSettings;
        string[] f_colorCode;
        /// <summary>
        /// This field is static, so each new ExportSettings replaces the logger that every instance
        /// writes to.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        /// <summary>
        /// Holds the export type keys this form handles: setPropertiesFromXML adds the normalised
        /// selected type, and readExportTypes can append visible types. The same strings match tab
        /// node names in SetTabsVisibility and key _TabWiseControlList. With an m_strAttribSetting
        /// suffix, they also name the XML elements the Save methods edit.
        /// </summary>
        List<string> objExportTypes;
        /// <summary>
        /// Several Save methods assign these fields from the control dictionary and set them back
        /// to null in a finally block. Some builders also assign them when they create the control.
        /// </summary>
        PaperPreference m_objPaperPreference;
        PaperMargin m_objPaperMargin;
        VcardVersion m_objVcardVersion;
        LiveExchange m_objLiveExchange;
        SplitControl m_objSplitControl;
        NamingConvention m_objNamingControl;
        DateFilterControl m_objDateFilterControl;
        /// <summary>
        /// Set by AddSplitPSTControlOnTab rather than taken from the dictionary.
        /// SaveSplitPSTControlValueToXml reads the numeric limit and split type from here and
        /// clears the field in its finally block.
        /// </summary>
        SplitControl m_objSplit;
        BatesNumberControl m_objBatesNumberControl;
        /// <summary>
        /// Assigned only by SaveInternetMessageHeaderValueToXml, and only when the dictionary holds
        /// an "InternetMessageHeader" entry. Otherwise it keeps its earlier value, which is null at
        /// first.
        /// </summary>
        SysFramework.Tools.SysCheckBox.SysCheckBox sysChkInternetMessageHeader;
        DateStampControl m_objDateStampControl;
        UserValidationControl m_objUserValidationControl;
        CategoryControl m_objCategoryControl;
        O365ImpersonationControl m_objO365Control;

        /// <summary>
        /// ExportSettings_MouseDown passes this message and hit-test code to SendMessage, so
        /// Windows handles a left press anywhere on the form as a press on a title bar. That lets
        /// this borderless form be dragged.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        private IContainer components;
        private SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnlExportSettings;
        private SysFramework.Tools.SysPanel.SysPanel sysPanel_Title;
        private SysFramework.Tools.SysPanel.SysPanel sysPanel_Bottom;
        private SysFramework.Tools.SysPictureBox.SysPictureBox sysTitleIcon;
        private SysFramework.Tools.SysButton.SysButton sysBtnCancle;
        private SysFramework.Tools.SysButton.SysButton sysBtnSave;
        private SysFramework.Tools.SysPanel.SysPanel sysPanel1;
        private TabPage tabPSTSettings;
        private TabPage tabPDFSettings;
        private SysFramework.Tools.SysGroupBox.SysGroupBox sysGrpPSTSettings;
        private SysFramework.Tools.SysGroupBox.SysGroupBox sysGrpPDFSettings;
        private SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnlPDF;
        private SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnlPSTSettings;
        private TabPage tabMsgSettings;
        private SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPanelMSGSettings;
        private SysFramework.Tools.SysLabel.SysLabel sysLblTitle;
        /// <summary>
        /// Hosts the pages SetTabsVisibility builds at run time; GetSelectedTab searches these
        /// pages by Name.
        /// </summary>
        private UserControls.FlatTabControl exportTabControl;

        /// <summary>
        /// Sends a message to a window or windows
        /// </summary>
        /// <param name="hWnd">A handle to the window whose window procedure receives the message.</param>
        /// <param name="Msg">The message to be sent.</param>
        /// <param name="wParam">The first message parameter</param>
        /// <param name="lParam">The second message parameter.</param>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Releases the mouse capture from a window
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Dictionary to save the instance of Control to save its values in XML.
        /// </summary>
        Dictionary<string, Dictionary<string, object>> _TabWiseControlList = new Dictionary<string, Dictionary<string, object>>();

        #endregion Variables & Constants

        #region Constructors

        /// <summary>
        /// constructor of the export custom settings.
        /// Show the export tab pages depending on the selected export type.
        /// </summary>
        /// <param name="f_CreateEmptyObject"> true to create empty object of this class.
        ///                                    false to build the tabs of the selected export type. </param>
        /// <param name="p_strSelectedExportType">Selected Export type by the user.Like any one of PST,MSG,etc.. </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportSettings(bool f_CreateEmptyObject, string p_strSelectedExportType)
        {
            // The collections and the logger exist before InitializeComponent, and the designer
            // controls exist before the XML is read, because the header, footer and tab builders
            // write into those controls and log through m_objLogFile.
            m_lstControl = new List<string>();
            m_DictTabControls = new Dictionary<string, List<string>>();
            objExportTypes = new List<string>();
            m_objLogFile = new ExceptionLogger("ExportOptionView");
            InitializeComponent();
            // Loading comes before the branch, so even an empty object has m_xmlDoc ready for the
            // save helpers such as SaveAllExportSettings and for the read helpers. Load errors
            // such as malformed XML are not caught here and reach whoever calls the constructor.
            LoadExportSettingsXml();
            // When f_CreateEmptyObject is true, no export type is recorded, no header or footer
            // styling is applied and no tab is built. The Save button's checks and
            // saveAllTabSettings then have nothing to iterate over.
            if (!f_CreateEmptyObject)
            {
                setPropertiesFromXML(p_strSelectedExportType);
            }
        }
        #endregion Constructors

        #region Function

        /// <summary>
        /// going to read the XML and assign the the XML to the XML Document
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadExportSettingsXml()
        {
            // When the file is missing nothing changes: m_xmlDoc keeps its previous value (null on
            // the first call) and Settings.XMLDoc.m_xmlDoc is left as it was. A later call, such
            // as the one from ReadAllExportSettings, replaces the in-memory document with the
            // file's current contents and drops edits that were never saved.
            if (File.Exists(Settings.XMLDoc.m_strBasicExportSettings))
            {
                m_xmlDoc = new XmlDocument();
                m_xmlDoc.Load(Settings.XMLDoc.m_strBasicExportSettings);
                // Publishes the same XmlDocument instance through the static
                // Settings.XMLDoc.m_xmlDoc, so edits made through this form are visible there
                // without reloading.
                Settings.XMLDoc.m_xmlDoc = m_xmlDoc;
            }
        }

        /// <summary>
        /// Turns the caller's export type into the key the XML uses and builds the form from it.
        /// Any text containing "LIVE EXCHANGE" becomes "EXCHANGE", any text containing "office365"
        /// (case-sensitive) becomes "Office365", and anything else is used unchanged. Header and
        /// footer styling do not depend on the type. SetTabsVisibility does, so it must run after
        /// the type is in objExportTypes. A null type throws before anything is built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void setPropertiesFromXML(string p_SelectedExportType)
        {
            if (p_SelectedExportType.Contains("LIVE EXCHANGE"))
            {
                p_SelectedExportType = "EXCHANGE";
            }
            else if (p_SelectedExportType.Contains("office365"))
            {
                p_SelectedExportType = "Office365";
            }
            // objExportTypes is empty when the constructor calls this method, so afterwards it
            // holds just this one type.
            objExportTypes.Add(p_SelectedExportType);
            ReadHeaderPropertiesFromXml();
            ReadFooterPropertiesFromXml();
            SetTabsVisibility();
        }

        /// <summary>
        /// going to add the visible export types to the export types list.
        /// </summary>
        /// <param name="m_xmlDoc">XMl Document</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readExportTypes(XmlDocument m_xmlDoc)
        {
            // Appends the element name of each child of the export-types elements whose visibility
            // attribute is exactly "true" in lower case, compared as text. Names already in
            // objExportTypes are added again. A child without a visibility attribute throws, and
            // the catch then ends the whole scan, so later children are skipped.
            try
            {
                f_nodeList = m_xmlDoc.GetElementsByTagName(Settings.XMLDoc.m_strTagBasicExportSettings_ExportTypes);

                foreach (XmlNode f_ObjChilds in f_nodeList)
                {
                    if (f_ObjChilds.HasChildNodes)
                    {
                        foreach (XmlNode f_subObj in f_ObjChilds.ChildNodes)
                        {
                            if (f_subObj.Attributes["visibility"].Value.ToString() == "true")
                            {
                                objExportTypes.Add(f_subObj.Name);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "readExportTypes", Ex.Message);
                m_objLogFile.LogError("ExportOptionView", "readExportTypes", Ex.StackTrace);
            }
        }

        /// <summary>
        /// Going to add the tabs of the selected export types.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetTabsVisibility()
        {
            // Builds the settings tab for the selected type from the common-tabs elements. For
            // each child tab node whose name attribute is in objExportTypes, a visibility of false
            // removes tabPDFSettings. A visibility of true creates a page, styles it, builds one
            // control per child control node and stores that tab's controls in _TabWiseControlList
            // under the node's name. Three nested catches keep one bad node from stopping the
            // rest: a failing control node skips only that control, and a failing tab node only
            // that tab.
            SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl = null;

            f_nodeList = m_xmlDoc.GetElementsByTagName(Settings.XMLDoc.m_strTagBasicExportSettings_CommonTabs);
            foreach (XmlNode item in f_nodeList)
            {
                try
                {
                    if (item.HasChildNodes)
                    {
                        foreach (XmlNode objXmlChild in item.ChildNodes)
                        {
                            // Each tab node gets a fresh dictionary. It is passed by ref to every
                            // builder, which adds its control under a fixed key, and it is stored
                            // at the end only for a tab that gets built.
                            Dictionary<string, object> controlList = new Dictionary<string, object>();
                            try
                            {
                                // Only tab nodes named after a type in objExportTypes are
                                // considered, and the comparison is case-sensitive. A node named
                                // "PST", for example, is built only if "PST" was recorded by
                                // setPropertiesFromXML. A node without a name attribute throws,
                                // and the catch below moves on to the next node.
                                if (objExportTypes.Contains(objXmlChild.Attributes[Settings.XMLDoc.m_strAttribName].Value))
                                {
                                    // Convert.ToBoolean accepts "true" or "false" in any letter
                                    // case. Any other text throws a FormatException, which skips
                                    // this node.
                                    if (!Convert.ToBoolean(objXmlChild.Attributes[Settings.XMLDoc.m_strVisibility].Value.ToString()))
                                    {
                                        exportTabControl.TabPages.Remove(tabPDFSettings);
                                    }
                                    else
                                    {
                                        // AddNewTab ignores the panel passed in and returns a new,
                                        // empty one. It also replaces tabSettings, which the next
                                        // lines style, so this call must come first.
                                        sysTblPnl = AddNewTab(sysTblPnl, objXmlChild);

                                        // Only the font family comes from the XML; the size of
                                        // 8.25 and the regular style are fixed. Color.FromName
                                        // does not throw on an unknown name, so a misspelt
                                        // ForeColor still builds the tab.
                                        tabSettings.Font = new System.Drawing.Font(objXmlChild.Attributes[Settings.XMLDoc.m_strAttribFont].Value.ToString(), 8.25F, System.Drawing.FontStyle.Regular);
                                        objColor = System.Drawing.Color.FromName(objXmlChild.Attributes["ForeColor"].Value.ToString());
                                        tabSettings.ForeColor = objColor;
                                        if (objXmlChild.HasChildNodes)
                                        {
                                            foreach (XmlNode objXmlControl in objXmlChild.ChildNodes)
                                            {
                                                try
                                                {
                                                    // Dispatches on the control node's name attribute
                                                    // and records a name in m_lstControl even when the
                                                    // builder adds nothing because the node is hidden.
                                                    // Two pairs share a builder: PDFAdvance and
                                                    // PRINTAdvance use AddPDFExportControlOnTab, and
                                                    // LiveExchangeAdvance and Office365 use
                                                    // AddLiveExchangeExportControlOnTab. Within each
                                                    // pair only the recorded name differs, and that name
                                                    // later decides which checks sysBtnSave_Click runs.
                                                    switch (objXmlControl.Attributes[Settings.XMLDoc.m_strAttribName].Value)
                                                    {
                                                        // The node name "PageSettings" is recorded here
                                                        // under that name. The builder, however, stores the
                                                        // control under the key "PaperPreference", and that
                                                        // key is what saveAllTabSettings switches on.
                                                        case "PageSettings":
                                                            AddPageSettingsControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("PageSettings");
                                                            break;
                                                        // Recorded as "Margine" in m_lstControl but stored
                                                        // under "PaperMargin" in the dictionary, so a test
                                                        // on m_lstControl for margins must use the former.
                                                        case "PaperMargin":
                                                            AddMargineControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("Margine");
                                                            break;
                                                        case "NamingConvention":
                                                            AddNamingConventionControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("NamingConvention");
                                                            break;
                                                        case "SplitPSTControl":
                                                            AddSplitPSTControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("SplitPSTControl");
                                                            break;
                                                        case "DateFilterControl":
                                                            AddDateFilterControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("DateFilterControl");
                                                            break;
                                                        case "CategoriesFilterControl":
                                                            AddCategoriesFilterControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("CategoriesFilterControl");
                                                            break;
                                                        case "LiveExchangeControl":
                                                            AddLiveExchangeControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("LiveExchangeControl");
                                                            break;
                                                        case "PDFAdvance":
                                                            AddPDFExportControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("PDFExportControl");
                                                            break;
                                                        case "PRINTAdvance":
                                                            AddPDFExportControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("PDFExportControl");
                                                            break;
                                                        case "UserImpersonationControl":
                                                            AddUserImpersonationControlOnTAb(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("UserImpersonationControl");
                                                            break;
                                                        // Recorded as "LiveExchangeControl", the same name
                                                        // the LiveExchangeControl node records, so either
                                                        // node makes sysBtnSave_Click enter its control
                                                        // checks. The credential checks themselves need a
                                                        // "LiveExchangeControl" dictionary entry, which
                                                        // AddLiveExchangeControlOnTab adds.
                                                        case "LiveExchangeAdvance":
                                                            AddLiveExchangeExportControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("LiveExchangeControl");
                                                            break;
                                                        // An Office365 node records "Office365", a name
                                                        // sysBtnSave_Click does not test in m_lstControl.
                                                        // The Office 365 checks there look for
                                                        // "UserImpersonationControl" instead.
                                                        case "Office365":
                                                            AddLiveExchangeExportControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("Office365");
                                                            break;
                                                        case "VCARDAdvance":
                                                            AddVcardControlOnTab(ref sysTblPnl, objXmlControl, ref controlList);
                                                            m_lstControl.Add("VCARDAdvance");
                                                            break;
                                                        // Unknown node names are ignored. Adding a new kind
                                                        // of control to the XML therefore needs a case here,
                                                        // a builder and a matching case in
                                                        // saveAllTabSettings.
                                                        default:
                                                            break;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    m_objLogFile.LogError("ExportOptionView", "SetTabsVisibility", ex.Message);
                                                    m_objLogFile.LogError("ExportOptionView", "SetTabsVisibility", ex.StackTrace);
                                                }

                                            }
                                            // The page is added and registered only when the tab
                                            // node has child nodes. A visible node without
                                            // children adds no page, yet its empty dictionary is
                                            // still stored below. Dictionary.Add throws on a
                                            // repeated tab text; that exception, caught below,
                                            // also skips the store on the next line.
                                            exportTabControl.Controls.Add(tabSettings);
                                            m_DictTabControls.Add(tabSettings.Text, m_lstControl);
                                        }
                                        // Keyed by the tab node's name attribute, which equals the
                                        // matched export type, so lookups by an objExportTypes
                                        // entry in sysBtnSave_Click and saveAllTabSettings find
                                        // this dictionary. A second node with the same name throws
                                        // here.
                                        _TabWiseControlList.Add(objXmlChild.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString(), controlList);
                                        // Stops at the first visible matching tab node in this
                                        // element, so later siblings are never built, even for
                                        // other types in objExportTypes. A hidden match does not
                                        // stop the scan.
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError("ExportOptionView", "SetTabsVisibility", ex.Message);
                                m_objLogFile.LogError("ExportOptionView", "SetTabsVisibility", ex.StackTrace);
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("ExportOptionView", "SetTabsVisibility", ex.Message);
                    m_objLogFile.LogError("ExportOptionView", "SetTabsVisibility", ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Uses the same layout steps as the other builders. When the node is visible, the control
        /// fills a new panel, the table gets one more row with an absolute style as tall as the
        /// control, and the panel goes into column 0 of that last row. The control is then stored
        /// under "UserImpersonationControl", the key sysBtnSave_Click and saveAllTabSettings look
        /// up. A hidden node leaves both the table and the dictionary untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddUserImpersonationControlOnTAb(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> pControlList)
        {
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                if (Convert.ToBoolean(xml.Attributes[Settings.XMLDoc.m_strVisibility].Value.ToString()))
                {
                    sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                    sysPNL.Dock = DockStyle.Fill;

                    // This local hides the field of the same name, so the field is not set here.
                    // Code that runs at save time reads the control back from the dictionary
                    // instead.
                    O365ImpersonationControl m_objO365Control = new O365ImpersonationControl(xml);
                    m_objO365Control.Visible = true;
                    m_objO365Control.Dock = DockStyle.Fill;

                    // RowCount goes up before the style is added so that RowCount - 1 below is the
                    // new row. A table from AddNewTab starts with no rows, so the first control
                    // lands in row 0 with style 0, the second in row 1 with style 1, and so on.
                    // This pairing holds only while every row is added through these builders.
                    sysTblPnl.RowCount++;

                    // RowStyles.Add returns the new style's index, so that index can be used to
                    // set the same style's height. The height is copied once, so later size
                    // changes of the control do not resize the row.
                    int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                    sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                    sysTblPnl.RowStyles[f_styleCount].Height = m_objO365Control.Height;

                    sysPNL.Controls.Add(m_objO365Control);
                    sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);
                    // Dictionary.Add throws if this tab has a second node of this kind. The catch
                    // logs it, and that control stays on screen without being stored.
                    pControlList.Add("UserImpersonationControl", m_objO365Control);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddUserImpersonationControlOnTAb", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddUserImpersonationControlOnTAb", ex.StackTrace);
            }
        }

        /// <summary>
        /// adding the PDF export control to the tab
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddPDFExportControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> controlList)
        {
            // Unlike most builders here, this one has no visibility check and stores nothing
            // itself; the dictionary is passed by ref to the PDFExportControl constructor. Any
            // exception, including one from that constructor, is swallowed without a log entry,
            // and the tab simply lacks the control.
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                sysPNL.Dock = DockStyle.Fill;

                PDFExportControl f_PDFExportControl = new PDFExportControl(xml, ref controlList);
                f_PDFExportControl.Dock = DockStyle.Fill;

                sysTblPnl.RowCount++;

                int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                // The row height is taken from the control's height right after construction, so
                // the row matches whatever size the constructor gave the control.
                sysTblPnl.RowStyles[f_styleCount].Height = f_PDFExportControl.Height;

                sysPNL.Controls.Add(f_PDFExportControl);
                sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shared by LiveExchangeAdvance and Office365 nodes and follows the same steps as
        /// AddPDFExportControlOnTab. The dictionary is handed by ref to the
        /// LiveExchangeExportControl constructor. There is no visibility check, nothing is stored
        /// here, and exceptions are swallowed without logging.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddLiveExchangeExportControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> controlList)
        {
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                sysPNL.Dock = DockStyle.Fill;

                LiveExchangeExportControl objLiveExchange = new LiveExchangeExportControl(xml, ref controlList);
                objLiveExchange.Dock = DockStyle.Fill;

                sysTblPnl.RowCount++;

                int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                sysTblPnl.RowStyles[f_styleCount].Height = objLiveExchange.Height;

                sysPNL.Controls.Add(objLiveExchange);
                sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// addeing new tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SysFramework.Tools.SysTableLayout.SysTableLayoutPanel AddNewTab(SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl,XmlNode objXmlChild)
        {
            // Replaces tabSettings with a new white page and returns a new table panel that fills
            // it; the panel passed in is discarded. The page's Text comes from the display-name
            // attribute and its Name from the name attribute, which is what GetSelectedTab
            // matches. If an attribute is missing, the catch logs it and the new panel is still
            // returned, attached to nothing. tabSettings is then a page without a Name or a panel.
            try
            {
                tabSettings = new TabPage();
                tabSettings.BackColor = System.Drawing.Color.FromName("White");
                sysTblPnl = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
                sysTblPnl.Margin = new System.Windows.Forms.Padding(0);
                sysTblPnl.Dock = System.Windows.Forms.DockStyle.Fill;
                sysTblPnl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));

                tabSettings.Text = objXmlChild.Attributes[Settings.XMLDoc.m_strAttribDisplayName].Value.ToString();
                tabSettings.BackColor = System.Drawing.Color.White;
                tabSettings.Name = objXmlChild.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString();
                tabSettings.Controls.Add(sysTblPnl);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddNewTab", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddNewTab", ex.StackTrace);
            }
            return sysTblPnl;
        }

        /// <summary>
        /// adding the live exchange control to the tab
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddLiveExchangeControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> pControlList)
        {
            // Builds the control without a visibility check and docks it to the top of its panel
            // instead of filling it. The control is stored under "LiveExchangeControl", the key
            // whose fields sysBtnSave_Click validates and SaveLiveExchangeControlValueToXml
            // writes.
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                sysPNL.Dock = DockStyle.Fill;

                LiveExchange f_LiveExchange = new LiveExchange(xml);
                f_LiveExchange.Visible = true;
                f_LiveExchange.Dock = DockStyle.Top;

                sysTblPnl.RowCount++;

                int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                sysTblPnl.RowStyles[f_styleCount].Height = f_LiveExchange.Height;

                sysPNL.Controls.Add(f_LiveExchange);
                sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);
                pControlList.Add("LiveExchangeControl", f_LiveExchange);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddLiveExchangeControlOnTab", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddLiveExchangeControlOnTab", ex.StackTrace);
            }
        }

        /// <summary>
        /// adding the categories filter control to the tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddCategoriesFilterControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> pControlList)
        {
            // Handles visible nodes only and stores the control under "CategoriesFilterControl".
            // sysBtnSave_Click blocks saving while that control's m_bInvalidSettings flag is set,
            // and SaveCategoryControlValueToXml writes its checkboxes. The local hides the
            // m_objCategoryControl field.
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                if (Convert.ToBoolean(xml.Attributes[Settings.XMLDoc.m_strVisibility].Value.ToString()))
                {
                    sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                    sysPNL.Dock = DockStyle.Fill;

                    CategoryControl m_objCategoryControl = new CategoryControl(xml);
                    m_objCategoryControl.Visible = true;
                    m_objCategoryControl.Dock = DockStyle.Fill;

                    sysTblPnl.RowCount++;

                    int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                    sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                    sysTblPnl.RowStyles[f_styleCount].Height = m_objCategoryControl.Height;

                    sysPNL.Controls.Add(m_objCategoryControl);
                    sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);
                    pControlList.Add("CategoriesFilterControl", m_objCategoryControl);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddCategoriesFilterControlOnTab", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddCategoriesFilterControlOnTab", ex.StackTrace);
            }
        }

        /// <summary>
        /// adding the date filter control to the tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddDateFilterControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, 
                                               XmlNode xml, ref Dictionary<string, object> pControlList)
        {
            // Handles visible nodes only and stores the control under "DateFilterControl".
            // sysBtnSave_Click refuses to save while the control's m_bInvalidSettings flag is set,
            // and SaveDateFilterControlValueToXml writes its pickers. Size.Height gives the same
            // value as the Height used by the other builders.
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                if (Convert.ToBoolean(xml.Attributes[Settings.XMLDoc.m_strVisibility].Value.ToString()))
                {
                    sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                    sysPNL.Dock = DockStyle.Fill;

                    DateFilterControl m_objDateFilterControl = new DateFilterControl(xml);
                    m_objDateFilterControl.Visible = true;
                    m_objDateFilterControl.Dock = DockStyle.Fill;

                    sysTblPnl.RowCount++;
                    int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                    sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                    sysTblPnl.RowStyles[f_styleCount].Height = m_objDateFilterControl.Size.Height;

                    sysPNL.Controls.Add(m_objDateFilterControl);
                    sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);
                    pControlList.Add("DateFilterControl", m_objDateFilterControl);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddSplitPSTControlOnTab", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddSplitPSTControlOnTab", ex.StackTrace);
            }
        }

        /// <summary>
        /// adding the split PST control to the tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddSplitPSTControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> pControlList)
        {
            // Handles visible nodes only. Unlike most builders, it assigns the field m_objSplit
            // rather than a local. SaveSplitPSTControlValueToXml reads the limit and split type
            // from that field, but takes the checkbox from the "SplitPSTControl" dictionary entry.
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                if (Convert.ToBoolean(xml.Attributes[Settings.XMLDoc.m_strVisibility].Value.ToString()))
                {
                    sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                    sysPNL.Dock = DockStyle.Fill;

                    m_objSplit = new SplitControl(xml);
                    m_objSplit.Dock = DockStyle.Fill;
                    m_objSplit.Visible = true;

                    sysTblPnl.RowCount++;
                    int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                    sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                    sysTblPnl.RowStyles[f_styleCount].Height = m_objSplit.Height;

                    sysPNL.Controls.Add(m_objSplit);
                    sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);
                    pControlList.Add("SplitPSTControl", m_objSplit);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddSplitPSTControlOnTab", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddSplitPSTControlOnTab", ex.StackTrace);
            }
        }

        /// <summary>
        /// adding the naming convention control to the tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddNamingConventionControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> pControlList)
        {
            // Handles visible nodes only; it assigns the field m_objNamingControl and stores the
            // control under "NamingConvention". AutoSize is switched off before the height is
            // read, so the control keeps the size the row is given.
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                if (Convert.ToBoolean(xml.Attributes[Settings.XMLDoc.m_strVisibility].Value.ToString()))
                {
                    sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                    sysPNL.Dock = DockStyle.Fill;

                    m_objNamingControl = new NamingConvention(xml);
                    m_objNamingControl.Visible = true;
                    m_objNamingControl.Dock = DockStyle.Fill;
                    m_objNamingControl.AutoSize = false;
                    sysTblPnl.RowCount++;
                    int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                    sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                    sysTblPnl.RowStyles[f_styleCount].Height = m_objNamingControl.Height;

                    sysPNL.Controls.Add(m_objNamingControl);
                    sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);
                    pControlList.Add("NamingConvention", m_objNamingControl);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddPageSettingsControlOnTab", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddPageSettingsControlOnTab", ex.StackTrace);
            }
        }

        /// <summary>
        /// adding the page settings control to the tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddPageSettingsControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> pControlList)
        {
            // Handles visible nodes only. The row is 7 pixels taller than the control: a control
            // of height 120, for example, gets a row of 127. The control is stored under
            // "PaperPreference" rather than the node name "PageSettings".
            // SavePaperPreferenceValueToXml looks up that key but finds the XML node by the name
            // "PageSettings".
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                if (Convert.ToBoolean(xml.Attributes[Settings.XMLDoc.m_strVisibility].Value.ToString()))
                {
                    sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                    sysPNL.Dock = DockStyle.Fill;

                    m_objPaperPreference = new PaperPreference(xml);
                    m_objPaperPreference.Visible = true;
                    m_objPaperPreference.Dock = DockStyle.Fill;

                    sysTblPnl.RowCount++;
                    int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                    sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                    sysTblPnl.RowStyles[f_styleCount].Height = m_objPaperPreference.Height + 7;

                    sysPNL.Controls.Add(m_objPaperPreference);
                    sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);

                    pControlList.Add("PaperPreference", m_objPaperPreference);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddPageSettingsControlOnTab", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddPageSettingsControlOnTab", ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddMargineControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> pControlList)
        {
            // Handles visible nodes only and stores the control under "PaperMargin". The local
            // hides the field of the same name, and SavePaperMarginControlValueToXml reads the
            // control back from the dictionary.
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                if (Convert.ToBoolean(xml.Attributes[Settings.XMLDoc.m_strVisibility].Value.ToString()))
                {
                    sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                    sysPNL.Dock = DockStyle.Fill;

                    PaperMargin m_objPaperMargin = new PaperMargin(xml);
                    m_objPaperMargin.Visible = true;
                    m_objPaperMargin.Dock = DockStyle.Fill;

                    sysTblPnl.RowCount++;
                    int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                    sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                    sysTblPnl.RowStyles[f_styleCount].Height = m_objPaperMargin.Height;

                    sysPNL.Controls.Add(m_objPaperMargin);
                    sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);

                    pControlList.Add("PaperMargin", m_objPaperMargin);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddMargineControlOnTab", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddMargineControlOnTab", ex.StackTrace);
            }
            finally
            {
                sysPNL = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddVcardControlOnTab(ref SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl, XmlNode xml
                                                   , ref Dictionary<string, object> pControlList)
        {
            // Handles visible nodes only and stores the control under "VCARDAdvance", the same
            // string as the node name, which saveAllTabSettings routes to
            // SaveVcardVersionControlValueToXml.
            SysFramework.Tools.SysPanel.SysPanel sysPNL = null;
            try
            {
                if (Convert.ToBoolean(xml.Attributes[Settings.XMLDoc.m_strVisibility].Value.ToString()))
                {
                    sysPNL = new SysFramework.Tools.SysPanel.SysPanel();
                    sysPNL.Dock = DockStyle.Fill;

                    VcardVersion m_objVcardVersion = new VcardVersion(xml);
                    m_objVcardVersion.Visible = true;
                    m_objVcardVersion.Dock = DockStyle.Fill;

                    sysTblPnl.RowCount++;
                    int f_styleCount = sysTblPnl.RowStyles.Add(new RowStyle(SizeType.Absolute));
                    sysTblPnl.RowStyles[f_styleCount].SizeType = SizeType.Absolute;
                    sysTblPnl.RowStyles[f_styleCount].Height = m_objVcardVersion.Height;

                    sysPNL.Controls.Add(m_objVcardVersion);
                    sysTblPnl.Controls.Add(sysPNL, 0, sysTblPnl.RowCount - 1);

                    pControlList.Add("VCARDAdvance", m_objVcardVersion);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "AddVcardControlOnTab", ex.Message);
                m_objLogFile.LogError("ExportOptionView", "AddVcardControlOnTab", ex.StackTrace);
            }
            finally
            {
                sysPNL = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void updateRowPersentage(SysFramework.Tools.SysTableLayout.SysTableLayoutPanel sysTblPnl)
        {
            // Turns every row into a percentage row with an equal share. Each row gets 100 divided
            // by the row count in whole numbers, so 4 rows give 25 each. With RowCount 0 the
            // division throws, and having fewer RowStyles than RowCount makes the indexer throw.
            int f_rowCount = sysTblPnl.RowCount;
            float f_percentage = 100 / f_rowCount;
            for (int i = 0; i < f_rowCount; i++)
            {
                sysTblPnl.RowStyles[i].SizeType = SizeType.Percent;
                sysTblPnl.RowStyles[i].Height = f_percentage;
            }
        }

        /// <summary>
        /// going to read tab header properties from XML document.
        /// Like bakground , icons, Raw position, Column position,etc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadHeaderPropertiesFromXml()
        {
            // Styles the title bar from each header element: background image, icon, image layout,
            // title text, font and colour. A missing attribute or an unreadable image file throws,
            // and the catch then skips the rest of that element; a bad Icon path, for example,
            // leaves the title text at its designer value. The node lookup itself is outside the
            // try, so a null m_xmlDoc throws out to the constructor.
            f_nodeList = m_xmlDoc.GetElementsByTagName(Settings.XMLDoc.m_strTagBasicExportSettings_Header);
            if (f_nodeList != null)
            {
                if (f_nodeList.Count > 0)
                {
                    foreach (XmlNode item in f_nodeList)
                    {
                        try
                        {
                            // Image paths in the XML are relative to the folder of the running
                            // assembly, so an attribute of "a.png" resolves to that folder, a
                            // separator, then "a.png". Image.FromFile keeps the file open until
                            // the image is disposed, and the Dispose override does this for this
                            // background and for the icon below.
                            string f_Path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar +
                                                 item.Attributes["Background"].Value.ToString();
                            sysPanel_Title.BackgroundImage = Image.FromFile(f_Path);

                            f_Path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar +
                                                 item.Attributes["Icon"].Value.ToString();

                            sysTitleIcon.BackgroundImage = Image.FromFile(f_Path);
                            // After the image is set, the icon box is reset to 15 by 15, the same
                            // size the designer gives it.
                            sysTitleIcon.Size = new Size(15, 15);
                            // ImageStyle is compared in lower case, so "Tile" and "tile" both
                            // work. Unrecognised text falls back to Stretch, the same result as
                            // the explicit "stretch" case.
                            switch (item.Attributes["ImageStyle"].Value.ToString().ToLower())
                            {
                                case "stretch":
                                    sysPanel_Title.BackgroundImageLayout = ImageLayout.Stretch;
                                    break;
                                case "center":
                                    sysPanel_Title.BackgroundImageLayout = ImageLayout.Center;
                                    break;

                                case "tile":
                                    sysPanel_Title.BackgroundImageLayout = ImageLayout.Tile;
                                    break;

                                case "zoom":
                                    sysPanel_Title.BackgroundImageLayout = ImageLayout.Zoom;
                                    break;

                                case "none":
                                    sysPanel_Title.BackgroundImageLayout = ImageLayout.None;
                                    break;
                                default:
                                    sysPanel_Title.BackgroundImageLayout = ImageLayout.Stretch;
                                    break;
                            }

                            // The title text is a fixed prefix plus Settings.Constant.m_Product
                            // and is not read from the XML. Only the font family (bold, 9 pt) and
                            // the colour name come from the XML.
                            sysLblTitle.Text = "PrinoVex  " + Settings.Constant.m_Product;
                            sysLblTitle.Font = new System.Drawing.Font(item.Attributes["Font"].Value.ToString(), 9F, System.Drawing.FontStyle.Bold);
                            sysLblTitle.ForeColor = System.Drawing.Color.FromName(item.Attributes["ForeColor"].Value.ToString());

                            string[] f_arrPosition = item.Attributes["Location"].Value.ToString().Split(',');
                        }
                        catch (Exception f_Ex)
                        {
                            m_objLogFile.LogError("ExportOptionView", "ReadHeaderPropertiesFromXml", f_Ex.Message);
                            m_objLogFile.LogError("ExportOptionView", "ReadHeaderPropertiesFromXml", f_Ex.StackTrace);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// going to read the footer properties from XML
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadFooterPropertiesFromXml()
        {
            // Reads the footer by child position rather than by name: child 0 holds the background
            // and ImageStyle, child 1 the Cancel button's text, and child 2 the Save button's
            // text. Reordering those children swaps the captions. Fewer than three children throw
            // after the background has already been applied, and the catch logs the error and
            // moves on.
            f_nodeList = m_xmlDoc.GetElementsByTagName(Settings.XMLDoc.m_strTagBasicExportSettings_Footer);
            if (f_nodeList != null)
            {
                if (f_nodeList.Count > 0)
                {
                    foreach (XmlNode item in f_nodeList)
                    {
                        try
                        {
                            string f_Path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar +
                                     item.ChildNodes[0].Attributes["Background"].Value.ToString();
                            sysPanel_Bottom.BackgroundImage = Image.FromFile(f_Path);


                            // Uses the same ImageStyle mapping as the header, with Stretch as the
                            // fallback.
                            switch (item.ChildNodes[0].Attributes["ImageStyle"].Value.ToString().ToLower())
                            {
                                case "stretch":
                                    sysPanel_Bottom.BackgroundImageLayout = ImageLayout.Stretch;
                                    break;
                                case "center":
                                    sysPanel_Bottom.BackgroundImageLayout = ImageLayout.Center;
                                    break;

                                case "tile":
                                    sysPanel_Bottom.BackgroundImageLayout = ImageLayout.Tile;
                                    break;

                                case "zoom":
                                    sysPanel_Bottom.BackgroundImageLayout = ImageLayout.Zoom;
                                    break;

                                case "none":
                                    sysPanel_Bottom.BackgroundImageLayout = ImageLayout.None;
                                    break;
                                default:
                                    sysPanel_Bottom.BackgroundImageLayout = ImageLayout.Stretch;
                                    break;
                            }

                            // The button fonts are fixed to bold 8.25 pt Segoe UI whatever the XML
                            // says; only the captions come from the XML.
                            sysBtnCancle.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
                            sysBtnCancle.Text = item.ChildNodes[1].Attributes["Text"].Value.ToString();
                            sysBtnSave.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
                            sysBtnSave.Text = item.ChildNodes[2].Attributes["Text"].Value.ToString();
                        }
                        catch (Exception f_Ex)
                        {
                            m_objLogFile.LogError("ExportOptionView", "ReadFooterPropertiesFromXml", f_Ex.Message);
                            m_objLogFile.LogError("ExportOptionView", "ReadFooterPropertiesFromXml", f_Ex.StackTrace);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// going to cancle the export settings and exit form the view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void sysBtnCancle_Click(object sender, EventArgs e)
        {
            // Discards the form without writing anything to the XML. It clears the global
            // invalid-settings flag and the Office 365 impersonation flag so that neither affects
            // a later save check. Dispose runs the override, which releases the file-based header
            // and footer images before Close.
            if (Settings.Constant.m_IsInvalidSettings)
            {
                Settings.Constant.m_IsInvalidSettings = false;
            }
            Settings.GeneralSettings.m_UseImpersonationO365 = false;
            this.Dispose();
            this.Close();
            GC.Collect();
        }

        /// <summary>
        /// saving all settings to XML
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void sysBtnSave_Click(object sender, EventArgs e)
        {
            #region checking user impersonation
            // This first block runs only when m_lstControl records a Live Exchange, date filter or
            // PDF/print control. Each failed check shows the same generic alert and returns, so
            // nothing is written and the form stays open for correction. For each type in
            // objExportTypes the checks run in the order Exchange credentials, date filter,
            // categories.
            if (m_lstControl.Contains("LiveExchangeControl") || m_lstControl.Contains("DateFilterControl")
                || m_lstControl.Contains("PDFExportControl"))
            {
                Dictionary<string, object> f_dictObjValue = new Dictionary<string, object>();
                foreach (var item in objExportTypes)
                {
                    object myObject = null;
                    // This lookup expects an entry for every type in objExportTypes, which
                    // SetTabsVisibility stores when it builds that type's tab. f_dictObjValue is
                    // replaced by the result of the lookup.
                    _TabWiseControlList.TryGetValue(item, out f_dictObjValue);
                    if (f_dictObjValue.ContainsKey("LiveExchangeControl"))
                    {
                        f_dictObjValue.TryGetValue("LiveExchangeControl", out myObject);
                        if (myObject != null)
                        {
                            LiveExchange m_objLiveExchange = (LiveExchange)myObject;
                            // With admin credentials ticked, the name and password must be
                            // non-empty. A visible server-version error is accepted only when its
                            // text is exactly the fixed message in the condition; any other
                            // visible error text blocks the save.
                            if (m_objLiveExchange.sysChkUseAdminCredential.Checked)
                            {
                                if (string.IsNullOrEmpty(m_objLiveExchange.sysTxtBxAdminName.Text) ||
                                    string.IsNullOrEmpty(m_objLiveExchange.sysTxtBxAdminPass.Text ) ||
                                    (m_objLiveExchange.syslblErrorServerVersion.Visible && m_objLiveExchange.syslblErrorServerVersion.Text != "Outlook needs to be configured with Exchange server."))
                                {
                                    SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                       "Some settings are invalid, please check the settings and try again.",
                                                                       SysFramework.Tools.Choice.OK,
                                                                       SysFramework.Tools.IconType.Error);
                                    return;
                                }
                                // If the error label is hidden but still reads "Invalid server
                                // version." and the version list is at index 0, the label is shown
                                // again and the save is blocked. Index 0 is also the one
                                // SaveLiveExchangeControlValueToXml never writes as a version.
                                if (!m_objLiveExchange.syslblErrorServerVersion.Visible)
                                {
                                    if (m_objLiveExchange.syslblErrorServerVersion.Text == "Invalid server version." &&
                                        m_objLiveExchange.comBxExchangeVersion.SelectedIndex == 0)
                                    {
                                        m_objLiveExchange.syslblErrorServerVersion.Visible = true;
                                        SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                       "Some settings are invalid, please check the settings and try again.",
                                                                       SysFramework.Tools.Choice.OK,
                                                                       SysFramework.Tools.IconType.Error);
                                        return;
                                    }

                                }
                                // The credentials object is created on demand and filled with the
                                // admin name and password, with impersonation on, before the IP
                                // check below. These static values are therefore already changed
                                // even if that check then stops the save.
                                if (Settings.GeneralSettings.m_objExchangeUserCredentials == null)
                                {
                                    Settings.GeneralSettings.m_objExchangeUserCredentials = new ExchangeUserCredentials();
                                }

                                Settings.GeneralSettings.m_objExchangeUserCredentials.UserAdmin = new Credentials(m_objLiveExchange.sysTxtBxAdminName.Text, m_objLiveExchange.sysTxtBxAdminPass.Text);
                                Settings.GeneralSettings.m_objExchangeUserCredentials.UseImpersonation = true;

                                // Both the Active Directory IP and the server IP are required when
                                // admin credentials are used.
                                if (string.IsNullOrEmpty(m_objLiveExchange.sysTxtActDirIP.Text) || string.IsNullOrEmpty(m_objLiveExchange.sysTxtServerIP.Text))
                                {
                                    SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                       "Some settings are invalid, please check the settings and try again.",
                                                                       SysFramework.Tools.Choice.OK,
                                                                       SysFramework.Tools.IconType.Error);
                                    return;
                                }
                            }
                            else
                            {
                                // Without admin credentials, both IPs are still required. On
                                // success the static credentials are replaced by a fresh object
                                // with impersonation off, which drops any admin credentials stored
                                // earlier.
                                if (!string.IsNullOrEmpty(m_objLiveExchange.sysTxtActDirIP.Text) && !string.IsNullOrEmpty(m_objLiveExchange.sysTxtServerIP.Text))
                                {
                                    Settings.GeneralSettings.m_objExchangeUserCredentials = new ExchangeUserCredentials();
                                    Settings.GeneralSettings.m_objExchangeUserCredentials.UseImpersonation = false;
                                }
                                else
                                {
                                    SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                       "Some settings are invalid, please check the settings and try again.",
                                                                       SysFramework.Tools.Choice.OK,
                                                                       SysFramework.Tools.IconType.Error);
                                    return;
                                }

                            }
                        }

                    }
                    // The date filter control reports its own validity through m_bInvalidSettings,
                    // and a set flag blocks the save.
                    if (f_dictObjValue.ContainsKey("DateFilterControl"))
                    {
                        f_dictObjValue.TryGetValue("DateFilterControl", out myObject);
                        if (myObject != null)
                        {
                            DateFilterControl m_objDateFilterControl = (DateFilterControl)myObject;
                            if (m_objDateFilterControl.m_bInvalidSettings)
                            {
                                SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                       "Some settings are invalid, please check the settings and try again.",
                                                                       SysFramework.Tools.Choice.OK,
                                                                       SysFramework.Tools.IconType.Error);
                                return;
                            }

                        }
                    }
                    // The category filter control's m_bInvalidSettings flag follows the same rule.
                    if (f_dictObjValue.ContainsKey("CategoriesFilterControl"))
                    {
                        f_dictObjValue.TryGetValue("CategoriesFilterControl", out myObject);
                        if (myObject != null)
                        {
                            CategoryControl m_objCategoryControl = (CategoryControl)myObject;
                            if (m_objCategoryControl.m_bInvalidSettings)
                            {
                                SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                    "Some settings are invalid, please check the settings and try again.",
                                                                    SysFramework.Tools.Choice.OK,
                                                                    SysFramework.Tools.IconType.Error);
                                return;
                            }
                        }
                    }
                }
                // Because && binds tighter than ||, this reads as (Exchange selected and Exchange
                // settings invalid) or the global m_IsInvalidSettings flag. The global flag blocks
                // the save regardless of type, but only inside this block.
                if (objExportTypes.Contains("EXCHANGE") && Settings.Constant.m_IsExchangeSettingsInvalid || Settings.Constant.m_IsInvalidSettings)
                {
                    SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                   "Some settings are invalid, please check the settings and try again.",
                                                                   SysFramework.Tools.Choice.OK,
                                                                   SysFramework.Tools.IconType.Error);
                    return;
                }
            }
            // These Exchange checks sit outside the block above, so they also apply when no
            // validated control was recorded. When m_useImpersonationExch is on, stored
            // credentials that include an admin user are required.
            if (objExportTypes.Contains("EXCHANGE"))
            {
                if (Settings.Constant.m_IsExchangeSettingsInvalid)
                {
                    SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                   "Some settings are invalid, please check the settings and try again.",
                                                                   SysFramework.Tools.Choice.OK,
                                                                   SysFramework.Tools.IconType.Error);
                    return;
                }
                if (Settings.GeneralSettings.m_useImpersonationExch)
                {
                    if (Settings.GeneralSettings.m_objExchangeUserCredentials == null || Settings.GeneralSettings.m_objExchangeUserCredentials.UserAdmin == null)
                    {
                        SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                       "Some settings are invalid, please check the settings and try again.",
                                                                       SysFramework.Tools.Choice.OK,
                                                                       SysFramework.Tools.IconType.Error);
                        return;
                    }
                }
            }
            else if (objExportTypes.Contains("Office365"))
            {
                // Reached only when "EXCHANGE" is not in objExportTypes. If an impersonation
                // control was built and m_UseImpersonationO365 is on, each type's control must
                // have a name and a password, and m_bIsvalidAdminCredentials must already be true.
                // Only then are the credentials stored in m_objO365UserCredentials, which is
                // created on demand.
                if (m_lstControl.Contains("UserImpersonationControl")&&Settings.GeneralSettings.m_UseImpersonationO365)
                {
                    Dictionary<string, object> f_dictObjValue = new Dictionary<string, object>();
                    foreach (var item in objExportTypes)
                    {
                        object myObject = null;
                        _TabWiseControlList.TryGetValue(item, out f_dictObjValue);
                        f_dictObjValue.TryGetValue("UserImpersonationControl", out myObject);
                        if (myObject != null)
                        {
                            O365ImpersonationControl m_objO365Control = (O365ImpersonationControl)myObject;
                            if (string.IsNullOrEmpty(m_objO365Control.sysTxtAdminName.Text) || string.IsNullOrEmpty(m_objO365Control.sysTxtAdminPass.Text))
                            {
                                SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                       "Some settings are invalid, please check the settings and try again.",
                                                                       SysFramework.Tools.Choice.OK,
                                                                       SysFramework.Tools.IconType.Error);
                                return;
                            }
                            if (Settings.GeneralSettings.m_bIsvalidAdminCredentials)
                            {
                                if (Settings.GeneralSettings.m_objO365UserCredentials == null)
                                {
                                    Settings.GeneralSettings.m_objO365UserCredentials = new ExchangeUserCredentials();
                                }

                                Settings.GeneralSettings.m_objO365UserCredentials.UserAdmin = new Credentials(m_objO365Control.sysTxtAdminName.Text, m_objO365Control.sysTxtAdminPass.Text);
                            }
                            else
                            {
                                SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                       "Some settings are invalid, please check the settings and try again.",
                                                                       SysFramework.Tools.Choice.OK,
                                                                       SysFramework.Tools.IconType.Error);
                                return;
                            }
                        }
                    }
                }
                // Repeats the admin-credential requirement for the case where no impersonation
                // control was recorded, so the Office 365 impersonation flag alone is enough to
                // block the save.
                if (objExportTypes.Contains("Office365")&&!Settings.GeneralSettings.m_bIsvalidAdminCredentials && Settings.GeneralSettings.m_UseImpersonationO365)
                {
                    SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                       "Some settings are invalid, please check the settings and try again.",
                                                                       SysFramework.Tools.Choice.OK,
                                                                       SysFramework.Tools.IconType.Error);
                        return;
                 
                }
            }
            #endregion
            // All checks have passed, so every registered control's values are written, with each
            // Save method saving the file itself. saveAllTabSettings logs failures instead of
            // throwing, so the success alert and Close follow even when some value was not
            // written.
            saveAllTabSettings();
            SysFramework.Tools.SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product,
                                                                      "Settings saved successfully.",
                                                                      SysFramework.Tools.Choice.OK,
                                                                      SysFramework.Tools.IconType.Information);
            this.Close();
        }

        /// <summary>
        /// going to select the sellected Tabpages.
        /// </summary>
        /// <param name="f_tabName">Export type to be export</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void GetSelectedTab(string f_tabName)
        {
            // Matches each page's Name, which AddNewTab takes from the tab node's name attribute,
            // using a case-sensitive comparison. If no page matches, the selection is left as it
            // is; a null tab name throws.
            foreach (TabPage item in exportTabControl.TabPages)
            {
                if (f_tabName.Equals(item.Name))
                {
                    exportTabControl.SelectedTab = item;
                    item.BringToFront();
                    break;
                }
            }
        }

        /// <summary>
        /// Only the left button starts a drag. Mouse capture is released and WM_NCLBUTTONDOWN with
        /// HT_CAPTION is sent to this window, so Windows moves the form as if its title bar were
        /// pressed; the form has no border or title bar of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportSettings_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
        /// <summary>
        /// The title panel fills the whole top row and receives its own mouse events, so it
        /// forwards them here to let the user drag the form by its header.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void sysPanel_Title_MouseDown(object sender, MouseEventArgs e)
        {
            ExportSettings_MouseDown(sender, e);
        }
        /// <summary>
        /// Disposes the designer components first, then the header and footer background images.
        /// The designer-set Image of sysTitleIcon comes from resources and is not touched here;
        /// only its BackgroundImage is disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // the header and footer images ReadHeaderPropertiesFromXml and ReadFooterPropertiesFromXml read from files
                if (sysPanel_Title.BackgroundImage != null)
                    sysPanel_Title.BackgroundImage.Dispose();
                if (sysTitleIcon.BackgroundImage != null)
                    sysTitleIcon.BackgroundImage.Dispose();
                if (sysPanel_Bottom.BackgroundImage != null)
                    sysPanel_Bottom.BackgroundImage.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the designer form: a one-column table fills the form, with a 30-pixel title
        /// row, a middle row that takes the remaining height for the tab control, and a 30-pixel
        /// footer holding the Save and Cancel buttons. ReadHeaderPropertiesFromXml and
        /// ReadFooterPropertiesFromXml overwrite the title text and button captions set here when
        /// they succeed. The form's and title panel's MouseDown events are wired to the drag
        /// handlers, and the two buttons to their click handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSettings));
            this.sysTblPnlExportSettings = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.sysPanel_Title = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysLblTitle = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysTitleIcon = new SysFramework.Tools.SysPictureBox.SysPictureBox();
            this.sysPanel_Bottom = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysBtnSave = new SysFramework.Tools.SysButton.SysButton();
            this.sysBtnCancle = new SysFramework.Tools.SysButton.SysButton();
            this.sysPanel1 = new SysFramework.Tools.SysPanel.SysPanel();
            this.exportTabControl = new ExportModule.UserControls.FlatTabControl();
            this.tabPSTSettings = new System.Windows.Forms.TabPage();
            this.sysTblPnlPSTSettings = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.tabPDFSettings = new System.Windows.Forms.TabPage();
            this.sysTblPnlPDF = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.tabMsgSettings = new System.Windows.Forms.TabPage();
            this.sysTblPanelMSGSettings = new SysFramework.Tools.SysTableLayout.SysTableLayoutPanel();
            this.sysTblPnlExportSettings.SuspendLayout();
            this.sysPanel_Title.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sysTitleIcon)).BeginInit();
            this.sysPanel_Bottom.SuspendLayout();
            this.sysPanel1.SuspendLayout();
            this.tabMsgSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // sysTblPnlExportSettings
            // 
            this.sysTblPnlExportSettings.ColumnCount = 1;
            this.sysTblPnlExportSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTblPnlExportSettings.Controls.Add(this.sysPanel_Title, 0, 0);
            this.sysTblPnlExportSettings.Controls.Add(this.sysPanel_Bottom, 0, 2);
            this.sysTblPnlExportSettings.Controls.Add(this.sysPanel1, 0, 1);
            this.sysTblPnlExportSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTblPnlExportSettings.Location = new System.Drawing.Point(0, 0);
            this.sysTblPnlExportSettings.Margin = new System.Windows.Forms.Padding(0);
            this.sysTblPnlExportSettings.Name = "sysTblPnlExportSettings";
            this.sysTblPnlExportSettings.RowCount = 3;
            this.sysTblPnlExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.sysTblPnlExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTblPnlExportSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.sysTblPnlExportSettings.Size = new System.Drawing.Size(758, 500);
            this.sysTblPnlExportSettings.TabIndex = 0;
            // 
            // sysPanel_Title
            // 
            this.sysPanel_Title.BackColor = System.Drawing.Color.Transparent;
            this.sysPanel_Title.Controls.Add(this.sysLblTitle);
            this.sysPanel_Title.Controls.Add(this.sysTitleIcon);
            this.sysPanel_Title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPanel_Title.DoubleBuffer = false;
            this.sysPanel_Title.IsCurledEdge = false;
            this.sysPanel_Title.Location = new System.Drawing.Point(0, 0);
            this.sysPanel_Title.Margin = new System.Windows.Forms.Padding(0);
            this.sysPanel_Title.Movable = false;
            this.sysPanel_Title.Name = "sysPanel_Title";
            this.sysPanel_Title.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.Both;
            this.sysPanel_Title.Size = new System.Drawing.Size(758, 30);
            this.sysPanel_Title.TabIndex = 1;
            this.sysPanel_Title.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sysPanel_Title_MouseDown);
            // 
            // sysLblTitle
            // 
            this.sysLblTitle.AutoSize = true;
            this.sysLblTitle.BackColor = System.Drawing.Color.Transparent;
            this.sysLblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.sysLblTitle.Location = new System.Drawing.Point(35, 8);
            this.sysLblTitle.Movable = false;
            this.sysLblTitle.Name = "sysLblTitle";
            this.sysLblTitle.Size = new System.Drawing.Size(63, 13);
            this.sysLblTitle.TabIndex = 2;
            this.sysLblTitle.Text = "sysLabel1";
            // 
            // sysTitleIcon
            // 
            this.sysTitleIcon.BackColor = System.Drawing.Color.Transparent;
            this.sysTitleIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.sysTitleIcon.Image = ((System.Drawing.Image)(resources.GetObject("sysTitleIcon.Image")));
            this.sysTitleIcon.Location = new System.Drawing.Point(9, 7);
            this.sysTitleIcon.Name = "sysTitleIcon";
            this.sysTitleIcon.Size = new System.Drawing.Size(15, 15);
            this.sysTitleIcon.TabIndex = 1;
            this.sysTitleIcon.TabStop = false;
            // 
            // sysPanel_Bottom
            // 
            this.sysPanel_Bottom.Controls.Add(this.sysBtnSave);
            this.sysPanel_Bottom.Controls.Add(this.sysBtnCancle);
            this.sysPanel_Bottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPanel_Bottom.DoubleBuffer = false;
            this.sysPanel_Bottom.IsCurledEdge = false;
            this.sysPanel_Bottom.Location = new System.Drawing.Point(0, 470);
            this.sysPanel_Bottom.Margin = new System.Windows.Forms.Padding(0);
            this.sysPanel_Bottom.Movable = false;
            this.sysPanel_Bottom.Name = "sysPanel_Bottom";
            this.sysPanel_Bottom.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.Both;
            this.sysPanel_Bottom.Size = new System.Drawing.Size(758, 30);
            this.sysPanel_Bottom.TabIndex = 2;
            // 
            // sysBtnSave
            // 
            this.sysBtnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sysBtnSave.Location = new System.Drawing.Point(555, 3);
            this.sysBtnSave.Name = "sysBtnSave";
            this.sysBtnSave.Size = new System.Drawing.Size(75, 23);
            this.sysBtnSave.TabIndex = 1;
            this.sysBtnSave.Text = "sysBtnSave";
            this.sysBtnSave.UseVisualStyleBackColor = true;
            this.sysBtnSave.Click += new System.EventHandler(this.sysBtnSave_Click);
            // 
            // sysBtnCancle
            // 
            this.sysBtnCancle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sysBtnCancle.Location = new System.Drawing.Point(638, 3);
            this.sysBtnCancle.Name = "sysBtnCancle";
            this.sysBtnCancle.Size = new System.Drawing.Size(75, 23);
            this.sysBtnCancle.TabIndex = 0;
            this.sysBtnCancle.Text = "sysBtnCancle";
            this.sysBtnCancle.UseVisualStyleBackColor = true;
            this.sysBtnCancle.Click += new System.EventHandler(this.sysBtnCancle_Click);
            // 
            // sysPanel1
            // 
            this.sysPanel1.BackColor = System.Drawing.Color.Snow;
            this.sysPanel1.Controls.Add(this.exportTabControl);
            this.sysPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPanel1.DoubleBuffer = false;
            this.sysPanel1.IsCurledEdge = false;
            this.sysPanel1.Location = new System.Drawing.Point(0, 30);
            this.sysPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.sysPanel1.Movable = false;
            this.sysPanel1.Name = "sysPanel1";
            this.sysPanel1.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.Both;
            this.sysPanel1.Size = new System.Drawing.Size(758, 440);
            this.sysPanel1.TabIndex = 3;
            // 
            // exportTabControl
            // 
            this.exportTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exportTabControl.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.exportTabControl.Location = new System.Drawing.Point(0, 0);
            this.exportTabControl.Margin = new System.Windows.Forms.Padding(0);
            this.exportTabControl.myBackColor = System.Drawing.Color.White;
            this.exportTabControl.Name = "exportTabControl";
            this.exportTabControl.Padding = new System.Drawing.Point(0, 0);
            this.exportTabControl.SelectedIndex = 0;
            this.exportTabControl.ShowToolTips = true;
            this.exportTabControl.Size = new System.Drawing.Size(758, 440);
            this.exportTabControl.TabIndex = 0;
            this.exportTabControl.TabPagesStyle = ExportModule.UserControls.TabPageStyle.Flat;
            // 
            // tabPSTSettings
            // 
            this.tabPSTSettings.BackColor = System.Drawing.Color.Transparent;
            this.tabPSTSettings.ImeMode = System.Windows.Forms.ImeMode.On;
            this.tabPSTSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPSTSettings.Name = "tabPSTSettings";
            this.tabPSTSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPSTSettings.Size = new System.Drawing.Size(729, 426);
            this.tabPSTSettings.TabIndex = 1;
            this.tabPSTSettings.Text = "Export Settings";
            // 
            // sysTblPnlPSTSettings
            // 
            this.sysTblPnlPSTSettings.ColumnCount = 1;
            this.sysTblPnlPSTSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTblPnlPSTSettings.Location = new System.Drawing.Point(6, 15);
            this.sysTblPnlPSTSettings.Name = "sysTblPnlPSTSettings";
            this.sysTblPnlPSTSettings.RowCount = 1;
            this.sysTblPnlPSTSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.sysTblPnlPSTSettings.Size = new System.Drawing.Size(711, 399);
            this.sysTblPnlPSTSettings.TabIndex = 0;
            // 
            // tabPDFSettings
            // 
            this.tabPDFSettings.BackColor = System.Drawing.Color.Transparent;
            this.tabPDFSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPDFSettings.Name = "tabPDFSettings";
            this.tabPDFSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPDFSettings.Size = new System.Drawing.Size(729, 426);
            this.tabPDFSettings.TabIndex = 2;
            this.tabPDFSettings.Text = "PDF Settings";
            // 
            // sysTblPnlPDF
            // 
            this.sysTblPnlPDF.ColumnCount = 1;
            this.sysTblPnlPDF.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTblPnlPDF.Location = new System.Drawing.Point(6, 19);
            this.sysTblPnlPDF.Margin = new System.Windows.Forms.Padding(0);
            this.sysTblPnlPDF.Name = "sysTblPnlPDF";
            this.sysTblPnlPDF.RowCount = 3;
            this.sysTblPnlPDF.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.sysTblPnlPDF.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.sysTblPnlPDF.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.sysTblPnlPDF.Size = new System.Drawing.Size(705, 392);
            this.sysTblPnlPDF.TabIndex = 0;
            // 
            // tabMsgSettings
            // 
            this.tabMsgSettings.BackColor = System.Drawing.Color.White;
            this.tabMsgSettings.Controls.Add(this.sysTblPanelMSGSettings);
            this.tabMsgSettings.Location = new System.Drawing.Point(4, 22);
            this.tabMsgSettings.Name = "tabMsgSettings";
            this.tabMsgSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabMsgSettings.Size = new System.Drawing.Size(729, 426);
            this.tabMsgSettings.TabIndex = 3;
            this.tabMsgSettings.Text = "tabPage1";
            // 
            // sysTblPanelMSGSettings
            // 
            this.sysTblPanelMSGSettings.ColumnCount = 1;
            this.sysTblPanelMSGSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTblPanelMSGSettings.Location = new System.Drawing.Point(6, 6);
            this.sysTblPanelMSGSettings.Name = "sysTblPanelMSGSettings";
            this.sysTblPanelMSGSettings.RowCount = 2;
            this.sysTblPanelMSGSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.sysTblPanelMSGSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.sysTblPanelMSGSettings.Size = new System.Drawing.Size(717, 414);
            this.sysTblPanelMSGSettings.TabIndex = 0;
            // 
            // ExportSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(758, 500);
            this.Controls.Add(this.sysTblPnlExportSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ExportSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ExportSettings";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ExportSettings_MouseDown);
            this.sysTblPnlExportSettings.ResumeLayout(false);
            this.sysPanel_Title.ResumeLayout(false);
            this.sysPanel_Title.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sysTitleIcon)).EndInit();
            this.sysPanel_Bottom.ResumeLayout(false);
            this.sysPanel1.ResumeLayout(false);
            this.tabMsgSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Save the settings of the all visibled tabs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void saveAllTabSettings()
        {
            // For each export type, looks up that tab's controls and routes each key to its Save
            // method. Each of those methods edits m_xmlDoc and writes the whole file, so one click
            // can save the file several times. Keys without a case, and "UserValidationControl",
            // are skipped. An exception that reaches the catch ends all remaining saves, and only
            // its message is logged.
            Dictionary<string, object> f_dictObjValue = new Dictionary<string, object>();
            try
            {
                foreach (string item in objExportTypes)
                {
                    // A type with no stored tab makes f_dictObjValue null, so reading Count throws
                    // into the catch below and ends the loop.
                    _TabWiseControlList.TryGetValue(item, out f_dictObjValue);
                    if (f_dictObjValue.Count > 0)
                    {
                        foreach (var type in f_dictObjValue.Keys)
                        {
                            switch (type)
                            {
                                case "PaperPreference":
                                    SavePaperPreferenceValueToXml(f_dictObjValue, item);
                                    break;

                                case "PaperMargin":
                                    SavePaperMarginControlValueToXml(f_dictObjValue, item);
                                    break;

                                case "NamingConvention":
                                    SaveNamingConventionValueToXml(f_dictObjValue, item);
                                    break;

                                case "SplitPSTControl":
                                    SaveSplitPSTControlValueToXml(f_dictObjValue, item);
                                    break;

                                case "DateFilterControl":
                                    SaveDateFilterControlValueToXml(f_dictObjValue, item);
                                    break;

                                case "CategoriesFilterControl":
                                    SaveCategoryControlValueToXml(f_dictObjValue, item);
                                    break;

                                case "LiveExchangeControl":
                                    // Live Exchange values are not written while the global
                                    // Exchange-invalid flag is set. The save button already
                                    // refuses that case for the "EXCHANGE" type, so this check
                                    // matters for other types that carry the control.
                                    if (Settings.Constant.m_IsExchangeSettingsInvalid==true)
                                    {
                                        break;
                                    }
                                    SaveLiveExchangeControlValueToXml(f_dictObjValue, item);
                                    break;

                                case "UserValidationControl":

                                    break;

                                // A Bates entry also triggers the date-stamp save with the same
                                // dictionary, which writes only if a "DateStamp" entry is present.
                                // A type with both keys has its date stamp written twice, with the
                                // same values.
                                case "BatesNumberFormat":
                                    SaveBatesNumberValueToXml(f_dictObjValue, item);
                                    SaveDateStampValueToXml(f_dictObjValue, item);
                                    break;

                                case "DateStamp":
                                    SaveDateStampValueToXml(f_dictObjValue, item);
                                    break;

                                case "InternetMessageHeader":
                                    SaveInternetMessageHeaderValueToXml(f_dictObjValue, item);
                                    break;
                                case "UserImpersonationControl":
                                    SaveUserImpersonationValuestoXml(f_dictObjValue, item);
                                    break;
                                case "Office365Control":
                                    SaveO365ControlValueToXml(f_dictObjValue, item);
                                    break;
                                case "VCARDAdvance":
                                    SaveVcardVersionControlValueToXml(f_dictObjValue, item);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "saveAllTabSettings", Ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveUserImpersonationValuestoXml(Dictionary<string, object> p_dictObjValue, string f_TempExportType)
        {
            // Edits the element named after the type plus m_strAttribSetting, with no Advance
            // renaming. When impersonation is ticked, the admin name and password go into the
            // static m_objO365UserCredentials. On the "UserImpersonationControl" child the value
            // becomes "True", an Email child gets the name, and every other child gets the
            // password encrypted by FileProtection. When unticked, "False" goes into the first
            // child's value and the loop stops. Once the control exists, the file is saved either
            // way.
            Object myObject = new object();
            FileProtection f_files = new FileProtection();
            try
            {
                p_dictObjValue.TryGetValue("UserImpersonationControl", out myObject);
                if (myObject != null)
                {
                    m_objO365Control = (O365ImpersonationControl)myObject;
                    // If the element is absent, f_nodeList[0] is null and the loop's dereference
                    // throws into the catch, so nothing is written.
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);
                    foreach (XmlNode item in f_nodeList[0].ChildNodes)
                    {
                        if (m_objO365Control.sysChkUseImpersonation.Checked)
                        {
                            Settings.GeneralSettings.m_objO365UserCredentials = new ExchangeUserCredentials();
                            Settings.GeneralSettings.m_objO365UserCredentials.UserAdmin = new Credentials(m_objO365Control.sysTxtAdminName.Text, m_objO365Control.sysTxtAdminPass.Text);
                            if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "UserImpersonationControl")
                            {
                                // bool.ToString yields "True" or "False". The readers in this
                                // class use Boolean.Parse or a lower-case comparison, and both
                                // accept either case.
                                item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objO365Control.sysChkUseImpersonation.Checked.ToString();
                                foreach (XmlNode cItem in item.ChildNodes)
                                {
                                    if (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value.Contains("Email"))
                                    {
                                        cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objO365Control.sysTxtAdminName.Text;
                                    }
                                    else
                                    {
                                        cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = f_files.EnryptTextWithKey(m_objO365Control.sysTxtAdminPass.Text);
                                    }
                                   
                                }
                                break;
                            }
                        }
                        else
                        {
                            item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objO365Control.sysChkUseImpersonation.Checked.ToString();
                            break;
                        }
                    }
                    m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveUserImpersonationValuestoXml", ex.Message);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveInternetMessageHeaderValueToXml(Dictionary<string, object> p_dictObjValue, string f_TempExportType)
        {
            // Takes the checkbox from the "InternetMessageHeader" entry. If that entry is absent,
            // the field keeps its earlier value, which is null until first set, and a matching
            // child then throws into the catch. PDF and PRINT are renamed before the lookup, so
            // "PDF" becomes "PDFAdvance" plus the m_strAttribSetting suffix. The file is saved
            // only when a matching child is found.
            Object myObject = new object();
            try
            {
                p_dictObjValue.TryGetValue("InternetMessageHeader", out myObject);
                if (myObject != null)
                {
                    sysChkInternetMessageHeader = (SysFramework.Tools.SysCheckBox.SysCheckBox)myObject;
                }
                if (f_TempExportType == "PDF" || f_TempExportType == "PRINT")
                {
                    f_TempExportType = f_TempExportType + "Advance";
                }
                f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);
                foreach (XmlNode item in f_nodeList[0].ChildNodes)
                {
                    if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "InternetMessageHeader")
                    {
                        item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = sysChkInternetMessageHeader.Checked.ToString();
                        m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveInternetMessageHeaderValueToXml", ex.Message);

            }
        }

        /// <summary>
        /// Save Date stamp settings to the XML
        /// </summary>
        /// <param name="f_dictObjValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveDateStampValueToXml(Dictionary<string, object> f_dictObjValue, string f_TempExportType)
        {
            // Writes the date-stamp node by child position: child 0 gets the position text, child
            // 1 the format text, and the node's own value the checkbox state. Only the first
            // "DateStamp" child of the element is written. Whenever the control exists the file is
            // saved, even if no child matched.
            Object myObject = new object();
            try
            {
                f_dictObjValue.TryGetValue("DateStamp", out myObject);
                if (myObject != null)
                {
                    m_objDateStampControl = (DateStampControl)myObject;
                    if (f_TempExportType == "PDF" || f_TempExportType == "PRINT")
                    {
                        f_TempExportType = f_TempExportType + "Advance";
                    }
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);
                    foreach (XmlNode item in f_nodeList[0].ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "DateStamp")
                        {
                            item.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objDateStampControl.sysCmbDatePosition.Text.ToString();
                            item.ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objDateStampControl.sysCmbDateFormat.Text.ToString();
                            item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objDateStampControl.sysChkDateStamp.Checked.ToString();
                            break;

                        }
                    }
                    m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveDateFilterControlValueToXml", Ex.Message);
            }
        }

        /// <summary>
        /// going tos save Bates Number settigs to the XMl
        /// </summary>
        /// <param name="f_dictObjValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveBatesNumberValueToXml(Dictionary<string, object> f_dictObjValue, string f_TempExportType)
        {
            // Walks every child of the element without stopping, so the Bates node and a DateStamp
            // node are both written in one pass. The Bates children are positional: 0 is the start
            // number, 1 the position and 2 the increment. A disabled date-stamp checkbox writes
            // "false" whatever its checked state, while the date position and format are written
            // either way.
            Object myObject = new object();
            try
            {
                f_dictObjValue.TryGetValue("BatesNumberFormat", out myObject);
                if (myObject != null)
                {
                    m_objBatesNumberControl = (BatesNumberControl)myObject;
                    if (f_TempExportType == "PDF" || f_TempExportType == "PRINT")
                    {
                        f_TempExportType = f_TempExportType + "Advance";
                    }
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);
                    foreach (XmlNode item in f_nodeList[0].ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "BatesNumberFormat")
                        {
                            item.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objBatesNumberControl.sysTxtNumber.Text;
                            item.ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objBatesNumberControl.sysCmbNumericPosition.Text.ToString();
                            item.ChildNodes[2].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objBatesNumberControl.IncrementBy.Value.ToString();
                            item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objBatesNumberControl.sysChkBatesNumber.Checked.ToString();
                        }
                        else if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "DateStamp")
                        {
                            if (m_objBatesNumberControl.sysChkDateStamp.Enabled)
                            {
                                item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objBatesNumberControl.sysChkDateStamp.Checked.ToString();
                            }
                            else
                            {
                                item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                            }
                            item.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objBatesNumberControl.sysCmbDatePosition.Text.ToString();
                            item.ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objBatesNumberControl.sysCmbDateFormat.Text.ToString();
                        }
                    }
                    m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                }

            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveDateFilterControlValueToXml", Ex.Message);
            }
        }


        /// <summary>
        /// going to save live exchange settings to the xml
        /// </summary>
        /// <param name="p_objValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveLiveExchangeControlValueToXml(Dictionary<string, object> p_objValue, string f_TempExportType)
        {
            // Maps EXCHANGE and Office365 to ExchangeAdvance and Office365Advance and uses other
            // types as given. Before the loop, the element's first child receives the
            // admin-credential checkbox state, whichever child that is. For the
            // "LiveExchangeControl" child, the static Exchange credentials are rebuilt from
            // scratch and its children are matched by name.
            Object myObject = new object();
            FileProtection f_files = new FileProtection();
            try
            {
                p_objValue.TryGetValue("LiveExchangeControl", out myObject);
                if (myObject != null)
                {
                    m_objLiveExchange = (LiveExchange)myObject;

                    if (f_TempExportType == "EXCHANGE")
                    {
                        f_TempExportType = "ExchangeAdvance";
                    }
                    if (f_TempExportType == "Office365")
                    {
                        f_TempExportType = "Office365Advance";
                    }
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);

                    XmlNode f_nodeToSave = f_nodeList[0];


                    f_nodeToSave.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objLiveExchange.sysChkUseAdminCredential.Checked.ToString();
                    foreach (XmlNode item in f_nodeToSave.ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "LiveExchangeControl")
                        {
                            // A new credentials object is created on every save, so values from
                            // earlier saves, such as a version, do not survive. Admin credentials
                            // are set only when the box is ticked.
                            Settings.GeneralSettings.m_objExchangeUserCredentials = new ExchangeUserCredentials();
                            if (m_objLiveExchange.sysChkUseAdminCredential.Checked)
                            {
                                Settings.GeneralSettings.m_objExchangeUserCredentials.UserAdmin = new Credentials(m_objLiveExchange.sysTxtBxAdminName.Text,
                                                                                                                                                  m_objLiveExchange.sysTxtBxAdminPass.Text);
                            }
                            if (item.HasChildNodes)
                            {
                                foreach (XmlNode cItem in item.ChildNodes)
                                {
                                    switch (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value)
                                    {

                                        case "Admin SMTP":
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objLiveExchange.sysTxtBxAdminName.Text;
                                            break;

                                        case "Admin Password":
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = f_files.EnryptTextWithKey(m_objLiveExchange.sysTxtBxAdminPass.Text);
                                            break;

                                        // Both IP fields depend on the same m_bisValidIP flag.
                                        // When the flag is false, both IPs are blanked in the XML
                                        // and neither reaches the credentials object.
                                        case "Server IP":
                                            if (m_objLiveExchange.m_bisValidIP)
                                            {
                                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objLiveExchange.sysTxtServerIP.Text;
                                                Settings.GeneralSettings.m_objExchangeUserCredentials.ExchangeServerIP = m_objLiveExchange.sysTxtServerIP.Text;
                                            }
                                            else
                                            {
                                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "";
                                            }
                                            break;

                                        case "Active Directory IP":
                                            if (m_objLiveExchange.m_bisValidIP)
                                            {
                                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objLiveExchange.sysTxtActDirIP.Text;
                                                Settings.GeneralSettings.m_objExchangeUserCredentials.ExchangeActDirIP = m_objLiveExchange.sysTxtActDirIP.Text;
                                            }
                                            else
                                            {
                                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "";
                                            }
                                            break;

                                        case "Server Version":
                                            // Index 0 writes nothing. Indexes 1 to 5 map to the
                                            // enum in list order: 1 Exchange2010SP2, 2
                                            // Exchange2010SP1, 3 Exchange2010SP3, 4 Exchange2011,
                                            // 5 Exchange2013, so the combo box items must keep
                                            // that order. A higher index writes the item text but
                                            // leaves the enum unset.
                                            if (m_objLiveExchange.comBxExchangeVersion.SelectedIndex != 0)
                                            {
                                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objLiveExchange.comBxExchangeVersion.SelectedItem.ToString();
                                                switch (m_objLiveExchange.comBxExchangeVersion.SelectedIndex)
                                                {
                                                    case 1:
                                                        Settings.GeneralSettings.m_objExchangeUserCredentials.ExchangeVersion = ExchangeVersion.Exchange2010SP2;
                                                        break;
                                                    case 2:
                                                        Settings.GeneralSettings.m_objExchangeUserCredentials.ExchangeVersion = ExchangeVersion.Exchange2010SP1;
                                                        break;
                                                    case 3:
                                                        Settings.GeneralSettings.m_objExchangeUserCredentials.ExchangeVersion = ExchangeVersion.Exchange2010SP3;
                                                        break;
                                                    case 4:
                                                        Settings.GeneralSettings.m_objExchangeUserCredentials.ExchangeVersion = ExchangeVersion.Exchange2011;
                                                        break;
                                                    case 5:
                                                        Settings.GeneralSettings.m_objExchangeUserCredentials.ExchangeVersion = ExchangeVersion.Exchange2013;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // Subdomain search and impersonation are copied from the static
                                // settings, but only when this child has children of its own.
                                Settings.GeneralSettings.m_objExchangeUserCredentials.SearchInSubDomain = Settings.GeneralSettings.m_boolSearchInSubdomain;
                                Settings.GeneralSettings.m_objExchangeUserCredentials.UseImpersonation = Settings.GeneralSettings.m_useImpersonationExch;
                            }

                        }
                    }
                    m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveLiveExchangeControlValueToXml", Ex.Message);
            }
            finally
            {
                f_files = null;
                m_objLiveExchange = null;
                myObject = null;
            }
        }

        /// <summary>
        /// going to save office 365 settings to the xml
        /// </summary>
        /// <param name="p_objValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveO365ControlValueToXml(Dictionary<string, object> p_objValue, string f_TempExportType)
        {
            // Looks up the "Office365Control" entry and renames Office365 to Office365Advance. The
            // first child's value is set to "true" unconditionally. On the "Office365Control"
            // child, the static Office 365 credentials are rebuilt from the name and password, and
            // the Admin SMTP and Admin Password children get the name and the encrypted password.
            // UseImpersonation is set only when that child has children.
            Object myObject = new object();
            FileProtection f_files = new FileProtection();
            try
            {
                p_objValue.TryGetValue("Office365Control", out myObject);
                if (myObject != null)
                {
                    m_objO365Control = (O365ImpersonationControl)myObject;
                    
                    if (f_TempExportType == "Office365")
                    {
                        f_TempExportType = "Office365Advance";
                    }
                   
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);

                    XmlNode f_nodeToSave = f_nodeList[0];


                    f_nodeToSave.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                    foreach (XmlNode item in f_nodeToSave.ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Office365Control")
                        {
                            Settings.GeneralSettings.m_objO365UserCredentials = new ExchangeUserCredentials();
                            Settings.GeneralSettings.m_objO365UserCredentials.UserAdmin = new Credentials(m_objO365Control.sysTxtAdminName.Text,
                                                                                                              m_objO365Control.sysTxtAdminPass.Text);
                           
                            if (item.HasChildNodes)
                            {
                                foreach (XmlNode cItem in item.ChildNodes)
                                {
                                    switch (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value)
                                    {

                                        case "Admin SMTP":
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objO365Control.sysTxtAdminName.Text;
                                            break;

                                        case "Admin Password":
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = f_files.EnryptTextWithKey(m_objO365Control.sysTxtAdminPass.Text);
                                            break;
                                    }
                                }
                                Settings.GeneralSettings.m_objO365UserCredentials.UseImpersonation = true;
                            }
                        }
                    }
                    m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveLiveExchangeControlValueToXml", Ex.Message);
            }
            finally
            {
                f_files = null;
                m_objLiveExchange = null;
                myObject = null;
            }
        }

        /// <summary>
        /// going to save split pst settings to the XML
        /// </summary>
        /// <param name="p_objValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveSplitPSTControlValueToXml(Dictionary<string, object> p_objValue, string f_TempExportType)
        {
            // The checkbox comes from the dictionary entry, but the limit and type come from the
            // m_objSplit field set by AddSplitPSTControlOnTab. Children are matched by element
            // name (SplitNumericValue, SplitType) rather than by the name attribute used
            // elsewhere. When ticked, the value becomes "true", the children are written and the
            // loop stops. When unticked, the value ends up as "False" and the loop goes on to
            // later children.
            Object myObject = new object();
            try
            {
                p_objValue.TryGetValue("SplitPSTControl", out myObject);

                if (myObject != null)
                {
                    m_objSplitControl = (SplitControl)myObject;
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);
                    foreach (XmlNode item in f_nodeList[0].ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "SplitPSTControl")
                        {
                            if (m_objSplitControl.sysChkPST_Split.Checked)
                            {
                                item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                                if (item.HasChildNodes)
                                {
                                    foreach (XmlNode cItem in item.ChildNodes)
                                    {
                                        switch (cItem.Name)
                                        {
                                            case "SplitNumericValue":
                                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objSplit.numericUpDownSplitLimit.Value.ToString();
                                                break;

                                            case "SplitType":
                                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objSplit.cmbSplitType.SelectedItem.ToString();
                                                break;

                                            default:
                                                break;
                                        }
                                    }
                                }
                                break;
                            }
                            else
                            {
                                item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                                // This overwrites the "false" just written, so the stored text is
                                // "False". GetSplitControlSettings compares in lower case, so both
                                // spellings read as disabled.
                                item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objSplitControl.sysChkPST_Split.Checked.ToString();
                            }
                        }
                    }
                }
                // This call is outside the null check, so the file is saved even when no control
                // was found.
                m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveSplitPSTControlValueToXml", Ex.Message);
            }
            finally
            {
                m_objSplit = null;
                myObject = null;
            }
        }

        /// <summary>
        /// going to save paperPrefernce settings to the XML
        /// </summary>
        /// <param name="p_objValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SavePaperPreferenceValueToXml(Dictionary<string, object> p_objValue, string f_TempExportType)
        {
            // Writes the first child named "PageSettings" that has children: its value becomes the
            // selected page size text, and its Landscape and Portrait children get the radio
            // states. With no page size selected, SelectedItem is null, and the exception is
            // logged with nothing saved. The file is saved only when such a child exists.
            Object myObject = new object();
            try
            {
                p_objValue.TryGetValue("PaperPreference", out myObject);

                if (myObject != null)
                {
                    m_objPaperPreference = (PaperPreference)myObject;
                    if (f_TempExportType == "PDF" || f_TempExportType == "PRINT")
                    {
                        f_TempExportType = f_TempExportType + "Advance";
                    }
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);

                    foreach (XmlNode item in f_nodeList[0].ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "PageSettings" && item.HasChildNodes)
                        {
                            item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objPaperPreference.cmBoxPageSize.SelectedItem.ToString();
                            if (item.HasChildNodes)
                            {
                                foreach (XmlNode cItem in item.ChildNodes)
                                {
                                    if (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Landscape")
                                    {
                                        cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objPaperPreference.rdbLandscape.Checked.ToString();
                                    }
                                    else if (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Portrait")
                                    {
                                        cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objPaperPreference.rdbPortrait.Checked.ToString();
                                    }
                                }
                            }
                            m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                            break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SavePaperPreferenceValueToXml", Ex.Message);
            }
            finally
            {
                m_objPaperPreference = null;
                myObject = null;
            }
        }

        /// <summary>
        /// going to save paper margin settings to theXMl
        /// </summary>
        /// <param name="p_objValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SavePaperMarginControlValueToXml(Dictionary<string, object> p_objValue, string f_TempExportType)
        {
            // Returns without writing when the control flags its margins as invalid, and
            // saveAllTabSettings then carries on with its other keys. The margin texts are stored
            // as typed, matched by the names Top, Bottom, Left and Right. GetPaperMarginSettings
            // reads them back unchanged.
            Object myObject = new object();
            try
            {
                p_objValue.TryGetValue("PaperMargin", out myObject);

                if (myObject != null)
                {
                    m_objPaperMargin = (PaperMargin)myObject;
                    if (m_objPaperMargin.m_boolInvalidSettings)
                    {
                        return;
                    }
                    if (f_TempExportType == "PDF" || f_TempExportType == "PRINT")
                    {
                        f_TempExportType = f_TempExportType + "Advance";
                    }
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);
                    foreach (XmlNode item in f_nodeList[0].ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "PaperMargin" && item.HasChildNodes)
                        {
                            foreach (XmlNode cItem in item.ChildNodes)
                            {
                                switch (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value)
                                {
                                    case "Top":
                                        cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objPaperMargin.tbxTopMargin.Text;
                                        break;
                                    case "Bottom":
                                        cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objPaperMargin.tbxBottomMargin.Text;
                                        break;
                                    case "Left":
                                        cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objPaperMargin.tbxLeftMargin.Text;
                                        break;
                                    case "Right":
                                        cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objPaperMargin.tbxRightMargin.Text;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                            break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SavePaperMarginControlValueToXml", Ex.Message);
            }
            finally
            {
                m_objPaperMargin = null;
                myObject = null;
            }
        }

        /// <summary>
        /// going to save vcard version settings to theXMl
        /// </summary>
        /// <param name="p_objValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveVcardVersionControlValueToXml(Dictionary<string, object> p_objValue, string f_TempExportType)
        {
            // Writes into the first child of the element at fixed grandchild positions: 0 gets the
            // v2 radio, 1 the v3 radio and 2 the v4 radio, the same positions GetVcardnSettings
            // reads. No type renaming is done, and the file is saved only if the element has a
            // child.
            Object myObject = new object();
            try
            {
                p_objValue.TryGetValue("VCARDAdvance", out myObject);

                if (myObject != null)
                {
                    m_objVcardVersion = (VcardVersion)myObject;
                    
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);
                    foreach (XmlNode item in f_nodeList[0].ChildNodes)
                    {
                            item.ChildNodes[0].ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objVcardVersion.rdbv2.Checked.ToString();
                            item.ChildNodes[0].ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objVcardVersion.rdbv3.Checked.ToString();
                            item.ChildNodes[0].ChildNodes[2].Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objVcardVersion.rdbv4.Checked.ToString();
                            
                            m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                            break;
                        }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveVcardVersionControlValueToXml", Ex.Message);
            }
            finally
            {
                m_objPaperMargin = null;
                myObject = null;
            }
        }

        /// <summary>
        /// going to save category control settings to the XML
        /// </summary>
        /// <param name="p_objValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveCategoryControlValueToXml(Dictionary<string, object> p_objValue, string f_TempExportType)
        {
            // Uses the same renaming as the date filter: PDF and PRINT gain "Advance", and
            // EXCHANGE and Office365 become ExchangeAdvance and Office365Advance. Each category
            // child is written by name as "true" or "false", but GetCategoryControlSettings reads
            // them by position. The file must therefore keep the order Mails, Contacts, Calendars,
            // Tasks, Notes, Journals for each flag to reach its setting. There is no break, so
            // every matching node is written and saved.
            Object myObject = new object();
            try
            {
                p_objValue.TryGetValue("CategoriesFilterControl", out myObject);

                if (myObject != null)
                {
                    m_objCategoryControl = (CategoryControl)myObject;
                    if (f_TempExportType == "PDF" || f_TempExportType == "PRINT")
                    {
                        f_TempExportType = f_TempExportType + "Advance";
                    }
                    if (f_TempExportType == "EXCHANGE")
                    {
                        f_TempExportType = "ExchangeAdvance";
                    }
                    if (f_TempExportType == "Office365")
                    {
                        f_TempExportType = "Office365Advance";
                    }
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);
                    foreach (XmlNode item in f_nodeList[0].ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "CategoriesFilterControl")
                        {
                            item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objCategoryControl.sysChkFilterCategories.Checked.ToString();
                            foreach (XmlNode cItem in item.ChildNodes)
                            {
                                switch (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value)
                                {
                                    case "Mails":
                                        if (m_objCategoryControl.sysChkBxMail.Checked)
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                                        }
                                        else
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                                        }
                                        break;

                                    case "Contacts":
                                        if (m_objCategoryControl.sysChkBxContacts.Checked)
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                                        }
                                        else
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                                        }
                                        break;

                                    case "Calendars":
                                        if (m_objCategoryControl.sysChkBxCalenders.Checked)
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                                        }
                                        else
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                                        }
                                        break;

                                    case "Tasks":
                                        if (m_objCategoryControl.sysChkBxTask.Checked)
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                                        }
                                        else
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                                        }
                                        break;

                                    case "Journals":
                                        if (m_objCategoryControl.sysChkBxJournals.Checked)
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                                        }
                                        else
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                                        }
                                        break;

                                    case "Notes":
                                        if (m_objCategoryControl.sysChkBxNotes.Checked)
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                                        }
                                        else
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                                        }
                                        break;
                                }
                            }
                            item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objCategoryControl.sysChkFilterCategories.Checked.ToString();
                            m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveCategoryControlValueToXml", Ex.Message);
                // The document is saved even on failure, so edits made before the exception
                // persist.
                m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
            }
            finally
            {
                m_objCategoryControl = null;
                myObject = null;
            }
        }

        /// <summary>
        /// going to save date filter settings to the xml.
        /// </summary>
        /// <param name="p_objValue"></param>
        /// <param name="f_TempExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveDateFilterControlValueToXml(Dictionary<string, object> p_objValue, string f_TempExportType)
        {
            // When ticked, the FromDate and ToDate children, matched by element name, get
            // day-month-year text with no padding or time; ToDate also gets its same-dates
            // attribute set to "false", and the node's value becomes "True". A day of 7 in month 3
            // is written as "7-3-" followed by the year. GetDateControlSettings splits that text
            // on '-' into three parts and builds the date from parts 2, 1 and 0. When unticked,
            // the value becomes "false" and the loop stops.
            Object myObject = new object();
            try
            {
                p_objValue.TryGetValue("DateFilterControl", out myObject);
                if (myObject != null)
                {
                    m_objDateFilterControl = (DateFilterControl)myObject;
                    if (f_TempExportType == "PDF" || f_TempExportType == "PRINT")
                    {
                        f_TempExportType = f_TempExportType + "Advance";
                    }
                    if (f_TempExportType == "EXCHANGE")
                    {
                        f_TempExportType = "ExchangeAdvance";
                    }
                    if (f_TempExportType == "Office365")
                    {
                        f_TempExportType = "Office365Advance";
                    }
                    f_nodeList = m_xmlDoc.GetElementsByTagName(f_TempExportType + Settings.XMLDoc.m_strAttribSetting);
                    foreach (XmlNode item in f_nodeList[0].ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "DateFilterControl")
                        {
                            if (m_objDateFilterControl.sysCheckBoxDateFilter.Checked)
                            {
                                if (item.HasChildNodes)
                                {
                                    foreach (XmlNode cItem in item.ChildNodes)
                                    {
                                        if (cItem.Name == "FromDate")
                                        {
                                            DateTime f_fromDate = m_objDateFilterControl.dateTimePickerFromDate.Value;
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = f_fromDate.Day + "-" + f_fromDate.Month + "-" + f_fromDate.Year;
                                        }
                                        else if (cItem.Name == "ToDate")
                                        {
                                            cItem.Attributes[Settings.XMLDoc.m_strSameDates].Value = "false";
                                            DateTime f_ToDate = m_objDateFilterControl.dateTimePickerToDate.Value;
                                            cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = f_ToDate.Day + "-" + f_ToDate.Month + "-" + f_ToDate.Year;
                                        }
                                    }
                                }
                                item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objDateFilterControl.sysCheckBoxDateFilter.Checked.ToString();
                            }
                            else
                            {
                                item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                                break;
                            }
                        }
                    }
                    m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveDateFilterControlValueToXml", Ex.Message);
                m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
            }
            finally
            {
                m_objDateFilterControl = null;
                myObject = null;
            }
        }

        /// <summary>
        /// going to save naming convention to the XML
        /// </summary>
        /// <param name="p_objValue"></param>
        /// <param name="p_strExportType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SaveNamingConventionValueToXml(Dictionary<string, object> p_objValue, string p_strExportType)
        {
            // Returns true only when the NamingConvention child was written and saved. The first
            // matching element must carry a name attribute equal to the renamed type, such as
            // "PDFAdvance" for PDF; otherwise nothing is written. With no selection, SelectedItem
            // is null and throws into the catch, where the document is saved anyway.
            Object myObject = new object();
            bool f_bSaveValue = false;
            try
            {
                p_objValue.TryGetValue("NamingConvention", out myObject);
                if (myObject != null)
                {
                    m_objNamingControl = (NamingConvention)myObject;
                    if (p_strExportType == "PDF" || p_strExportType == "PRINT")
                    {
                        p_strExportType = p_strExportType + "Advance";
                    }
                    f_nodeList = m_xmlDoc.GetElementsByTagName(p_strExportType + Settings.XMLDoc.m_strAttribSetting);
                    XmlNode f_Parent = f_nodeList[0];

                    if (f_Parent.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == p_strExportType)
                    {
                        if (f_Parent.HasChildNodes)
                        {
                            foreach (XmlNode item in f_Parent.ChildNodes)
                            {
                                if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "NamingConvention")
                                {
                                    item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = m_objNamingControl.cmbNamingConvention.SelectedItem.ToString();
                                    m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
                                    f_bSaveValue = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "SaveDateFilterControlValueToXml", Ex.Message);
                m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
            }
            finally
            {
                m_objNamingControl = null;
                myObject = null;
            }
            return f_bSaveValue;
        }

        /// <summary>
        /// going to save selected export Type in the XMl
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void saveSelectedExportTypeInXml(string f_strFileType)
        {
            // Writes the type into the "SelectedExportType" child of the general-settings element
            // and saves the file. A missing element or attribute is swallowed without logging.
            try
            {
                foreach (XmlNode item in m_xmlDoc.GetElementsByTagName(Settings.XMLDoc.m_strGeneralSettings + Settings.XMLDoc.m_strAttribSetting)[0].ChildNodes)
                {
                    if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "SelectedExportType")
                    {
                        item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = f_strFileType;
                        break;
                    }
                }
                m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saving Use Outlook Chech Box Value To XML.
        /// </summary>
        /// <param name="f_IsChkbxChecked"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveUseOutlookChkBxValuetoXML(bool f_IsChkbxChecked)
        {
            // Stores the flag as "True" or "False" in the "UseOutlook" child. There is no try
            // here, so a missing general-settings element throws to the caller, and
            // SaveAllExportSettings catches that silently. The file is saved even when no child
            // matched.
            f_nodeList = m_xmlDoc.GetElementsByTagName(Settings.XMLDoc.m_strGeneralSettings + Settings.XMLDoc.m_strAttribSetting);
            XmlNode f_Parent = f_nodeList[0];
            if (f_Parent.HasChildNodes)
            {
                foreach (XmlNode item in f_Parent.ChildNodes)
                {
                    if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "UseOutlook")
                    {
                        item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = f_IsChkbxChecked.ToString();
                        break;
                    }
                }
            }
            m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
        }

        /// <summary>
        /// Saving the Skip System Folders checkbox value to the XML.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveSkipSystemFolderChkBxValuetoXML(bool f_IsChkbxChecked)
        {
            // Follows the same pattern as SaveUseOutlookChkBxValuetoXML, for the
            // "SkipSystemFolder" child.
            f_nodeList = m_xmlDoc.GetElementsByTagName(Settings.XMLDoc.m_strGeneralSettings + Settings.XMLDoc.m_strAttribSetting);
            XmlNode f_Parent = f_nodeList[0];
            if (f_Parent.HasChildNodes)
            {
                foreach (XmlNode item in f_Parent.ChildNodes)
                {
                    if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "SkipSystemFolder")
                    {
                        item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = f_IsChkbxChecked.ToString();
                        break;
                    }
                }
            }
            m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
        }

        /// <summary>
        /// Saving the Destination folder path to the XML.
        /// </summary>
        /// <param name="p_DestinationFolderPath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateDestinationFolderPathInXml(string p_DestinationFolderPath)
        {
            // Follows the same pattern, for the "DestinationPath" child, storing the path as
            // given.
            f_nodeList = m_xmlDoc.GetElementsByTagName(Settings.XMLDoc.m_strGeneralSettings + Settings.XMLDoc.m_strAttribSetting);
            XmlNode f_Parent = f_nodeList[0];
            if (f_Parent.HasChildNodes)
            {
                foreach (XmlNode item in f_Parent.ChildNodes)
                {
                    if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "DestinationPath")
                    {
                        item.Attributes[Settings.XMLDoc.m_strAttribValue].Value = p_DestinationFolderPath;
                        break;
                    }
                }
            }
            m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
        }

        /// <summary>
        /// going to save mailbox mapping csv to the XML
        /// </summary>
        /// <param name="p_CSVFilePath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SaveMailboxMappingCSVtoXML(string p_CSVFilePath)
        {
            // Works on the "EXCHANGE" element rather than ExchangeAdvance, and writes the CSV path
            // into the ProvideCSV child's description attribute rather than its value. Enumerating
            // an XmlNode walks its child nodes. A missing element throws to the caller.
            foreach (XmlNode item in m_xmlDoc.GetElementsByTagName("EXCHANGE" + Settings.XMLDoc.m_strAttribSetting)[0].ChildNodes)
            {
                if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "ExportExchangeControl")
                {
                    foreach (XmlNode cItem in item)
                    {
                        if (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value == "ProvideCSV")
                        {
                            cItem.Attributes[Settings.XMLDoc.m_strAttribDiscription].Value = p_CSVFilePath;
                            break;
                        }
                    }
                    break;
                }
            }
            m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
        }

        /// <summary>
        /// saving the CSV option selection to the XML
        /// </summary>
        /// <param name="p_bIsCSVOptionSelected"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SaveIsCSVOptoinSelected(bool p_bIsCSVOptionSelected)
        {
            // Makes the two mailbox options exclusive. With true, ProvideCSV becomes "true" and
            // every other child "false"; with false, EnterDestinationMailbox becomes "true" and
            // the rest "false". The static m_IsCSVOptonSelected is set inside the loop, so it
            // stays unchanged if the control node has no children.
            foreach (XmlNode item in m_xmlDoc.GetElementsByTagName("EXCHANGE" + Settings.XMLDoc.m_strAttribSetting)[0].ChildNodes)
            {
                if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value == "ExportExchangeControl")
                {
                    foreach (XmlNode cItem in item)
                    {
                        if (p_bIsCSVOptionSelected)
                        {
                            Settings.Constant.m_IsCSVOptonSelected = true;
                            if (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value == "ProvideCSV")
                            {
                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                            }
                            else
                            {
                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                            }
                        }
                        else
                        {
                            Settings.Constant.m_IsCSVOptonSelected = false;
                            if (cItem.Attributes[Settings.XMLDoc.m_strAttribName].Value == "EnterDestinationMailbox")
                            {
                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "true";
                            }
                            else
                            {
                                cItem.Attributes[Settings.XMLDoc.m_strAttribValue].Value = "false";
                            }
                        }
                    }
                    break;
                }
            }
            m_xmlDoc.Save(Settings.XMLDoc.m_strBasicExportSettings);
        }

        /// <summary>
        /// going to save all export settings variables values to XMl when export button clicked and return to export progress view.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ExportBtnClicked()
        {
            // Delegates to SaveAllExportSettings, which takes every value from the static
            // Settings.GeneralSettings rather than from this form's controls. It therefore works
            // on an instance built with f_CreateEmptyObject.
            SaveAllExportSettings();
        }
        /// <summary>
        /// Save all export settings values to XML
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveAllExportSettings()
        {
            // Writes the general settings in a fixed order, with each call saving the file:
            // selected type, destination path, skip-system-folder flag, use-Outlook flag, then the
            // CSV option. The CSV path is written only when m_strExchUseCSV is true, while both
            // branches record the option. An exception stops the remaining steps silently, and
            // earlier steps stay saved.
            try
            {
                saveSelectedExportTypeInXml(Settings.GeneralSettings.m_strSelectedExportType);
                UpdateDestinationFolderPathInXml(Settings.GeneralSettings.m_strDestinationFolderPath);
                SaveSkipSystemFolderChkBxValuetoXML(Settings.GeneralSettings.m_bSkipSystemFolder);
                SaveUseOutlookChkBxValuetoXML(Settings.GeneralSettings.m_bUseOutlook);

                if (Settings.GeneralSettings.m_strExchUseCSV)
                {
                    SaveIsCSVOptoinSelected(Settings.GeneralSettings.m_strExchUseCSV);
                    SaveMailboxMappingCSVtoXML(Settings.GeneralSettings.m_strExchCSVFilePath);
                }
                else
                {
                    SaveIsCSVOptoinSelected(Settings.GeneralSettings.m_strExchUseCSV);
                }
            }
            catch (Exception)
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ReadAllExportSettings(Settings.ExportAs p_ExportAs)
        {
            // Reloads the file before reading, so values come from disk and any unsaved in-memory
            // edits are replaced when the file exists. All errors are swallowed, which can leave
            // the static settings partly updated.
            try
            {
                LoadExportSettingsXml();
                GetAllExportSettings(p_ExportAs);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// going to get all export settings values from the XML
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetAllExportSettings(Settings.ExportAs p_ExportAs)
        {
            // Picks the settings element for the type: EXCHANGE and Office365 use their Advance
            // elements, and any other enum member X uses "X" plus m_strAttribSetting. Each child
            // is routed by its name attribute to a reader that copies values into static Settings
            // fields. Readers without their own catch, such as GetCategoryControlSettings, end the
            // whole loop on bad data, and the catch here hides that.
            try
            {
                XmlNodeList xmlNodeList = null;
                if (p_ExportAs == Settings.ExportAs.EXCHANGE)
                {
                    xmlNodeList = m_xmlDoc.GetElementsByTagName("ExchangeAdvance" + Settings.XMLDoc.m_strAttribSetting);
                }
                else if (p_ExportAs == Settings.ExportAs.Office365)
                {
                    xmlNodeList = m_xmlDoc.GetElementsByTagName("Office365Advance" + Settings.XMLDoc.m_strAttribSetting);
                }
                else
                {
                    xmlNodeList = m_xmlDoc.GetElementsByTagName(p_ExportAs + Settings.XMLDoc.m_strAttribSetting);
                }

                // Iterating the node directly walks its child nodes. If the element is missing,
                // xmlNodeList[0] is null and the loop throws into the silent catch.
                foreach (XmlNode item in xmlNodeList[0])
                {
                    switch (item.Attributes[Settings.XMLDoc.m_strAttribName].Value)
                    {
                        case "PageSettings":
                            GetPageSettings(item);
                            break;

                        case "PaperMargin":
                            GetPaperMarginSettings(item);
                            break;

                        case "NamingConvention":
                            GetNamingConventionSettings(item);
                            break;

                        case "SplitPSTControl":
                            GetSplitControlSettings(item);
                            break;

                        case "DateFilterControl":
                            GetDateControlSettings(item);
                            break;

                        case "CategoriesFilterControl":
                            GetCategoryControlSettings(item);
                            break;

                        case "LiveExchangeControl":
                            GetLiveExchangeSettings(item);
                            break;

                        // PDFAdvance and PRINTAdvance share one reader, which tells the two
                        // layouts apart by element name.
                        case "PDFAdvance":
                            GetPDFAdvanceSettings(item);
                            break;

                        case "PRINTAdvance":
                            GetPDFAdvanceSettings(item);
                            break;

                        case "VCARDAdvance":
                            GetVcardnSettings(item);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetPaperMarginSettings(XmlNode chldNode)
        {
            // Copies the Top, Bottom, Left and Right margin values into DefalutPDFSettings as
            // strings without checking them; other children are ignored.
            try
            {
                foreach (XmlNode item in chldNode.ChildNodes)
                {
                    if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Top")
                    {
                        Settings.DefalutPDFSettings.TopMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                    }
                    if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Bottom")
                    {
                        Settings.DefalutPDFSettings.BottomMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                    }
                    if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Left")
                    {
                        Settings.DefalutPDFSettings.LeftMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                    }
                    if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Right")
                    {
                        Settings.DefalutPDFSettings.RightMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetVcardnSettings(XmlNode chldNode)
        {
            // Reads three flags by position under the node's first child, the same positions
            // SaveVcardVersionControlValueToXml writes. Boolean.Parse accepts "True" or "false" in
            // any case. Other text throws, and the silent catch keeps whatever flags were already
            // set.
            try
            {
                Settings.DefalutVcardSettings.Vcard2_1 = Boolean.Parse(chldNode.ChildNodes[0].ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                Settings.DefalutVcardSettings.Vcard3_0 = Boolean.Parse(chldNode.ChildNodes[0].ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                Settings.DefalutVcardSettings.Vcard4_0 = Boolean.Parse(chldNode.ChildNodes[0].ChildNodes[2].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
            }
            catch (Exception)
            {

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetPageSettings(XmlNode chldNode)
        {
            // The node's value is the paper size. Orientation comes from child 0 alone: true means
            // Landscape and false means Portrait, so the Landscape child must come first.
            try
            {
                Settings.DefalutPDFSettings.PaperSize = chldNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                if (Boolean.Parse(chldNode.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString()))
                {
                    Settings.DefalutPDFSettings.PaperOrientation = "Landscape";
                }
                else
                {
                    Settings.DefalutPDFSettings.PaperOrientation = "Portrait";
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// going to get pdf advance settingss
        /// </summary>
        /// <param name="chldNode"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetPDFAdvanceSettings(XmlNode chldNode)
        {
            // Handles two child layouts chosen by element name. For PDFAdvanceSettings or
            // PRINTAdvanceSettings the positions are: 0 naming convention, 1 page settings with
            // the orientation in its child 0, 2 margins, 3 date filter, 4 Bates, 6 message header,
            // 7 categories. Otherwise they are: 0 page settings, 1 margins, 2 date filter, 3
            // Bates, 5 message header, with no categories read. A missing position throws, the
            // catch logs it, and values read before that point stay set.
            try
            {
                if (chldNode.Name.Equals("PDFAdvanceSettings") || chldNode.Name.Equals("PRINTAdvanceSettings"))
                {
                    Settings.GeneralSettings.m_strNamingConvention = chldNode.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                    Settings.DefalutPDFSettings.PaperSize = chldNode.ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                    if (Boolean.Parse(chldNode.ChildNodes[1].ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString()))
                    {
                        Settings.DefalutPDFSettings.PaperOrientation = "Landscape";
                    }
                    else
                    {
                        Settings.DefalutPDFSettings.PaperOrientation = "Portrait";
                    }
                    Settings.GeneralSettings.m_bInternetMessageHeader = Boolean.Parse(chldNode.ChildNodes[6].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                    foreach (XmlNode item in chldNode.ChildNodes[2].ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Top")
                        {
                            Settings.DefalutPDFSettings.TopMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                        }
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Bottom")
                        {
                            Settings.DefalutPDFSettings.BottomMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                        }
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Left")
                        {
                            Settings.DefalutPDFSettings.LeftMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                        }
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Right")
                        {
                            Settings.DefalutPDFSettings.RightMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                        }
                    }
                    GetDateControlSettings(chldNode.ChildNodes[3]);
                    SetBatesNumberSettings(chldNode.ChildNodes[4]);
                    GetCategoryControlSettings(chldNode.ChildNodes[7]);
                }
                else
                {
                    Settings.DefalutPDFSettings.PaperSize = chldNode.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                    if (Boolean.Parse(chldNode.ChildNodes[0].ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString()))
                    {
                        Settings.DefalutPDFSettings.PaperOrientation = "Landscape";
                    }
                    else
                    {
                        Settings.DefalutPDFSettings.PaperOrientation = "Portrait";
                    }
                    Settings.GeneralSettings.m_bInternetMessageHeader = Boolean.Parse(chldNode.ChildNodes[5].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                    foreach (XmlNode item in chldNode.ChildNodes[1].ChildNodes)
                    {
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Top")
                        {
                            Settings.DefalutPDFSettings.TopMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                        }
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Bottom")
                        {
                            Settings.DefalutPDFSettings.BottomMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                        }
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Left")
                        {
                            Settings.DefalutPDFSettings.LeftMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                        }
                        if (item.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString() == "Right")
                        {
                            Settings.DefalutPDFSettings.RightMargin = item.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                        }
                    }
                    GetDateControlSettings(chldNode.ChildNodes[2]);
                    SetBatesNumberSettings(chldNode.ChildNodes[3]);
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "GetPDFAdvanceSettings", Ex.Message);
            }
        }

        /// <summary>
        /// going to set Bates Number settigns
        /// </summary>
        /// <param name="xmlNode"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBatesNumberSettings(XmlNode xmlNode)
        {
            // Acts only when the Bates node's value parses as true; a false value leaves
            // f_usePDFBatesNumbering and the other Bates fields as they were. The children are
            // positional: 0 is the start number, 1 the position text and 2 the increment. The
            // date-stamp node is then found among its siblings. There is no try here, so a parse
            // failure throws to GetPDFAdvanceSettings, which logs it.
            XmlNode parentNode = xmlNode.ParentNode;
            if (Boolean.Parse(xmlNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString()))
            {
                Settings.DefalutPDFSettings.f_usePDFBatesNumbering = true;
                Settings.DefalutPDFSettings.f_objPDFBatesNum.BatesStartNo = xmlNode.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                // The position text is compared in lower case against six names such as "top
                // left"; anything else leaves the previous position.
                switch (xmlNode.ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString().ToLower())
                {
                    case "top left":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._BatesNumberPosition = TORTEZA.Writer.SysWriterCommon.Position.TopLeft;
                        break;
                    case "top middle":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._BatesNumberPosition = TORTEZA.Writer.SysWriterCommon.Position.TopMiddle;
                        break;
                    case "top right":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._BatesNumberPosition = TORTEZA.Writer.SysWriterCommon.Position.TopRight;
                        break;
                    case "bottom left":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._BatesNumberPosition = TORTEZA.Writer.SysWriterCommon.Position.BottomLeft;
                        break;
                    case "bottom middle":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._BatesNumberPosition = TORTEZA.Writer.SysWriterCommon.Position.BottomMiddle;
                        break;
                    case "bottom right":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._BatesNumberPosition = TORTEZA.Writer.SysWriterCommon.Position.BottomRight;
                        break;
                    default:
                        break;
                }
                Settings.DefalutPDFSettings.f_objPDFBatesNum.IncrementedBy = xmlNode.ChildNodes[2].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                // Under a PDFAdvanceSettings parent the date-stamp sibling is at position 5. Under
                // any other parent it is at position 4, which in the second layout of
                // GetPDFAdvanceSettings is the node after the Bates node at 3.
                if (parentNode.Name.Equals("PDFAdvanceSettings"))
                {
                    xmlNode = parentNode.ChildNodes[5];
                }
                else
                {
                    xmlNode = parentNode.ChildNodes[4];
                }
                // The date-stamp node's value sets ChkDateTime, its child 0 gives the position and
                // its child 1 the date format text. FontSize is set to "2" rather than read from
                // the XML.
                Settings.DefalutPDFSettings.f_objPDFBatesNum.ChkDateTime = Boolean.Parse(xmlNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                switch (xmlNode.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString().ToLower())
                {
                    case "top left":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._DateStampPosition = TORTEZA.Writer.SysWriterCommon.Position.TopLeft;
                        break;
                    case "top middle":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._DateStampPosition = TORTEZA.Writer.SysWriterCommon.Position.TopMiddle;
                        break;
                    case "top right":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._DateStampPosition = TORTEZA.Writer.SysWriterCommon.Position.TopRight;
                        break;
                    case "bottom left":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._DateStampPosition = TORTEZA.Writer.SysWriterCommon.Position.BottomLeft;
                        break;
                    case "bottom middle":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._DateStampPosition = TORTEZA.Writer.SysWriterCommon.Position.BottomMiddle;
                        break;
                    case "bottom right":
                        Settings.DefalutPDFSettings.f_objPDFBatesNum._DateStampPosition = TORTEZA.Writer.SysWriterCommon.Position.BottomRight;
                        break;
                    default:
                        break;
                }
                Settings.DefalutPDFSettings.f_objPDFBatesNum._DateTimeFormat = xmlNode.ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                Settings.DefalutPDFSettings.f_objPDFBatesNum.FontSize = "2";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetLiveExchangeSettings(XmlNode chldNode)
        {
        }

        /// <summary>
        /// getting Naming Convention from the XML.
        /// </summary>
        /// <param name="chldNode"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetNamingConventionSettings(XmlNode chldNode)
        {
            // Copies the node's value attribute as it is. A missing attribute is logged, and the
            // previous naming convention is kept.
            try
            {
                Settings.GeneralSettings.m_strNamingConvention = chldNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value;
            }
            catch (Exception Ex)
            {
                m_objLogFile.LogError("ExportOptionView", "GetNamingConventionSettings", Ex.Message);
            }
        }

        /// <summary>
        /// getting category settings from the XML.
        /// </summary>
        /// <param name="chldNode"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetCategoryControlSettings(XmlNode chldNode)
        {
            // There is no try here, so a missing attribute or an unparseable child throws to the
            // caller. When enabled, the six export flags are read by position in the order Mails,
            // Contacts, Calendars, Tasks, Notes, Journals. When disabled, only m_bApplyCategories
            // is cleared, and the six flags keep their earlier values.
            if (chldNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToLower() == "true")
            {
                Settings.GeneralSettings.m_bApplyCategories = true;
                Settings.GeneralSettings.ExportMails = Boolean.Parse(chldNode.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                Settings.GeneralSettings.ExportContacts = Boolean.Parse(chldNode.ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                Settings.GeneralSettings.ExportCalenders = Boolean.Parse(chldNode.ChildNodes[2].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                Settings.GeneralSettings.ExportTask = Boolean.Parse(chldNode.ChildNodes[3].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                Settings.GeneralSettings.ExportNotes = Boolean.Parse(chldNode.ChildNodes[4].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                Settings.GeneralSettings.ExportJournals = Boolean.Parse(chldNode.ChildNodes[5].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
            }
            else
            {
                Settings.GeneralSettings.m_bApplyCategories = false;
            }
        }

        /// <summary>
        /// getting date filter settings from the XML.
        /// </summary>
        /// <param name="chldNode"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetDateControlSettings(XmlNode chldNode)
        {
            // Only an enabled node changes m_FromDate and m_ToDate; a disabled one leaves them as
            // they were. Child 0 and child 1 hold day-month-year text, split on '-'. Six parts add
            // the hour, minute and second from parts 3 to 5. Otherwise at least three parts are
            // needed, and parts 2, 1 and 0 give the year, month and day. The saver always writes
            // three parts. Bad numbers or dates throw to the caller.
            if (chldNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToLower() == "true")
            {
                string[] f_strDatetime = chldNode.ChildNodes[0].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString().Split('-');
                if (f_strDatetime != null)
                {
                    DateTime f_Date = new DateTime();
                    if (f_strDatetime.Length == 6)
                    {
                        f_Date = new DateTime(int.Parse(f_strDatetime[2]), int.Parse(f_strDatetime[1]), int.Parse(f_strDatetime[0]), int.Parse(f_strDatetime[3]), int.Parse(f_strDatetime[4]), int.Parse(f_strDatetime[5]));
                    }
                    else
                    {
                        f_Date = new DateTime(int.Parse(f_strDatetime[2]), int.Parse(f_strDatetime[1]), int.Parse(f_strDatetime[0]));
                    }
                    Settings.GeneralSettings.m_FromDate = f_Date;
                }
                string[] f_strToDatetime = chldNode.ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString().Split('-');
                if (f_strToDatetime != null)
                {
                    DateTime f_toDate = new DateTime();
                    if (f_strToDatetime.Length == 6)
                    {
                        f_toDate = new DateTime(int.Parse(f_strToDatetime[2]), int.Parse(f_strToDatetime[1]), int.Parse(f_strToDatetime[0]), int.Parse(f_strToDatetime[3]), int.Parse(f_strToDatetime[4]), int.Parse(f_strToDatetime[5]));
                    }
                    else
                    {
                        f_toDate = new DateTime(int.Parse(f_strToDatetime[2]), int.Parse(f_strToDatetime[1]), int.Parse(f_strToDatetime[0]));
                    }
                    Settings.GeneralSettings.m_ToDate = f_toDate;
                }
            }
        }

        /// <summary>
        /// getting split control settings from the XML
        /// </summary>
        /// <param name="chldNode"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetSplitControlSettings(XmlNode chldNode)
        {
            // An enabled node sets the split flag and passes child 1's value as the size type and
            // child 2's value as the size, so the XML must keep that order. CalculateSplitSize may
            // clear the flag again. A disabled node leaves the flag untouched.
            if (chldNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToLower() == "true")
            {
                Settings.GeneralSettings.m_bApplySplitLimit = true;
                CalculateSplitSize(chldNode.ChildNodes[1].Attributes[Settings.XMLDoc.m_strAttribValue].Value, chldNode.ChildNodes[2].Attributes[Settings.XMLDoc.m_strAttribValue].Value);
            }
        }

        /// <summary>
        /// caliculating split size from the XML
        /// </summary>
        /// <param name="p_strSizeType"></param>
        /// <param name="p_strSize"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculateSplitSize(string p_strSizeType, string p_strSize)
        {
            // Converts the saved size to bytes less a fixed overhead. "MB" in any case gives size
            // × 1024 × 1024 − 102400, so 50 gives 52428800 − 102400 = 52326400. Any other type
            // text, such as "GB", gives size × 1024 × 1024 × 1024 − 104857600, so 2 gives
            // 2147483648 − 104857600 = 2042626048. The cast to long comes before the
            // multiplication, so large sizes do not overflow int.
            long f_sizeinBytes = 0;
            // int.Parse accepts only whole numbers. A value such as "1.5" throws a FormatException
            // that GetAllExportSettings swallows after the split flag has already been set.
            decimal f_SizeInInt = decimal.Round(int.Parse(p_strSize));
            if (p_strSizeType.Equals("MB", StringComparison.OrdinalIgnoreCase))
            {
                long f_strOverHead = 102400;
                f_sizeinBytes = ((long)f_SizeInInt * 1024 * 1024) - f_strOverHead;
            }
            else
            {
                long f_strOverHead = 104857600;
                f_sizeinBytes = ((long)f_SizeInInt * 1024 * 1024 * 1024) - f_strOverHead;
            }

            // The limit is used only when the size is positive and the byte count does not exceed
            // Settings.Constant.MAX_SPLIT_LIMIT. A zero or negative size, or a result above the
            // limit, turns splitting off.
            if (f_SizeInInt > 0 && f_sizeinBytes <= Settings.Constant.MAX_SPLIT_LIMIT)
            {
                Settings.GeneralSettings.m_lngPSTSplitLimit = f_sizeinBytes;
            }
            else
            {
                Settings.GeneralSettings.m_bApplySplitLimit = false;
            }
        }
        #endregion Function
    }
}
