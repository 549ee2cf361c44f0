/*
 * Further members of the item classes, joined to them through partial declarations: the attachment
 * list and custom properties every item shares, plus per-kind IDs, body forms, importance and flag
 * values. It also extends the recurrence model with custom dates, a rule for colliding
 * occurrences, occurrence counts and a week of the month. Appointments, contacts, tasks, journal
 * entries and notes each declare their own Importance here, defaulting to Normal (1).
 */
using System;
using System.Collections;

namespace TORTEZA.SysMessagingItems
{
    // The item members the PDF writer reads; its property XML files name them.

    public partial class GenericMessageItem
    {
        /// <summary>Attachment items.</summary>
        public ArrayList Attachments { get; set; }
        /// <summary>
        /// IPMClass is a string kept beside the IPMClassType field; nothing here keeps the two in
        /// step.
        /// </summary>
        public string IPMClass { get; set; }
        /// <summary>Custom property name to value.</summary>
        public Hashtable m_objCustomPropertiesHash { get; set; }
    }

    public partial class Mail
    {
        public MailID m_objMail_ID;
    }

    public enum AppoinmentType { Appoinment, Reminder, Anniversary, AllDayEvent, Meeting }

    public partial class AppointmentItem
    {
        public AppointmentID Appointment_ID;

        /// <summary>
        /// The values run from Appoinment (0) to Meeting (4), so an unset item reads as Appoinment.
        /// </summary>
        public AppoinmentType AppoinmentType { get; set; }
        /// <summary>OlBusyStatus value.</summary>
        public int BusyStatus { get; set; }
        /// <summary>OlRecurrenceType value.</summary>
        public int RecurrenceType { get; set; }
        /// <summary>OlImportance value.</summary>
        public int Importance { get; set; } = (int)OlImportance.olImportanceNormal;
    }

    public partial class ContactItem
    {
        /// <summary>
        /// Program.ItemName checks Subject before FileAs and FullName, so a contact with a subject
        /// is named by the subject.
        /// </summary>
        public string Subject { get; set; }
        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        /// <summary>OlImportance value.</summary>
        public int Importance { get; set; } = (int)OlImportance.olImportanceNormal;
    }

    public partial class TaskItem
    {
        public TaskID Task_ID;

        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        /// <summary>OlImportance value.</summary>
        public int Importance { get; set; } = (int)OlImportance.olImportanceNormal;
        public int ActualWork { get; set; }
        public int BodyFormat { get; set; }
        public int DelegationState { get; set; }
        public int FlagIcon { get; set; }
        public int FlagStatus { get; set; }
        public int Flags { get; set; }
        public int Ownership { get; set; }
        /// <summary>
        /// Priority, like the other task ints here, is stored raw, and nothing ties it to
        /// Importance.
        /// </summary>
        public int Priority { get; set; }
        public int Sensitivity { get; set; }
        public int TaskHistory { get; set; }
        public int TaskMode { get; set; }
        public int TaskState { get; set; }
    }

    public partial class JournalItem
    {
        public JournalID Journal_ID;

        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        /// <summary>OlImportance value.</summary>
        public int Importance { get; set; } = (int)OlImportance.olImportanceNormal;
        /// <summary>
        /// End, Start and Duration are each stored on their own, and no member computes one from
        /// the others. Program.ItemDate reads only Start.
        /// </summary>
        public DateTime End { get; set; }
        /// <summary>Minutes.</summary>
        public int Duration { get; set; }
        public int BodyFormat { get; set; }
        public int LogFlags { get; set; }
        public int Priority { get; set; }
        public int TaskMode { get; set; }
    }

    public partial class NoteItem
    {
        public NoteID Note_ID;

        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        /// <summary>OlImportance value.</summary>
        public int Importance { get; set; } = (int)OlImportance.olImportanceNormal;
        /// <summary>OlNoteColor value.</summary>
        public int Color { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Priority { get; set; }
        public int TaskMode { get; set; }
    }

    /// <summary>What is done with an occurrence that falls on another one.</summary>
    public enum MoveRecurrence { None, Previous, Next }

    /// <summary>
    /// First to Fourth are 0 to 3 and Last is 4, so an unset Yearly.WeekEnum means First.
    /// </summary>
    public enum WeekOfMonth { First, Second, Third, Fourth, Last }

    public partial class Recurrence
    {
        /// <summary>
        /// This is set beside the Daily, Weekly, Monthly and Yearly objects; nothing here makes
        /// them exclusive.
        /// </summary>
        public Custom CustomRecurrence { get; set; }
        /// <summary>
        /// The default is None (0), so an unset recurrence moves no occurrence.
        /// </summary>
        public MoveRecurrence MoveRecurrence { get; set; }
        public string RepeatDates { get; set; }
    }

    /// <summary>A recurrence on dates of its own.</summary>
    public class Custom
    {
        public string Duration { get; set; }
        public string RepeatStartDates { get; set; }
        public string RepeatEndDates { get; set; }
    }

    public partial class Daily
    {
        /// <summary>
        /// Occurrence is a plain count; nothing here checks it against NoEndDate or the end date.
        /// </summary>
        public int Occurrence { get; set; }
        public string RepeatforUnit { get; set; }
    }

    public partial class Weekly
    {
        public int Occurrence { get; set; }
        public string RepeatforUnit { get; set; }
    }

    public partial class Monthly
    {
        public int Occurrence { get; set; }
    }

    public partial class Yearly
    {
        public int Occurrence { get; set; }
        /// <summary>
        /// Together with WeekDaysEnum and MonthOfYearEnum, this can hold a choice such as Last (4),
        /// Friday (5), March (3).
        /// </summary>
        public WeekOfMonth WeekEnum { get; set; }
    }
}
