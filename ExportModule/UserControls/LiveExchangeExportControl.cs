/*
 * Builds a vertical stack of rows, one for each child of the given node whose name it recognises.
 * Each row is added to the caller's dictionary under that name so its values can be collected
 * later. Children with other names get no row.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The live Exchange or Office 365 settings, one row per child of the LiveExchangeAdvance or Office365 node, each listed for saving under its key.
    /// </summary>
    public class LiveExchangeExportControl : UserControl
    {
        public LiveExchangeExportControl(XmlNode p_xmlNode, ref Dictionary<string, object> p_controlList)
        {
            // Starting at zero lets AddRow place the first row at the top and grow the height row
            // by row.
            Height = 0;
            foreach (XmlNode f_child in p_xmlNode.ChildNodes)
            {
                // Every child must carry a "name" attribute; a child without one throws here.
                string f_strName = f_child.Attributes[Settings.XMLDoc.m_strAttribName].Value;
                switch (f_strName)
                {
                    case "LiveExchangeControl":
                        ControlXml.AddRow(this, p_controlList, f_strName, new LiveExchange(f_child));
                        break;
                    case "Office365Control":
                        ControlXml.AddRow(this, p_controlList, f_strName, new O365ImpersonationControl(f_child));
                        break;
                    case "DateFilterControl":
                        ControlXml.AddRow(this, p_controlList, f_strName, new DateFilterControl(f_child));
                        break;
                    case "CategoriesFilterControl":
                        ControlXml.AddRow(this, p_controlList, f_strName, new CategoryControl(f_child));
                        break;
                }
            }
        }
    }
}
