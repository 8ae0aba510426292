/*
 * Declares the plain data classes that hold classification configuration, attachment details and
 * the formatting for headers, footers, watermarks and a pane. Fields are public and receive
 * defaults in constructors, and nested objects and lists are created up front so readers can use
 * them without null checks. The formatting classes provide Clone, which builds a new instance and
 * clones nested settings and Run lists, so a clone's nested objects can be edited without changing
 * the source. AttachmentInfo can also be written to and read from a comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace CyreVel
{
    /// <summary>
    /// A label name and value pair; both fields start as empty strings, never null.
    /// </summary>
    internal class ClassificationData
    {
        public String labelName = String.Empty;
        public String labelValue = String.Empty;

        public ClassificationData()
        {
            labelName = String.Empty;
            labelValue = String.Empty;
        }
    }

    /// <summary>
    /// AddinModule reads this as mClassificationCfg. mainLabelName selects the label in the
    /// metadata, and the order of mainLabelValues matters because FindNordatoClassification returns
    /// the first configured value it finds.
    /// </summary>
    internal class ClassificationConfig
    {
        public bool compareFlot;
        public bool compareHeader;
        public bool compareFooter;
        public bool disallowLower;
        public bool disallowMultipleInHeader;
        public String mainLabelName;
        public List<ClassificationValue> mainLabelValues;
        /// <summary>
        /// Only labels listed here appear in the dependent watermark text; a metadata label with no
        /// entry here is left out.
        /// </summary>
        public List<ClassificationLabel> additionalLabels;
        public String headerTemplate;
        public String footerTemplate;

        public ClassificationConfig()
        {
            compareFlot = false;
            compareHeader = false;
            compareFooter = false;
            disallowLower = false;
            disallowMultipleInHeader = false;
            mainLabelName = String.Empty;
            mainLabelValues = new List<ClassificationValue>();
            additionalLabels = new List<ClassificationLabel>();
            headerTemplate = String.Empty;
            footerTemplate = String.Empty;
        }
    }

    /// <summary>
    /// A pair of strings, both starting empty rather than null.
    /// </summary>
    internal class DependentValue
    {
        public String first;
        public String second;

        public DependentValue()
        {
            first = String.Empty;
            second = String.Empty;
        }
    }

    /// <summary>
    /// Holds a color in two forms; until something assigns them, they stay at Color.Empty and -1.
    /// </summary>
    internal class ClassificationColors
    {
        public Color ARGB = Color.Empty;
        public int WDColor = -1;
    }

    /// <summary>
    /// name is what metadata values are matched against, case-sensitively, by FindValue and
    /// FindNordatoClassification; text is the display string. An empty text is shown as empty for
    /// the main label, but for additional labels it falls back to the raw value.
    /// </summary>
    internal class ClassificationValue
    {
        public String name;
        public String text;
        public ClassificationColors colors;
        public String id;
        public List<DependentValue> mapping;

        public ClassificationValue()
        {
            name = String.Empty;
            text = String.Empty;
            colors = new ClassificationColors();
            id = String.Empty;
            mapping = new List<DependentValue>();
        }
    }

    internal class ClassificationLabel
    {
        public String name;
        public List<ClassificationValue> values;

        public ClassificationLabel()
        {
            name = String.Empty;
            values = new List<ClassificationValue>();
        }
    }

    /// <summary>
    /// size is -1 by default and again after a size that cannot be parsed.
    /// </summary>
    internal class AttachmentInfo
    {
        public String classificationValue;
        public String fileName;
        public String displayName;
        public int size;
        public Callee callee;

        public AttachmentInfo()
        {
            classificationValue = String.Empty;
            fileName = String.Empty;
            displayName = String.Empty;
            size = -1;
            callee = Callee.Other;
        }

        /// <summary>
        /// Writes the attachment info as comma separated values
        /// </summary>
        public String SerializeToString()
        {
            // Writes exactly four fields in a fixed order, and callee is not included. Example:
            // "Internal", "a.txt", "A" and 120 give "Internal,a.txt,A,120".
            return classificationValue + "," + fileName + "," + displayName + "," + size.ToString();
        }

        /// <summary>
        /// Reads the attachment info from comma separated values
        /// </summary>
        /// <param name="AttachmentInfoStr">String created by SerializeToString</param>
        public void DeserializeFromString(String AttachmentInfoStr)
        {
            // StringSplitOptions.None keeps empty fields, so ",,,5" still yields four parts, the
            // first three of them empty.
            String[] parts = AttachmentInfoStr.Split(new char[] { ',' }, StringSplitOptions.None);
            // With fewer than four parts, the object is left unchanged; parts beyond the fourth
            // are ignored.
            if (parts.Length < 4)
            {
                return;
            }

            classificationValue = parts[0];
            fileName = parts[1];
            displayName = parts[2];
            // TryParse sets size to 0 when it fails, so -1 is restored explicitly.
            if (!int.TryParse(parts[3], out size))
            {
                size = -1;
            }
        }

        /// <summary>
        /// Compares file name, display name and size only; classificationValue and callee are
        /// ignored, so the same file under another classification still counts as the same.
        /// </summary>
        public bool IsSame(AttachmentInfo info)
        {
            return fileName == info.fileName && displayName == info.displayName && size == info.size;
        }
    }

    /// <summary>
    /// Defaults to Segoe UI, size 11, color 0, with no bold, italic or underline.
    /// </summary>
    internal class Run
    {
        public String text_raw;
        public String fontName;
        public int fontSize;
        public int fontColor;
        public bool bold;
        public bool italic;
        public bool underline;

        public Run()
        {
            text_raw = String.Empty;
            fontName = "Segoe UI";
            fontSize = 11;
            fontColor = 0;
            bold = false;
            italic = false;
            underline = false;
        }

        public Run Clone()
        {
            Run run = new Run();
            run.text_raw = text_raw;
            run.fontName = fontName;
            run.fontSize = fontSize;
            run.fontColor = fontColor;
            run.bold = bold;
            run.italic = italic;
            run.underline = underline;
            return run;
        }

        /// <summary>
        /// Compares the formatting of two runs
        /// </summary>
        public bool PropsEqual(Run other)
        {
            // text_raw is not compared, so two runs with different text but the same formatting
            // count as equal.
            return fontName == other.fontName
                && fontSize == other.fontSize
                && fontColor == other.fontColor
                && bold == other.bold
                && italic == other.italic
                && underline == other.underline;
        }
    }

    internal class HeaderFooterSettings
    {
        public bool enabled;
        public Word.WdParagraphAlignment alignment;
        public int bkColor;
        public List<Run> runs;
        public String gluedText;

        public HeaderFooterSettings()
        {
            enabled = false;
            alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
            bkColor = -16777216;
            runs = new List<Run>();
            gluedText = String.Empty;
        }

        /// <summary>
        /// The clone gets a new runs list of cloned Run objects, so editing a run in the clone
        /// leaves the source's runs untouched.
        /// </summary>
        public HeaderFooterSettings Clone()
        {
            HeaderFooterSettings settings = new HeaderFooterSettings();
            settings.enabled = enabled;
            settings.alignment = alignment;
            settings.bkColor = bkColor;
            foreach (var run in runs)
            {
                settings.runs.Add(run.Clone());
            }
            settings.gluedText = gluedText;
            return settings;
        }
    }

    internal class Settings
    {
        public String propValueText;
        public int propValueColor;
        public String userName;
        public String computerName;
        public String timestamp;
        public HeaderFooterSettings header;
        public HeaderFooterSettings footer;
        public WatermarkSettings watermark;
        public String user;
        public String domain;

        /// <summary>
        /// propValueText, user and domain are not set here, so unlike the other strings they start
        /// as null.
        /// </summary>
        public Settings()
        {
            propValueColor = -1;
            userName = String.Empty;
            computerName = String.Empty;
            timestamp = String.Empty;
            header = new HeaderFooterSettings();
            footer = new HeaderFooterSettings();
            watermark = new WatermarkSettings();
        }

        public Settings Clone()
        {
            Settings settings = new Settings();
            settings.header = header.Clone();
            settings.footer = footer.Clone();
            settings.watermark = watermark.Clone();
            return settings;
        }
    }

    internal class WatermarkSettings
    {
        public bool enabled;
        public bool image;
        public String imageHash;
        public String imageFile;
        public int imageWidth;
        public int imageHeight;
        public String fontName;
        public int fontSize;
        public int fontColor;
        public MsoTriState bold;
        public MsoTriState italic;
        public int rotation;
        public int transparency;
        public String text;
        public String text_raw;

        public WatermarkSettings()
        {
            enabled = false;
            image = false;
            imageHash = String.Empty;
            imageFile = String.Empty;
            imageWidth = 0;
            imageHeight = 0;
            fontName = "Calibri";
            fontSize = 60;
            fontColor = 13421773;
            bold = MsoTriState.msoFalse;
            italic = MsoTriState.msoFalse;
            rotation = 315;
            transparency = 50;
            text = String.Empty;
            text_raw = String.Empty;
        }

        /// <summary>
        /// Fields are copied one by one; the copied fields are value types or immutable strings, so
        /// the clone shares no mutable state with the source.
        /// </summary>
        public WatermarkSettings Clone()
        {
            WatermarkSettings settings = new WatermarkSettings();
            settings.enabled = enabled;
            settings.image = image;
            settings.imageHash = imageHash;
            settings.imageFile = imageFile;
            settings.imageWidth = imageWidth;
            settings.imageHeight = imageHeight;
            settings.fontName = fontName;
            settings.fontSize = fontSize;
            settings.fontColor = fontColor;
            settings.bold = bold;
            settings.italic = italic;
            settings.rotation = rotation;
            settings.transparency = transparency;
            settings.text_raw = text_raw;
            return settings;
        }
    }

    /// <summary>
    /// Formatting for a single pane state; Clone rebuilds the run list from cloned runs.
    /// </summary>
    internal class PaneCustomization
    {
        public bool enabled;
        public HorizontalAlignment alignment;
        public Color bkColor;
        public List<Run> runs;

        public PaneCustomization()
        {
            enabled = false;
            alignment = HorizontalAlignment.Left;
            bkColor = Color.White;
            runs = new List<Run>();
        }

        public PaneCustomization Clone()
        {
            PaneCustomization customization = new PaneCustomization();
            customization.enabled = enabled;
            customization.alignment = alignment;
            customization.bkColor = bkColor;
            foreach (var run in runs)
            {
                customization.runs.Add(run.Clone());
            }
            return customization;
        }
    }

    /// <summary>
    /// Keeps separate formatting for classified and unclassified items, and Clone clones each of
    /// them.
    /// </summary>
    internal class PaneSettings
    {
        public bool enabled;
        internal bool positionTop;
        public PaneCustomization ifClassified;
        public PaneCustomization ifUnclassified;

        public PaneSettings()
        {
            enabled = false;
            positionTop = false;
            ifClassified = new PaneCustomization();
            ifUnclassified = new PaneCustomization();
        }

        public PaneSettings Clone()
        {
            PaneSettings settings = new PaneSettings();
            settings.enabled = enabled;
            settings.positionTop = positionTop;
            settings.ifClassified = ifClassified.Clone();
            settings.ifUnclassified = ifUnclassified.Clone();
            return settings;
        }
    }

    internal class CustomizationTop
    {
        public bool enabled;
        public bool eventReport;
        public HeaderFooterSettings header;
        public HeaderFooterSettings footer;

        public CustomizationTop()
        {
            enabled = false;
            eventReport = false;
            header = new HeaderFooterSettings();
            footer = new HeaderFooterSettings();
        }

        public CustomizationTop Clone()
        {
            CustomizationTop customization = new CustomizationTop();
            customization.enabled = enabled;
            customization.eventReport = eventReport;
            // Header and footer are cloned so that changes to the clone do not change the original.
            customization.header = header.Clone();
            customization.footer = footer.Clone();
            return customization;
        }
    }

    internal class SettingsRaw
    {
        public String customPropName;
        public String userName;
        public String computerName;
        public CustomizationTop adhoc;
        public CustomizationTop forceUser;
        public CustomizationTop dlpBased;
        public CustomizationTop emailBased;
        public WatermarkSettings watermark;
        public PaneSettings pane;
        public String subjectTemplate;

        public SettingsRaw()
        {
            // customPropName defaults to "Classification" until a configuration overrides it.
            customPropName = "Classification";
            userName = String.Empty;
            computerName = String.Empty;
            adhoc = new CustomizationTop();
            forceUser = new CustomizationTop();
            dlpBased = new CustomizationTop();
            emailBased = new CustomizationTop();
            watermark = new WatermarkSettings();
            pane = new PaneSettings();
            subjectTemplate = String.Empty;
        }

        /// <summary>
        /// Every nested settings object is cloned, so the copy can be edited independently of the
        /// source; the strings are immutable and can be shared.
        /// </summary>
        public SettingsRaw Clone()
        {
            SettingsRaw settings = new SettingsRaw();
            settings.customPropName = customPropName;
            settings.userName = userName;
            settings.computerName = computerName;
            settings.adhoc = adhoc.Clone();
            settings.forceUser = forceUser.Clone();
            settings.dlpBased = dlpBased.Clone();
            settings.emailBased = emailBased.Clone();
            settings.watermark = watermark.Clone();
            settings.pane = pane.Clone();
            settings.subjectTemplate = subjectTemplate;
            return settings;
        }
    }
}
