using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// How exported files are named, from the NamingConvention node's value.
    /// </summary>
    public class NamingConvention : UserControl
    {
        public ComboBox cmbNamingConvention;

        public NamingConvention(XmlNode p_xmlNode)
        {
            Height = 30;
            ControlXml.Place(this, new Label(), "File names", 5, 8, 90);
            // The stored choice is the node's own value; an unlisted value is kept as an extra
            // item.
            cmbNamingConvention = ControlXml.Combo(this, 100, 5, 200, ControlXml.Value(p_xmlNode), "Subject", "Subject_Date", "Date_Subject");
        }
    }
}
