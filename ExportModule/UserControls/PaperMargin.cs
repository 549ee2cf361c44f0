/*
 * Shows four margin text boxes, each filled from the child node of the same name, and checks them
 * as they change. After any box's text changes, all four are re-parsed, and the result goes both
 * to m_boolInvalidSettings and to the shared Settings.Constant.m_IsInvalidSettings flag. No check
 * runs in the constructor, so loaded values are not tested until an edit.
 */
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The four page margins, from the PaperMargin node (Top, Bottom, Left, Right children); a margin that is not a number makes the settings invalid.
    /// </summary>
    public class PaperMargin : UserControl
    {
        public TextBox tbxTopMargin, tbxBottomMargin, tbxLeftMargin, tbxRightMargin;
        /// <summary>
        /// True when at least one margin box holds text that does not parse as a double.
        /// </summary>
        public bool m_boolInvalidSettings;

        public PaperMargin(XmlNode p_xmlNode)
        {
            Height = 30;
            ControlXml.Place(this, new Label(), "Margins", 5, 8, 90);
            tbxTopMargin = MarginBox(p_xmlNode, "Top", 100);
            tbxBottomMargin = MarginBox(p_xmlNode, "Bottom", 230);
            tbxLeftMargin = MarginBox(p_xmlNode, "Left", 360);
            tbxRightMargin = MarginBox(p_xmlNode, "Right", 490);
        }

        /// <summary>
        /// Places the label at p_x and its box 60 pixels to the right; the handler is attached
        /// after the text is set, so loading the value starts no check.
        /// </summary>
        private TextBox MarginBox(XmlNode p_xmlNode, string p_strName, int p_x)
        {
            ControlXml.Place(this, new Label(), p_strName, p_x, 8, 55);
            TextBox f_box = ControlXml.Place(this, new TextBox(), ControlXml.Value(ControlXml.Child(p_xmlNode, p_strName)), p_x + 60, 5, 50);
            f_box.TextChanged += delegate { CheckMargins(); };
            return f_box;
        }

        /// <summary>
        /// Clears the flag, then sets it again for any box that fails to parse with the current
        /// culture. An empty box counts as invalid, and so does "1.5" where the culture uses a
        /// comma decimal separator.
        /// </summary>
        private void CheckMargins()
        {
            double f_value;
            m_boolInvalidSettings = false;
            foreach (TextBox f_box in new[] { tbxTopMargin, tbxBottomMargin, tbxLeftMargin, tbxRightMargin })
            {
                // A box that is still null is skipped rather than counted as invalid.
                if (f_box != null && !double.TryParse(f_box.Text, out f_value))
                {
                    m_boolInvalidSettings = true;
                }
            }
            // Overwrites the process-wide flag, so the latest check from any margin control
            // decides its value.
            Settings.Constant.m_IsInvalidSettings = m_boolInvalidSettings;
        }
    }
}
