using System;
using System.Collections;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    public partial class Mail : GenericMessageItem
    {
        /// <summary>Internet header name to all its values; set by MailManipulator.getInternetHeaderProps.</summary>
        public Dictionary<string, ArrayList> m_dictInternetHeaderProps;
        /// <summary>The .eml file the item was read from.</summary>
        public string m_strEMLFilePath;

        public string Subject { get; set; }
        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public string SentOnBehalfOfName { get; set; }
        public string SentOnBehalfOfEmailAddress { get; set; }
        public DateTime SentOn { get; set; }
        public DateTime ReceivedDateTime { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime LastModificationTime { get; set; }
        public string Body { get; set; }
        public string BodyPrefix { get; set; }
        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        public byte[] ByteArrHtmlBody { get; set; }
        /// <summary>OlBodyFormat value.</summary>
        public int BodyFormat { get; set; }
        /// <summary>Code page of the HTML body; -1 when unknown.</summary>
        public int InternetCodepage { get; set; } = -1;
        public string InternetMessageID { get; set; }
        public string TransportMessageHeader { get; set; }
        /// <summary>OlImportance value.</summary>
        public int Importance { get; set; } = (int)OlImportance.olImportanceNormal;
        public int Sensitivity { get; set; }
        public string Categories { get; set; }
        /// <summary>Attachment items.</summary>
        public ArrayList Attachments { get; set; }
        public int AttachmentCount { get; set; }
    }

    public partial class Attachment : GenericMessageItem
    {
        public byte[] AsArray { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        public string DisplayName { get; set; }
        public string FileNameLong { get; set; }
        /// <summary>File that holds the content when AsArray is not set.</summary>
        public string Attachment_Path { get; set; }
        public string ContentID { get; set; }
        public bool IsEmbeded { get; set; }
        /// <summary>Inline (body) attachment.</summary>
        public bool Hidden { get; set; }
        /// <summary>The attached item (a Mail) when IsEmbeded.</summary>
        public object EmbeddedMessage { get; set; }
        public DateTime CreationTime { get; set; }
        public long FileSize { get; set; }
    }

    public partial class AppointmentItem : GenericMessageItem
    {
        public string Subject { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        public ArrayList Attachments { get; set; }
        public int AttachmentCount { get; set; }
        public Recurrence RecurrenceObject { get; set; }
        /// <summary>Outlook-style text of RecurrenceObject; set by MailManipulator.SetRecurrenceString.</summary>
        public string RecurrenceString { get; set; }
    }

    public partial class TaskItem : GenericMessageItem
    {
        public string Subject { get; set; }
        public string Owner { get; set; }
        public string Categories { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Recurrence ObjectRecurrence { get; set; }
        /// <summary>Text of ObjectRecurrence; set by MailManipulator.SetRecurrenceString.</summary>
        public string Recurrence { get; set; }
    }

    public partial class JournalItem : GenericMessageItem
    {
        public string Subject { get; set; }
        public string Type { get; set; }
        public DateTime Start { get; set; }
    }

    public partial class NoteItem : GenericMessageItem
    {
        public string Subject { get; set; }
        public DateTime ReceivedTime { get; set; }
    }

    /// <summary>File-system metadata of a file or document.</summary>
    public partial class MetaDataProperties
    {
        public string FileName { get; set; }
        public long Size { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public DateTime LastAccessTimeDate { get; set; }
    }

    public enum RecurrencePatternType { Daily, Weekly, Monthly, Yearly }

    public enum RecSubType { Absolute, Planned }

    public enum MonthOfYear { January = 1, February, March, April, May, June, July, August, September, October, November, December }

    public enum WeekDays { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Day, Weekday, WeekendDay }

    public partial class Recurrence
    {
        public RecurrencePatternType RecurrencePattern { get; set; }
        public DateTime RecurrenceStartDate { get; set; }
        public DateTime RecurrenceEndDate { get; set; }
        public Daily DailyRecurrence { get; set; }
        public Weekly WeeklyRecurrence { get; set; }
        public Monthly MonthlyRecurrence { get; set; }
        public Yearly YearlyRecurrence { get; set; }
    }

    public partial class Daily
    {
        public int Interval { get; set; }
        public bool NoEndDate { get; set; }
        public bool EveryWeekDay { get; set; }
    }

    public partial class Weekly
    {
        public int Interval { get; set; }
        public bool NoEndDate { get; set; }
        /// <summary>";"-list of day numbers (0 = Sunday) or day names.</summary>
        public string WeekDays { get; set; }
    }

    public partial class Monthly
    {
        public int Interval { get; set; }
        public bool NoEndDate { get; set; }
        public RecSubType RecSubType { get; set; }
        public int DayOfMonth { get; set; }
        /// <summary>"First ", "Second ", ... "Last "; null when unset.</summary>
        public string RepeatforUnit { get; set; }
        public int Week { get; set; }
        /// <summary>"x.N;x.N" (N = day number) or day names.</summary>
        public string Week_Day { get; set; }
    }

    public partial class Yearly
    {
        public int Interval { get; set; }
        public bool NoEndDate { get; set; }
        public RecSubType RecSubType { get; set; }
        public int DayOfMonth { get; set; }
        public string RepeatforUnit { get; set; }
        public MonthOfYear MonthOfYearEnum { get; set; }
        public WeekDays WeekDaysEnum { get; set; }
    }

    public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }

    public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }

    public enum ItemType { Mail, Calendar, Contact, Task, Journal, StickyNote }
}
