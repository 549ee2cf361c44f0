/*
 * Builds the PDF or print settings panel from an XML node by walking its children and picking a
 * row control for each one by its name attribute. Each row goes through ControlXml.AddRow, which
 * receives p_controlList and a key, so whatever reads the list later finds each row under that
 * key. A child whose name matches no case gets no row and no key. Once every child is seen, a
 * Bates number row and a date stamp row found in the same node are linked.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using SysFramework.Tools.SysCheckBox;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The PDF (and print) settings, one row per child of the PDFAdvance or PRINTAdvance node, each listed for saving under its key.
    /// </summary>
    public class PDFExportControl : UserControl
    {
        public PDFExportControl(XmlNode p_xmlNode, ref Dictionary<string, object> p_controlList)
        {
            Height = 0;
            BatesNumberControl f_objBates = null;
            DateStampControl f_objDateStamp = null;
            foreach (XmlNode f_child in p_xmlNode.ChildNodes)
            {
                // The name comes from the attribute Settings.XMLDoc.m_strAttribName names; a child
                // without that attribute, or a non-element child with no attributes, throws here.
                string f_strName = f_child.Attributes[Settings.XMLDoc.m_strAttribName].Value;
                switch (f_strName)
                {
                    case "NamingConvention":
                        ControlXml.AddRow(this, p_controlList, f_strName, new NamingConvention(f_child));
                        break;
                    case "PageSettings":
                        // The key is "PaperPreference", not the node's name, so the list has no
                        // "PageSettings" key.
                        ControlXml.AddRow(this, p_controlList, "PaperPreference", new PaperPreference(f_child));
                        break;
                    case "PaperMargin":
                        ControlXml.AddRow(this, p_controlList, f_strName, new PaperMargin(f_child));
                        break;
                    case "DateFilterControl":
                        ControlXml.AddRow(this, p_controlList, f_strName, new DateFilterControl(f_child));
                        break;
                    case "BatesNumberFormat":
                        // The reference is kept for linking after the loop; if several
                        // BatesNumberFormat children exist, only the last is kept.
                        ControlXml.AddRow(this, p_controlList, f_strName, f_objBates = new BatesNumberControl(f_child));
                        break;
                    case "DateStamp":
                        ControlXml.AddRow(this, p_controlList, f_strName, f_objDateStamp = new DateStampControl(f_child));
                        break;
                    case "InternetMessageHeader":
                        SysCheckBox f_chkHeader = new SysCheckBox();
                        f_chkHeader.Text = "Show the internet message header";
                        f_chkHeader.Checked = ControlXml.IsTrue(f_child);
                        ControlXml.AddRow(this, p_controlList, f_strName, f_chkHeader);
                        break;
                    case "CategoriesFilterControl":
                        ControlXml.AddRow(this, p_controlList, f_strName, new CategoryControl(f_child));
                        break;
                }
            }
            // Linking waits until the loop ends because the DateStamp child may come before or
            // after BatesNumberFormat; with either missing, no link is made.
            if (f_objBates != null && f_objDateStamp != null)
            {
                f_objBates.UseDateStamp(f_objDateStamp);
            }
        }
    }
}
