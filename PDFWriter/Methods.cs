/*
 * Helpers for turning message items into PDF or HTML output. Property rows go into an iTextSharp
 * table, with the value parsed as HTML, or into an HTML string builder as raw table rows, and
 * enum, integer and type values are mapped to display text. GetAttachmentBytes returns an
 * attachment's bytes; for an embedded mail it writes a temporary MSG or EML file, reads it back
 * and removes it with DeleteFile. Other members build the option string for a command-line
 * conversion, load property display settings from an encrypted XML file, create folders and delete
 * files. Nearly every method catches its own exceptions, logs them through MessageClass.ObjLogger
 * and returns null, false or whatever it has built instead of throwing. Shared static state (a
 * lock object, a string list and two counters) is set up once by the static constructor.
 */
using TORTEZA.MailExaminerCommon;
using TORTEZA.MessagingHelper;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using iTextSharp.text.html.simpleparser;
using log4net;
using NReco.PdfGenerator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace PDFWriter
{
    internal partial class Methods
    {
        public delegate void ExportDriveFullInfo();
        public delegate void ExportFileNameChanged(ExportFileInfo p_exportFileNameChangedInfo);
        /// <summary>
        /// Runs once, before any member of Methods is first used, creating the shared lock object
        /// and string list and starting both counters at zero.
        /// </summary>
        static Methods()
        {
            Methods.m_objLock = new object();
            Methods.m_DeleteFilePaths = new List<string>();
            Methods.cnt = 0;
            Methods.Counter = 0;
        }
        /// <summary>
        /// One configured property as read by GetPropertyDetailsFromXMLFile: the name it is keyed
        /// by, the label to show and whether it appears in the PDF.
        /// </summary>
        internal class PropertyDetails
        {
            public PropertyDetails()
            {
                // Properties default to visible; GetPropertyDetailsFromXMLFile always overwrites
                // this with the parsed attribute, which becomes false when the text is not a valid
                // bool.
                this.ShowInPDF = true;
            }
            /// <summary>
            /// Default Property Name.
            /// </summary>
            public string Name;
            /// <summary>
            /// Property display name.
            /// </summary>
            public string DisplayName;

            /// <summary>
            /// Show property in PDF if true.
            /// </summary>
            public bool ShowInPDF;
        }

        #region Internal Methods

        /// <summary>
        /// Method adds html value (if any) and property name to the Pdf table.
        /// </summary>
        /// <param name="objPdfPTable">reference to pdf table.</param>
        /// <param name="PropertyName">Property Name</param>
        /// <param name="objPropertyValue">Value.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AppendHtmlValue(ref iTextSharp.text.pdf.PdfPTable objPdfPTable, String PropertyName, object objPropertyValue)
        {
            // The locals are declared outside the try so the catch block can reuse the value cell
            // and element list built before a failure.
            iTextSharp.text.pdf.PdfPCell objPdfPCell = null;
            iTextSharp.text.pdf.PdfPCell objPdfPCell1 = null;
            List<iTextSharp.text.IElement> objSimpleHTMLlist = null;
            try
            {
                // A null value, or one whose text is empty, adds nothing, not even the name cell,
                // so name and value cells are added as a pair or not at all.
                if (objPropertyValue != null && !string.IsNullOrEmpty(Convert.ToString(objPropertyValue.ToString())))
                {
                    objPdfPCell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(PropertyName));
                    objPdfPTable.AddCell(objPdfPCell);
                    objPdfPCell1 = new iTextSharp.text.pdf.PdfPCell();
                    // The value's text is parsed as simple HTML into iTextSharp elements, so its
                    // markup is carried into the cell rather than shown as raw tags.
                    objSimpleHTMLlist = HTMLWorker.ParseToList(new StringReader(Convert.ToString(objPropertyValue)), new iTextSharp.text.html.simpleparser.StyleSheet());
                    for (int i = 0; i < objSimpleHTMLlist.Count; i++)
                    {
                        // Each element is added on its own, so an element the cell rejects is
                        // logged and skipped while the rest still appear.
                        try
                        {
                            objPdfPCell1.AddElement(objSimpleHTMLlist[i]);
                        }
                        catch (Exception excInner)
                        {
                            MessageClass.ObjLogger.Error("Methods->AppendHtmlValue :: " + excInner.Message);
                        }
                    }

                    // The value cell is added only once all elements are in it, placing it
                    // directly after the name cell.
                    objPdfPTable.AddCell(objPdfPCell1);
                }
            }
            catch (Exception exc)
            {
                try
                {
                    // Fallback only for a "Could not find file" error on the property named "RTF
                    // Body" in any letter case: the value is passed through GetTextFromHTMLScript,
                    // re-parsed, and appended to the same value cell, which may already hold
                    // elements parsed before the failure, before that cell is added.
                    if (exc.Message.Contains("Could not find file") && PropertyName.ToString().ToLower().Equals("rtf body"))
                    {
                        objSimpleHTMLlist = HTMLWorker.ParseToList(new StringReader(GetTextFromHTMLScript(objPropertyValue.ToString())), new iTextSharp.text.html.simpleparser.StyleSheet());
                        for (int i = 0; i < objSimpleHTMLlist.Count; i++)
                        {
                            try
                            {
                                objPdfPCell1.AddElement(objSimpleHTMLlist[i]);
                            }
                            catch (Exception)
                            {
                                MessageClass.ObjLogger.Error("Methods->AppendHtmlValue :: " + exc.Message);
                            }
                        }
                        objPdfPTable.AddCell(objPdfPCell1);
                    }
                    else if (objPdfPCell != null)
                    {
                        // For any other failure after the name cell was created, one plain phrase
                        // cell built from GetTextFromHTMLScript is added in place of the HTML
                        // value; if the failure came before the name cell, nothing is added.
                        objPdfPTable.AddCell(new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(GetTextFromHTMLScript(Convert.ToString(objPropertyValue)))));
                    }
                }
                catch { }
                // Both log lines run whether or not a fallback cell was added; errors inside the
                // fallback itself are swallowed by the empty catch above.
                MessageClass.ObjLogger.Error("Methods->AppendHtmlValue :: ", exc);
                MessageClass.ObjLogger.Error("StackTrace :: " + exc.StackTrace);
            }
            finally
            {
                PropertyName = null;
                objPropertyValue = null;
                objPdfPCell = null;
                objPdfPCell1 = null;
                objSimpleHTMLlist = null;
            }
        }


        /// <summary>
        /// Method adds html value (if any) and property name to the html table.
        /// </summary>
        /// <param name="PropertyName">Property Name</param>
        /// <param name="objPropertyValue">Value.</param>
        /// <param name="objStringBuilder">reference to html table.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AppendPropertyNameAndValue(String PropertyName, object objPropertyValue, ref StringBuilder objStringBuilder)
        {
            try
            {
                // Null or empty values add no row.
                if (objPropertyValue != null && !string.IsNullOrEmpty(Convert.ToString(objPropertyValue.ToString())))
                {
                    string strPropertyValue = Convert.ToString(objPropertyValue.ToString());
                    objStringBuilder.Append("<tr>");
                    // Builds one row with the name in bold and the value as given; for example
                    // "Subject" and "Hi" give <tr><td><B>Subject</B></td><td>Hi</td></tr>. Neither
                    // part is encoded, so markup in the value stays markup.
                    strPropertyValue = "<td><B>" + PropertyName + "</B></td><td>" + strPropertyValue + "</td>";
                    objStringBuilder.Append(strPropertyValue);
                    objStringBuilder.Append("</tr>");
                }
            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error("Methods->AppendPropertyNameAndValue :: ", exc);
                MessageClass.ObjLogger.Error("StackTrace :: " + exc.StackTrace);
            }
            finally
            {
                PropertyName = null;
                objPropertyValue = null;
            }
        }

        /// <summary>
        /// Method creates folder for given number in given path.
        /// </summary>
        /// <param name="PathToCreateFolderIn">Thread folder path.</param>
        /// <param name="FolderName">folder name.</param>
        /// <param name="FolderCreated">Folder created or not flag.</param>
        /// <returns>string containing value of thread folder path</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string CreateFolder(string PathToCreateFolderIn, string FolderName, out bool FolderCreated)
        {
            String strFolderPath = null;
            // FolderCreated ends true whenever the folder exists on return, whether it was made
            // now or was already there; it stays false, with null returned, only when an exception
            // occurs.
            FolderCreated = false;
            try
            {
                // Path.Combine means a rooted FolderName replaces PathToCreateFolderIn entirely.
                string NewFolderName = Path.Combine(PathToCreateFolderIn, FolderName);
                if (!Directory.Exists(NewFolderName))
                {
                    Directory.CreateDirectory(NewFolderName);
                    strFolderPath = NewFolderName;
                    FolderCreated = true;
                }
                else
                {
                    strFolderPath = NewFolderName;
                    FolderCreated = true;
                }

                return strFolderPath;
            }
            catch (IOException ioEx)
            {
                // The low 16 bits of an HRESULT hold the Win32 error code; for example 0x80070070
                // masks to 0x70, which is 112. Codes 39 and 112 are the Win32 disk-full errors,
                // and they call raiseEvent instead of being logged.
                int hr = Marshal.GetHRForException(ioEx) & ((1 << 16) - 1);
                if (hr == 39 || hr == 112)
                {
                    raiseEvent();
                }
                else
                {
                    MessageClass.ObjLogger.Error("Methods->CreateFolder :: ", ioEx);
                }
            }
            catch (Exception objException)
            {
                MessageClass.ObjLogger.Error("Methods->CreateFolder :: ", objException);
                MessageClass.ObjLogger.Error("StackTrace :: " + objException.StackTrace);
            }
            finally
            {
                PathToCreateFolderIn = null;
                FolderName = null;
            }
            // Reached only after a caught exception, when strFolderPath is still null.
            return strFolderPath;
        }


        /// <summary>
        /// get the attachment bytes from appropiate object.
        /// supports normal attachment, attachment that has embeded email msg and attachments which are converted to msg but its not type msg.
        /// </summary>
        /// <param name="objAttachment">attachment to read.</param>
        /// <param name="TempStorageFolderPath">folder for temporary files.</param>
        /// <returns>attachment bytes.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal byte[] GetAttachmentBytes(Attachment objAttachment, string TempStorageFolderPath)
        {
            // Stays null when the embedded message is missing, is not a Mail, fails to convert, or
            // when any step throws.
            byte[] AttachmentBytes = null;
            object objMessage = null;
            Mail objMail = null;
            MailManipulator objMailManipulator = null;
            try
            {
                // A plain attachment's bytes come straight from AsArray; only embedded items go
                // through conversion.
                if (!objAttachment.IsEmbeded)
                {
                    AttachmentBytes = objAttachment.AsArray;
                }
                else
                {
                    objMessage = objAttachment.EmbeddedMessage;

                    if (objMessage != null)
                    {
                        // The runtime type is compared by full name ignoring case, so only an
                        // object of exactly the Mail type passes; a subclass of Mail is rejected
                        // and logged.
                        if (objMessage.GetType().ToString().ToLower() == typeof(Mail).ToString().ToLower())
                        {
                            objMail = (Mail)objMessage;
                            objMailManipulator = new MailManipulator();
                            string outputFilePath = string.Empty;
                            // A new GUID as the file name gives each conversion its own temporary
                            // file in the folder.
                            Guid objGuid = Guid.NewGuid();
                            if (!string.IsNullOrEmpty(objAttachment.Extension))
                            {
                                // Extension is appended right after the GUID, so it is expected to
                                // include its leading dot, as the ".eml" default does.
                                outputFilePath = TempStorageFolderPath + Path.DirectorySeparatorChar + objGuid + objAttachment.Extension;
                            }
                            else
                            {
                                outputFilePath = TempStorageFolderPath + Path.DirectorySeparatorChar + objGuid + ".eml";
                            }

                            bool b = false;
                            // The extension decides the format: a path ending exactly in ".msg" is
                            // written as MSG, and anything else, including ".MSG" or ".eml", as
                            // EML. Example: Extension ".msg" gives <temp>\<guid>.msg and
                            // convertEmailItemToMsg.
                            if (Path.GetExtension(outputFilePath) == ".msg")
                            {
                                b = objMailManipulator.convertEmailItemToMsg(ref objMail, outputFilePath, TempStorageFolderPath);
                            }
                            else
                            {
                                b = objMailManipulator.convertEmailItemToEml(ref objMail, outputFilePath, TempStorageFolderPath);
                            }

                            if (b)
                            {
                                // The bytes are read fully into memory before the temporary file
                                // is deleted; a failed DeleteFile is only logged and does not
                                // change the returned bytes.
                                AttachmentBytes = File.ReadAllBytes(outputFilePath);
                                DeleteFile(outputFilePath);
                            }
                        }
                        else
                        {
                            MessageClass.ObjLogger.Error("Methods->GetAttachmentBytes :: Attachment type is " + objMessage.GetType().ToString() + " which is not supported.");
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                MessageClass.ObjLogger.Error("Methods->GetAttachmentBytes :: ", objException);
                MessageClass.ObjLogger.Error("StackTrace :: " + objException.StackTrace);
            }
            finally
            {
                objMessage = null;
                objMail = null;
                objMailManipulator = null;
            }

            return AttachmentBytes;
        }


        /// <summary>
        /// Get attachment names.
        /// </summary>
        /// <param name="Attachments">list of attachments.</param>
        /// <returns>Attachment Names.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetAttachmentNames(ArrayList Attachments)
        {
            // Starts as null, so the result is null when the list is null or empty or when no
            // attachment has a file name.
            string attachmentNames = null;
            try
            {
                if (Attachments != null && Attachments.Count > 0)
                {
                    // foreach casts every element to Attachment; an element of another type throws
                    // into the catch.
                    foreach (Attachment item in Attachments)
                    {
                        if (item != null && !string.IsNullOrEmpty(item.FileName))
                        {
                            // Each name is prefixed with ", ", so the built string starts with a
                            // separator that the trims below remove.
                            attachmentNames = attachmentNames + ", " + item.FileName;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(attachmentNames))
                {
                    // Example: "a.pdf" and "b.doc" give ", a.pdf, b.doc"; trimming commas leaves "
                    // a.pdf, b.doc", and trimming spaces gives "a.pdf, b.doc".
                    attachmentNames = attachmentNames.Trim(new char[] { ',' });
                    attachmentNames = attachmentNames.Trim();
                }
            }
            catch (Exception objException)
            {
                MessageClass.ObjLogger.Error("Methods->GetAttachments :: ", objException);
                MessageClass.ObjLogger.Error("StackTrace :: " + objException.StackTrace);
            }
            finally
            {
                Attachments = null;
            }

            return attachmentNames;
        }


        /// <summary>
        /// Get string representation for appointment enumn.
        /// </summary>
        /// <param name="objAppointment">AppoinmentType</param>
        /// <returns>return string representation for AppoinmentType.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetAppointmentString(AppoinmentType objAppointment)
        {
            string retVal = null;
            try
            {
                // Five values are mapped to labels; any other value leaves retVal null.
                switch (objAppointment)
                {
                    case AppoinmentType.Appoinment:
                        {
                            retVal = "Appoinment";
                            break;
                        }
                    case AppoinmentType.Reminder:
                        {
                            retVal = "Reminder";
                            break;
                        }
                    case AppoinmentType.Anniversary:
                        {
                            retVal = "Anniversary";
                            break;
                        }
                    case AppoinmentType.AllDayEvent:
                        {
                            retVal = "All day event";
                            break;
                        }
                    case AppoinmentType.Meeting:
                        {
                            retVal = "Meeting";
                            break;
                        }
                }
            }
            catch (Exception objException)
            {
                MessageClass.ObjLogger.Error("Methods->GetAppointmentString :: ", objException);
                MessageClass.ObjLogger.Error("StackTrace :: " + objException.StackTrace);
            }

            return retVal;
        }

        /// <summary>
        /// Get string representation for Importance enumn.
        /// </summary>
        /// <param name="p_Importance">importance (HIgh,Normal,low)</param>
        /// <returns>return string representation of importance enumn.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetImportanceString(int p_Importance)
        {
            string retVal = null;
            try
            {
                // The number is matched through its decimal string: 0 gives "Low", 1 "Normal" and
                // 2 "High"; any other value, such as 3 or -1, returns null.
                switch (p_Importance.ToString())
                {
                    case "0":
                        {
                            retVal = "Low";
                            break;
                        }
                    case "1":
                        {
                            retVal = "Normal";
                            break;
                        }
                    case "2":
                        {
                            retVal = "High";
                            break;
                        }
                }
            }
            catch (Exception objException)
            {
                MessageClass.ObjLogger.Error("Methods->GetImportanceString :: ", objException);
                MessageClass.ObjLogger.Error("StackTrace :: " + objException.StackTrace);
            }

            return retVal;
        }

        /// <summary>
        /// Get the message class from object type.
        /// </summary>
        /// <param name="Type">lower case type name of the ipm object.</param>
        /// <returns>return the message class.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetIPMClassString(String Type)
        {
            // Matching is exact and case-sensitive, so callers must pass the lowercased full type
            // name; for example "torteza.sysmessagingitems.mail" maps to "MailItem", and note
            // items map to "StickyNoteItem". Unknown or null names fall to default and return
            // null.
            switch (Type)
            {
                case "torteza.sysmessagingitems.appointmentitem":
                    {
                        return "AppointmentItem";
                    }
                case "torteza.sysmessagingitems.contactitem":
                    {
                        return "ContactItem";
                    }
                case "torteza.sysmessagingitems.journalitem":
                    {
                        return "JournalItem";
                    }
                case "torteza.sysmessagingitems.mail":
                    {
                        return "MailItem";
                    }
                case "torteza.sysmessagingitems.noteitem":
                    {
                        return "StickyNoteItem";
                    }
                case "torteza.sysmessagingitems.taskitem":
                    {
                        return "TaskItem";
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// Method returns current directory (application path/location).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string getApplicationPath()
        {
            // If the lookup throws, this initial value, the method's own name, is returned instead
            // of a path.
            string location = "getApplicationPath";
            try
            {
                // The result is the folder holding the executing assembly, not the process's
                // working directory.
                location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
            catch (Exception objException)
            {
                MessageClass.ObjLogger.Error("Methods->getApplicationPath :: " + objException.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + objException.StackTrace);
            }
            return location;
        }

        /// <summary>
        /// Method for creating option string to append into command promot for pdf conversion.
        /// </summary>
        /// <param name="p_objStringParams">option string parameters.</param>
        /// <returns>option string to append into command promot for pdf conversion.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetOptionStringForPDFFormat(OptionStringParams p_objStringParams)
        {
            // Builds one space-separated option string for the conversion command; a null
            // p_objStringParams throws into the catch, and null is returned.
            string FunctionName = "GetOptionStringForPDFFormat";
            string OptionString = null;
            string ShowSender = null;
            string ShowReceiver = null;
            string ShowCc = null;
            string ShowDate = null;
            string ShowAttach = null;
            string ShowSubject = null;
            string ShowImages = null;
            string PageSize_PS = null;
            string PageOrientation = null;
            string Head = null;
            string Foot = null;
            string ShowRFCHeaders = null;
            string strL_M = string.Empty;
            string strR_M = string.Empty;
            string strT_M = string.Empty;
            string strB_M = string.Empty;
            bool _CreateHeader = false;
            bool _CreateFooter = false;
            try
            {
                // Each display flag becomes a switch that is always emitted, bare when on or with
                // ":off" when off; for example ShowSender false gives "-sender:off".
                if (!p_objStringParams.ShowSender)
                {
                    ShowSender = "-sender:off";
                }
                else
                {
                    ShowSender = "-sender";
                }
                if (!p_objStringParams.ShowReceiver)
                {
                    ShowReceiver = "-rcpt:off";
                }
                else
                {
                    ShowReceiver = "-rcpt";
                }
                if (!p_objStringParams.ShowCC)
                {
                    ShowCc = "-cc:off";
                }
                else
                {
                    ShowCc = "-cc";
                }

                if (!p_objStringParams.ShowDate)
                {
                    ShowDate = "-date:off";
                }
                else
                {
                    ShowDate = "-date";
                }

                if (!p_objStringParams.ShowAttachment)
                {
                    ShowAttach = "-attach:off";
                }
                else
                {
                    ShowAttach = "-attach";
                }

                if (!p_objStringParams.ShowSubject)
                {
                    ShowSubject = "-subject:off";
                }
                else
                {
                    ShowSubject = "-subject";
                }

                if (!p_objStringParams.ShowImages)
                {
                    ShowImages = "-images:off";
                }
                else
                {
                    ShowImages = "-images";
                }

                if (!p_objStringParams.ShowRfcHeaders)
                {
                    // RFC headers have no off form: the switch, with its own leading space,
                    // appears only when enabled.
                    ShowRFCHeaders = "";
                }
                else
                {
                    ShowRFCHeaders = " -rfcheaders";
                }

                // The header and footer switches come out as -Head:off and -Foot:off in every
                // call, whatever the parameters hold.
                if (!_CreateHeader)
                {
                    Head = "-Head:off";
                }
                else
                {
                    Head = "-Head:off";
                }

                if (!_CreateFooter)
                {
                    Foot = "-Foot:off";
                }
                else
                {
                    Foot = "-Foot:off";
                }

                // Orientation and page size fall back to Landscape and A4 when empty; given values
                // are passed through as they are.
                if (!string.IsNullOrEmpty(p_objStringParams.Page_Orientation))
                {
                    PageOrientation = " -po " + p_objStringParams.Page_Orientation;
                }
                else
                {
                    PageOrientation = " -po Landscape";
                }

                if (!string.IsNullOrEmpty(p_objStringParams.Page_Size))
                {
                    PageSize_PS = " -ps " + p_objStringParams.Page_Size;
                }
                else
                {
                    PageSize_PS = " -ps A4";
                }

                //Setting margins
                if (!string.IsNullOrEmpty(p_objStringParams.Top_Margin))
                {
                    // Margins have no default and are left out when empty; each one is emitted
                    // with its value as given, so Top_Margin "10" gives " -TM 10".
                    strT_M = " -TM " + p_objStringParams.Top_Margin;
                }
                if (!string.IsNullOrEmpty(p_objStringParams.Bottom_Margin))
                {
                    strB_M = " -BM " + p_objStringParams.Bottom_Margin;
                }
                if (!string.IsNullOrEmpty(p_objStringParams.Left_Margin))
                {
                    strL_M = " -LM " + p_objStringParams.Left_Margin;
                }
                if (!string.IsNullOrEmpty(p_objStringParams.Right_Margin))
                {
                    strR_M = " -RM " + p_objStringParams.Right_Margin;
                }

                // The final order is format, the seven display switches, " - msg", RFC headers,
                // margins in top, left, bottom, right order, then orientation, size, header and
                // footer. Example: format "pdf", all flags on except images and RFC headers, no
                // margins, and empty size and orientation give "pdf -sender -rcpt -cc -date
                // -attach -subject -images:off - msg -po Landscape -ps A4 -Head:off -Foot:off".
                OptionString = p_objStringParams.ConversionFormat + " " + ShowSender + " " + ShowReceiver + " " + ShowCc + " " + ShowDate + " " + ShowAttach + " " + ShowSubject + " " + ShowImages + " - msg" + ShowRFCHeaders + strT_M + strL_M + strB_M + strR_M + PageOrientation + PageSize_PS + " " + Head + " " + Foot;
            }
            catch (Exception objException)
            {
                MessageClass.ObjLogger.Error("Methods->" + FunctionName + " :: ", objException);
                MessageClass.ObjLogger.Error("StackTrace :: " + objException.StackTrace);
            }
            finally
            {
                ShowSender = null;
                ShowReceiver = null;
                ShowCc = null;
                ShowDate = null;
                ShowAttach = null;
                ShowSubject = null;
                ShowImages = null;
                Head = null;
                Foot = null;
                ShowRFCHeaders = null;
                PageSize_PS = null;
                PageOrientation = null;
                strL_M = null;
                strR_M = null;
                strT_M = null;
                strB_M = null;
            }

            return OptionString;
        }


        /// <summary>
        /// Deletes file at given path.
        /// </summary>
        /// <param name="FilePath">path of the file to delete.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool DeleteFile(string FilePath)
        {
            // Returns true when the file was deleted, did not exist, or the path was null or
            // empty. It returns false only when File.Delete throws, for example on a file in use
            // or a read-only file, and that error is logged.
            bool retVal = false;
            try
            {
                if (!string.IsNullOrEmpty(FilePath))
                {
                    if (File.Exists(FilePath))
                    {
                        File.Delete(FilePath);
                        retVal = true;
                    }
                    else
                    {
                        retVal = true;
                    }
                }
                else
                {
                    retVal = true;
                }
            }
            catch (Exception objException)
            {
                MessageClass.ObjLogger.Error("Methods->DeleteFile :: ", objException);
                MessageClass.ObjLogger.Error("StackTrace ::" + objException.StackTrace);
            }
            finally
            {
                FilePath = null;
            }

            return retVal;
        }

        /// <summary>
        /// Get the value of the given field of the object.
        /// </summary>
        /// <param name="objectToCheck">Object which contains the property.</param>
        /// <param name="PropertyName">Name of the property to serach.</param>
        /// <returns>returns the value of the property if property found else a null object.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal object GetFieldValue(object objectToCheck, String PropertyName)
        {
            object val = null;
            try
            {
                // Reads a public property, not a field, through reflection; a field of that name
                // is not found and yields null.
                Type T = objectToCheck.GetType();
                if (T.GetProperty(PropertyName) != null)
                {
                    // GetValue with no index arguments fails for indexed properties. Such
                    // failures, a null objectToCheck or PropertyName, and ambiguous matches are
                    // all caught and logged, and null is returned.
                    val = T.GetProperty(PropertyName).GetValue(objectToCheck, null);
                }
            }
            catch (Exception objException)
            {
                MessageClass.ObjLogger.Error("Methods->GetFieldValue :: ", objException);
                MessageClass.ObjLogger.Error("StackTrace ::" + objException.StackTrace);
            }

            return val;
        }

        /// <summary>
        /// Method returns the dictionary containing the property Details (File name, Display Name, Show In PDF flag).
        /// </summary>
        /// <param name="XmlFilePath">path of the encrypted xml file.</param>
        /// <returns>property details keyed by property name.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Dictionary<string, PropertyDetails> GetPropertyDetailsFromXMLFile(string XmlFilePath)
        {
            // The dictionary is created up front, so callers always get a non-null and possibly
            // empty result, even when the file is missing or cannot be decrypted.
            Dictionary<string, PropertyDetails> Properties = new Dictionary<string, PropertyDetails>();
            bool bShowInPDFbool = true;
            try
            {
                string strXMlFilePath = XmlFilePath;
                if (File.Exists(strXMlFilePath))
                {
                    // The file holds encrypted XML; FileProtection.DecryptXMLFile returns its
                    // text, and an empty result leaves the dictionary empty.
                    string strLoadXMl = new FileProtection().DecryptXMLFile(XmlFilePath);
                    if (!string.IsNullOrEmpty(strLoadXMl))
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        // With no resolver, external DTDs and entities referenced by the XML are
                        // not fetched while loading.
                        doc.XmlResolver = null;
                        doc.LoadXml(strLoadXMl);
                        // Every element named Property anywhere in the document is read, whatever
                        // its nesting.
                        System.Xml.XmlNodeList objXMLNodeList = doc.GetElementsByTagName("Property");
                        if (objXMLNodeList != null && objXMLNodeList.Count > 0)
                        {
                            foreach (System.Xml.XmlNode objXMLNode in objXMLNodeList)
                            {
                                try
                                {
                                    // A node is taken only when all three attributes named by
                                    // MessageClass are present; nodes missing any of them are
                                    // skipped without logging.
                                    if (objXMLNode.Attributes[MessageClass.Attribute_Name] != null && objXMLNode.Attributes[MessageClass.Attribute_DisplayName] != null && objXMLNode.Attributes[MessageClass.Attribute_ShowInPDF] != null)
                                    {
                                        PropertyDetails objPropertyDetails = new PropertyDetails();
                                        objPropertyDetails.Name = objXMLNode.Attributes[MessageClass.Attribute_Name].Value;
                                        objPropertyDetails.DisplayName = objXMLNode.Attributes[MessageClass.Attribute_DisplayName].Value;
                                        // bool.TryParse accepts only "true" or "false" in any
                                        // letter case, with surrounding whitespace allowed; other
                                        // text such as "yes" or "1" sets the flag to false, not to
                                        // the default true.
                                        bool.TryParse(objXMLNode.Attributes[MessageClass.Attribute_ShowInPDF].Value, out bShowInPDFbool);
                                        objPropertyDetails.ShowInPDF = bShowInPDFbool;
                                        // On duplicate names the first node wins, and later ones
                                        // are ignored.
                                        if (!Properties.ContainsKey(objXMLNode.Attributes[MessageClass.Attribute_Name].Value))
                                        {
                                            Properties.Add(objXMLNode.Attributes[MessageClass.Attribute_Name].Value, objPropertyDetails);
                                        }
                                        objPropertyDetails = null;
                                    }
                                }
                                catch (Exception)
                                {
                                    // A failure on one node is logged, and the loop continues with
                                    // the next node.
                                    MessageClass.ObjLogger.Error("Methods->GetPropertyDetailsFromXMLFile :: while reading property from xml file");
                                }
                            }
                        }
                    }
                }
                else
                {
                    MessageClass.ObjLogger.Error("Methods->GetPropertyDetailsFromXMLFile :: " + MessageClass.ErrMsg_UnableToFindXMLFile + " at location " + strXMlFilePath);
                }
            }
            catch (Exception excGetPropertyDetailsFromXMLFile)
            {
                MessageClass.ObjLogger.Error("Methods->GetPropertyDetailsFromXMLFile :: ", excGetPropertyDetailsFromXMLFile);
                MessageClass.ObjLogger.Error("StackTrace :: " + excGetPropertyDetailsFromXMLFile.StackTrace);
            }

            return Properties;
        }


        #endregion
    }
}
