/*
 * Builds the date range row. The saved on/off state and both dates are loaded first, and only then
 * are the change handlers attached and CheckDates run once. CheckDates enables the pickers only
 * while the filter is ticked. It sets m_bInvalidSettings when a ticked filter starts after it
 * ends.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// Exporting only the items of a date range, from the DateFilterControl node (value = on; FromDate and ToDate as d-M-yyyy[-H-m-s]);
    /// a range whose start is after its end makes the settings invalid.
    /// </summary>
    public class DateFilterControl : UserControl
    {
        public CheckBox sysCheckBoxDateFilter;
        public DateTimePicker dateTimePickerFromDate, dateTimePickerToDate;
        public bool m_bInvalidSettings;

        public DateFilterControl(XmlNode p_xmlNode)
        {
            Height = 30;
            sysCheckBoxDateFilter = ControlXml.Place(this, new CheckBox(), "Date filter", 5, 5, 90);
            ControlXml.Place(this, new Label(), "From", 100, 8, 40);
            dateTimePickerFromDate = ControlXml.Place(this, new DateTimePicker(), "", 145, 5, 130);
            ControlXml.Place(this, new Label(), "To", 290, 8, 30);
            dateTimePickerToDate = ControlXml.Place(this, new DateTimePicker(), "", 325, 5, 130);
            dateTimePickerFromDate.Format = dateTimePickerToDate.Format = DateTimePickerFormat.Short;
            sysCheckBoxDateFilter.Checked = ControlXml.IsTrue(p_xmlNode);
            // ChildNodes[0] holds the start date and [1] the end date, read by position.
            dateTimePickerFromDate.Value = ParseDate(ControlXml.Value(p_xmlNode.ChildNodes[0]));
            dateTimePickerToDate.Value = ParseDate(ControlXml.Value(p_xmlNode.ChildNodes[1]));
            sysCheckBoxDateFilter.CheckedChanged += delegate { CheckDates(); };
            dateTimePickerFromDate.ValueChanged += delegate { CheckDates(); };
            dateTimePickerToDate.ValueChanged += delegate { CheckDates(); };
            CheckDates();
        }

        private static DateTime ParseDate(string p_strDate)
        {
            // The parts are read as day, month, year and, when six are present, hour, minute,
            // second. The third part is passed first as the year. Counts other than six use only
            // the first three parts, and fewer than three parts throw.
            int[] f_parts = Array.ConvertAll(p_strDate.Split('-'), int.Parse);
            return f_parts.Length == 6 ? new DateTime(f_parts[2], f_parts[1], f_parts[0], f_parts[3], f_parts[4], f_parts[5])
                                       : new DateTime(f_parts[2], f_parts[1], f_parts[0]);
        }

        private void CheckDates()
        {
            dateTimePickerFromDate.Enabled = dateTimePickerToDate.Enabled = sysCheckBoxDateFilter.Checked;
            // Equal dates are valid. The comparison includes the time of day, so the same day with
            // a later start time is invalid.
            m_bInvalidSettings = sysCheckBoxDateFilter.Checked && dateTimePickerFromDate.Value > dateTimePickerToDate.Value;
        }
    }
}
