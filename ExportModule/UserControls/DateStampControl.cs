/*
 * Builds the date stamp row, a check box with position and format drop-downs read from the node's
 * first two children. A saved format outside the three listed formats is appended by Combo so that
 * it can still be shown.
 */
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// Stamping the date on the pages, from the DateStamp node (value = on; Position and Format children).
    /// </summary>
    public class DateStampControl : UserControl
    {
        /// <summary>
        /// Shared with BatesNumberControl's position list, so both rows offer the same six
        /// positions.
        /// </summary>
        internal static readonly object[] m_Positions = { "Top Left", "Top Middle", "Top Right", "Bottom Left", "Bottom Middle", "Bottom Right" };

        public CheckBox sysChkDateStamp;
        public ComboBox sysCmbDatePosition, sysCmbDateFormat;

        public DateStampControl(XmlNode p_xmlNode)
        {
            Height = 30;
            sysChkDateStamp = ControlXml.Place(this, new CheckBox(), "Date stamp", 5, 5, 120);
            sysChkDateStamp.Checked = ControlXml.IsTrue(p_xmlNode);
            sysCmbDatePosition = ControlXml.Combo(this, 130, 5, 120, ControlXml.Value(p_xmlNode.ChildNodes[0]), m_Positions);
            sysCmbDateFormat = ControlXml.Combo(this, 260, 5, 120, ControlXml.Value(p_xmlNode.ChildNodes[1]), "dd-MM-yyyy", "MM-dd-yyyy", "yyyy-MM-dd");
        }
    }
}
