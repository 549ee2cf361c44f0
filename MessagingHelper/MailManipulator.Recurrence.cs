/*
 * Turns the recurrence data of appointment and task items into English sentences, parses RTF
 * content with optional image extraction, and clears temporary attachment files.
 * SetRecurrenceString is the main path. It casts the item, reads its recurrence object and
 * branches on the pattern name, the end-date flag and the subtype, then writes the sentence back
 * onto the item. MapWeekDays formats weekly day lists, while getWeekDays and GetStringFromNumber
 * supply the weekday text and ordinal for monthly "nth weekday" rules. InterpretRtf builds an RTF
 * document and deletes any images written during interpretation, and release_attachment_Data
 * empties the shared m_tempPathAttachment list. Failures are logged through m_objLogFile or caught
 * silently rather than passed to callers.
 */
using System;
using System.IO;
using System.Diagnostics;
using TORTEZA.SysMessagingItems;
using log4net;

namespace TORTEZA.MessagingHelper
{
    public partial class MailManipulator
    {
        /// <summary>
        /// Interprets an RTF group into a document and adds an image converter only when the
        /// SaveImage setting is on. Images the converter writes under DestinationDirectory are
        /// deleted right after BuildDoc, so they exist only while the document is built. If reading
        /// settings or creating the converter throws, null is returned. If BuildDoc throws, the
        /// error is logged and document stays null. If only the image cleanup throws, the built
        /// document is still returned. NoInlining keeps the method as its own frame in logged stack
        /// traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Itenso.Rtf.IRtfDocument InterpretRtf(Itenso.Rtf.IRtfGroup p_rtfStructure, Itenso.Rtf.Converter.Image.IRtfVisualImageAdapter p_imageAdapter)
        {
            Itenso.Rtf.IRtfDocument document = null;
            Itenso.Rtf.Interpreter.RtfInterpreterListenerFileLogger listenerLogger = null;
            ProgramSettings Settings = new ProgramSettings();
            try
            {
                Itenso.Rtf.Converter.Image.RtfImageConverter imageConverter = null;
                if (Settings.SaveImage)
                {
                    Itenso.Rtf.Converter.Image.RtfImageConvertSettings imageSettings = new Itenso.Rtf.Converter.Image.RtfImageConvertSettings(p_imageAdapter);
                    imageSettings.ImagesPath = Settings.DestinationDirectory;
                    imageSettings.BackgroundColor = Settings.ImageBackgroundColor;
                    if (Settings.ExtendedImageScale)
                    {
                        // A ScaleExtension of 0.5 is set only when ExtendedImageScale is on;
                        // otherwise the converter keeps its default scaling.
                        imageSettings.ScaleExtension = 0.5f;
                    }
                    imageConverter = new Itenso.Rtf.Converter.Image.RtfImageConverter(imageSettings);
                }
                try
                {
                    // Both listeners are passed to the interpreter, so the image converter records
                    // each picture in ConvertedImages as the document is built.
                    document = Itenso.Rtf.Support.RtfInterpreterTool.BuildDoc(p_rtfStructure, new Itenso.Rtf.IRtfInterpreterListener[] { listenerLogger, imageConverter });
                    if (imageConverter != null)
                    {
                        foreach (Itenso.Rtf.Converter.Image.IRtfConvertedImageInfo imageInfo in imageConverter.ConvertedImages)
                        {
                            // Entries with no file name, or whose file is already gone, are
                            // skipped, so the delete loop only touches files that exist.
                            if (!string.IsNullOrEmpty(imageInfo.FileName) && File.Exists(imageInfo.FileName))
                            {
                                File.Delete(imageInfo.FileName);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(ex.Message + "\n" + ex.StackTrace);
                }
            }
            catch (Exception err)
            {
                m_objLogFile.Error(err.Message + "\n" + err.StackTrace);
                // Reached only when settings or converter setup throws, because the inner catch
                // handles BuildDoc and cleanup failures.
                return null;
            }
            return document;
        }

        /// <summary>
        /// Deletes every temp path recorded in m_tempPathAttachment and moves on past any file
        /// whose delete throws. The list is then set to null even if some deletes failed, so those
        /// paths are no longer tracked and a second call does nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void release_attachment_Data()
        {
            try
            {
                if (m_tempPathAttachment != null)
                {
                    foreach (string tempFile in m_tempPathAttachment)
                    {
                        try
                        {
                            System.IO.File.Delete(tempFile);
                        }
                        catch(Exception ex)
                        { 
                        
                        }
                    }
                }
                m_tempPathAttachment = null;
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Builds a recurrence sentence for an AppointmentItem or TaskItem passed as object. The
        /// time range is built from Start/End for appointments or StartDate/EndDate for tasks, and
        /// it ends every sentence. Unless an exception occurs, the result is always written back.
        /// An item with no recurrence object, an unrecognised pattern or an unhandled subtype
        /// therefore gets null, which overwrites its previous text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetRecurrenceString(ref object p_objAppointmentItem)
        {
            Recurrence objRecurrence = null;
            string strRecurrence = null;
            DateTime recur_start_date, recur_end_date;
            Daily objDaily = null;
            Monthly objMonthly = null;
            Yearly objYearly = null;
            string strTimeString = null;
            AppointmentItem objAppItem = null;
            TaskItem objTaskItem = null;
            try
            {
                // A null or any other type matches neither check, so both locals stay null and the
                // second block reads and writes nothing.
                if (p_objAppointmentItem is AppointmentItem)
                {
                    objAppItem = (AppointmentItem)p_objAppointmentItem;
                }
                else if(p_objAppointmentItem is TaskItem)
                {
                    objTaskItem = (TaskItem)p_objAppointmentItem;
                }
            }
            catch (Exception ex)
            {
            }
            try
            {
                if (objAppItem != null)
                {
                    // ToShortTimeString follows the current culture; under en-US a 9:00 to 10:00
                    // appointment gives "9:00 AM to 10:00 AM".
                    strTimeString = objAppItem.Start.ToShortTimeString() + " to " + objAppItem.End.ToShortTimeString();
                    objRecurrence = objAppItem.RecurrenceObject;
                }
                else if (objTaskItem != null)
                {
                    strTimeString = objTaskItem.StartDate.ToShortTimeString() + " to " + objTaskItem.EndDate.ToShortTimeString();
                    objRecurrence = objTaskItem.ObjectRecurrence;
                }
                if (objRecurrence != null)
                {
                    recur_start_date = objRecurrence.RecurrenceStartDate;
                    // The pattern is compared by its lowercased string form, so only daily,
                    // weekly, monthly and yearly produce text.
                    string strRecPattern = objRecurrence.RecurrencePattern.ToString();

                    if (strRecPattern.ToLower().Equals("daily"))
                    {
                        objDaily = objRecurrence.DailyRecurrence;
                        // Each pattern object carries its own NoEndDate flag. Only when it is
                        // false is RecurrenceEndDate read and an "until <end date>" clause
                        // inserted before the time range.
                        if (objDaily.NoEndDate == true)
                        {
                            // EveryWeekDay takes priority over Interval: when it is set, the
                            // interval is never read.
                            if (objDaily.EveryWeekDay == true)
                            {
                                strRecurrence = "Occurs every weekday effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                            }
                            else
                            {
                                int interval = objDaily.Interval;
                                if (interval > 1)
                                {
                                    // Example: Interval 3 with no end date gives "Occurs every 3
                                    // days effective <start date> from <time range>". An interval
                                    // of 1, 0 or less falls to the "every day" wording.
                                    strRecurrence = "Occurs every " + interval.ToString() + " days effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                                }
                                else
                                {
                                    strRecurrence = "Occurs every day effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                                }
                            }
                        }
                        else
                        {
                            recur_end_date = objRecurrence.RecurrenceEndDate;
                            if (objDaily.EveryWeekDay == true)
                            {
                                strRecurrence = "Occurs every weekday effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                            }
                            else
                            {
                                int interval = objDaily.Interval;
                                if (interval > 1)
                                {
                                    strRecurrence = "Occurs every " + interval.ToString() + " days effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                                }
                                else
                                {
                                    strRecurrence = "Occurs every day effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                                }
                            }
                        }
                    }
                    else if (strRecPattern.ToLower().Equals("weekly"))
                    {
                        Weekly objWeekly = objRecurrence.WeeklyRecurrence;
                        int interval = objWeekly.Interval;
                        string weekdays = objWeekly.WeekDays;
                        // MapWeekDays rewrites the raw ";"-separated day list in place before it
                        // is embedded, for example "1;3" becomes "Monday and Wednesday".
                        MapWeekDays(ref weekdays);
                        if (objWeekly.NoEndDate == true)
                        {
                            if (interval > 1)
                            {
                                // Example: Interval 2 with "Monday and Friday" gives "Occurs every
                                // 2 weeks on Monday and Friday effective ...". With interval 1 or
                                // less the interval and "weeks on" are left out, giving "Occurs
                                // every Monday and Friday effective ...".
                                strRecurrence = "Occurs every " + interval.ToString() + " weeks on " + weekdays + " effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                            }
                            else
                            {
                                strRecurrence = "Occurs every " + weekdays + " effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                            }
                        }
                        else
                        {
                            recur_end_date = objRecurrence.RecurrenceEndDate;
                            if (interval > 1)
                            {
                                strRecurrence = "Occurs every " + interval.ToString() + " weeks on " + weekdays + " effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                            }
                            else
                            {
                                strRecurrence = "Occurs every " + weekdays + " effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                            }
                        }
                    }
                    else if (strRecPattern.ToLower().Equals("monthly"))
                    {
                        objMonthly = objRecurrence.MonthlyRecurrence;
                        // RecSubType chooses the wording. Absolute names a day number from
                        // DayOfMonth, and Planned names an ordinal weekday. Any other subtype
                        // leaves the result null.
                        RecSubType recSub = objMonthly.RecSubType;
                        int interval = objMonthly.Interval;
                        if (objMonthly.NoEndDate == true)
                        {
                            if (recSub == RecSubType.Absolute)
                            {
                                if (interval > 1)
                                {
                                    strRecurrence = "Occurs day " + objMonthly.DayOfMonth + " of every " + interval.ToString() + " months effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                                }
                                else
                                {
                                    strRecurrence = "Occurs day " + objMonthly.DayOfMonth + " of every months effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                                }
                            }
                            else if (recSub == RecSubType.Planned)
                            {
                                
                                // A null RepeatforUnit is filled from Week and stored on the
                                // monthly object, so the filled value stays on it afterwards.
                                // GetStringFromNumber returns the ordinal with a trailing space,
                                // for example Week 2 gives "Second ".
                                if (objMonthly.RepeatforUnit == null)
                                {

                                    objMonthly.RepeatforUnit = GetStringFromNumber(objMonthly.Week);
                                }
                                if (interval > 1)
                                {
                                    string weekDays = "";
                                    // getWeekDays turns Week_Day into day names and collapses
                                    // exactly Monday to Friday into "Weekday".
                                    weekDays = getWeekDays(objMonthly.Week_Day);
                                    // Example: Week 1, a Week_Day naming Tuesday and Interval 2
                                    // give a sentence of the form "Occurs the First … Tuesday of
                                    // every 2 months effective <start date> from <time range>".
                                    strRecurrence = "Occurs the " + objMonthly.RepeatforUnit + " " + weekDays + " of every " + interval.ToString() + " months effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                                }
                                else
                                {
                                    string weekDays = "";
                                    weekDays = getWeekDays(objMonthly.Week_Day);
                                    strRecurrence = "Occurs the " + objMonthly.RepeatforUnit + weekDays + " of every " + " months" + " effective " + " " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                                }
                            }
                        }
                        else
                        {
                            // Bounded monthly rules repeat the same Absolute and Planned wording,
                            // with the "until <end date>" clause added.
                            recur_end_date = objRecurrence.RecurrenceEndDate;
                            if (recSub == RecSubType.Absolute)
                            {
                                if (interval > 1)
                                {
                                    strRecurrence = "Occurs day " + objMonthly.DayOfMonth + " of every " + interval.ToString() + " months effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                                }
                                else
                                {
                                    strRecurrence = "Occurs day " + objMonthly.DayOfMonth + " of every " + " months" + " effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                                }
                            }
                            else if (recSub == RecSubType.Planned)
                            {
                                // As in the open-ended branch, a null RepeatforUnit is derived
                                // from Week and kept on the monthly object.
                                if (objMonthly.RepeatforUnit == null)
                                {

                                    objMonthly.RepeatforUnit = GetStringFromNumber(objMonthly.Week);
                                }
                                if(interval > 1)
                                {
                                    string weekDays = "";
                                    weekDays = getWeekDays(objMonthly.Week_Day);
                                    strRecurrence = "Occurs the " + objMonthly.RepeatforUnit + " " + weekDays + " of every " + interval.ToString() + " months effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                                }
                                else
                                {
                                    string weekDays = "";
                                    weekDays = getWeekDays(objMonthly.Week_Day);
                                    strRecurrence = "Occurs the " + objMonthly.RepeatforUnit + " " + weekDays + " of every " +  " months" + " effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                                }

                            }
                        }
                    }
                    else if (strRecPattern.ToLower().Equals("yearly"))
                    {
                        // Absolute yearly rules name the month enum and day, giving "Occurs every
                        // <month name> <day> effective ...". Every other subtype uses
                        // RepeatforUnit as stored, together with WeekDaysEnum and MonthOfYearEnum.
                        objYearly = objRecurrence.YearlyRecurrence;
                        int interval = objYearly.Interval;
                        RecSubType recSub = objYearly.RecSubType;
                        if (objYearly.NoEndDate == true)
                        {
                            if (recSub == RecSubType.Absolute)
                            {
                                strRecurrence = "Occurs every " + objYearly.MonthOfYearEnum.ToString() + " " + objYearly.DayOfMonth + " effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                            }
                            else
                            {
                                strRecurrence = "Occurs the " + objYearly.RepeatforUnit + " " + objYearly.WeekDaysEnum.ToString() + " of " + objYearly.MonthOfYearEnum.ToString() + " effective " + recur_start_date.ToShortDateString() + " from " + strTimeString;
                            }
                        }
                        else
                        {
                            recur_end_date = objRecurrence.RecurrenceEndDate;
                            if (recSub == RecSubType.Absolute)
                            {
                                strRecurrence = "Occurs every " + objYearly.MonthOfYearEnum.ToString() + " " + objYearly.DayOfMonth + " effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                            }
                            else
                            {
                                strRecurrence = "Occurs the " + objYearly.RepeatforUnit + " " + objYearly.WeekDaysEnum.ToString() + " of " + objYearly.MonthOfYearEnum.ToString() + " effective " + recur_start_date.ToShortDateString() + " until " + recur_end_date.ToShortDateString() + " from " + strTimeString;
                            }
                        }
                    }
                }
                // Appointments receive the text in RecurrenceString and tasks in Recurrence.
                if (objAppItem != null)
                {
                    objAppItem.RecurrenceString = strRecurrence;
                }
                else if(objTaskItem != null)
                {
                    objTaskItem.Recurrence = strRecurrence;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ===> SetRecurrenceString ", ex);
            }
            objRecurrence = null;
            strRecurrence = null;
            objDaily = null;
            objMonthly = null;
            objYearly = null;
            strTimeString = null;
        }

        /// <summary>
        /// Overload for callers holding a typed AppointmentItem. It passes the same instance as
        /// object to the general version, so the recurrence text and any filled RepeatforUnit land
        /// on the caller's item. Any exception is discarded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetRecurrenceString(ref AppointmentItem p_objAppointmentItem)
        {
            try
            {
                object obj = p_objAppointmentItem;
                SetRecurrenceString(ref obj);
            }
            catch (Exception ex)
            {
            }
             
        }

        /// <summary>
        /// Produces day names for a monthly "nth weekday" rule. Input that already contains a day
        /// name, "Weekday" or "WeekendDay" is kept as is. Otherwise each ";"-separated entry is
        /// split on "." and its second piece is read as a digit: 0 is Sunday, 1 to 6 are Monday to
        /// Saturday, and other digits add nothing. Null input throws inside the try, is logged, and
        /// "" is returned. An entry without "." also throws and is logged, and the days built so
        /// far are returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string getWeekDays(string p_WeekDays)
        {
            string weekDays = "";
            try
            {
                if (p_WeekDays.Contains("Monday") || p_WeekDays.Contains("Tuesday") || p_WeekDays.Contains("Wednesday") || p_WeekDays.Contains("Thursday") || p_WeekDays.Contains("Friday") || p_WeekDays.Contains("Saturday") || p_WeekDays.Contains("Sunday") || p_WeekDays.Contains("Weekday") || p_WeekDays.Contains("WeekendDay"))
                {
                    weekDays = p_WeekDays;
                }
                else
                {
                    string[] weekDaysString = p_WeekDays.Split(';');

                    foreach (string strdays in weekDaysString)
                    {
                        // Example: "a.1;a.3" builds "Monday;Wednesday;" before the final trim.
                        string weekday = strdays.Split('.')[1];

                        switch (weekday)
                        {
                            case "1":
                                weekDays = weekDays + "Monday" + ";";
                                break;
                            case "2":
                                weekDays = weekDays + "Tuesday" + ";";
                                break;
                            case "3":
                                weekDays = weekDays + "Wednesday" + ";";
                                break;
                            case "4":
                                weekDays = weekDays + "Thursday" + ";";
                                break;
                            case "5":
                                weekDays = weekDays + "Friday" + ";";
                                break;
                            case "6":
                                weekDays = weekDays + "Saturday" + ";";
                                break;
                            case "0":
                                weekDays = weekDays + "Sunday" + ";";
                                break;
                        }
                    }

                }
                // Exactly Monday to Friday with no weekend day collapses to "Weekday", and exactly
                // Saturday plus Sunday collapses to "Weekend". The checks use Contains, so a
                // passed-through string of full day names is collapsed too.
                if (weekDays.Contains("Monday") && weekDays.Contains("Tuesday") && weekDays.Contains("Wednesday") && weekDays.Contains("Thursday") && weekDays.Contains("Friday") && !weekDays.Contains("Saturday") && !weekDays.Contains("Sunday"))
                {
                    weekDays = "Weekday";
                }
                if (!weekDays.Contains("Monday") && !weekDays.Contains("Tuesday") && !weekDays.Contains("Wednesday") && !weekDays.Contains("Thursday") && !weekDays.Contains("Friday") && weekDays.Contains("Saturday") && weekDays.Contains("Sunday"))
                {
                    weekDays = "Weekend";
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ===> getWeekDays ", ex);
            }
            // Trims the trailing ";" left by the digit mapping, so "Monday;Wednesday;" becomes
            // "Monday;Wednesday".
            return weekDays.TrimEnd(';');
        }

        /// <summary>
        /// Maps a week number to an ordinal that ends in a space, so it can be joined directly to a
        /// day name. 1 to 4 give First to Fourth, and 5, 6 and 7 all give "Last ". Any other value,
        /// including 0 or a negative, gives an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetStringFromNumber(int pNumber)
        {
            string strOrdinal = "";
            try
            {
                switch (pNumber.ToString())
                {
                    case "1":
                        strOrdinal = "First ";
                        break;
                    case "2":
                        strOrdinal = "Second ";
                        break;
                    case "3":
                        strOrdinal = "Third ";
                        break;
                    case "4":
                        strOrdinal = "Fourth ";
                        break;
                    case "5":
                    case "6":
                    case "7":
                        strOrdinal = "Last ";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ===> GetStringFromNumber ", ex);
            }
            return strOrdinal;
        }

        /// <summary>
        /// Rewrites a ";"-separated weekly day list in place as readable text. Each entry may be a
        /// digit 0 to 6 (0 is Sunday) or a day name in any letter case. Only the whole string is
        /// trimmed, so an entry with its own spaces, such as " 3", matches nothing. Empty input
        /// yields "". Null input throws on Trim, is logged, and leaves the parameter null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MapWeekDays(ref string p_weekDays)
        {
            string finalDays = string.Empty;
            try
            {
                p_weekDays = p_weekDays.Trim();
                string[] weekdays = p_weekDays.Split(';');
                for (int iCount = 0; iCount < weekdays.Length; iCount++)
                {
                    string localData = weekdays[iCount];
                    if (localData.Equals("0"))
                    {
                        finalDays = finalDays + "Sunday";
                    }
                    else if (localData.Equals("1"))
                    {
                        finalDays = finalDays + "Monday";
                    }
                    else if (localData.Equals("2"))
                    {
                        finalDays = finalDays + "Tuesday";
                    }
                    else if (localData.Equals("3"))
                    {
                        finalDays = finalDays + "Wednesday";
                    }
                    else if (localData.Equals("4"))
                    {
                        finalDays = finalDays + "Thursday";
                    }
                    else if (localData.Equals("5"))
                    {
                        finalDays = finalDays + "Friday";
                    }
                    else if (localData.Equals("6"))
                    {
                        finalDays = finalDays + "Saturday";
                    }
                    else
                    {
                        switch (localData.ToLower())
                        {
                            case "monday":
                                finalDays = finalDays + "Monday";
                                break;
                            case "tuesday":
                                finalDays = finalDays + "Tuesday";
                                break;
                            case "wednesday":
                                finalDays = finalDays + "Wednesday";
                                break;
                            case "thursday":
                                finalDays = finalDays + "Thursday";
                                break;
                            case "friday":
                                finalDays = finalDays + "Friday";
                                break;
                            case "saturday":
                                finalDays = finalDays + "Saturday";
                                break;
                            case "sunday":
                                finalDays = finalDays + "Sunday";
                                break;
                        }
                    }
                    // Every entry adds a comma, even one that matched nothing. The outer commas
                    // are trimmed next, so "1;x" gives "Monday,," and then "Monday".
                    finalDays = finalDays + ",";
                }
                finalDays = finalDays.Trim(',');
                // The last comma becomes " and ". For "Monday,Wednesday,Friday" the last comma's
                // index gives temp ",Friday", which is replaced by " and Friday" to give
                // "Monday,Wednesday and Friday". Replace changes every occurrence of temp, so
                // "1;5;5" gives "Monday and Friday and Friday".
                if (finalDays.Contains(","))
                {
                    int index = finalDays.LastIndexOf(",");
                    string temp = finalDays.Substring(index, finalDays.Length - index);
                    finalDays = finalDays.Replace(temp, " and " + temp.Replace(",", ""));
                }
                // The caller's string is replaced only after formatting finishes; on an exception
                // it keeps the trimmed input.
                p_weekDays = finalDays;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ===> MapWeekDays  ", ex);
            }
        }

    }
}
