using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// Splitting the output file at a size, from the SplitPSTControl node (value = on; SplitLabel, SplitType, SplitNumericValue children).
    /// </summary>
    public class SplitControl : UserControl
    {
        public CheckBox sysChkPST_Split;
        public NumericUpDown numericUpDownSplitLimit;
        public ComboBox cmbSplitType;

        public SplitControl(XmlNode p_xmlNode)
        {
            Height = 30;
            // The first child's value is the checkbox text, not a setting.
            sysChkPST_Split = ControlXml.Place(this, new CheckBox(), ControlXml.Value(p_xmlNode.ChildNodes[0]), 5, 5, 200);
            sysChkPST_Split.Checked = ControlXml.IsTrue(p_xmlNode);
            numericUpDownSplitLimit = ControlXml.Place(this, new NumericUpDown(), "", 210, 5, 80);
            cmbSplitType = ControlXml.Combo(this, 300, 5, 60, ControlXml.Value(p_xmlNode.ChildNodes[1]), "MB", "GB");
            cmbSplitType.SelectedIndexChanged += delegate { SetLimits(); };
            // The limits are set before Value, because the setter throws for a stored size above
            // the default Maximum of 100.
            SetLimits();
            numericUpDownSplitLimit.Value = decimal.Parse(ControlXml.Value(p_xmlNode.ChildNodes[2]));
        }

        /// <summary>
        /// Sizes from 1 MB (or GB) up to the largest split size.
        /// </summary>
        private void SetLimits()
        {
            numericUpDownSplitLimit.Minimum = 1;
            // Integer division by 1,073,741,824 for GB or 1,048,576 for MB. Switching to GB clamps
            // a larger MB value to the new Maximum rather than converting it.
            numericUpDownSplitLimit.Maximum = Settings.Constant.MAX_SPLIT_LIMIT / (cmbSplitType.Text == "GB" ? 1024 * 1024 * 1024 : 1024 * 1024);
        }
    }
}
