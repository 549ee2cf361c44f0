/*
 * Builds PDF exports with iTextSharp. Recurrence settings become name/value pairs, written either
 * into a StringBuilder or as two cells per property into a PdfPTable. CreatePdfFile then writes
 * such a table, plus any file attachments, to disk. File names go through GetNewFileName, which
 * turns invalid characters in path segments into '_' and appends "(n)" until the name is free;
 * GetShortFilePath keeps a path within 242 characters, and CreateIssueFileFolder prepares a
 * subfolder. Almost every method catches its own exceptions, logs them through
 * MessageClass.ObjLogger and returns null or false instead of throwing; disk-full conditions also
 * call raiseEvent.
 */
using MailBee.Mime;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;
using System.Net.NetworkInformation;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using TORTEZA.SysMessagingItems;
using System.Windows.Forms;
using System.Diagnostics;


namespace PDFWriter
{
    internal partial class Methods
    {
        /// <summary>
        /// Writes the settings of each child recurrence set on rec into sb as name/value pairs,
        /// using dict_PropertyDetails to turn each property key into its display label. Every
        /// lookup uses the dictionary indexer, so a key missing from it throws
        /// KeyNotFoundException; the catch logs it and every pair after that point is skipped,
        /// while pairs already written stay in sb. A null rec writes nothing, and when several
        /// kinds are set each one is appended in turn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AppendRecurrenceProperties(Recurrence rec, ref StringBuilder sb, Dictionary<string, PropertyDetails> dict_PropertyDetails)
        {

            Custom objCustom = null;
            Daily objDaily = null;
            Monthly objMonthly = null;
            Weekly objWeekly = null;
            Yearly objYearly = null;

            try
            {
                if (rec != null)//Appending the Recurrence's Selected Child Recurrence's properties
                {
                    //Appending Custom Recurrence's properties
                    if (rec.CustomRecurrence != null)
                    {
                        objCustom = rec.CustomRecurrence;

                        // Labels come from one shared dictionary, so a key such as Interval or
                        // NoEndDate gives the same label whichever recurrence kind it belongs to.
                        AppendPropertyNameAndValue(dict_PropertyDetails["Duration"].DisplayName, objCustom.Duration, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatEndDates"].DisplayName, objCustom.RepeatEndDates, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatStartDates"].DisplayName, objCustom.RepeatStartDates, ref sb);
                    }

                    //Appending Daily Recurrence's properties
                    if (rec.DailyRecurrence != null)
                    {
                        objDaily = rec.DailyRecurrence;

                        AppendPropertyNameAndValue(dict_PropertyDetails["Interval"].DisplayName, objDaily.Interval, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["NoEndDate"].DisplayName, objDaily.NoEndDate, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Occurrence"].DisplayName, objDaily.Occurrence, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatforUnit"].DisplayName, objDaily.RepeatforUnit, ref sb);
                    }

                    //Appending Monthly Recurrence's properties
                    if (rec.MonthlyRecurrence != null)
                    {
                        objMonthly = rec.MonthlyRecurrence;

                        AppendPropertyNameAndValue(dict_PropertyDetails["DayOfMonth"].DisplayName, objMonthly.DayOfMonth, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Interval"].DisplayName, objMonthly.Interval, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["NoEndDate"].DisplayName, objMonthly.NoEndDate, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Occurrence"].DisplayName, objMonthly.Occurrence, ref sb);
                        // Enum-typed values are passed through ToString, so the enum member name
                        // is what gets written.
                        AppendPropertyNameAndValue(dict_PropertyDetails["RecSubType"].DisplayName, objMonthly.RecSubType.ToString(), ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["RepeatforUnit"].DisplayName, objMonthly.RepeatforUnit, ref sb);
                        AppendPropertyNameAndValue(dict_PropertyDetails["Week_Day"].DisplayName, objMonthly.Week_Day, ref sb);
                    }

                    //Appending Others Recurrence's properties
                    if (rec.MoveRecurrence != null)
                    {
                        MoveRecurrence objOthers = rec.MoveRecurrence;
                        // The move setting is written as its ToString text.
                        AppendPropertyNameAndValue(dict_PropertyDetails["MoveRecurrence"].DisplayName, objOthers.ToString(), ref sb);

                        //Appending Weekly Recurrence's properties
                        if (rec.WeeklyRecurrence != null)
                        {
                            objWeekly = rec.WeeklyRecurrence;

                            AppendPropertyNameAndValue(dict_PropertyDetails["Interval"].DisplayName, objWeekly.Interval, ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["NoEndDate"].DisplayName, objWeekly.NoEndDate, ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["Occurrence"].DisplayName, objWeekly.Occurrence, ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["RepeatforUnit"].DisplayName, objWeekly.RepeatforUnit, ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["WeekDays"].DisplayName, objWeekly.WeekDays, ref sb);
                        }

                        //Appending Yearly Recurrence's properties
                        if (rec.YearlyRecurrence != null)
                        {
                            objYearly = rec.YearlyRecurrence;

                            AppendPropertyNameAndValue(dict_PropertyDetails["DayOfMonth"].DisplayName, objYearly.DayOfMonth, ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["Interval"].DisplayName, objYearly.Interval, ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["MonthOfYearEnum"].DisplayName, objYearly.MonthOfYearEnum.ToString(), ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["NoEndDate"].DisplayName, objYearly.NoEndDate, ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["Occurrence"].DisplayName, objYearly.Occurrence, ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["RecSubType"].DisplayName, objYearly.RecSubType.ToString(), ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["RepeatforUnit"].DisplayName, objYearly.RepeatforUnit, ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["WeekDaysEnum"].DisplayName, objYearly.WeekDaysEnum.ToString(), ref sb);
                            AppendPropertyNameAndValue(dict_PropertyDetails["WeekEnum"].DisplayName, objYearly.WeekEnum.ToString(), ref sb);
                        }


                    }

                }

            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->AppendRecurrenceProperties :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                rec = null;
                objCustom = null;
                objDaily = null;
                objMonthly = null;
                objWeekly = null;
                objYearly = null;
                dict_PropertyDetails = null;
            }
        }

        /// <summary>
        /// Same selection of recurrence kinds as the StringBuilder overload, but each pair becomes
        /// a table row through AppendPropertyNameAndValue. Every kind's block also ends with
        /// rec.RepeatDates, so when more than one kind is set that value appears once per kind.
        /// Values that are null, have empty text or are DateTime.MinValue are dropped by the
        /// callee, so a block may add fewer rows than it makes calls. A missing dictionary key
        /// aborts the remaining rows in the same way as in the other overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AppendRecurrenceProperties(Recurrence rec, Dictionary<string, PropertyDetails> dict_PropertyDetails, ref PdfPTable objPdfPTable)
        {

            Custom objCustom = null;
            Daily objDaily = null;
            Monthly objMonthly = null;
            Weekly objWeekly = null;
            Yearly objYearly = null;

            try
            {
                if (rec != null)//Appending the Recurrence's Selected Child Recurrence's properties
                {
                    //Appending Custom Recurrence's properties
                    if (rec.CustomRecurrence != null)
                    {
                        objCustom = rec.CustomRecurrence;

                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Duration"].DisplayName, objCustom.Duration);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatEndDates"].DisplayName, objCustom.RepeatEndDates);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatStartDates"].DisplayName, objCustom.RepeatStartDates);
                        // RepeatDates is read from the parent rec, not from the child recurrence.
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatDates"].DisplayName, rec.RepeatDates);
                    }

                    //Appending Daily Recurrence's properties
                    if (rec.DailyRecurrence != null)
                    {
                        objDaily = rec.DailyRecurrence;

                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Interval"].DisplayName, objDaily.Interval);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["NoEndDate"].DisplayName, objDaily.NoEndDate);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Occurrence"].DisplayName, objDaily.Occurrence);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatforUnit"].DisplayName, objDaily.RepeatforUnit);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatDates"].DisplayName, rec.RepeatDates);

                    }

                    //Appending Monthly Recurrence's properties
                    if (rec.MonthlyRecurrence != null)
                    {
                        objMonthly = rec.MonthlyRecurrence;

                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["DayOfMonth"].DisplayName, objMonthly.DayOfMonth);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Interval"].DisplayName, objMonthly.Interval);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["NoEndDate"].DisplayName, objMonthly.NoEndDate);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Occurrence"].DisplayName, objMonthly.Occurrence);
                        // The subtype enum is written as its member name.
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RecSubType"].DisplayName, objMonthly.RecSubType.ToString());
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatforUnit"].DisplayName, objMonthly.RepeatforUnit);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Week_Day"].DisplayName, objMonthly.Week_Day);
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatDates"].DisplayName, rec.RepeatDates);

                    }

                    //Appending Others Recurrence's properties
                    if (rec.MoveRecurrence != null)
                    {
                        MoveRecurrence objOthers = rec.MoveRecurrence;
                        AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["MoveRecurrence"].DisplayName, objOthers.ToString());

                        //Appending Weekly Recurrence's properties
                        if (rec.WeeklyRecurrence != null)
                        {
                            objWeekly = rec.WeeklyRecurrence;

                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Interval"].DisplayName, objWeekly.Interval);
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["NoEndDate"].DisplayName, objWeekly.NoEndDate);
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Occurrence"].DisplayName, objWeekly.Occurrence);
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatforUnit"].DisplayName, objWeekly.RepeatforUnit);
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["WeekDays"].DisplayName, objWeekly.WeekDays);
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatDates"].DisplayName, rec.RepeatDates);

                        }

                        //Appending Yearly Recurrence's properties
                        if (rec.YearlyRecurrence != null)
                        {
                            objYearly = rec.YearlyRecurrence;

                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["DayOfMonth"].DisplayName, objYearly.DayOfMonth);
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Interval"].DisplayName, objYearly.Interval);
                            // Month, weekday and week enums are likewise written as their member
                            // names.
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["MonthOfYearEnum"].DisplayName, objYearly.MonthOfYearEnum.ToString());
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["NoEndDate"].DisplayName, objYearly.NoEndDate);
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["Occurrence"].DisplayName, objYearly.Occurrence);
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RecSubType"].DisplayName, objYearly.RecSubType.ToString());
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatforUnit"].DisplayName, objYearly.RepeatforUnit);
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["WeekDaysEnum"].DisplayName, objYearly.WeekDaysEnum.ToString());
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["WeekEnum"].DisplayName, objYearly.WeekEnum.ToString());
                            AppendPropertyNameAndValue(ref objPdfPTable, dict_PropertyDetails["RepeatDates"].DisplayName, rec.RepeatDates);

                        }


                    }

                }

            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->AppendRecurrenceProperties :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                rec = null;
                objCustom = null;
                objDaily = null;
                objMonthly = null;
                objWeekly = null;
                objYearly = null;
                dict_PropertyDetails = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HtmlToPDF(string HtmlString, string HtmlFilePath, string DestinationFolderPath, string DestinationFileName)
        {
            return false;
        }
     
        /// <summary>
        /// Creates an iTextSharp Document with the library's default page settings. It returns null
        /// if construction throws, so callers must check the result before opening it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Document GetDocumentObject()
        {
            Document objDocument = null;
            try
            {
                objDocument = new Document();
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetDocumentObject :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: ", ex);
            }
            return objDocument;
        }

        /// <summary>
        /// Creates a table with NumberOfColumns columns, or returns null if the constructor throws.
        /// AddPropertyAndVal adds two cells per property, so a two-column table lines each pair up
        /// on one row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PdfPTable GetPdfPTableObject(int NumberOfColumns)
        {
            PdfPTable objPdfPTable = null;
            try
            {
                objPdfPTable = new PdfPTable(NumberOfColumns);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetPdfPTableObject :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: ", ex);
            }

            return objPdfPTable;
        }

        /// <summary>
        /// Replaces every character that Path.GetInvalidFileNameChars reports with '_', making one
        /// Replace pass per invalid character; for example "a:b?.pdf" becomes "a_b_.pdf". The set
        /// includes the directory separators, so pass only a file name: "dir\x.pdf" would become
        /// "dir_x.pdf". A null filename makes Replace throw, which is logged, and null is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string RemoveInvalidCharsFromFileName(string filename)
        {
            string sanitisedNamePart = filename;
            try
            {
                foreach (var item in Path.GetInvalidFileNameChars())
                {
                    sanitisedNamePart = sanitisedNamePart.Replace(item, '_');
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->RemoveInvalidCharsFromFileName :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            return sanitisedNamePart;
        }

        /// <summary>
        /// Writes objPdfPTable and the given attachments into a new PDF in the folder of
        /// DestinationFilePath. The name comes from GetNewFileName, so the name chosen is one that
        /// did not exist when checked. The final path goes into SavedFilePath before any writing
        /// starts, so the caller has it even when writing fails. The result is true only when the
        /// table was added and no attachment threw; failures are logged, and messages containing
        /// the disk-full text also call raiseEvent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CreatePdfFile(string DestinationFilePath, PdfPTable objPdfPTable, ArrayList attachments, string TempStoragePath
            , out string SavedFilePath, bool p_diskFullInfo)
        {
            bool blnIsPDFFileSaved = false;
            Document objDocument = null;
            FileStream objFileStream = null;
            PdfWriter objPdfWriter = null;
            String filePath = null;
            SavedFilePath = null;
            // Splitting on a backslash with RemoveEmptyEntries drops the empty segments that a
            // leading "\\\\" or a doubled separator would produce; the UNC prefix is put back
            // after the rebuild.
            string[] DFileArr = { "\\" };
            try
            {
                // The lock spans both choosing the free name and creating the file with
                // FileMode.Create. A second caller's existence check in GetNewFileName therefore
                // already sees this file and picks the next suffix.
                lock (m_Lock)
                {
                    // GetNewFileName returns only a file name, such as "report(1).pdf", so it is
                    // rejoined with the directory part of DestinationFilePath. If
                    // DestinationFilePath has no directory separator, LastIndexOf gives -1,
                    // Substring throws, and the outer catch returns false with SavedFilePath still
                    // null.
                    string newFileFullName = GetNewFileName(DestinationFilePath, false);
                    filePath = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf(Path.DirectorySeparatorChar));
                    filePath = filePath + Path.DirectorySeparatorChar + newFileFullName;

                    string[] FileArr = filePath.Split(DFileArr, StringSplitOptions.RemoveEmptyEntries);

                    string originalTempSrc = "";
                    // The first segment (a drive such as "C:" or a UNC server name) is kept as is,
                    // because its ':' would otherwise be replaced. Every later segment has invalid
                    // file-name characters turned into '_'; for example "C:\o|ut\a.pdf" becomes
                    // "C:\o_ut\a.pdf".
                    for (int i = 0; i < FileArr.Length; i++)
                    {
                        if (i == 0)
                        {
                            originalTempSrc = originalTempSrc + "\\" + FileArr[i];
                        }
                        else
                        {
                            foreach (var item in Path.GetInvalidFileNameChars())
                            {
                                FileArr[i] = FileArr[i].Replace(item, '_');
                            }
                            originalTempSrc = originalTempSrc + "\\" + FileArr[i];
                        }
                    }

                    // The loop also put a backslash before the first segment; trimming it gives
                    // "C:\..." for local paths. For a UNC source, the "\\\\" prefix that Split
                    // removed is restored.
                    originalTempSrc = originalTempSrc.TrimStart(new char[] { '\\' });
                    if (filePath.StartsWith("\\\\"))
                    {
                        originalTempSrc = "\\\\" + originalTempSrc;
                    }

                    filePath = originalTempSrc;

                    SavedFilePath = originalTempSrc;

                    try
                    {
                        // Creates the target folder when it is missing. A failure here is only
                        // logged, and the FileStream constructor below then fails into the outer
                        // catch.
                        string strDirectoryPath = Path.GetDirectoryName(originalTempSrc);
                        if (!Directory.Exists(strDirectoryPath))
                            Directory.CreateDirectory(strDirectoryPath);
                    }
                    catch (Exception ex4)
                    {
                        MessageClass.ObjLogger.Error("Methods->CreatePdfFile :: ", ex4);
                    }




                    objDocument = new Document();
                    // FileShare.ReadWrite lets other handles read or write the file while it is
                    // being produced.
                    objFileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    objPdfWriter = PdfWriter.GetInstance(objDocument, objFileStream);
                }
                // Opening the document happens outside the lock; the name is already taken because
                // the file now exists.
                objDocument.Open();
                // The body runs at most once, because both the normal path and the catch end with
                // break. When p_diskFullInfo is false, neither the table nor any attachment is
                // added, and the method returns false after closing the empty document.
                while (p_diskFullInfo)
                {
                    try
                    {
                        // Add's bool result becomes the method's result unless an attachment fails
                        // afterwards.
                        blnIsPDFFileSaved = objDocument.Add(objPdfPTable);

                        if (attachments != null
                                 && attachments.Count > 0)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment objAttachment in attachments)
                            {
                                try
                                {
                                    byte[] attachmentBytea;

                                    attachmentBytea = GetAttachmentBytes(objAttachment, TempStoragePath);

                                    // A null byte array from GetAttachmentBytes, or a null
                                    // FileName, skips that attachment silently without changing
                                    // the result.
                                    if (attachmentBytea != null && objAttachment.FileName != null)
                                    {
                                        // Each attachment is embedded as a PDF file attachment
                                        // from its bytes; its file name serves as both the
                                        // description and the display name.
                                        objPdfWriter.AddFileAttachment(objAttachment.FileName, attachmentBytea, null, objAttachment.FileName);
                                    }
                                    attachmentBytea = null;
                                }
                                catch (Exception ex)
                                {
                                    // The disk-full case is detected by the exception's message
                                    // text; it stops processing the remaining attachments. Any
                                    // other attachment error is logged, sets the result to false,
                                    // and the loop moves on to the next attachment.
                                    if (ex.Message.Contains("There is not enough space on the disk"))
                                    {
                                        raiseEvent();
                                        blnIsPDFFileSaved = false;
                                        break;
                                    }
                                    else
                                    {
                                        blnIsPDFFileSaved = false;
                                        MessageClass.ObjLogger.Error("Methods->CreatePdfFile :: while adding attachment" + " Message :: " + ex.Message);
                                    }
                                }
                            }
                        }
                        break;
                    }
                    catch (Exception ex3)
                    {
                        // Any failure while adding the table ends up here. The result becomes
                        // false, and a disk-full message also calls raiseEvent.
                        if (ex3.Message.Contains("There is not enough space on the disk"))
                            raiseEvent();
                        blnIsPDFFileSaved = false;
                        MessageClass.ObjLogger.Error("Methods->CreatePdfFile :: while adding attachment" + " Message :: " + ex3.Message);
                        // For a "Font size too small" message, the partial file is closed and
                        // deleted. objDocument and objPdfWriter are nulled so the finally block
                        // does not close them against the already closed stream; errors during
                        // this cleanup are ignored.
                        if (ex3.Message.Contains("Font size too small"))
                        {
                            try
                            {
                                objFileStream.Close();
                                objDocument = null;
                                objPdfWriter = null;
                                if (File.Exists(SavedFilePath))
                                {
                                    File.Delete(SavedFilePath);
                                }
                            }
                            catch
                            {
                            }
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for failures before the document opens, such as a bad path or a stream
                // that cannot be created; SavedFilePath may already hold the computed path.
                if (ex.Message.Contains("There is not enough space on the disk"))
                {
                    raiseEvent();
                    blnIsPDFFileSaved = false;
                }
                MessageClass.ObjLogger.Error("Methods->CreatePdfFile :: ", ex);
            }
            finally
            {
                // The document is closed first so its content is written out before the stream is
                // closed, and the writer is closed last.
                if (objDocument != null)
                {
                    objDocument.Close();
                    objDocument = null;
                }
                if (objFileStream != null)
                {
                    objFileStream.Close();
                    objFileStream = null;
                }
                if (objPdfWriter != null)
                {
                    objPdfWriter.Close();
                    objPdfWriter = null;
                }
                attachments = null;
                DestinationFilePath = null;
                objDocument = null;
                objPdfPTable = null;
                filePath = null;
                TempStoragePath = null;
            }

            return blnIsPDFFileSaved;
        }

        /// <summary>
        /// Returns true only when the path is non-empty and longer than
        /// MessageClass.LongFilePathLimit. A length equal to the limit counts as short, and null or
        /// empty gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsLongFilePath(string DestinationFilePath)
        {
            bool blnIsLongFilePath = false;

            try
            {
                if (!string.IsNullOrEmpty(DestinationFilePath)
                        && DestinationFilePath.Length > MessageClass.LongFilePathLimit)
                {
                    blnIsLongFilePath = true;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->IsLongFilePath :: ", ex);
            }
            finally
            {
                DestinationFilePath = null;
            }
            return blnIsLongFilePath;
        }

        /// <summary>
        /// Returns a file name (not a path) that does not yet exist in the folder of FilePath. It
        /// keeps the original name when free and otherwise appends "(1)", "(2)" and so on. Example:
        /// for "C:\out\doc.pdf" with doc.pdf and doc(1).pdf present, it tests doc(1).pdf, then
        /// doc(2).pdf, and returns "doc(2).pdf". With saveAttachInNativeFormat, " EMAIL" is added
        /// after the counter: "doc EMAIL.pdf", then "doc(1) EMAIL.pdf". A FilePath without a
        /// separator makes Substring throw; the error is logged and null is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetNewFileName(string FilePath, bool saveAttachInNativeFormat)
        {
            //document.pdf into document(1).pdf

            string NewFileName = null;
            int TempVersion = 0;
            string[] dirArray = { "\\" };
            string DirPath = null;
            try
            {
                // DirPath keeps the directory exactly as given; only the file name used in the
                // candidates comes from the rebuilt path below.
                DirPath = FilePath.Substring(0, FilePath.LastIndexOf(Path.DirectorySeparatorChar));
                DirPath = DirPath.TrimEnd(new char[] { Path.DirectorySeparatorChar });


                string[] FileArr = FilePath.Split(dirArray, StringSplitOptions.RemoveEmptyEntries);

                string filePath = "";
                // Rebuilds the path with invalid characters replaced by '_' in every segment after
                // the first. The first segment (drive or server) is left alone because its ':'
                // counts as invalid. At i == 0, filePath is still empty, so it simply takes that
                // segment.
                for (int i = 0; i < FileArr.Length; i++)
                {
                    if (i == 0)
                    {
                        if (filePath == "")
                            filePath = FileArr[i];
                        else
                            filePath = filePath + "\\" + FileArr[i];
                        
                    }
                    else
                    {
                        foreach (var item in Path.GetInvalidFileNameChars())
                        {
                            FileArr[i] = FileArr[i].Replace(item, '_');
                        }
                        filePath = filePath + "\\" + FileArr[i];
                    }
                }
                // Split dropped the leading "\\\\" of a UNC path, so it is restored here.
                if (FilePath.StartsWith("\\\\"))
                {
                    filePath = "\\\\" + filePath;
                }


                string OriginalFileName = Path.GetFileNameWithoutExtension(filePath);
                string ext = Path.GetExtension(filePath);
                if (!string.IsNullOrEmpty(ext) && !ext.Contains(@"."))
                {
                    ext = "." + ext;
                }

                string TempFileName = OriginalFileName;
                NewFileName = OriginalFileName;

                if (saveAttachInNativeFormat)
                {
                    TempFileName = TempFileName + " EMAIL";
                }

                string TargetFile = null;
                // Without the EMAIL suffix, the rebuilt path normally contains the name itself, so
                // that full path is tested directly. With the suffix, the candidate is built from
                // DirPath and the new name.
                if (!(filePath.Contains(TempFileName + ext)))
                {
                    TargetFile = DirPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + TempFileName + ext;
                }
                else
                {
                    TargetFile = filePath;                 
                }

                // Each collision increments TempVersion and rebuilds the name from
                // OriginalFileName, so suffixes do not stack: doc(1) is followed by doc(2), not
                // doc(1)(1).
                while (System.IO.File.Exists(TargetFile))
                {
                    TempVersion++;

                    if (saveAttachInNativeFormat)
                    {
                        TempFileName = OriginalFileName + "(" + TempVersion + ") EMAIL";
                    }
                    else
                    {
                        TempFileName = OriginalFileName + "(" + TempVersion + ")";
                    }

                    TargetFile = DirPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + TempFileName + ext;
                }

                NewFileName = TempFileName + ext;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetNewFileName :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: ", ex);
            }
            return NewFileName;
        }


        /// <summary>
        /// DateTime.MinValue, the value of an unset DateTime, maps to null so callers leave the
        /// property out. Any other value is formatted with Convert.ToString, which follows the
        /// current culture's date and time format.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetDateTimeValue(DateTime objDateTime)
        {
            String strDateTime = null;
            try
            {
                if (objDateTime == DateTime.MinValue)
                {
                    //Bug Fix 17441 - System doesn't handle nested task recurrences correctly
                    // Recurring Task fields temp,first task,thirdtask-with correct details
                    // RE:Recurring Task fields temp,1st Task,3rd Task-with correct details-(type = Yearly)
                    strDateTime = null;
                }
                else
                {
                    strDateTime = Convert.ToString(objDateTime);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetDateTimeValue :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            return strDateTime;
        }

        /// <summary>
        /// Adds one name/value pair to the table only when the value has something to show. Null is
        /// skipped; a boxed DateTime goes through GetDateTimeValue, so MinValue becomes null and is
        /// skipped; a value whose text is empty is skipped. Any other value is written as its
        /// ToString text, so a boxed bool true shows as "True". Errors are logged and add nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AppendPropertyNameAndValue(ref PdfPTable objPdfPTable, string PropertyName
            , object objPropertyValue)
        {
            try
            {
                if (objPropertyValue != null)
                {
                    // The type is matched by name, so a boxed DateTime is recognised, including a
                    // non-null Nullable<DateTime>, which boxes to DateTime.
                    if (objPropertyValue.GetType().Name.Equals("DateTime"))
                    {
                        objPropertyValue = GetDateTimeValue((DateTime)objPropertyValue);
                    }

                    // The null check is repeated because GetDateTimeValue returns null for
                    // DateTime.MinValue.
                    if (objPropertyValue != null && !string.IsNullOrEmpty(Convert.ToString(objPropertyValue.ToString())))
                    {
                        AddPropertyAndVal(PropertyName, objPropertyValue.ToString(), ref objPdfPTable);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->AppendPropertyNameAndValue :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                PropertyName = null;
                objPropertyValue = null;
            }
        }

        /// <summary>
        /// Returns the folder for issue files. With an empty ShortFolderPath, it returns the
        /// directory of DestinationFilePath and creates nothing. Otherwise it returns
        /// ShortFolderPath joined with MessageClass.IssueFileFolderName, creating that subfolder
        /// when it is missing. The joined path is returned even if creating it failed with an
        /// IOException; other errors are logged and give null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string CreateIssueFileFolder(string ShortFolderPath, string DestinationFilePath)
        {
            string returnFileFolderPath = null;
            try
            {
                if (string.IsNullOrEmpty(ShortFolderPath))
                {
                    ShortFolderPath = DestinationFilePath.Substring(0, DestinationFilePath.LastIndexOf(Path.DirectorySeparatorChar));
                }
                else
                {
                    if (!Directory.Exists(ShortFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + MessageClass.IssueFileFolderName))
                    {
                        try
                        {
                            Directory.CreateDirectory(ShortFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + MessageClass.IssueFileFolderName);
                        }
                        catch (IOException ioex)
                        {
                            // The mask keeps the low 16 bits of the exception's HRESULT, where a
                            // Win32 error code sits, and raiseEvent is called only for codes 0x27
                            // and 0x70. Any other I/O failure is ignored here, and the joined path
                            // is still returned.
                            int drive = Marshal.GetHRForException(ioex) & ((1 << 16) - 1);
                            if (drive == 0x27 || drive == 0x70)
                            {
                                raiseEvent();
                            }
                        }
                        ShortFolderPath = ShortFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + MessageClass.IssueFileFolderName;
                    }
                    else
                    {
                        ShortFolderPath = ShortFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + MessageClass.IssueFileFolderName;
                    }
                }

                returnFileFolderPath = ShortFolderPath;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->CreateIssueFileFolder :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                DestinationFilePath = null;
            }
            return returnFileFolderPath;
        }

        /// <summary>
        /// Joins ShortFolderPath, the name and FileExtension, shortening the name so the path
        /// without the extension stays within 242 characters. A path that already fits is returned
        /// at once with no uniqueness check. A shortened path is made unique through
        /// GetNewFileName. Errors are logged, and the path built so far is returned with the
        /// extension.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetShortFilePath(string ShortFolderPath, string FileNameWithoutExtension, string FileExtension)
        {
            string returFilePath = null;
            try
            {
                returFilePath = ShortFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + FileNameWithoutExtension;
                int lenFileName = FileNameWithoutExtension.Length;

                // Example: a 230-character folder with a 20-character name gives 251 characters.
                // Each pass drops one trailing character until the name is 11 characters and the
                // path is 242. The loop stops at a one-character name even if the path is still
                // too long.
                if (returFilePath.Length > 242)
                {
                    while (returFilePath.Length > 242)
                    {
                        if (lenFileName == 1)
                        {
                            break;
                        }

                        returFilePath = ShortFolderPath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + FileNameWithoutExtension.Substring(0, lenFileName - 1);
                        lenFileName = lenFileName - 1;
                    }
                }
                else
                {
                    return returFilePath + FileExtension;
                }

                // originalfilename is the shortened name, without its extension.
                string originalfilename = returFilePath.Substring(returFilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                string newfilename = originalfilename;

                // GetNewFileName returns the free name with its extension. If that differs from
                // the shortened name plus FileExtension, a "(n)" suffix was added.
                string filename = GetNewFileName(returFilePath + FileExtension
                                    , false);

                bool fileWithDup = false;

                if (originalfilename + FileExtension != filename)
                {
                    fileWithDup = true;
                }

                string filepath = returFilePath.Substring(0, returFilePath.LastIndexOf(Path.DirectorySeparatorChar));

                string afterPattern = filename.Substring(0, filename.LastIndexOf(FileExtension));


                returFilePath = filepath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + afterPattern;

                // The suffix can push the path back over 242. In that case the last characters of
                // the shortened name are overwritten by the suffix, so the length stays the same:
                // "reportname" with free name "reportname(3).pdf" gives dup "(3)" and
                // "reportn(3)". A name no longer than the suffix is used unchanged.
                if (returFilePath.Length > 242)
                {
                    if (fileWithDup)
                    {
                        string dup = filename.Substring(filename.LastIndexOf("("), filename.LastIndexOf(")") - filename.LastIndexOf("(") + 1);
                        string updatedFileName = newfilename;
                        if (newfilename.Length > dup.Length)
                        {
                            updatedFileName = newfilename.Substring(0, newfilename.Length - dup.Length);
                            updatedFileName = updatedFileName + dup;
                        }
                        returFilePath = filepath.TrimEnd(new char[] { Path.DirectorySeparatorChar }) + Path.DirectorySeparatorChar + updatedFileName;
                    }
                    else
                    {
                        // Without a suffix there is nothing more to trim, so the path is returned
                        // as built even though it exceeds 242.
                        return returFilePath + FileExtension;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetShortFilePath :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                ShortFolderPath = null;
                FileNameWithoutExtension = null;
            }
            return returFilePath + FileExtension;
        }

        /// <summary>
        /// Adds the name cell and then the value cell, each wrapping its text in a Phrase with the
        /// default font. In a two-column table, each property therefore fills one row with its
        /// label first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddPropertyAndVal(string PropertyName, string PropertyValue, ref PdfPTable objPdfPTable)
        {
            PdfPCell objPdfPCell_PropertyName = null;
            PdfPCell objPdfPCell_PropertyValue = null;

            try
            {
                objPdfPCell_PropertyName = new PdfPCell(new Phrase(PropertyName));
                objPdfPTable.AddCell(objPdfPCell_PropertyName);

                objPdfPCell_PropertyValue = new PdfPCell(new Phrase(PropertyValue));
                objPdfPTable.AddCell(objPdfPCell_PropertyValue);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->AddPropertyAndVal :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                PropertyName = null;
                PropertyValue = null;
            }
        }

        /// <summary>
        /// Converts RTF text to HTML with the Itenso RTF library. It returns null when parsing or
        /// conversion throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string ConvertRtfToHtml(string RtfScript)
        {

            Itenso.Rtf.Converter.Html.RtfHtmlConvertSettings objRtfHtmlConvertSettings = null;
            string strResult = null;

            try
            {
                if(!string.IsNullOrEmpty(RtfScript))
                {
                    // NUL characters are removed before parsing; null or empty input is passed to
                    // BuildDoc unchanged.
                    RtfScript = RtfScript.Replace("\0", "");
                }

                Itenso.Rtf.IRtfDocument document = Itenso.Rtf.Support.RtfInterpreterTool.BuildDoc(RtfScript);
                objRtfHtmlConvertSettings = new Itenso.Rtf.Converter.Html.RtfHtmlConvertSettings();
                // ConvertScope.All asks the converter for every part of the HTML output it can
                // produce, not only the body content.
                objRtfHtmlConvertSettings.ConvertScope = Itenso.Rtf.Converter.Html.RtfHtmlConvertScope.All;

                Itenso.Rtf.Converter.Html.RtfHtmlConverter converter = new Itenso.Rtf.Converter.Html.RtfHtmlConverter(document,objRtfHtmlConvertSettings);
                strResult = converter.Convert();
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->ConvertRtfToHtml :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                objRtfHtmlConvertSettings = null;
                RtfScript = null;
            }
            return strResult;
        }



    }
}
