/*
 * Shows three radio buttons for vCard 2.1, 3.0 and 4.0. Each button is checked from the matching
 * grandchild of the node, taken in position order.
 */
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The vCard version to write, from the VCARDAdvance node (first child: the V21, V30, V40 versions).
    /// </summary>
    public class VcardVersion : UserControl
    {
        public RadioButton rdbv2, rdbv3, rdbv4;

        public VcardVersion(XmlNode p_xmlNode)
        {
            Height = 30;
            // The versions are read by position, so the first child must hold them in the order
            // 2.1, 3.0, 4.0.
            XmlNode f_versions = p_xmlNode.ChildNodes[0];
            ControlXml.Place(this, new Label(), "vCard version", 5, 8, 90);
            rdbv2 = ControlXml.Place(this, new RadioButton(), "2.1", 100, 5, 60);
            rdbv3 = ControlXml.Place(this, new RadioButton(), "3.0", 170, 5, 60);
            rdbv4 = ControlXml.Place(this, new RadioButton(), "4.0", 240, 5, 60);
            // The buttons share a parent, so checking one unchecks the others. If several children
            // are true, the last one set wins; for example, 3.0 and 4.0 both true leaves 4.0. If
            // none is true, no button is checked.
            rdbv2.Checked = ControlXml.IsTrue(f_versions.ChildNodes[0]);
            rdbv3.Checked = ControlXml.IsTrue(f_versions.ChildNodes[1]);
            rdbv4.Checked = ControlXml.IsTrue(f_versions.ChildNodes[2]);
        }
    }
}
