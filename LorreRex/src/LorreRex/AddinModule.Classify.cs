/*
 * Sends Word documents to an external inspector and applies or removes classification markings in
 * their headers and footers. InspectDocument writes a request file, waits for two signal files
 * from the inspector and returns the first line of the inspector's result file, or an empty
 * string. Classify turns a property value into settings, records them with SaveAttributeXml and
 * then either strips the markings left by the previous settings or embeds content controls and
 * watermarks section by section. Every Word COM object taken along the way is released with
 * Marshal.ReleaseComObject, inside loops and again in finally blocks. The two shutdown handlers
 * set mShuttingDown.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Word;
using LorreRex.ErrorHandling;
using System;
using System.Drawing;
using MSWord = Microsoft.Office.Interop.Word;
using System.Reflection;

namespace LorreRex
{
	/// <summary>
	///   Add-in Express add-in module
	/// </summary>
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
		/// <summary>
		/// Works as a file-based exchange with the inspector and always returns a string, empty
		/// unless a result file was read. It writes a request, polls for a first signal file, reads
		/// a timeout from that file, waits for a second signal file named with a "-2" suffix, and
		/// then reads the result. On every path the finally block deletes the per-call inspection
		/// directory, so the temporary copy, the signal files and the result file do not outlive
		/// the call.
		/// </summary>
		string InspectDocument(Microsoft.Office.Interop.Word.Document doc, string currentAttribute, Originator originator = Originator.Adhoc)
		{
			WriteLog(LogLevel.DEBUG, "InspectDocument: started");
			string inspectionResult = string.Empty;
            string inspectionDir = string.Empty;
			string requestFullName = string.Empty;
			string signalFileFullName = string.Empty;

			try
			{
				// The inspection directory sits under the add-in DLL directory and is named with a
				// prefix plus the current tick count. It holds the temporary document copy, the
				// result file and the signal files, and the finally block removes it recursively.
				inspectionDir = Path.Combine(mAddinDllDirectory, mInspectionDirPrefix + DateTime.Now.Ticks.ToString());
				Directory.CreateDirectory(inspectionDir);
				Directory.CreateDirectory(mRequestsDirectory);

				// resultFilePrefix is used twice: as the result file name inside the inspection
				// directory and as the request file name inside the requests directory.
				string resultFilePrefix = mParcelNamePrefix + DateTime.Now.Ticks.ToString();  // each request must have unique name
				string resultPath = Path.Combine(inspectionDir, resultFilePrefix);  // full name

				// another signal file will be created by WPGovCPB (caller)  
				// may be relative or full depends on inspector's settings!!!
				signalFileFullName = Path.Combine(inspectionDir, "signal" + DateTime.Now.Ticks.ToString());
				
				// each field is terminated by a null character
				string returnChar = "\0";
				
				// Строим содержимое запроса:
				string requestContents =  "wrd" + returnChar;
					   // The request fields in order are "wrd", an empty field, the result path,
					   // the first signal path, the attribute, the originator as its integer
					   // value, then two name fields, then the built-in properties. The inspector
					   // reads the fields by position, so inserting or reordering one shifts every
					   // field after it.
					   requestContents += returnChar;
					   requestContents += resultPath + returnChar;
					   requestContents += signalFileFullName + returnChar;
					   requestContents += currentAttribute + returnChar;						// "attribute" tag - to be compatible with HtmlGetter
					   requestContents += ((int)originator).ToString() + returnChar;
					    
					    // либо имя файла на диске - если сохранен
					    // либо псевдо-имя файла - если еще не является файлом :)
					    if (doc.Saved == false || doc.HasPassword || doc.FullName.StartsWith("https://"))
						{
							// файл на диск не сохранен - надо сохранить во временном месте
                            string tempFilePath = string.Empty;
                            // A name that already has an extension is kept, so "Report.docx" stays
                            // "Report.docx", while a name with none, such as "Document1", becomes
                            // "Document1.wd".
                            if (Path.HasExtension(doc.Name))
                            {
                                tempFilePath = Path.Combine(inspectionDir, doc.Name);
                            }
                            else
                            {
                                tempFilePath = Path.Combine(inspectionDir, doc.Name + ".wd");
                            }

							((System.Runtime.InteropServices.ComTypes.IPersistFile)doc).Save(tempFilePath, false);

							requestContents += tempFilePath + returnChar;
							requestContents += doc.FullName + returnChar;   // real name a URL (HTTPS://...)!
						}
					    else
					    {
					    	// Here the order is the saved file path and then an empty field, so in
					    	// both branches the first name field is a path to a file on disk.
					    	requestContents += doc.FullName + returnChar;  // real name
					    	requestContents += returnChar;   // empty temp name
					    }

					    // Built-In properties
                        WriteLog(LogLevel.DEBUG, "InspectDocument: Before GetBuiltinDocumentProperties");
					    // The property text is appended exactly as GetBuiltinDocumentProperties
					    // returns it, after the eight fields already built.
					    requestContents += GetBuiltinDocumentProperties(doc);
                        WriteLog(LogLevel.DEBUG, "InspectDocument: After GetBuiltinDocumentProperties");


				// создать файл запроса ТОЛЬКО ПО ГОТОВНОСТИ, после генерации временного файла!!!		    
			    requestFullName = Path.Combine(mRequestsDirectory, resultFilePrefix);
			    // The file is a 4-byte length followed by the UTF-16 request text, and the length
			    // counts itself. For example, "wrd\0" alone is 4 characters, so 8 bytes, and the
			    // prefix would hold 12. BitConverter writes the length in the machine's byte
			    // order.
			    using (FileStream fs = File.Create(requestFullName))
			    {
			    	Byte[] buff = Encoding.Unicode.GetBytes(requestContents);
			    	
			    	// Write buffer length in bytes:
			    	// int32 size = buff.Length + 4;  where 4 length of int32
			    	Byte[] len = BitConverter.GetBytes(4 + buff.Length);
			    	// The length prefix is written before the payload because the total size is
			    	// read from the start of the file.
			    	fs.Write(len, 0, len.Length);
			    	
			    	// Write buffer itself:
			    	fs.Write(buff, 0, buff.Length);
			    }
				
				// ждать ответ
				WriteLog(LogLevel.DEBUG, "InspectDocument: request sent");
				// The first signal is polled for at most 10 rounds of 500 ms, so about 5 seconds.
				// Because of the post-decrement, a signal found in the first round leaves the
				// counter at 9, and a signal never found leaves it at -1.
				int firstSignalTrss = 10;
				bool gotFirstSignal = false;
                while (firstSignalTrss-- > 0)
                {
					System.Threading.Thread.Sleep(500);  // инспектор иногда бывает медленный, особенно в Outlook - там намного больше переделов
					if (File.Exists(signalFileFullName)) {
						gotFirstSignal = true;
						break;
					}
				}
				// the timeout (in sec) for waiting of 2nd signal, 
				// may be get from signal file later
				int timeout = DefaultMaxWaitingTime;
                // A first signal means the inspector took the request. Without one, the request is
                // withdrawn and the method returns without inspection.
                if (gotFirstSignal)
                {
                    // Logs how many polling rounds were left when the first signal appeared.
                    WriteLog(LogLevel.DEBUG, $"InspectDocument: trs1 = {firstSignalTrss}");

                    //
					// possibly file is still created - wait a second
					//
                    System.Threading.Thread.Sleep(1000);
                    // Makes up to five attempts to read the timeout from the first four bytes of
                    // the first signal file. A file shorter than four bytes throws nothing, so the
                    // next attempt follows immediately without sleeping. If every attempt fails,
                    // the default timeout stays in use.
                    for (int i = 0; i< 5; i++)  // repeat 5 times
                    {
						try {
							// ReadAllBytes can fail while the inspector still holds the file open;
							// those failures reach the catch below and wait 500 ms before the next
							// attempt.
							Byte[] wd = File.ReadAllBytes(signalFileFullName);
							if (wd.Length >= 4) {
								// The timeout is the first four bytes of the signal file read as
								// an Int32 in the machine's byte order; any bytes after them are
								// ignored.
								timeout = BitConverter.ToInt32(wd, 0);
								break;
							}
						} catch(Exception e) {
							WriteLog(LogLevel.EXCEPTION, $"InspectDocument: ReadAllBytes{e.Message}");
							// An ArgumentOutOfRangeException stops the attempts at once. Every
							// other exception sleeps 500 ms and tries again.
							if (e is ArgumentOutOfRangeException) {
								break;// not really try - another file or deleted?
							}
							System.Threading.Thread.Sleep(500);
						}
					}
				} else {
					// no first signal => no need to wait for second one!
                    // release reqeust with no inspection
                    WriteLog(LogLevel.DEBUG, "InspectDocument: no first signal, releasing without inspection");
                    // Deletes the request so that the inspector does not pick it up later. A
                    // failed delete is ignored.
                    try
                    {
                        File.Delete(requestFullName);
                    }
                    catch
                    {
                    }
                    // Returns the still-empty result; the finally block below still runs and
                    // removes the inspection directory.
                    return inspectionResult;
                }
                

				// Stays false, which is treated the same as no second signal, when the wait task
				// throws.
				bool hasSignalFile = false;
                // Wait for second signal in separate thread to not lock finally
				try {
					// .Result blocks this thread until WaitFor2ndSignal returns. An exception
					// inside the task comes out wrapped in an AggregateException and is only
					// logged, so hasSignalFile keeps its false value.
					hasSignalFile = System.Threading.Tasks.Task.Run(() => WaitFor2ndSignal(signalFileFullName + "-2", timeout)).Result;
				} catch(Exception ex) {
					WriteLog(LogLevel.EXCEPTION, "InspectDocument-waitTask: " + ex.Message);
				}
                // The second signal only says the inspector finished; the result file may still be
                // missing, and that case returns an empty string.
                if (hasSignalFile)
                {
                    //
                    // Получить ответ!
                    //
                    if (File.Exists(resultPath))
                    {
                        // Logged once the result file exists; the read below can still fail.
                        WriteLog(LogLevel.DEBUG, "InspectDocument: got response");
                        // A failed read is logged and leaves the result empty.
                        try
                        {
                            // Only the first line of the result file becomes the return value. An
                            // empty file gives no lines and leaves the result empty.
                            string[] answerLines = File.ReadAllLines(resultPath);
							if (answerLines != null && answerLines.Length > 0) {
								// Any further lines in the result file are ignored.
								inspectionResult = answerLines[0];
							}
                        }
                        catch(Exception ex)
                        {
                            WriteLog(LogLevel.EXCEPTION, "InspectDocument: ReadAllLines" + ex.Message);
                        }
                    }
                    else  // resultPath doesn't exist (crashed on WPGovCPB side)
                    {
						// The second signal came but no result file was written, so the result
						// stays empty.
						WriteLog(LogLevel.DEBUG, "InspectDocument: no response!");
					}
				}
				else  // hasSignalFile is false => signal was caught, but 2nd file - no!
				{
					// no inspection - release a reqeust
					WriteLog(LogLevel.DEBUG, "InspectDocument: no second signal, releasing without inspection");
					// The request is withdrawn here as well, so that a late inspector does not
					// process it after the caller has given up.
					try
					{
						File.Delete(requestFullName);
					}
					catch
					{
					}
				}

				
            }
            catch (Exception ex)
            {
                // Any failure from directory creation through request writing ends up here and
                // yields an empty result.
                WriteLog(LogLevel.EXCEPTION, "InspectDocument: " + ex.Message);
            }
            finally
            {
				try {
					// The recursive delete swallows errors, so a file still open elsewhere can
					// leave the directory behind.
					Directory.Delete(inspectionDir, true);
				} catch {}

            }

			return inspectionResult;
		}

        /// <summary>
        /// Handler with an empty body; a content control deletion passes through it unchanged.
        /// </summary>
        private void Doc_ContentControlBeforeDelete(ContentControl OldContentControl, bool InUndoRedo)
        {
        }

        /// <summary>
        /// Removes the markings described by settingsPrev from every section. For XML formats it
        /// deletes content controls from the headers and footers. For other formats it deletes
        /// header and footer paragraphs that contain the previous header or footer text. In both
        /// cases it removes watermarks from the headers. A null document returns at once.
        /// </summary>
        private void UnclassifyDocument(Microsoft.Office.Interop.Word.Document doc, SettingsCurrent settingsPrev)
        {
            if (doc == null)
                return;

            Microsoft.Office.Interop.Word.Selection Selection = null;
            Microsoft.Office.Interop.Word.Range Range = null;
            Microsoft.Office.Interop.Word.Section Section = null;
            Microsoft.Office.Interop.Word.Sections Sections = null;
            Microsoft.Office.Interop.Word.HeadersFooters HeadersFooters = null;
            Microsoft.Office.Interop.Word.HeaderFooter HeaderFooter = null;
            Microsoft.Office.Interop.Word.HeadersFooters HeadersFootersFirstPage = null;
			Microsoft.Office.Interop.Word.HeaderFooter HeaderFooterFirstPage = null;

            try
            {
                Selection = WordApp.Selection;

                // If the cursor is inside a header or footer, it is first moved to a collapsed
                // range at the start of the document body, so the selection is not left inside a
                // story that is about to be edited.
                if ((bool)Selection.Information[WdInformation.wdInHeaderFooter])
                {
                    Range = doc.Range(0, 0);
                    Range.Select();
                }

                // Контент контрол - только для 14 и 15 - то-есть doc and docx
                bool isDocX = (doc.SaveFormat == (int)WdSaveFormat.wdFormatXMLDocument ||
                                    doc.SaveFormat == (int)WdSaveFormat.wdFormatXMLDocumentMacroEnabled);

                // isDocX holds only for .docx and .docm save formats; every other format takes the
                // text-deletion path.
                Sections = doc.Sections;
                for (int si = 1; si <= Sections.Count; si++)
                {
                    Section = Sections[si];
                    HeadersFooters = Section.Headers;
                    // Despite its name, this collection holds the section's footers, not its
                    // first-page headers.
                    HeadersFootersFirstPage = Section.Footers;

                    // Word's header and footer indexes 1 to 3 are primary, first page and even
                    // pages, so every variant in the section is visited.
                    for (int i = 1; i <= 3; i++)
                    {
                        HeaderFooter = HeadersFooters[(MSWord.WdHeaderFooterIndex)i];
                        if (isDocX)
                        {
                            // remove header content control
                            DeleteContentControl(HeaderFooter);
                        }
                        else
                        {
                            // The previous header text selects which paragraphs are deleted; an
                            // empty text leaves the header unchanged.
                            DeleteTextFromHeaderFooter(HeaderFooter, settingsPrev.headerText);
                        }

                        // remove watermark
                        DeleteWatermark(HeaderFooter, settingsPrev);

                        // Same index in the footers collection, so each round of the loop handles
                        // one header and its matching footer.
                        HeaderFooterFirstPage = HeadersFootersFirstPage[(MSWord.WdHeaderFooterIndex)i];

                        // remove footer content control
                        if (isDocX)
                        {
                            DeleteContentControl(HeaderFooterFirstPage);
                        }
                        else
                        {
                            // The footer uses the previous footer text, not the header text.
                            DeleteTextFromHeaderFooter(HeaderFooterFirstPage, settingsPrev.footerText);
                        }

                        // Each object is released and set to null as soon as it is done with, so
                        // the finally block never releases it a second time.
                        Marshal.ReleaseComObject(HeaderFooter);
                        HeaderFooter = null;

                        Marshal.ReleaseComObject(HeaderFooterFirstPage);
                        HeaderFooterFirstPage = null;
                    }
                    // Released per section, because new collection wrappers are fetched for each
                    // section.
                    Marshal.ReleaseComObject(HeadersFooters);
                    HeadersFooters = null;

                    Marshal.ReleaseComObject(HeadersFootersFirstPage);
                    HeadersFootersFirstPage = null;

                    Marshal.ReleaseComObject(Section);
                    Section = null;
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop early; sections after the failing one keep their
                // markings, and the finally block releases whatever is still held.
                WriteLog(LogLevel.EXCEPTION, "Unclassify: " + e.Message);
            }
            finally
            {
                if (Range != null)
                    Marshal.ReleaseComObject(Range);
                if (Selection != null)
                    Marshal.ReleaseComObject(Selection);
                if (HeaderFooter != null)
                    Marshal.ReleaseComObject(HeaderFooter);
                if (HeadersFooters != null)
                    Marshal.ReleaseComObject(HeadersFooters);
                if (HeaderFooterFirstPage != null)
                    Marshal.ReleaseComObject(HeaderFooterFirstPage);
                if (HeadersFootersFirstPage != null)
                    Marshal.ReleaseComObject(HeadersFootersFirstPage);
                if (Section != null)
                    Marshal.ReleaseComObject(Section);
                if (Sections != null)
                    Marshal.ReleaseComObject(Sections);
            }
        }
        // hardcoded in WPGovCPB!!!
        void Classify(Microsoft.Office.Interop.Word.Document doc, string propertyValue, Originator origin)
        {
            // A null document or an unsupported format leaves the document untouched.
            if (doc == null)
                return;

			if (!IsSupportedFormat(doc))
				return;

			bool tempDoc = false;
			// tempDoc is true only for the binary Word 97–2003 format and is passed to
			// GetNewSettings.
			if (doc.SaveFormat == (int)MSWord.WdSaveFormat.wdFormatDocument) {
				tempDoc = true;
			}
			string justification = null;
			
            // GetNewSettings also returns the justification text through its out parameter, which
            // is then passed to SaveAttributeXml.
            Settings settings = GetNewSettings(propertyValue, out justification, origin, tempDoc);

			// was saved BEFORE classification processee to show pane(corr to curr doc)
            SettingsCurrent settingsPrev = SaveAttributeXml(doc, settings, justification);

            // SaveAttributeXml has already run and returned the settings in force before this
            // call, and those settings tell the removal code what to strip. With type NONE the
            // markings are removed only when the previous settings were not limited; otherwise the
            // method returns without changes.
            if (settings.type == CLASSIFICATION_TYPE.NONE)
            {
                if (!settingsPrev.limited)  // проверка на то, были ли limited ранее
                {
                    UnclassifyDocument(doc, settingsPrev);
                    return;
                }
            }
            else
            {
                // Every type other than NONE replaces the markings, using settingsPrev to find the
                // old watermarks.
                ClassifyDocument(doc, settingsPrev, settings);
            }
        }

        /// <summary>
        /// Deletes all existing header watermarks first, then goes through every section and every
        /// header and footer index, deleting and embedding content controls and watermarks
        /// according to settings.type. Only a header or footer that is not linked to the previous
        /// section receives new content.
        /// </summary>
        void ClassifyDocument(Microsoft.Office.Interop.Word.Document doc, SettingsCurrent settingsPrev, Settings settings)
        {
            Microsoft.Office.Interop.Word.Selection Selection = null;
            Microsoft.Office.Interop.Word.Range Range = null;
            Microsoft.Office.Interop.Word.Section Section = null;
            Microsoft.Office.Interop.Word.Sections Sections = null;
            Microsoft.Office.Interop.Word.HeadersFooters HeadersFootersEven = null;
            Microsoft.Office.Interop.Word.HeaderFooter HeaderFooterEven = null;
            Microsoft.Office.Interop.Word.HeadersFooters HeadersFootersPrim = null;
            Microsoft.Office.Interop.Word.HeaderFooter HeaderFooterPrim = null;

            try
            {
                Selection = WordApp.Selection;

                // As in UnclassifyDocument, the selection is moved out of any header or footer
                // before those stories are changed.
                if ((bool)Selection.Information[WdInformation.wdInHeaderFooter])
                {
					Range = doc.Range(0, 0);
                    Range.Select();
                }

				// If any old watermark could not be deleted, the method returns before embedding
				// anything, so no new marking is added on top of an old one.
				if (!DeleteWatermarks(doc, settingsPrev))
					return;

                Sections = doc.Sections;
                for (int si = 1; si <= Sections.Count; si++)
                {
                    Section = Sections[si];
                    // Despite the names, HeadersFootersEven holds the section's headers and
                    // HeadersFootersPrim holds its footers.
                    HeadersFootersEven = Section.Headers;
                    HeadersFootersPrim = Section.Footers;

#region DEFINITION
                    // Indexes 1 to 3 are primary, first page and even pages, so each variant is
                    // marked separately.
                    for (int i = 1; i <= 3; i++)
                    {
                        HeaderFooterEven = HeadersFootersEven[(MSWord.WdHeaderFooterIndex)i];
                        HeaderFooterPrim = HeadersFootersPrim[(MSWord.WdHeaderFooterIndex)i];

                        // Content controls go into the header, the footer or both according to the
                        // type, and the unused side's control is deleted. Watermarks always go
                        // into the header. A type with no case here, such as NONE, changes
                        // nothing.
                        switch (settings.type)
                        {
                            case CLASSIFICATION_TYPE.Header:
                                // удалить footer contentcontrol
                                DeleteContentControl(HeaderFooterPrim);
                                // A linked header shows the previous section's header, so it gets
                                // no content of its own.
                                if (!HeaderFooterEven.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedContentControl(HeaderFooterEven, settings, si);
                                }
                                break;
                            // The content control and the watermark are both placed only in an
                            // unlinked header.
                            case CLASSIFICATION_TYPE.HeaderAndWatermark:
                                // удалить footer contentcontrol
                                DeleteContentControl(HeaderFooterPrim);
                                if (!HeaderFooterEven.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedContentControl(HeaderFooterEven, settings, si);
                                    EmbedWatermark(HeaderFooterEven, settings, si);
                                }
                                break;
                            // In this case the header control is deleted and the control goes into
                            // the footer.
                            case CLASSIFICATION_TYPE.Footer:
                                // удалить header contentcontrol
                                DeleteContentControl(HeaderFooterEven);

                                // As with headers, a linked footer takes its content from the
                                // previous section.
                                if (!HeaderFooterPrim.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedContentControl(HeaderFooterPrim, settings, si);
                                }
                                break;
                            // The control goes into the footer, but the watermark still goes into
                            // the header.
                            case CLASSIFICATION_TYPE.FooterAndWatermark:
                                // удалить header contentcontrol 
                                DeleteContentControl(HeaderFooterEven);
                                if (!HeaderFooterPrim.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedContentControl(HeaderFooterPrim, settings, si);
                                }
                                // Checked separately from the footer, because the header and
                                // footer can differ in whether they are linked.
                                if (!HeaderFooterEven.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedWatermark(HeaderFooterEven, settings, si);
                                }
                                break;
                            // Both controls are deleted; only the watermark is added.
                            case CLASSIFICATION_TYPE.Watermark:
                                // удалить header и footer contentcontrol
                                DeleteContentControl(HeaderFooterEven);
                                DeleteContentControl(HeaderFooterPrim);

                                // The watermark goes into the header only when it is unlinked.
                                if (!HeaderFooterEven.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedWatermark(HeaderFooterEven, settings, si);
                                }
                                break;
                            // No controls are deleted in this case; each unlinked header and
                            // footer receives one.
                            case CLASSIFICATION_TYPE.HeaderAndFooter:
                                if (!HeaderFooterEven.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedContentControl(HeaderFooterEven, settings, si);
                                }
                                if (!HeaderFooterPrim.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedContentControl(HeaderFooterPrim, settings, si);
                                }
                                break;
                            // This case adds both controls and adds the watermark to the header.
                            case CLASSIFICATION_TYPE.HeaderFooterAndWatermark:
                                if (!HeaderFooterEven.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedContentControl(HeaderFooterEven, settings, si);
                                    EmbedWatermark(HeaderFooterEven, settings, si);

                                }
                                if (!HeaderFooterPrim.LinkToPrevious)
                                {
                                    // добавим свои
                                    EmbedContentControl(HeaderFooterPrim, settings, si);
                                }
                                break;
                        }
                        // Released per index so the next loop round starts with fresh wrappers.
                        Marshal.ReleaseComObject(HeaderFooterEven);
                        HeaderFooterEven = null;

                        Marshal.ReleaseComObject(HeaderFooterPrim);
                        HeaderFooterPrim = null;
                    }
                    Marshal.ReleaseComObject(HeadersFootersEven);
                    HeadersFootersEven = null;

                    Marshal.ReleaseComObject(HeadersFootersPrim);
                    HeadersFootersPrim = null;

                    Marshal.ReleaseComObject(Section);
                    Section = null;
                }
#endregion
            }

            catch (Exception e)
            {
                // An exception leaves the sections handled so far already marked and the rest
                // unchanged.
                WriteLog(LogLevel.EXCEPTION, "ClassifyDocument: " + e.Message);
            }
            finally
            {
                if (Range != null)
                    Marshal.ReleaseComObject(Range);
                if (Selection != null)
                    Marshal.ReleaseComObject(Selection);
                if (HeaderFooterEven != null)
                    Marshal.ReleaseComObject(HeaderFooterEven);
                if (HeadersFootersEven != null)
                    Marshal.ReleaseComObject(HeadersFootersEven);
                if (HeaderFooterPrim != null)
                    Marshal.ReleaseComObject(HeaderFooterPrim);
                if (HeadersFootersPrim != null)
                	Marshal.ReleaseComObject(HeadersFootersPrim);
                if (Section != null)
                    Marshal.ReleaseComObject(Section);
                if (Sections != null)
                    Marshal.ReleaseComObject(Sections);
            }
        }

        /// <summary>
        /// Deletes every paragraph of the header or footer whose text contains textToDelete as a
        /// substring. Any error is swallowed, so the method never throws.
        /// </summary>
        void DeleteTextFromHeaderFooter(Microsoft.Office.Interop.Word.HeaderFooter header_footer, string textToDelete)
        {
            // An empty search text would match every paragraph, so the method returns at once.
            if(textToDelete.Length == 0)
                return;

            Microsoft.Office.Interop.Word.Range HeaderRange = null;
            Microsoft.Office.Interop.Word.Range Range = null;
            Microsoft.Office.Interop.Word.ContentControl contentControl = null;
            Microsoft.Office.Interop.Word.ContentControls CCs = null;
            Microsoft.Office.Interop.Word.Paragraphs paragraphs = null;
            Microsoft.Office.Interop.Word.Paragraph paragraph = null;
            Microsoft.Office.Interop.Word.Range rge = null;
            Microsoft.Office.Interop.Word.ParagraphFormat pf = null;

            try
            {
                HeaderRange = header_footer.Range;
                    
                paragraphs = HeaderRange.Paragraphs;
                for (int pari = 1; pari <= paragraphs.Count; pari++)
                {
                    paragraph = paragraphs[pari];
                    rge = paragraph.Range;

                    // A match anywhere in the paragraph deletes the whole paragraph, including any
                    // other text it holds.
                    if (rge.Text.IndexOf(textToDelete) != -1) 
                    {
                        rge.Delete();
                    }

                    Marshal.ReleaseComObject(rge);
                    rge = null;
                    Marshal.ReleaseComObject(paragraph);
                    paragraph = null;
                }
                Marshal.ReleaseComObject(paragraphs);
                paragraphs = null;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (rge != null)
                    Marshal.ReleaseComObject(rge);
                if (pf != null)
                    Marshal.ReleaseComObject(pf);
                if (paragraph != null)
                    Marshal.ReleaseComObject(paragraph);
                if (paragraphs != null)
                    Marshal.ReleaseComObject(paragraphs);
                if (Range != null)
                    Marshal.ReleaseComObject(Range);
                if (contentControl != null)
                    Marshal.ReleaseComObject(contentControl);
                if (CCs != null)
                    Marshal.ReleaseComObject(CCs);
                if (HeaderRange != null)
                    Marshal.ReleaseComObject(HeaderRange);
            }
        }
        /// <summary>
        /// Adds a picture or text watermark, centred on the page behind the text, to one header.
        /// First it makes sure the header's first paragraph is a plain paragraph outside a table,
        /// and puts a leading space before a content control there.
        /// </summary>
        void EmbedWatermark(Microsoft.Office.Interop.Word.HeaderFooter header, Settings settings, int sectionNumber)
        {
            Microsoft.Office.Interop.Word.Shapes shapes = null;
            Microsoft.Office.Interop.Word.Shape shape = null;
            Microsoft.Office.Interop.Word.Range HeaderRange = null;
            Microsoft.Office.Interop.Word.Paragraphs paragraphs = null;
            Microsoft.Office.Interop.Word.Paragraph paragraph = null;
            Microsoft.Office.Interop.Word.Range rge = null;
            Microsoft.Office.Interop.Word.Tables tables = null;
            Microsoft.Office.Interop.Word.Table table = null;
            Microsoft.Office.Interop.Word.Rows rows = null;
            Microsoft.Office.Interop.Word.Row row = null;
            Microsoft.Office.Interop.Word.ContentControls CCs = null;

            try
            {
                Random Rnd = new Random();
                // A linked header gets no watermark. In sections after the first, the even-page
                // and first-page headers get one only if they exist. The primary header always
                // gets one, and in section 1 all three variants do, whether or not they exist.
                bool IsPresent = true;  // in other case no watermark iin left to pr empty headers and footers
                if (!header.LinkToPrevious)
                {
                    if (sectionNumber != 1)
                    {
                        if (header.Index == Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterEvenPages)
                        {
                            if (!header.Exists)
                                IsPresent = false;
                        }
                        else if (header.Index == Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage)
                        {
                            if (!header.Exists)
                                IsPresent = false;
                        }
                    }
                }
                else
                {
                    IsPresent = false;
                }

                if (IsPresent)
                {
                    HeaderRange = header.Range;
                    if (IsPresent)
                    {
                        paragraphs = HeaderRange.Paragraphs;
                        paragraph = paragraphs.First;
                        rge = paragraph.Range;
                        // When the first header paragraph is inside a table, a copy of row 1 is
                        // added above it, the table is split before row 2 and the upper part is
                        // deleted. The table whose first row was the header's first paragraph then
                        // no longer starts the header, and the new first paragraph is formatted
                        // below.
                        if ((bool)rge.Information[WdInformation.wdWithInTable])
                        {
                            Marshal.ReleaseComObject(rge);
                            rge = null;

							Marshal.ReleaseComObject(paragraph);
							paragraph = null;
							
							tables = HeaderRange.Tables;
							table = tables[1];
							rows = table.Rows;
							row = rows[1];
							rows.Add(row);
							table.Split(2);
							
							// delete the table whatever its caption is
							table.Delete();

							paragraph = paragraphs[1];
							// Single spacing, no space before or after and a 2-point font make
							// that first paragraph as short as possible.
							paragraph.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
							paragraph.SpaceAfter = 0;
							paragraph.SpaceBefore = 0;
							
							rge = paragraph.Range;
							// shrink font size to make watermark position better
							MSWord.Font font = rge.Font;
							font.Size = 2;
							Marshal.ReleaseComObject(font);
							
							Marshal.ReleaseComObject(row);
							row = null;
							Marshal.ReleaseComObject(rows);
							rows = null;
							Marshal.ReleaseComObject(table);
							table = null;
							Marshal.ReleaseComObject(tables);
							tables = null;
						}
						Marshal.ReleaseComObject(rge);
						rge = null;
						Marshal.ReleaseComObject(paragraph);
						paragraph = null;

						paragraph = paragraphs.First;
						rge = paragraph.Range;
						
						// insert additional space - to move CC to the right
						CCs = rge.ContentControls;
						// The space is added only when the first paragraph holds a content control
						// and its text does not already start with a space, so repeated calls do
						// not stack spaces.
						if(CCs.Count > 0) {
							if(rge.Text[0] != ' ') {
								// insert - not append to prevent some
								// parsers to narrow the text to the watermark
								rge.InsertBefore(" ");
							}
						}
						
						Marshal.ReleaseComObject(CCs);
						CCs = null;
						Marshal.ReleaseComObject(rge);
						rge = null;
						Marshal.ReleaseComObject(paragraph);
						paragraph = null;
						Marshal.ReleaseComObject(paragraphs);
						paragraphs = null;
						Marshal.ReleaseComObject(HeaderRange);
						HeaderRange = null;

                        // The range objects are released before the shapes are added; only the
                        // header's Shapes collection is needed from here on.
                        shapes = header.Shapes;

                        if (settings.watermark.image)
                        {
                            // Missing.Value leaves the position and anchor arguments of AddPicture
                            // at their defaults.
                            object omit = System.Reflection.Missing.Value;

                            string fullImageName = Path.Combine(mWmImageDir, settings.watermark.imageFile);

                            // The picture is embedded in the document rather than linked to the
                            // file, and is taken from the watermark image directory.
                            shape = shapes.AddPicture(fullImageName, false, true, omit, omit, omit, omit, omit);
                            // A shared prefix plus a random number gives each watermark shape its
                            // own name.
                            shape.Name = mAttributeInternal + Rnd.Next().ToString();
                            shape.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
                            shape.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
                            // -999995 is Word's centre constant, so with page-relative positioning
                            // the shape is centred horizontally and vertically on the page.
                            shape.Left = -999995.0f;
                            shape.Top = -999995.0f;
                            shape.WrapFormat.Type = WdWrapType.wdWrapBehind;
                            // Unlocking the aspect ratio lets the configured width and height both
                            // apply, even if they stretch the image.
                            shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
							shape.Width = settings.watermark.imageWidth;
							shape.Height = settings.watermark.imageHeight;
							
                        }
                        else
                        {
                            // A WordArt text effect is created at position 0,0 with the configured
                            // font and style, then moved to the page centre below.
                            shape = shapes.AddTextEffect(Microsoft.Office.Core.MsoPresetTextEffect.msoTextEffect1,
                                settings.watermark.text,
                                settings.watermark.fontName, settings.watermark.fontSize,
                                settings.watermark.bold, settings.watermark.italic,
                                0.0f, 0.0f, Missing.Value);

                            shape.Name = mAttributeInternal + Rnd.Next().ToString();
                            shape.RelativeHorizontalPosition = WdRelativeHorizontalPosition.wdRelativeHorizontalPositionPage;
                            shape.RelativeVerticalPosition = WdRelativeVerticalPosition.wdRelativeVerticalPositionPage;
                            // Rotation is applied before centring, so the shape is centred on the
                            // page with its rotation already set.
                            shape.Rotation = settings.watermark.rotation;
                            
                            shape.Left = -999995.0f;
                            shape.Top = -999995.0f;

                            shape.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
                            shape.Line.DashStyle = Microsoft.Office.Core.MsoLineDashStyle.msoLineSolid;
                            shape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                            shape.Fill.Solid();
                            // Transparency is stored as a percentage, so a setting of 50 becomes
                            // 0.5.
                            shape.Fill.Transparency = settings.watermark.transparency / 100.0f;
                            shape.Fill.ForeColor.RGB = settings.watermark.fontColor;
                            shape.WrapFormat.Type = WdWrapType.wdWrapBehind;
                        }

                        Marshal.ReleaseComObject(shape);
                        shape = null;
                        Marshal.ReleaseComObject(shapes);
                        shapes = null;
                    }
                }
            }
            catch (Exception e)
            {
                // A failure is logged and the header keeps whatever changes were made before it.
                WriteLog(LogLevel.EXCEPTION, "EmbedWatermark: " + e.Message);
            }
            finally
            {
                if (row != null)
                    Marshal.ReleaseComObject(row);
                if (rows != null)
                    Marshal.ReleaseComObject(rows);
                if (table != null)
                    Marshal.ReleaseComObject(table);
                if (tables != null)
                    Marshal.ReleaseComObject(tables);
                if (paragraph != null)
                    Marshal.ReleaseComObject(paragraph);
                if (paragraphs != null)
                    Marshal.ReleaseComObject(paragraphs);
                if (HeaderRange != null)
                    Marshal.ReleaseComObject(HeaderRange);
                if (rge != null)
                    Marshal.ReleaseComObject(rge);
                if (CCs != null)
                    Marshal.ReleaseComObject(CCs);
                if (shape != null)
                    Marshal.ReleaseComObject(shape);
                if (shapes != null)
                    Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Returns true for null, for an empty string and for text made only of spaces, tabs and
        /// carriage returns. "  \r" gives true, while "\n" or any visible character gives false.
        /// </summary>
        bool IsEmpty(string text) {
            if(text != null) {
                foreach(char c in text) {
                    if(c != ' ' && c != '\t' && c != '\r')
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the settingsPrev watermarks from all three header variants in every section. It
        /// keeps going after a failed deletion and returns false if any deletion failed or an
        /// exception occurred.
        /// </summary>
        bool DeleteWatermarks(Microsoft.Office.Interop.Word.Document document, SettingsCurrent settingsPrev)
        {
            bool success = true;
            Microsoft.Office.Interop.Word.Sections Sections = null;
            Microsoft.Office.Interop.Word.Section Section = null;
            Microsoft.Office.Interop.Word.Shape shape = null;
            Microsoft.Office.Interop.Word.HeadersFooters HeadersFooters = null;
            Microsoft.Office.Interop.Word.HeaderFooter HeaderFooter = null;
            Microsoft.Office.Interop.Word.Range rge = null;
            Microsoft.Office.Interop.Word.ShapeRange ShapeRange = null;
            try
            {
                Sections = document.Sections;
                for (int si = 1; si <= Sections.Count; si++)
                {
                    Section = Sections[si];
                    HeadersFooters = Section.Headers;
                    for (int i = 1; i <= 3; i++)
                    {
                        HeaderFooter = HeadersFooters[(MSWord.WdHeaderFooterIndex)i];
                        // A failure is recorded but does not stop the loop, so later headers are
                        // still cleaned.
                        if (!DeleteWatermark(HeaderFooter, settingsPrev))
                        {
                            success = false;
                        }
                        Marshal.ReleaseComObject(HeaderFooter);
                        HeaderFooter = null;
                    }
                    Marshal.ReleaseComObject(HeadersFooters);
                    HeadersFooters = null;
                    Marshal.ReleaseComObject(Section);
                    Section = null;
                }
            }
            catch (Exception)
            {
                // An exception stops the loop and reports failure, so ClassifyDocument adds
                // nothing.
                success = false;
            }
            finally
            {
                if (shape != null)
                    Marshal.ReleaseComObject(shape);
                if (ShapeRange != null)
                    Marshal.ReleaseComObject(ShapeRange);
                if (rge != null)
                    Marshal.ReleaseComObject(rge);
                if (HeaderFooter != null)
                    Marshal.ReleaseComObject(HeaderFooter);
                if (HeadersFooters != null)
                    Marshal.ReleaseComObject(HeadersFooters);
                if (Section != null)
                    Marshal.ReleaseComObject(Section);
                if (Sections != null)
                    Marshal.ReleaseComObject(Sections);
            }

            return success;
        }

        /// <summary>
        /// Counts the document's digital signatures and returns true when there is at least one.
        /// Any error is logged and gives false.
        /// </summary>
        bool IsSigned(Microsoft.Office.Interop.Word.Document doc)
        {
            Microsoft.Office.Core.SignatureSet signatses = null;
            int count = 0;
            try
            {
                signatses = doc.Signatures;
                count = signatses.Count;
            }
            catch (Exception e)
            {
                WriteLog(LogLevel.EXCEPTION, "IsSigned: " + e.Message);
            }
            finally
            {
                if (signatses != null)
                    Marshal.ReleaseComObject(signatses);
            }
            return (count > 0);
        }

        /// <summary>
        /// Both the begin-shutdown and finalize handlers set the same flag, so whichever event
        /// fires first marks the add-in as shutting down.
        /// </summary>
        void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            this.mShuttingDown = true;
        }

        /// <summary>
        /// Setting the flag again here covers the case where finalize runs without a preceding
        /// begin-shutdown event.
        /// </summary>
        void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
            this.mShuttingDown = true;
        }
    }
}
