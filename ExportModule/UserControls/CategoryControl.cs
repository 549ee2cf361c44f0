/*
 * Builds one row of check boxes that limits an export to some kinds of items. The filter box comes
 * from the node's value, and each kind's box comes from the child whose name matches it. Every box
 * change calls CheckCategories, which sets m_bInvalidSettings when the filter is ticked but no
 * kind is.
 */
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// Exporting only some kinds of items, from the CategoriesFilterControl node (value = on; Mails, Contacts, Calendars, Tasks, Notes, Journals);
    /// the filter on with no kind ticked makes the settings invalid.
    /// </summary>
    public class CategoryControl : UserControl
    {
        public CheckBox sysChkFilterCategories, sysChkBxMail, sysChkBxContacts, sysChkBxCalenders, sysChkBxTask, sysChkBxJournals, sysChkBxNotes;
        public bool m_bInvalidSettings;

        public CategoryControl(XmlNode p_xmlNode)
        {
            Height = 30;
            // The Checked value is set before the handler is attached, so loading the saved state
            // raises no check; the constructor runs CheckCategories once at the end instead.
            sysChkFilterCategories = ControlXml.Place(this, new CheckBox(), "Only these items", 5, 5, 120);
            sysChkFilterCategories.Checked = ControlXml.IsTrue(p_xmlNode);
            sysChkFilterCategories.CheckedChanged += delegate { CheckCategories(); };
            sysChkBxMail = Kind(p_xmlNode, "Mails", 130);
            sysChkBxContacts = Kind(p_xmlNode, "Contacts", 200);
            sysChkBxCalenders = Kind(p_xmlNode, "Calendars", 280);
            sysChkBxTask = Kind(p_xmlNode, "Tasks", 365);
            sysChkBxNotes = Kind(p_xmlNode, "Notes", 430);
            sysChkBxJournals = Kind(p_xmlNode, "Journals", 495);
            CheckCategories();
        }

        private CheckBox Kind(XmlNode p_xmlNode, string p_strName, int p_x)
        {
            // The width grows with the label; for "Mails" it is 5 × 7 + 25 = 60 pixels.
            CheckBox f_box = ControlXml.Place(this, new CheckBox(), p_strName, p_x, 5, p_strName.Length * 7 + 25);
            f_box.Checked = ControlXml.IsTrue(ControlXml.Child(p_xmlNode, p_strName));
            f_box.CheckedChanged += delegate { CheckCategories(); };
            return f_box;
        }

        private void CheckCategories()
        {
            // The result starts as invalid whenever the filter is on and is cleared by any ticked
            // kind; with the filter off it is always valid.
            m_bInvalidSettings = sysChkFilterCategories.Checked;
            foreach (CheckBox f_box in new[] { sysChkBxMail, sysChkBxContacts, sysChkBxCalenders, sysChkBxTask, sysChkBxNotes, sysChkBxJournals })
            {
                // The null test skips boxes not yet created.
                if (f_box != null && f_box.Checked)
                {
                    m_bInvalidSettings = false;
                }
            }
        }
    }
}
