/*
 * Helpers that turn a mail item's attachments into files on disk or into extra pages of the PDF
 * made from the message. Attachments are taken either from the item's own list or re-read from its
 * EML file through MailManipulator. They are named either by getAttchDestPath, which builds a name
 * from mail properties and adds "(n)" counters on clashes, or by an "ATTn" pattern.
 * appendAttachmentsToPDF writes convertible attachments to temp files, converts each through
 * ConvertToPDF and merges them after the message PDF, and AppendMIMEView does the same with a MIME
 * view. Every method catches and logs its own exceptions through MessageClass.ObjLogger, so
 * callers get null, false or an unchanged value instead of an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using log4net;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using CreateParams = TORTEZA.Writer.CreateParams;

namespace PDFWriter
{
    // <summary>
    // Contains all the common methods which are used by child classes.
    // </summary>
    internal partial class Methods
    {
        #region Methods
        
        /// <summary>
        /// Append MIME view to the PDF file.
        /// </summary>
        /// <param name="SourceFilePath"></param>
        /// <param name="objParams"></param>
        /// <param name="tempPDFPath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string AppendMIMEView(string SourceFilePath, CreateParams objParams, string tempPDFPath)
        {
            // Order matters: the message PDF goes first and the MIME view second, so the view
            // becomes the trailing pages of the merged file.
            System.Collections.Generic.List<string> FilesToBeMerged = new System.Collections.Generic.List<string>();
            string resultFilePath = null;
            
            try
			{
				// The MIME view always goes to the same fixed name in the temp folder, so a later
				// call using the same folder overwrites it; the file is removed again after
				// merging.
				string path_ = objParams.TempStorageFolderPath + System.IO.Path.DirectorySeparatorChar + "_MIME_View.pdf";
				
				ConvertMIMEToPDF(SourceFilePath, path_, objParams);
				
                // A GUID prefix keeps the merged output from clashing with the fixed-name view
                // file or with earlier merged results in the same temp folder.
                string _filePath = objParams.TempStorageFolderPath + System.IO.Path.DirectorySeparatorChar + System.Guid.NewGuid() + "_MIME_View.pdf";
                ConvertToPDF objConvertToPDF = new ConvertToPDF();

                FilesToBeMerged.Add(tempPDFPath);
                FilesToBeMerged.Add(path_);

                // resultFilePath is set only after Merge returns, so if the MIME conversion or the
                // merge throws, the outer handler logs it and the method returns null.
                objConvertToPDF.Merge(FilesToBeMerged, _filePath);
                resultFilePath = _filePath;

                // Both merge inputs are deleted, including the caller's tempPDFPath, so after a
                // successful call the caller must use the returned path instead of the old one.
                try
                {
					for (int i = 0; i < FilesToBeMerged.Count; i++)
					{
						// Each deletion has its own catch, so a locked or missing first file does
						// not stop the second from being removed.
						try  {  if (System.IO.File.Exists(FilesToBeMerged[i])) { System.IO.File.Delete(FilesToBeMerged[i]); } }  catch (Exception) { }

					}
                }
                catch { }
            }
            catch (System.Exception ex)
			{ MessageClass.ObjLogger.Error("Methods->AppendMIMEView :: ", ex);  MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace); }
            finally
            {
                FilesToBeMerged.Clear(); FilesToBeMerged = null;
            }

            // Null when any step before the assignment failed; otherwise the GUID-named merged
            // PDF.
            return resultFilePath;
        }
        
        /// <summary>
        /// This method takes a FilePath and checks whether the file already exists
        /// ,if exists - changes the name of the file, appends _1.
        /// </summary>
        /// <param name="DestinationFilePath"></param>
        /// <returns>New file path.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private string GetNewFilePathIfFileAlreadyExists(string DestinationFilePath, bool SaveAttachmentInNativeFormat)
        {
            // Stays null if any step throws; for example, a path with no directory separator makes
            // LastIndexOf return -1, and Substring(0, -1) then throws.
            string _filePath = null;

            try
			{
				string _elementOldpath = DestinationFilePath;
			    // GetNewFileName supplies the candidate name, which is then joined to the
			    // directory of the original path.
			    string _strFileName = GetNewFileName(_elementOldpath, SaveAttachmentInNativeFormat);
                // The directory is everything before the last separator; for "C:\\out\\a.pdf" it
                // is "C:\\out".
                _filePath = _elementOldpath.Substring(0, _elementOldpath.LastIndexOf(Path.DirectorySeparatorChar));
                _filePath = _filePath + Path.DirectorySeparatorChar + _strFileName;

				// When IsLongFilePath reports the new path as too long, the name is cut by exactly
				// the number of characters the new path added over the old one: an old path of 250
				// characters and a new one of 253 cuts 3 characters before the extension.
				if (IsLongFilePath(_filePath))
				{
					_strFileName = TrimNCharsInFileName(_strFileName, (_filePath.Length - _elementOldpath.Length));

					_filePath = _elementOldpath.Substring(0, _elementOldpath.LastIndexOf(Path.DirectorySeparatorChar));
					_filePath = _filePath + Path.DirectorySeparatorChar + _strFileName;

					// The shortened name goes through GetNewFileName again, so the final path also
					// carries a fresh name; it is joined to the original directory as before.
					_strFileName = GetNewFileName(_filePath, SaveAttachmentInNativeFormat);

					_filePath = _elementOldpath.Substring(0, _elementOldpath.LastIndexOf(Path.DirectorySeparatorChar));
					_filePath = _filePath + Path.DirectorySeparatorChar + _strFileName;
				}
			}
			catch (System.Exception ex)
			{ MessageClass.ObjLogger.Error("Methods->GetNewFilePathIfFileAlreadyExists :: ", ex);  MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace); }

            return _filePath;
        }

		/// <summary>
		/// This method will trim number of characters in FileName which passed in NumOfCharsToTrim
		/// </summary>
		/// <param name="FileName"></param>
		/// <param name="NumOfCharsToTrim"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string TrimNCharsInFileName(string FileName, int NumOfCharsToTrim)
		{
			// Null is returned for a null or empty name and whenever trimming throws.
			string fileName = null;

			try
			{
				if (!string.IsNullOrEmpty(FileName))
				{
					// The name must contain a dot: without one LastIndexOf gives -1, Substring
					// throws and null is returned after logging. The extension keeps its leading
					// dot.
					string fileExtension = FileName.Substring(FileName.LastIndexOf('.'));
					string fileNameTemp = FileName.Substring(0, FileName.LastIndexOf('.'));
					// Characters are cut from the end of the base name only, so "report.pdf"
					// trimmed by 2 becomes "repo.pdf"; a count larger than the base name makes
					// Substring throw, giving null.
					FileName = fileNameTemp.Substring(0, fileNameTemp.Length - NumOfCharsToTrim);
					fileName = FileName + fileExtension;
				}
			}
			catch (System.Exception ex)
			{ MessageClass.ObjLogger.Error("Methods -> TrimNCharsInFileName :: Error due to  " + ex.Message);  MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace); }
			return fileName;
		}
        
        /// <summary>
        /// This method saves all the attachments in native format from the e-mail message at 
        /// the specified destination file path.
        /// </summary>
		/// <param name="objParams">Contains Createparams.</param>
        /// <param name="EmlPath">Path of e-mail message.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void saveAttachInNativeFormat(CreateParams objParams, string EmlPath, string p_OutPdfPath)
        {
            ArrayList arlAttachments = null;
            TORTEZA.MessagingHelper.MailManipulator objMailManipulator = null;
            
            try
            {
                // Nothing is written unless the item's own attachment list is non-empty, even on
                // the EML branch, where the attachments actually saved are the ones read from the
                // file.
                if (objParams.objGenericMsgItem != null && objParams.objGenericMsgItem.Attachments != null
                    && objParams.objGenericMsgItem.Attachments.Count > 0)
                {
                    // Counter handed to getAttchDestPath; on the EML branch it is never raised,
                    // while on the item branch it is raised before each clash lookup.
                    int _iAttCount = 1;
                    string _emailFileNameWithoutExt = objParams.DestinationFileNameWithoutExtension;

                    // A trailing "EMAIL" and the spaces before it are stripped, so "Invoice EMAIL"
                    // becomes "Invoice".
                    if (!string.IsNullOrEmpty(_emailFileNameWithoutExt) && _emailFileNameWithoutExt.EndsWith("EMAIL"))
                    {
                        _emailFileNameWithoutExt = _emailFileNameWithoutExt.Substring(0, _emailFileNameWithoutExt.LastIndexOf("EMAIL", StringComparison.InvariantCulture));
                        _emailFileNameWithoutExt = _emailFileNameWithoutExt.TrimEnd(' ');
                    }

                    if (!string.IsNullOrEmpty(EmlPath) && System.IO.File.Exists(EmlPath))
                    {
                        objMailManipulator = new TORTEZA.MessagingHelper.MailManipulator();

                        // GetAttachmentFromEml will not assign attachments to the GenericItem, instead it
                        // resturns ArrayList object.
                        arlAttachments = objMailManipulator.GetAttachmentFromEml(EmlPath);

                        // Each attachment has its own try, so a failing attachment is logged and
                        // the loop moves on to the next one.
                        for (int index = 0; index < arlAttachments.Count; index++)
                        {
                            TORTEZA.SysMessagingItems.Attachment objAttachment = null;

                            try
                            {
                              objAttachment = (TORTEZA.SysMessagingItems.Attachment)arlAttachments[index];
                              if (objAttachment.AsArray != null)
                              {
                                  string _strAttName = objAttachment.FileName;
                                  
                                  // A name without any dot gets the attachment's Extension
                                  // appended exactly as stored.
                                  if (_strAttName.LastIndexOf('.') == -1)
                                    _strAttName = _strAttName + objAttachment.Extension;

                                  // Embedded messages are saved as .eml files unless already named
                                  // so; "Fw.msg" becomes "Fw.msg.eml".
                                  if (objAttachment.IsEmbeded && !_strAttName.EndsWith(".eml", StringComparison.OrdinalIgnoreCase))
                                      _strAttName = _strAttName + ".eml";

                                  // The convention name without a counter is tried first; only
                                  // when that file already exists is the "(n)" form built, which
                                  // searches upward from the counter for a free name.
                                  string _destinationAttPath = getAttchDestPath(objParams, _strAttName, false, _iAttCount);

                                  if (System.IO.File.Exists(_destinationAttPath))
									_destinationAttPath = getAttchDestPath(objParams, _strAttName, true, _iAttCount);

                                    // The bytes come from GetAttachmentBytes with the temp folder,
                                    // rather than directly from AsArray.
                                    byte[] AttachementAsArray = GetAttachmentBytes(objAttachment, objParams.TempStorageFolderPath);

                                  // FileMode.Create creates or truncates the file before the null
                                  // check, so a null byte result leaves an empty file at the
                                  // destination.
                                  using (FileStream fileStream = new FileStream(_destinationAttPath, FileMode.Create, FileAccess.Write, FileShare.None))
                                  if (AttachementAsArray != null)
                                  fileStream.Write(AttachementAsArray, 0, AttachementAsArray.Length);
                              }
                            }
                              catch (System.Exception ex)
                            {
                              MessageClass.ObjLogger.Error("Methods->saveAttachInNativeFormat :: ", ex);
                              MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
                            }
                            finally
                            {
                              if (objAttachment != null)
                                objAttachment = null;
                            }
                        }
                    }
                    else
                    {
                        // Without a readable EML file, the item's own attachment objects are
                        // written straight from AsArray.
                        if (objParams.objGenericMsgItem.Attachments.Count > 0)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment objAttachment in objParams.objGenericMsgItem.Attachments)
                            {
                              try
                              {
                                  if (objAttachment.AsArray != null)
                                  {
                                      string _strAttName = objAttachment.FileName;

                                      if (_strAttName.LastIndexOf('.') == -1)
                                          _strAttName = _strAttName + objAttachment.Extension;

                                      if (objAttachment.IsEmbeded && !_strAttName.EndsWith(".eml", StringComparison.OrdinalIgnoreCase))
                                        _strAttName = _strAttName + ".eml";

                                      string _destinationAttPath = getAttchDestPath(objParams, _strAttName, false, _iAttCount);

                                      // The counter is pre-incremented on a clash, so later
                                      // clashes in the same call start their "(n)" search from a
                                      // higher number.
                                      if (System.IO.File.Exists(_destinationAttPath))
                                          _destinationAttPath = getAttchDestPath(objParams, _strAttName, true, ++_iAttCount);

                                      using (FileStream fileStream = new FileStream(_destinationAttPath, FileMode.Create, FileAccess.Write, FileShare.None))
                                      if (objAttachment.AsArray != null)
                                        fileStream.Write(objAttachment.AsArray, 0, objAttachment.AsArray.Length);
                                  }
                              }
                              catch (System.Exception ex)
                              {
                                  MessageClass.ObjLogger.Error("Methods->saveAttachInNativeFormat :: ", ex);
                                  MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
                              }
                            }
                        }
                        else
                        {
                            // Copying the eml file into attachment folder if attachments don't exists (source is non-standard e-mail processing)
                            foreach (string file in System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(p_OutPdfPath)))
                            {
                                // Every other file in the output PDF's folder is copied into the
                                // destination folder under a convention name; the PDF itself is
                                // skipped by a case-insensitive path comparison.
                                if (!file.Equals(p_OutPdfPath, StringComparison.OrdinalIgnoreCase))
                                {
                                    string filePath = file;
                                    // The copied file's name is everything after the last
                                    // directory separator.
                                    string attFileName = file.Remove(0, file.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                    string destinationAttPath = getAttchDestPath(objParams, attFileName, false, _iAttCount);
                                    if (File.Exists(destinationAttPath))
                                        destinationAttPath = getAttchDestPath(objParams, attFileName, true, ++_iAttCount);

                                    // File.Copy does not overwrite, so an existing target throws;
                                    // that exception reaches the outer handler and ends the
                                    // copying loop.
                                    System.IO.File.Copy(filePath, destinationAttPath);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("PDFManager Class -> saveAttachInNativeFormat :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                // Free the resources.
                if (arlAttachments != null)
                    arlAttachments = null;
                
                if (objMailManipulator != null)
                    objMailManipulator = null;
            }
        }
        
        /// <summary>
        /// Builds the destination path of an attachment from the attachment naming convention.
        /// </summary>
        /// <param name="objParams"></param>
        /// <param name="p_AttFileName"></param>
        /// <param name="p_Exist"></param>
        /// <param name="p_Counter"></param>
        /// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private string getAttchDestPath(CreateParams objParams, string p_AttFileName, bool p_Exist, int p_Counter)
        {
            // Built up from the convention parts and then prefixed with the destination folder;
            // stays null when an exception occurs before that point.
            string _resultAttachPath = null;
            TORTEZA.SysMessagingItems.Mail objMail = null;
            string p_FileNameProperty = null;
			string p_FileNameType = null;
			string p_FileNameFormat = null;
            string _attFileExtension = null;
            string _attFileNameWithOutExtension = null;

            try
            {
                if (p_AttFileName != null)
                {
                    // The extension keeps its dot and is empty when the name has none; "a.b.txt"
                    // splits into "a.b" and ".txt".
                    _attFileExtension = p_AttFileName.LastIndexOf('.') == -1 ? "" : p_AttFileName.Remove(0, p_AttFileName.LastIndexOf('.'));
                    _attFileNameWithOutExtension = p_AttFileName.Substring(0, p_AttFileName.Length - _attFileExtension.Length);
                }

                // The cast throws when the item is not a Mail; the handler logs it and null is
                // returned.
                objMail = (TORTEZA.SysMessagingItems.Mail)objParams.objGenericMsgItem;

                if (objParams.AttachmentConventionObject != null && objParams.AttachmentConventionObject.AttachmentNamingConventionProperties.Count > 0)
                {
                    // Each convention entry adds one part, and the Delimiter goes between parts
                    // but not after the last one, so Subject then Attachments with "_" gives
                    // "Quote_report".
                    for (int i = 0; i < objParams.AttachmentConventionObject.AttachmentNamingConventionProperties.Count; i++)
					{
						NamingConvention obj;
						obj =
							(NamingConvention)
								objParams.AttachmentConventionObject.AttachmentNamingConventionProperties[i];

						// PropName and PType overwrite the running values only when non-null, so a
						// null carries the previous entry's value forward.
						if (obj.PropName != null)
						{
							p_FileNameProperty = obj.PropName;
						}
						if (obj.PType != null)
						{
							p_FileNameType = obj.PType.ToString();
						}
						// On the first entry, a null PType leaves p_FileNameType null, ToLower
						// then throws and null is returned. Comparison is case-insensitive through
						// ToLower.
						if (p_FileNameType.ToLower() == "property" && string.IsNullOrEmpty(obj.Format))
						{
							// The special name "Attachments" inserts the attachment's base name;
							// any other name inserts the mail property's value, and a missing
							// property yields null, whose ToString throws and aborts the method.
							if (p_FileNameProperty != "Attachments")
								_resultAttachPath = _resultAttachPath + getMailPropertyValue(objMail, p_FileNameProperty).ToString();
							else
                            _resultAttachPath = _resultAttachPath + _attFileNameWithOutExtension;
						}
						else if (p_FileNameType.ToLower() == "property" &&
								 !string.IsNullOrEmpty(obj.Format))
						{
							// With a Format, the property value is parsed by Convert.ToDateTime
							// under the current culture and rewritten with that format, so
							// "yyyyMMdd" yields eight digits; a value that does not parse throws
							// and null is returned.
							p_FileNameFormat = obj.Format;
							DateTime dt =
								Convert.ToDateTime(getMailPropertyValue(objMail, p_FileNameProperty).ToString());
							String tempDate = dt.ToString(p_FileNameFormat);

							_resultAttachPath = _resultAttachPath + tempDate;

						}

						// Entries whose type is not "property" add no text, but the delimiter
						// after them is still added.
						if (i != (objParams.AttachmentConventionObject.AttachmentNamingConventionProperties.Count - 1))
							_resultAttachPath = _resultAttachPath + objParams.AttachmentConventionObject.Delimiter;

					}
                }

				// The counter-free name is kept so that each retry appends one fresh "(n)" instead
				// of stacking them.
				string _resultAttachName = _resultAttachPath;
				// Counters are tried from p_Counter upward until no file with that cleaned name
				// plus extension exists in the destination folder; if "Quote(1).pdf" exists and
				// "Quote(2).pdf" does not, the name becomes "Quote(2)". The counter is a value
				// parameter, so the caller's count is unchanged.
				while (p_Exist)
				{
					_resultAttachPath = _resultAttachName + "(" + p_Counter + ")";
					if (System.IO.File.Exists(objParams.DestinationFolderPath + Path.DirectorySeparatorChar + RemoveInvalidCharsFromFileName(_resultAttachPath) + _attFileExtension))
						p_Counter++;
					else
						p_Exist = false;
				}

				_resultAttachPath = RemoveInvalidCharsFromFileName(_resultAttachPath);
                // The extension is added only when the name does not already contain it anywhere;
                // an empty extension is always "contained", so nothing is added for names without
                // one.
                if (_resultAttachPath != null && !_resultAttachPath.Contains(_attFileExtension))
					_resultAttachPath = objParams.DestinationFolderPath + Path.DirectorySeparatorChar + _resultAttachPath + _attFileExtension;
				else
				_resultAttachPath = objParams.DestinationFolderPath + Path.DirectorySeparatorChar + _resultAttachPath;
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->getAttchDestPath :: ", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                if (objMail != null)
                    objMail = null;
            }
            return _resultAttachPath;
        }
        
        /// <summary>
        /// Extracts the value and returns it to the caller.
        /// </summary>
        /// <param name="objMailProp"></param>
        /// <param name="p_PropName"></param>
        /// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private object getMailPropertyValue(TORTEZA.SysMessagingItems.Mail objMailProp, string p_PropName)
        {
            object PropValue = null;

            try
            {
                // Reflection finds a public instance property by exact name; a missing name gives
                // null, while a null name or a null mail throws, which is caught and also gives
                // null.
                System.Reflection.PropertyInfo PropInfo = objMailProp.GetType().GetProperty(p_PropName);

                if (PropInfo != null)
                    PropValue = PropInfo.GetValue(objMailProp, null);
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->getMailPropertyValue :: ", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            return PropValue;
        }
       
        /// <summary>
        /// Checks whether the files in f_lstAttch are properly saved or not.
        /// </summary>
        /// <param name="f_lstAttach">List of attachemts.</param>
        /// <returns>True if properly saved, false otherwise</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsAttachmentsExist(List<string> f_lstAttach)
        {
			// An empty list returns true because the loop never runs; a null list throws in
			// foreach and returns false.
			bool bResult = true;

            try
            {
                foreach (string sAttachmentPath in f_lstAttach)
                {
                    // The check stops at the first path that does not exist.
                    bResult = System.IO.File.Exists(sAttachmentPath);
                    if (!bResult)
                    {
                        bResult = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
			{
                bResult = false;
                MessageClass.ObjLogger.Error("Methods->IsAttachmentsExist :: ", ex);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
			return bResult;
        }
        
        /// <summary>
        /// Saves the attachments (native format) in the destination folder, named after the
        /// destination file name.
        /// </summary>
        /// <param name="objParams">CreateParams object. </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void saveAttachInNativeFormat(CreateParams objParams)
        {
            try
            {
                // Check whether the message item is null
                // or has no attachments.
                if (objParams.objGenericMsgItem != null &&
                    objParams.objGenericMsgItem.Attachments != null &&
                    objParams.objGenericMsgItem.Attachments.Count > 0)
                {
                    // Numbering starts at 1 and rises after every attachment and on every clash,
                    // so numbers are unique within one call but can skip values.
                    int iAttCount = 1;
                    string strEmailFileNameWithoutExt = objParams.DestinationFileNameWithoutExtension;
                    
                    // A trailing "EMAIL" and the spaces before it are removed, so "Invoice EMAIL"
                    // becomes "Invoice" and prefixes every attachment file.
                    if (!string.IsNullOrEmpty(strEmailFileNameWithoutExt) && strEmailFileNameWithoutExt.EndsWith("EMAIL"))
                    {
                        strEmailFileNameWithoutExt = strEmailFileNameWithoutExt.Substring(0, strEmailFileNameWithoutExt.LastIndexOf("EMAIL", StringComparison.InvariantCulture));
                        strEmailFileNameWithoutExt = strEmailFileNameWithoutExt.TrimEnd(' ');
                    }

                    // There is no per-attachment try here, so an exception on one attachment stops
                    // the remaining ones as well.
                    foreach (TORTEZA.SysMessagingItems.Attachment objAttachment in objParams.objGenericMsgItem.Attachments)
                    {
                        string strAttName = objAttachment.FileName;
                        if (strAttName.LastIndexOf('.') == -1)
                            strAttName = strAttName + objAttachment.Extension;
						
                        if (objAttachment.IsEmbeded && !strAttName.EndsWith(".eml", StringComparison.OrdinalIgnoreCase))
                          strAttName = strAttName + ".eml";
                      
                        // Invalid characters are removed and any directory part is dropped,
                        // leaving a bare file name.
                        string strAttFileName = Path.GetFileName(RemoveInvalidCharsFromFileName(strAttName));

                        // With folder "D:\\Out\\", base "Invoice", count 1 and "a.pdf" this gives
                        // "D:\\Out\\Invoice ATT1 a.pdf"; trimming trailing separators first leaves
                        // exactly one between folder and name.
                        string strDestinationPath = objParams.DestinationFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + strEmailFileNameWithoutExt + " ATT" + iAttCount + " " + strAttFileName;

                        // The number is raised until no file with that name exists, so existing
                        // files are never overwritten.
                        while (File.Exists(strDestinationPath))
                        {
                            strDestinationPath = objParams.DestinationFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + strEmailFileNameWithoutExt + " ATT" + ++iAttCount + " " + strAttFileName;
                        }

                        byte[] AttachementAsArray = GetAttachmentBytes(objAttachment, objParams.TempStorageFolderPath);

                        // A null byte result writes nothing, but the counter still advances below.
                        if (AttachementAsArray != null)
                        File.WriteAllBytes(strDestinationPath, AttachementAsArray);
                      
                        iAttCount++;
                    }
                }
          }
          catch (System.Exception ex)
          {
              MessageClass.ObjLogger.Error("PDFManager Class -> saveAttachInNativeFormat :: " + ex.Message);
              MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
          }
        }

        /// <summary>
        /// Appends attachments to the converted eml file.
        /// </summary>
		/// <param name="objParams">Contains CreateParams.</param>
        /// <param name="tempPDFPath">Path of pdf converted from Eml.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private void appendAttachmentsToPDF(CreateParams objParams, ref string tempPDFPath)
        {
            ConvertToPDF objConvertToPDF = null;
            TORTEZA.SysMessagingItems.GenericMessageItem MessageItem = null;
            // Converted PDFs in attachment order; only conversions that report success are added.
            System.Collections.ArrayList FilesToBeMerged = new System.Collections.ArrayList();
            string TempStorageFolderPath = string.Empty;
            bool CanBeMerged = false;
            // Temp file names are random non-negative integers drawn from this generator.
            Random R = new Random();
            System.Collections.ArrayList arlAttachment = null;
            TORTEZA.MessagingHelper.MailManipulator objMailManipulator = null;
            string EmlFilePath = null;

            try
            {
            MessageItem = objParams.objGenericMsgItem;

            // Nothing happens unless the item has attachments and the message PDF exists; all temp
            // files are created beside tempPDFPath.
            if (MessageItem != null && MessageItem.Attachments != null && MessageItem.Attachments.Count > 0 && !string.IsNullOrEmpty(tempPDFPath) && System.IO.File.Exists(tempPDFPath))
            {
                //get the temp folder path
                TempStorageFolderPath = System.IO.Path.GetDirectoryName(tempPDFPath);
                objConvertToPDF = new ConvertToPDF();


                // The item must be a Mail, or the cast throws and is logged; an empty EML path
                // returns early, leaving tempPDFPath unchanged while the finally block still runs.
                EmlFilePath = ((TORTEZA.SysMessagingItems.Mail)objParams.objGenericMsgItem).m_strEMLFilePath;
                //Return if EML File Path is null or empty.
                if (string.IsNullOrEmpty(EmlFilePath))
                    return;

                objMailManipulator = new TORTEZA.MessagingHelper.MailManipulator();

                // Get the attachments from the Eml
                arlAttachment = objMailManipulator.GetAttachmentFromEml(EmlFilePath);

                for (int index = 0; index < arlAttachment.Count; index++)
                {
                    try
                    {
                        TORTEZA.SysMessagingItems.Attachment objAttachment = null;
                        objAttachment = (TORTEZA.SysMessagingItems.Attachment)arlAttachment[index];

                        if (objAttachment.AsArray != null)
                        {
                            // When Extension is empty, the part of the file name from the last dot
                            // onward is used instead.
                            string extension = objAttachment.Extension;
                            
                            if (string.IsNullOrEmpty(extension))
                            {
                                if (!string.IsNullOrEmpty(objAttachment.FileName))
                                {
                                    if (objAttachment.FileName.LastIndexOf('.') != -1)
                                        extension = objAttachment.FileName.Substring(objAttachment.FileName.LastIndexOf('.'));
                                }
                            }
                            // The extension is lowercased and tested against the list of supported
                            // types; anything else is skipped without writing a temp file.
                            if (!string.IsNullOrEmpty(extension) && ".doc,.docx,.xls,.xlsx,.ppt,.pptx,.rtf,.txt,.log,.xml,.jpg,.jpeg,.tif,.gif,.bmp,.png,.wmf,.pdf".Contains(extension.ToLower()))
                            {
                               // Set as soon as any attachment has a listed type, even when its
                               // conversion later fails, so a merge is attempted with whatever did
                               // convert.
                               CanBeMerged = true;
                                // A random number is redrawn until no temp file with that number
                                // and extension exists.
                                int filenumber = R.Next();
                                string tempfilepath = string.Concat(TempStorageFolderPath, Path.DirectorySeparatorChar, filenumber, extension);

                                while (System.IO.File.Exists(tempfilepath))
                                {
                                    filenumber = R.Next();
                                    tempfilepath = string.Concat(TempStorageFolderPath, Path.DirectorySeparatorChar, filenumber, extension);
                                }
                                
                                System.IO.File.WriteAllBytes(tempfilepath, objAttachment.AsArray);

                                // The converted PDF shares the random number; for a PDF attachment
                                // this is the same path as the written temp file, which is merged
                                // as it is.
                                string tempPDFFilePath = string.Concat(TempStorageFolderPath, Path.DirectorySeparatorChar, filenumber, ".pdf");

                                switch (extension.ToLower())
                                {
                                    case ".doc":
                                    case ".docx":

                                        if (objConvertToPDF.ConvertWordToPDF(tempfilepath, tempPDFFilePath))
                                            FilesToBeMerged.Add(tempPDFFilePath);

                                        break;

                                    case ".xls":
                                    case ".xlsx":

                                        if (objConvertToPDF.ConvertExcelToPDF(tempfilepath, tempPDFFilePath))
                                            FilesToBeMerged.Add(tempPDFFilePath);

                                        break;

                                    case ".ppt":
                                    case ".pptx":

                                        if (objConvertToPDF.ConvertPPTtoPDF(tempfilepath, tempPDFFilePath))
                                            FilesToBeMerged.Add(tempPDFFilePath);

                                        break;

                                    case ".jpg":
                                    case ".jpeg":
                                    case ".tif":
                                    case ".gif":
                                    case ".bmp":
                                    case ".png":
                                    case ".wmf":

                                        if (objConvertToPDF.ConvertImageToPDF(tempfilepath, tempPDFFilePath))
                                            FilesToBeMerged.Add(tempPDFFilePath);

                                        break;

                                    // RTF is turned into plain text through a WinForms RichTextBox
                                    // and then converted as text, so formatting is lost; RTF that
                                    // fails to load leaves empty text and nothing is added.
                                    case ".rtf":

                                        string AttachmentText = string.Empty;
                                        RichTextBox objRichTextbox = null;

                                        try
                                        {
                                            objRichTextbox = new RichTextBox();
                                            objRichTextbox.Rtf = File.ReadAllText(tempfilepath);
                                            AttachmentText = objRichTextbox.Text;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        finally
                                        {
                                            objRichTextbox.Dispose();
                                            objRichTextbox = null;
                                        }
                                        if (!string.IsNullOrEmpty(AttachmentText))
                                        {
                                            if (objConvertToPDF.ConvertTextToPDF(AttachmentText, tempPDFFilePath))
                                                FilesToBeMerged.Add(tempPDFFilePath);
                                        }

                                        break;

                                    case ".txt":
                                    case ".log":
                                    case ".xml":

                                        // The whole file is read as text by File.ReadAllText and
                                        // laid out as a PDF.
                                        if (objConvertToPDF.ConvertTextToPDF(File.ReadAllText(tempfilepath), tempPDFFilePath))
                                            FilesToBeMerged.Add(tempPDFFilePath);

                                        break;

                                    case ".pdf":

                                        FilesToBeMerged.Add(tempPDFFilePath);

                                        break;
                                }

                                try
                                {
                                    // The raw temp file is removed for every type except PDF,
                                    // whose temp file is the one to be merged.
                                    if (".pdf" != extension.ToLower())
                            {
                                    System.IO.File.Delete(tempfilepath);
                            }
                                }
                                catch (Exception) { }
                            }
                        }

                        if (objAttachment != null)
                            objAttachment = null;
                    }
                    catch (Exception ex)
                    {
                        // A failure on one attachment is logged and the loop goes on to the next.
                        MessageClass.ObjLogger.Error("PDFManager Class -> appendAttachmentsToPDF :: " + ex.Message);
                    }


                }
                // The merge list holds only successful conversions; three listed attachments of
                // which two convert give an array of length 2.
                if (CanBeMerged)
                {
                    // merge files
                    string[] FilesPath_Merge = new string[FilesToBeMerged.Count];

                    for (int mindex = 0; mindex < FilesPath_Merge.Length; mindex++)
                        FilesPath_Merge[mindex] = FilesToBeMerged[mindex] as string;

                    // The merged output gets its own random name, redrawn until it does not
                    // collide with an existing file.
                    string appendPDFWithAttchmtFile = string.Concat(TempStorageFolderPath, Path.DirectorySeparatorChar, R.Next(), ".pdf");
                    while (System.IO.File.Exists(appendPDFWithAttchmtFile))
                        appendPDFWithAttchmtFile = string.Concat(TempStorageFolderPath, Path.DirectorySeparatorChar, R.Next(), ".pdf");

                    // MergePDFFiles receives the message PDF plus the converted attachments; the
                    // ref parameter is switched to the merged file only when it returns true,
                    // otherwise the caller keeps the original path.
                    bool SaveFileResult = objConvertToPDF.MergePDFFiles(tempPDFPath, FilesPath_Merge, appendPDFWithAttchmtFile, objParams);

                    if (SaveFileResult)
                        tempPDFPath = appendPDFWithAttchmtFile;
                }
            }
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("PDFManager Class -> appendAttachmentsToPDF :: " + ex.Message);
                MessageClass.ObjLogger.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally
            {
                //Free resources
                if (objConvertToPDF != null)
                    objConvertToPDF = null;

                if (MessageItem != null)
                    MessageItem = null;

                if (objMailManipulator != null)
                    objMailManipulator = null;

                if (arlAttachment != null)
                    arlAttachment = null;
            }
        }
        
        /// <summary>
        /// Returns the file name for the given file name by removing the file name.
        /// </summary>
        /// <param name="FilePath">File name with exension.</param>
        /// <returns>File name without extension.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetFileNameWithoutExtension(string FilePath)
        {
            // Null for a null or empty path, or when an exception occurs.
            string _resultFileName = null;
            try
            {
                if (!string.IsNullOrEmpty(FilePath))
                {
                    // Without a separator LastIndexOf gives -1, so the start index is 0 and the
                    // whole string is kept; "C:\\a\\b.c.txt" gives "b.c.txt", then "b.c".
                    _resultFileName = FilePath.Substring(FilePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                    if (_resultFileName.Contains("."))
                        _resultFileName = _resultFileName.Substring(0, _resultFileName.LastIndexOf('.'));
                }
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->GetFileNameWithoutExtension :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            return _resultFileName;
        }
        
        /// <summary>
        /// Raises a callback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void raiseEvent()
        {
            try
            {
                // The callback runs first when registered; Set on m_objAutoReset is called even
                // without a callback, but is skipped when the callback throws.
                if(driveFullInfoCallback != null)
                    driveFullInfoCallback();
                m_objAutoReset.Set();
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->raiseEvent :: " + ex.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
        }
        
        /// <summary>
        /// This method takes html string as parameter, constructs a valid html file and converts
        /// into PDF document using WebKit. The generated PDF document is stored in @ DestinationFolderPath with 
        /// @ DestinationFileName. 
        /// Note: User need not add pdf extension to destination file name.
        /// </summary>
        /// <param name="HTMLString"></param>
        /// <param name="DestinationFolderPath"></param>
        /// <param name="DestinationFileName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ConvertHtmlToPdf(string HTMLString, string DestinationFolderPath, string DestinationFileName, string TempStorageFolderPath)
        {
            bool bResult = false;
            StringReader sRdr = null;
            string HtmlFolder = null;

            try
            {
                // StringReader throws on a null HTML string, so that case is logged and false is
                // returned.
                sRdr = new StringReader(HTMLString);
                sRdr.ReadToEnd();

                // Create a folder where we are going to store the Temporary HTML files.
                bool bFolderCreated;
                // The helper reports through its out flag whether the temp HTML folder exists; on
                // failure nothing is written.
                HtmlFolder = CreateFolderForTempStoringHtmlFiles(TempStorageFolderPath, out bFolderCreated);

                // Checks whether HTML folder is succesfully created or not,
                // if not logs the message and returns false.
                if (!bFolderCreated)
                {
                    // The logged folder is the temp path with trailing separators trimmed,
                    // followed by the configured HTML folder name.
                    MessageClass.ObjLogger.Error("Methods->ConvertHtmlToPdf :: " + MessageClass.ErrMsg_UnableToCreateHtmlFolder
                        + "Html Folder Path: '" + TempStorageFolderPath.TrimEnd(Path.DirectorySeparatorChar) + MessageClass.TempHtmlFolderName + "'");
                    return bResult;
                }
                
                // Save HTML filestring as file of type .html in TempStorageFolderPath\Value in Config file.
                if (!SaveHtmlFormatToHtmlFile(HTMLString, HtmlFolder, DestinationFileName))
                {
                    // When the HTML cannot be saved, the method returns false before any
                    // conversion is attempted.
                    MessageClass.ObjLogger.Error("Methods->ConvertHtmlToPdf :: " + MessageClass.ErrMsg_UnableToSaveHtmlFormat_To_File
                        + "Html Folder Path: '" + HtmlFolder + "' DestinationFileName: '" + DestinationFileName + "'");
                    return bResult;
                }
                
                // Converts HTML file to PDF file.
                bResult = HtmlToPDF(HTMLString, HtmlFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + DestinationFileName + ".html", DestinationFolderPath, DestinationFileName);

                // The temp HTML file, named after DestinationFileName, is deleted whatever
                // HtmlToPDF returned; if the conversion throws, the file remains.
                DeleteFile(HtmlFolder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + DestinationFileName + ".html");
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->ConvertHtmlToPdf :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: ", ex);
            }
            finally
            {
                // Free resouces.
                if (sRdr != null)
                {
                    sRdr.Close();
                    sRdr = null;
                }
                HtmlFolder = null;
                // These assignments only clear the method's own parameter copies; the caller's
                // strings are not affected.
                DestinationFolderPath = null;
                DestinationFileName = null;
                TempStorageFolderPath = null;
            }
            // True only when HtmlToPDF reported success.
            return bResult;
        }

        /// <summary>
        /// Append Custom properties to a StringBuilder.
        /// </summary>
        /// <param name="CustomProperties"></param>
        /// <param name="sb"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AppendCustomProperties(Hashtable CustomProperties, ref StringBuilder sb)
        {
            string[] Keys = null;
            object objCustomPropsInKeys = null;

            try
            {
                // Get the Keys of the hashtable.
                if (CustomProperties != null && CustomProperties.Count > 0)
                {
                    // Keys are copied into a string array before the loop; a key that is not a
                    // string makes CopyTo throw, and the outer handler logs it with nothing
                    // appended. Order follows the Hashtable's enumeration, not insertion order.
                    Keys = new string[CustomProperties.Count];
                    CustomProperties.Keys.CopyTo(Keys, 0);
                    
                    for (int index = 0; index < Keys.Length; index++)
                    {
                        try
                        {
                            // Null values are skipped, and each property has its own try so a
                            // failing one is logged while the rest are still appended to the same
                            // builder.
                            objCustomPropsInKeys = CustomProperties[Keys[index]];

                            if (objCustomPropsInKeys != null)
                            {
                                // In case of ini file, if the property value is empty string
                                // then the property will be null, so ignore
                                AppendPropertyNameAndValue(Keys[index], objCustomPropsInKeys, ref sb);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            MessageClass.ObjLogger.Error("Methods->AppendCustomProperties :: while appending custom property", ex);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->AppendCustomProperties :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                //Free up the resourses.
                CustomProperties = null;
                // Clearing these locals only drops the method's references; the caller's hashtable
                // is untouched.
                Keys = null;
                objCustomPropsInKeys = null;
            }
        }

        #region Overloaded method.
        
        /// <summary>
        /// Append Custom properties to a PDFPTable.
        /// </summary>
        /// <param name="CustomProperties"></param>
        /// <param name="objPdfPTable"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AppendCustomProperties(Hashtable CustomProperties, ref PdfPTable objPdfPTable)
        {
            string[] Keys = null;
            object objCustomPropsInKeys = null;

            try
            {
                // Get the Keys of the hashtable.
                if (CustomProperties != null && CustomProperties.Count > 0)
                {
                    // As in the StringBuilder overload, keys must all be strings, or CopyTo throws
                    // and no rows are added.
                    Keys = new string[CustomProperties.Count];
                    CustomProperties.Keys.CopyTo(Keys, 0);

                    for (int index = 0; index < Keys.Length; index++)
                    {
                        try
                        {
                            // Each non-null value becomes a name and value entry in the table
                            // passed by reference; a failure on one key is logged and the others
                            // still go in.
                            objCustomPropsInKeys = CustomProperties[Keys[index]];

                            if (objCustomPropsInKeys != null)
                            {
                                // In case of ini file, if the property value is empty string
                                // then the property will be null, so ignore
                                AppendPropertyNameAndValue(ref objPdfPTable, Keys[index], objCustomPropsInKeys);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            MessageClass.ObjLogger.Error("Methods->AppendCustomProperties :: while appending custom property", ex);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageClass.ObjLogger.Error("Methods->AppendCustomProperties :: ", ex);
                MessageClass.ObjLogger.Error("StackTrace :: " + ex.StackTrace);
            }
            finally
            {
                //Free up the resourses.
                CustomProperties = null;
                Keys = null;
                objCustomPropsInKeys = null;
            }
        }

        #endregion Overloaded method. 
        #endregion
    }
}
