/*
 * Plain settings objects for marking text: a Run is a span of formatted text, a header or footer
 * holds a list of runs with alignment and background, and a watermark is either text or an image.
 * Constructors set the defaults, and Clone methods produce copies that do not share the runs list.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

namespace LorreRex
{
  class Run
  {
    public String text;
    public String text_raw;
    public String fontName;
    public int fontSize;
    public int fontColor;
    public bool bold;
    public bool italic;
    public bool underline;
    public Run()
    {
      text = String.Empty;
      text_raw = String.Empty;
      fontName = "Arial";
      fontSize = 14; //in points
      fontColor = 0; //RGB Black
      bold = false;
      italic = false;
      underline = false;
    }

    /// <summary>
    /// Copies every field except text, so the copy's text stays empty while text_raw is carried
    /// over.
    /// </summary>
    public Run Clone()
    {
      return new Run()
      {
        text_raw = this.text_raw,
        fontName = this.fontName,
        fontSize = this.fontSize,
        fontColor = this.fontColor,
        bold = this.bold,
        italic = this.italic,
        underline = this.underline
      };
    }

    /// <summary>
    /// Compares only formatting, ignoring text and text_raw, so two runs with different words but
    /// the same font settings are equal.
    /// </summary>
    public Boolean PropsEqual(Run other)
    {
      if (this.fontName == other.fontName &&
        this.fontSize == other.fontSize &&
        this.fontColor == other.fontColor &&
        this.bold == other.bold &&
        this.italic == other.italic &&
        this.underline == other.underline
        )
      {
        return true;
      }

      return false;
    }
  }

  class HeaderFooterSettings
  {
    public bool enabled;
    public WdParagraphAlignment alignment;
    public int bkColor; //RGB Background Color + 1

    public List<Run> runs;

    public HeaderFooterSettings()
    {
      enabled = false;
      alignment = WdParagraphAlignment.wdAlignParagraphLeft;
      // unchecked is needed because 0xff000000 exceeds int.MaxValue as an unsigned literal.
      bkColor = unchecked((int)0xff000000); // transparent background
      runs = new List<Run>();
    }

    /// <summary>
    /// Each run is cloned individually, so editing the copy's runs leaves the original unchanged.
    /// </summary>
    public HeaderFooterSettings Clone()
    {
      HeaderFooterSettings newSettings = new HeaderFooterSettings();
      newSettings.enabled = this.enabled;
      newSettings.alignment = this.alignment;
      newSettings.bkColor = this.bkColor;
      foreach (Run item in this.runs)
      {
        newSettings.runs.Add(item.Clone());
      }

      return newSettings;
    }
  }

  class WatermarkSettings
  {
    public bool enabled;
    public bool image;

    // image watermark
    public String imageHash;
    public String imageFile;
    public int imageWidth;
    public int imageHeight;

    // text watermark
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
      fontColor = 0xCCCCCD; //RGB Light gray

      bold = MsoTriState.msoFalse;
      italic = MsoTriState.msoFalse;

      rotation = 315;
      transparency = 50;

      text = String.Empty;
      text_raw = String.Empty;
    }

    /// <summary>
    /// Copies every field except text. The copy starts with an empty text but keeps text_raw.
    /// </summary>
    public WatermarkSettings Clone()
    {
      return new WatermarkSettings()
      {
        enabled = this.enabled,
        image = this.image,

        imageHash = this.imageHash,
        imageFile = this.imageFile,
        imageWidth = this.imageWidth,
        imageHeight = this.imageHeight,

        fontName = this.fontName,
        fontSize = this.fontSize,

        fontColor = this.fontColor,

        bold = this.bold,
        italic = this.italic,

        rotation = this.rotation,
        transparency = this.transparency,

        text_raw = this.text_raw
      };
    }
  }
}
