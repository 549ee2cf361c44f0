/*
 * Builds one row for Bates page numbering from an XML node. The start number, position and step
 * are read from the node's first three children by position, so their order in the file matters.
 * The row does not build its own date stamp controls. Once UseDateStamp hands it a
 * DateStampControl's controls, ticking or clearing the numbering box enables or disables that
 * row's date stamp box.
 */
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// Bates numbering of the pages, from the BatesNumberFormat node (value = on; Start, Position and IncrementBy children).
    /// Its date stamp is the DateStamp row's, which counts only while the pages are numbered.
    /// </summary>
    public class BatesNumberControl : UserControl
    {
        public CheckBox sysChkBatesNumber, sysChkDateStamp;
        public TextBox sysTxtNumber;
        public ComboBox sysCmbNumericPosition, sysCmbDatePosition, sysCmbDateFormat;
        public NumericUpDown IncrementBy;

        public BatesNumberControl(XmlNode p_xmlNode)
        {
            Height = 30;
            sysChkBatesNumber = ControlXml.Place(this, new CheckBox(), "Bates number from", 5, 5, 120);
            sysChkBatesNumber.Checked = ControlXml.IsTrue(p_xmlNode);
            // ChildNodes[0] is the start number, [1] the position and [2] the step; a node with
            // fewer children throws here.
            sysTxtNumber = ControlXml.Place(this, new TextBox(), ControlXml.Value(p_xmlNode.ChildNodes[0]), 130, 5, 70);
            sysCmbNumericPosition = ControlXml.Combo(this, 210, 5, 120, ControlXml.Value(p_xmlNode.ChildNodes[1]), DateStampControl.m_Positions);
            ControlXml.Place(this, new Label(), "step", 340, 8, 35);
            IncrementBy = ControlXml.Place(this, new NumericUpDown(), "", 380, 5, 60);
            // The minimum is set before the value, and NumericUpDown throws when a value lies
            // outside its range, so a saved step below 1, or above the default maximum of 100,
            // fails construction.
            IncrementBy.Minimum = 1;
            IncrementBy.Value = decimal.Parse(ControlXml.Value(p_xmlNode.ChildNodes[2]));
            sysChkBatesNumber.CheckedChanged += delegate
            {
                // The date stamp box only exists after UseDateStamp, so toggling before then
                // changes nothing.
                if (sysChkDateStamp != null)
                {
                    sysChkDateStamp.Enabled = sysChkBatesNumber.Checked;
                }
            };
        }

        /// <summary>
        /// These fields point at the DateStampControl's own controls rather than copies, so reading
        /// them here reads that row's current state.
        /// </summary>
        internal void UseDateStamp(DateStampControl p_objDateStamp)
        {
            sysChkDateStamp = p_objDateStamp.sysChkDateStamp;
            sysCmbDatePosition = p_objDateStamp.sysCmbDatePosition;
            sysCmbDateFormat = p_objDateStamp.sysCmbDateFormat;
            sysChkDateStamp.Enabled = sysChkBatesNumber.Checked;
        }
    }
}
