/*
 * Holds the helpers the settings rows share. Value, IsTrue and Child read a row's XML node. Place
 * sets a child control's text, position and width and adds it to its parent. Combo builds a
 * fixed-list drop-down that can always show the saved choice. AddRow stacks composite rows
 * downward and records each one under its key in the list used for saving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// What the settings controls share: reading their XML node and placing their child controls.
    /// </summary>
    internal static class ControlXml
    {
        internal static string Value(XmlNode p_xmlNode)
        {
            // Reads the "value" attribute.
            return p_xmlNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value;
        }

        internal static bool IsTrue(XmlNode p_xmlNode)
        {
            // Any casing of "true" counts; every other text, including "1" or "yes", is false.
            return string.Equals(Value(p_xmlNode), "true", StringComparison.OrdinalIgnoreCase);
        }

        internal static XmlNode Child(XmlNode p_xmlNode, string p_strName)
        {
            // Returns the first child whose "name" attribute equals the name exactly, case
            // included, or null when none does. Text and comment nodes have no attributes and are
            // skipped by the null test.
            foreach (XmlNode f_child in p_xmlNode.ChildNodes)
            {
                if (f_child.Attributes != null && f_child.Attributes[Settings.XMLDoc.m_strAttribName] != null
                    && f_child.Attributes[Settings.XMLDoc.m_strAttribName].Value == p_strName)
                {
                    return f_child;
                }
            }
            return null;
        }

        internal static T Place<T>(Control p_parent, T p_control, string p_strText, int p_x, int p_y, int p_width) where T : Control
        {
            p_control.Text = p_strText;
            p_control.Location = new Point(p_x, p_y);
            p_control.Width = p_width;
            p_parent.Controls.Add(p_control);
            return p_control;
        }

        /// <summary>
        /// Puts a composite's row under the rows before it and lists it for saving under its key.
        /// </summary>
        internal static void AddRow(Control p_parent, Dictionary<string, object> p_controlList, string p_strKey, Control p_row)
        {
            // Each row goes at the parent's current height, which then grows by the row's height.
            // Starting from 0, a 90-pixel row lands at y 0 and the next row lands at y 90.
            p_row.Location = new Point(0, p_parent.Height);
            p_row.Width = 720;
            p_parent.Controls.Add(p_row);
            p_parent.Height += p_row.Height;
            // Dictionary.Add throws on a repeated key, so two rows with the same name cannot both
            // be listed.
            p_controlList.Add(p_strKey, p_row);
        }

        internal static ComboBox Combo(Control p_parent, int p_x, int p_y, int p_width, string p_strSelected, params object[] p_items)
        {
            ComboBox f_combo = Place(p_parent, new ComboBox(), "", p_x, p_y, p_width);
            f_combo.DropDownStyle = ComboBoxStyle.DropDownList;
            f_combo.Items.AddRange(p_items);
            // A DropDownList accepts only listed items, so a saved value that is not in the list
            // is appended first in order to keep it selectable.
            if (p_strSelected != null && !f_combo.Items.Contains(p_strSelected))
            {
                f_combo.Items.Add(p_strSelected);
            }
            // With no saved value the first item is chosen.
            f_combo.SelectedItem = p_strSelected ?? p_items[0];
            return f_combo;
        }
    }
}
