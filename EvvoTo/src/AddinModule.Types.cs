/*
 * Adds to the add-in module a shared HTTP client, a pre-send check for workbooks tracked with a
 * Nordato label, and small nested types and enums for text runs, label data, host versions and
 * integration kinds. CheckNordatoFeatures finds the workbook in the shared tracked-document list
 * by its COM identity pointer and compares the stored label with the workbook's custom property.
 * On a change it either blocks it, or asks for a justification and then updates the tracked entry.
 * It returns true when the operation must be canceled, which also happens for mislabeled workbooks
 * when correct classification is forced.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Net.Http;
using Microsoft.Office.Core;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.Threading;
using System.Security.Cryptography;
using System.Net.Http.Headers;
using System.Security.Policy;
using System.Net.Configuration;

namespace EvvoTo
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Static and readonly, so all instances of this class share one client with a five-minute
        /// timeout.
        /// </summary>
        private static readonly HttpClient mHttpClient = new HttpClient()
        {
            Timeout = TimeSpan.FromMinutes(5)
        };

        private bool CheckNordatoFeatures(Workbook doc)
        {
            bool sendingCanceled = false;
            // The tracked-label lookup runs only when overriding is disallowed or a justification
            // is required; otherwise only the mislabel check below applies.
            if (!mAllowOverrideClassification || mForceUserToJustify)
            {
                String classificationName = string.Empty;
                String classificationValue = string.Empty;
                int docIndex = -1;
                // GetIUnknownForObject yields the COM identity pointer that is compared with
                // docPtr. It also adds a reference, which the Release after the loop gives back.
                IntPtr pUnk = Marshal.GetIUnknownForObject(doc);
                lock (mClassifiedDocsLock)
                {
                    for (int i = 0; i < mClassifiedDocsNordato.Count; i++)
                    {
                        if (pUnk == mClassifiedDocsNordato[i].docPtr)
                        {
                            docIndex = i;
                            classificationName = mClassifiedDocsNordato[docIndex].labelName;
                            classificationValue = mClassifiedDocsNordato[docIndex].labelValue;
                            break;
                        }
                    }
                }
                Marshal.Release(pUnk);
                if (docIndex != -1)
                {
                    String newClassificationName = string.Empty;
                    // The current value is read from the custom property named by the stored
                    // label, and any difference from the stored value counts as a change.
                    String newClassificationValue = GetCustomProperty(doc, classificationName);
                    if (newClassificationValue != classificationValue)
                    {
                        if (!mAllowOverrideClassification)
                        {
                            newClassificationValue = string.Empty;
                            sendingCanceled = true;
                            WriteLog(LogLevel.DEBUG, "CheckNordatoFeatures: Operation canceled, reason: classification overriden");
                            // The message argument is placeholder and value pairs separated by NUL
                            // characters; a label Level with value Internal gives
                            // "%CLASSIFICATION_LABEL%\0Level:Internal\0".
                            FileClassificationBlockedMessageBox("%CLASSIFICATION_LABEL%\0" + classificationName + ":" + classificationValue + "\0");
                        }
                        else if (mForceUserToJustify)
                        {
                            // A true result cancels the operation; otherwise the tracked entry is
                            // brought in line with what the workbook now holds.
                            if (GetOverrideClassifyJustification("%FILE%\0" + doc.Name + "\0%CLASSIFICATION_LABEL%\0" + classificationName + ":" + classificationValue + "\0", out String justification))
                            {
                                newClassificationValue = string.Empty;
                                sendingCanceled = true;
                                WriteLog(LogLevel.DEBUG, "CheckNordatoFeatures: Operation canceled, reason: UJ");
                            }
                            else
                            {
                                if (newClassificationValue.Length > 0)
                                {
                                    newClassificationName = classificationName;
                                    mClassifiedDocsNordato[docIndex].labelValue = newClassificationValue;
                                }
                                else
                                {
                                    // The stored property is now empty, so the custom properties
                                    // are searched for any other label; if none is found, the
                                    // workbook is dropped from tracking.
                                    FindLabelInCustomProperties(doc, out newClassificationName, out newClassificationValue);
                                    if (newClassificationName.Length > 0)
                                    {
                                        mClassifiedDocsNordato[docIndex].labelName = newClassificationName;
                                        mClassifiedDocsNordato[docIndex].labelValue = newClassificationValue;
                                    }
                                    else
                                    {
                                        lock (mClassifiedDocsLock)
                                        {
                                            mClassifiedDocsNordato.RemoveAt(docIndex);
                                        }
                                    }
                                }
                            }
                            // The event is sent whether or not the justification step canceled,
                            // and it carries the old label, the new label and the justification
                            // text.
                            SendUserClassificationEvent(doc, classificationName, classificationValue, newClassificationName, newClassificationValue, justification, sendingCanceled);
                        }
                    }
                }
            }
            if (sendingCanceled == false)
            {
                // Runs only when nothing above canceled; the higherLabel from IsMislabeled is
                // shown to the user in the popup.
                if (mForceCorrectClassification && IsMislabeled(INTEGRATION_TYPE.NORDATO, doc, out _, out _, out _, out _, out string higherLabel))
                {
                    ShowMislabeledPopup(doc.Name, higherLabel);
                    sendingCanceled = true;
                    WriteLog(LogLevel.DEBUG, "CheckNordatoFeatures: Operation canceled, reason: mislabeled");
                }
            }
            return sendingCanceled;
        }

        class XlRun
        {
            public int begin;
            public string formattings = string.Empty;
            public string text = string.Empty;
        }

        class TextProps
        {
            public string fontName = string.Empty;
            public string fontSize = string.Empty;
            public string fontColor = string.Empty;
            public bool bold = false;
            public bool italic = false;
            public bool underline = false;
            public bool doubleUnderline = false;
            public bool superscript = false;
            public bool subscript = false;
            public bool strikethrough = false;
        }

        /// <summary>
        /// valueFromConfig stays null until a configured value is assigned; the other two fields
        /// start empty.
        /// </summary>
        internal class MSIPLabel
        {
            public ClassificationValue valueFromConfig = null;
            public string valueFromCustomProps = string.Empty;
            public string setDate = string.Empty;
        }

        /// <summary>
        /// Member numbers equal the version numbers in their names, so a numeric version can be
        /// cast to this enum directly.
        /// </summary>
        enum HOST_VERSION
        {
            UNDEFINED = 0,
            V12 = 12,
            V14 = 14,
            V15 = 15,
            V16 = 16
        }

        enum PLUGIN_STATUS
        {
            ON = 0,
            OFF = 1
        }

        /// <summary>
        /// Selects which labeling product the checks run against; CheckNordatoFeatures passes NORDATO
        /// to IsMislabeled.
        /// </summary>
        enum INTEGRATION_TYPE
        {
            UNDEFINED = 0,
            ELVEDOR = 1,
            NORDATO = 2,
            BJ = 3,
            MS = 4,
            DISABLED = 5
        }

        /// <summary>
        /// Values are explicit and skip some numbers, such as 9 and 16, so members must be used by
        /// value, not by position.
        /// </summary>
        enum XlBuildinProperties
        {
            Title = 1,
            Subject = 2,
            Author = 3,
            Keywords = 4,
            Comments = 5,
            Template = 6,
            LastAuthor = 7,
            Revision = 8,
            LastPrinted = 10,
            Created = 11,
            LastSaved = 12,
            TotalEditingTime = 13,
            Pages = 14,
            Words = 15,
            Category = 18,
            Manager = 20,
            Company = 21
        }
    }
}
