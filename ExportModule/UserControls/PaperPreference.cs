/*
 * Shows a page size drop-down and a landscape/portrait choice from the PageSettings node. The
 * node's value selects the size among A3, A4, A5, Letter and Legal. Only the Landscape child is
 * read; Portrait is set to its opposite.
 */
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// Page size and orientation, from the PageSettings node (value = size; Landscape and Portrait children).
    /// </summary>
    public class PaperPreference : UserControl
    {
        public ComboBox cmBoxPageSize;
        public RadioButton rdbLandscape, rdbPortrait;

        public PaperPreference(XmlNode p_xmlNode)
        {
            Height = 30;
            ControlXml.Place(this, new Label(), "Page size", 5, 8, 90);
            cmBoxPageSize = ControlXml.Combo(this, 100, 5, 100, ControlXml.Value(p_xmlNode), "A3", "A4", "A5", "Letter", "Legal");
            rdbLandscape = ControlXml.Place(this, new RadioButton(), "Landscape", 230, 5, 100);
            rdbPortrait = ControlXml.Place(this, new RadioButton(), "Portrait", 340, 5, 100);
            // Any Portrait child's value is ignored; exactly one of the two buttons ends up
            // checked.
            rdbLandscape.Checked = ControlXml.IsTrue(ControlXml.Child(p_xmlNode, "Landscape"));
            rdbPortrait.Checked = !rdbLandscape.Checked;
        }
    }
}
