/*
 * Adds and removes text and picture overlays on a PowerPoint presentation through the COM object
 * model. Each placement routine builds a shape, either one full-width text box or a centered
 * picture, and then sets its name, z-order, text, font, alignment and transparency. Some routines
 * work on one slide and keep computed frame geometry in a caller-owned SlideInfo. Others loop over
 * every slide or write to the slide master. Every routine releases each COM object it obtains in a
 * finally block, roughly in reverse order of acquisition, and logs exceptions through WriteLog
 * instead of throwing them.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using System.Windows.Forms;
using System.IO;

namespace CalroZa
{
  // Add-in Express Add-in Module
  public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
  {
    /// <summary>
    /// Adds one header or footer text box to a single slide, sized from settings and the slide
    /// dimensions held in slideInfo. The frame height is worked out once and cached in slideInfo,
    /// which is passed by ref so the cache reaches the caller and later calls for other slides can
    /// reuse it. The shape is named from the header or footer name plus shapeNameSuffix. Exceptions
    /// are logged and not rethrown, so a failure part way can leave a partly formatted shape on the
    /// slide.
    /// </summary>
    private void EmbedHeaderFooter(Microsoft.Office.Interop.PowerPoint.Slide slide, ref SlideInfo slideInfo, int shapeNameSuffix, Settings settings, Boolean header)
    {
      Microsoft.Office.Interop.PowerPoint.Shapes shs = null;
      Microsoft.Office.Interop.PowerPoint.Shape tb = null;
      Microsoft.Office.Interop.PowerPoint.TextFrame tf = null;
      Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
      Microsoft.Office.Core.TextRange2 tr2 = null;
      Microsoft.Office.Core.Font2 font2 = null;
      Microsoft.Office.Interop.PowerPoint.FillFormat fill = null;
      Microsoft.Office.Core.FillFormat fill2 = null;
      Microsoft.Office.Core.ParagraphFormat2 pf2 = null;
      
      try
      {
        shs = slide.Shapes;
        
        HeaderFooterSettings hfs;
        String tframeName;
        Microsoft.Office.Core.MsoVerticalAnchor anchor;
        float tframeHeight, tframeTop;
        if(header)
        {
          hfs = settings.header;
          // A zero height means the value has not been computed yet, so the first call fills the
          // cache and later calls reuse it.
          if(slideInfo.headerFrameHeight == 0.0f)
          {
            slideInfo.headerFrameHeight = CalcHeaderFooterFrameHeight(hfs);
          }
          tframeHeight = slideInfo.headerFrameHeight;
          tframeTop = 0;
          tframeName = mHeaderShapeName + shapeNameSuffix.ToString();
          anchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop;
        }
        else
        {
          hfs = settings.footer;
          // The footer's top is computed together with its height so it sits flush with the slide
          // bottom. For example, slideHeight 540 and a height of 40 give a top of 500.
          if(slideInfo.footerFrameHeight == 0.0f)
          {
            slideInfo.footerFrameHeight = CalcHeaderFooterFrameHeight(hfs);
            slideInfo.footerFrameTop = slideInfo.slideHeight - slideInfo.footerFrameHeight;
          }
          tframeHeight = slideInfo.footerFrameHeight;
          tframeTop = slideInfo.footerFrameTop;
          tframeName = mFooterShapeName + shapeNameSuffix.ToString();
          anchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorBottom;
        }
        
        // The box spans the full slide width from the left edge, and only its vertical position
        // and height differ between header and footer.
        tb = shs.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, tframeTop, slideInfo.slideWidth, tframeHeight);
        tb.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringForward);
        tf = tb.TextFrame;
        // Turning off autosize keeps the box at the computed size, and with wrapping off, text
        // breaks only at explicit newlines in the runs.
        tf.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;
        tf.WordWrap = Microsoft.Office.Core.MsoTriState.msoFalse;
        
        tb.Name = tframeName;
        tf.VerticalAnchor = anchor;
        // Each run is appended in order, so the runs' sequence is the text's order in the frame.
        foreach(Run run in hfs.runs)
        {
          Microsoft.Office.Interop.PowerPoint.TextRange tr = null;
          Microsoft.Office.Interop.PowerPoint.TextRange newText = null;
          Microsoft.Office.Interop.PowerPoint.Font font = null;
          Microsoft.Office.Interop.PowerPoint.ColorFormat color = null;
          try
          {
            tr = tf.TextRange;
            // InsertAfter returns a range covering only the appended text, so the font settings
            // below affect this run and not earlier ones.
            newText = tr.InsertAfter(run.text);
            font = newText.Font;
            color = font.Color;
            color.RGB = run.fontColor;
            font.Name = run.fontName;
            font.Size = run.fontSize;
            font.Bold = run.bold;
            font.Italic = run.italic;
            font.Underline = run.underline;

          }
          catch(System.Exception ex)
          {
            // A failing run is logged and skipped, and the loop goes on with the next run, so the
            // frame can hold only some of the runs.
            WriteLog(LogLevel.EXCEPTION, "EmbedHeaderFooter-1: " + ex.Message);
          }
          finally
          {
            if(color != null) Marshal.ReleaseComObject(color);
            if(font != null) Marshal.ReleaseComObject(font);
            if(newText != null) Marshal.ReleaseComObject(newText);
            if(tr != null) Marshal.ReleaseComObject(tr);
          }
        }
        // set transparency for Shape
        tf2 = tb.TextFrame2;
        // The TextFrame2/Font2 path is used because its Fill exposes text transparency. It runs
        // after all runs are inserted, so the transparency and alignment cover the whole text.
        tr2 = tf2.TextRange;
        font2 = tr2.Font;
        fill2 = font2.Fill;
        // One fixed text transparency applies to headers and footers regardless of the run colors.
        fill2.Transparency = 0.3f;
        
        // align
        pf2 = tr2.ParagraphFormat;
        if(hfs.alignment == ALIGNMENT.Center)
        {
          pf2.Alignment = Microsoft.Office.Core.MsoParagraphAlignment.msoAlignCenter;
        }
        else if(hfs.alignment == ALIGNMENT.Right)
        {
          pf2.Alignment = Microsoft.Office.Core.MsoParagraphAlignment.msoAlignRight;
        }
        else
        {
          // default is left
        }
        // transparent bkgnd
        fill = tb.Fill;
        // Solid() sets the box fill type, then Transparency 1.0 makes that fill fully see-through,
        // so only the text shows over the slide.
        fill.Solid();
        fill.Transparency = 1.0f;
      }
      catch(System.Exception ex)
      {
        // Any exception ends the whole method after logging, and the finally block still releases
        // whatever was obtained.
        WriteLog(LogLevel.EXCEPTION, "EmbedHeaderFooter: " + ex.Message);
      }
      finally
      {
        // Every RCW obtained above is released so PowerPoint objects are not held alive by this
        // add-in. The null checks cover objects never reached because of an early exception.
        if(fill != null) Marshal.ReleaseComObject(fill);
        if(pf2 != null) Marshal.ReleaseComObject(pf2);
        if(fill2 != null) Marshal.ReleaseComObject(fill2);
        if(font2 != null) Marshal.ReleaseComObject(font2);
        if(tr2 != null) Marshal.ReleaseComObject(tr2);
        if(tf2 != null) Marshal.ReleaseComObject(tf2);
        if(tf != null) Marshal.ReleaseComObject(tf);
        if(tb != null) Marshal.ReleaseComObject(tb);
        if(shs != null) Marshal.ReleaseComObject(shs);
      }
    }
    
    /// <summary>
    /// Estimates the height of a text watermark frame from its line count and font size. The line
    /// count starts at 1 and rises by one per '\n', and one more line is added as spacing. Each
    /// line takes fontSize × 1.1625.
    /// </summary>
    private float CalcWatermarkFrameHeight(WatermarkSettings watermark)
    {
      int lineBreak = 1;
      int len = watermark.text.Length;
      int j = 0;
      while(j < len)
      {
        if(watermark.text[j++] == '\n') ++lineBreak;
      }
      lineBreak++;  // for 'gap' between the lines
      // For example, text "A\nB" with fontSize 40 gives lineBreak 3 and a height of 40 × 1.1625 ×
      // 3 = 139.5. Empty text still yields 2 × 1.1625 × fontSize.
      return((watermark.fontSize + (watermark.fontSize * 0.1625F)) * lineBreak);
    }
    
    /// <summary>
    /// Adds a single watermark shape to one slide, either a picture from mWmImageDir or a rotated
    /// text box, centered on the slide and named with mWatermarkShapeName plus shapeNameSuffix. The
    /// text-frame geometry is cached in slideInfo the same way as for headers and footers. The
    /// finally block also releases the slide passed in, so callers must not use their slide
    /// reference after this call.
    /// </summary>
    private void EmbedWatermark(Microsoft.Office.Interop.PowerPoint.Slide slide, ref SlideInfo slideInfo, int shapeNameSuffix, Settings settings)
    {
      Microsoft.Office.Interop.PowerPoint.Shapes shs = null;
      Microsoft.Office.Interop.PowerPoint.Shape shape = null;
      Microsoft.Office.Interop.PowerPoint.TextFrame tf = null;
      Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
      Microsoft.Office.Interop.PowerPoint.TextRange tr = null;
      Microsoft.Office.Core.TextRange2 tr2 = null;
      Microsoft.Office.Interop.PowerPoint.Font txtFont = null;
      Microsoft.Office.Core.Font2 font = null;
      Microsoft.Office.Interop.PowerPoint.ColorFormat color = null;
      Microsoft.Office.Interop.PowerPoint.FillFormat fill = null;
      Microsoft.Office.Core.FillFormat fill2 = null;
      Microsoft.Office.Core.ParagraphFormat2 pf2 = null;
      try
      {
        shs = slide.Shapes;
        if
        (
          shs != null
        )
        {
          if(settings.watermark.image)
          {
            String imgFile = Path.Combine(mWmImageDir, settings.watermark.imageFile);
            // The picture is centered by splitting the leftover space equally. For example,
            // slideWidth 960 and imageWidth 300 give a left of 330.
            float imageLeft = (slideInfo.slideWidth - settings.watermark.imageWidth) / 2.0f;
            float imageTop = (slideInfo.slideHeight - settings.watermark.imageHeight) / 2.0f;
            // LinkToFile false and SaveWithDocument true embed the image in the presentation
            // rather than linking to the file, and the picture is sized to the configured width
            // and height.
            shape = shs.AddPicture(imgFile, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, imageLeft, imageTop, settings.watermark.imageWidth, settings.watermark.imageHeight);
            shape.Name = mWatermarkShapeName + shapeNameSuffix.ToString();
            shape.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringForward);
          }
          else
          {
            // The height and the centered top are computed once per SlideInfo. For example,
            // slideHeight 540 and a height of 139.5 give a top of (540 − 139.5) / 2 = 200.25.
            if(slideInfo.textWatermarkFrameHeight == 0.0f)
            {
              slideInfo.textWatermarkFrameHeight = CalcWatermarkFrameHeight(settings.watermark);
              slideInfo.textWatermarkFrameTop = (slideInfo.slideHeight - slideInfo.textWatermarkFrameHeight) / 2.0f;
            }
            // The text box spans the full slide width at the cached top, and with middle and
            // center anchors the text sits in the box's center before rotation.
            shape = shs.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, slideInfo.textWatermarkFrameTop, slideInfo.slideWidth, slideInfo.textWatermarkFrameHeight);
            shape.Name = mWatermarkShapeName + shapeNameSuffix.ToString();
            shape.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringForward);
            tf = shape.TextFrame;
            tf.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;
            tf.WordWrap = Microsoft.Office.Core.MsoTriState.msoFalse;
            tf.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
            tf.HorizontalAnchor = Microsoft.Office.Core.MsoHorizontalAnchor.msoAnchorCenter;
            tr = tf.TextRange;
            tr.Text = settings.watermark.text;
            // The rotation is applied to the whole shape, turning it about its center.
            shape.Rotation = settings.watermark.rotation;
            txtFont = tr.Font;
            color = txtFont.Color;
            color.RGB = settings.watermark.fontColor;
            txtFont.Size = settings.watermark.fontSize;
            txtFont.Bold = settings.watermark.bold;
            txtFont.Italic = settings.watermark.italic;
            // set transparency for watermark Shape
            tf2 =  shape.TextFrame2;
            tr2 = tf2.TextRange;
            font = tr2.Font;
            fill2 = font.Fill;
            // The setting is divided by 100 to get the fraction the API expects. For example, 70
            // becomes 0.7.
            fill2.Transparency = settings.watermark.transparency / 100f;
            pf2 = tr2.ParagraphFormat;
            pf2.Alignment = Microsoft.Office.Core.MsoParagraphAlignment.msoAlignCenter;
            // transparent bkgnd
            fill = shape.Fill;
            fill.Solid();
            fill.Transparency = 1.0f;
          }
        }

      }
      catch(System.Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "EmbedWatermark-1: " + ex.Message);
      }
      finally
      {
        if(fill != null) Marshal.ReleaseComObject(fill);
        if(pf2 != null) Marshal.ReleaseComObject(pf2);
        if(fill2 != null) Marshal.ReleaseComObject(fill2);
        if(font != null) Marshal.ReleaseComObject(font);
        if(tr2 != null) Marshal.ReleaseComObject(tr2);
        if(tf2 != null) Marshal.ReleaseComObject(tf2);
        if(color != null) Marshal.ReleaseComObject(color);
        if(txtFont != null) Marshal.ReleaseComObject(txtFont);
        if(tr != null) Marshal.ReleaseComObject(tr);
        if(tf != null) Marshal.ReleaseComObject(tf);
        if(shape != null) Marshal.ReleaseComObject(shape);
        if(shs != null) Marshal.ReleaseComObject(shs);
        // The caller's slide is released here along with the objects obtained in this method.
        if(slide != null) Marshal.ReleaseComObject(slide);
      }
    }

    /// <summary>
    /// Adds a header or footer text box to every slide of doc from the given settings. Each box
    /// covers the whole slide, and top or bottom anchoring places the text. Each slide has its own
    /// try block, so a failure is logged and the loop moves on to the next slide.
    /// </summary>
    private void EmbedHeaderFooter_(Microsoft.Office.Interop.PowerPoint.Presentation doc, HeaderFooterSettings settings, Boolean header)
    {
      Microsoft.Office.Interop.PowerPoint.PageSetup ps = null;
      Microsoft.Office.Interop.PowerPoint.Master slideMaster = null;
      Microsoft.Office.Interop.PowerPoint.Slides slides = null;
      
      try
      {
        ps = doc.PageSetup;
        float slideHeight = ps.SlideHeight;
        float slideWidth = ps.SlideWidth;
        slides = doc.Slides;
        // One Random instance serves every slide in this call, so the name suffixes come from a
        // single sequence.
        Random rand = new Random();
        // The H or F letter after mAttributeInternal tells header shapes from footer shapes. The
        // shared prefix is what DeleteWatermark matches on.
        String shapname = mAttributeInternal;
        if(header)
        {
          shapname += "H";
        }
        else
        {
          shapname += "F";
        }
        // COM collections are 1-based, so the loop runs from 1 through Count inclusive.
        for(int slideIndx = 1; slideIndx <= slides.Count; ++slideIndx)
        {
          Microsoft.Office.Interop.PowerPoint.Slide slide = null;
          Microsoft.Office.Interop.PowerPoint.Shapes shs = null;
          Microsoft.Office.Interop.PowerPoint.Shape tb = null;
          Microsoft.Office.Interop.PowerPoint.TextFrame tf = null;
          Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
          Microsoft.Office.Core.TextRange2 tr2 = null;
          Microsoft.Office.Core.Font2 font2 = null;
          Microsoft.Office.Interop.PowerPoint.FillFormat fill = null;
          Microsoft.Office.Core.FillFormat fill2 = null;
          Microsoft.Office.Core.ParagraphFormat2 pf2 = null;
          
          try
          {
            slide = slides[slideIndx];
            shs = slide.Shapes;
            if(shs != null)
            {
              // The box covers the whole slide, so only the vertical anchor set below decides
              // whether the text hugs the top or the bottom edge.
              tb = shs.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, slideWidth, slideHeight);
              tb.Name = shapname + rand.Next().ToString();
              tb.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringForward);
              tf = tb.TextFrame;
              tf.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;
              tf.WordWrap = Microsoft.Office.Core.MsoTriState.msoFalse;
              if(header)
              {
                tf.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop;
              }
              else
              {
                tf.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorBottom;
              }
              foreach(Run run in settings.runs)
              {
                Microsoft.Office.Interop.PowerPoint.TextRange tr = null;
                Microsoft.Office.Interop.PowerPoint.TextRange newText = null;
                Microsoft.Office.Interop.PowerPoint.Font font = null;
                Microsoft.Office.Interop.PowerPoint.ColorFormat color = null;
                try
                {
                  tr = tf.TextRange;
                  // As in EmbedHeaderFooter, the returned range covers only this run, so the
                  // formatting stays local to it.
                  newText = tr.InsertAfter(run.text);
                  font = newText.Font;
                  color = font.Color;
                  color.RGB = run.fontColor;
                  font.Size = run.fontSize;
                  font.Bold = run.bold;
                  font.Italic = run.italic;
                  font.Underline = run.underline;

                }
                catch(System.Exception ex)
                {
                  WriteLog(LogLevel.EXCEPTION, "EmbedHeaderFooter-2: " + ex.Message);
                }
                finally
                {
                  if(color != null) Marshal.ReleaseComObject(color);
                  if(font != null) Marshal.ReleaseComObject(font);
                  if(newText != null) Marshal.ReleaseComObject(newText);
                  if(tr != null) Marshal.ReleaseComObject(tr);
                }
              }
              // set transparency for Shape
              tf2 = tb.TextFrame2;
              tr2 = tf2.TextRange;
              font2 = tr2.Font;
              fill2 = font2.Fill;
              fill2.Transparency = 0.3f;
              
              // align
              pf2 = tr2.ParagraphFormat;
              if(settings.alignment == ALIGNMENT.Center)
              {
                pf2.Alignment = Microsoft.Office.Core.MsoParagraphAlignment.msoAlignCenter;
              }
              else if(settings.alignment == ALIGNMENT.Right)
              {
                pf2.Alignment = Microsoft.Office.Core.MsoParagraphAlignment.msoAlignRight;
              }
              else
              {
                // default is left
              }
              // transparent bkgnd
              fill = tb.Fill;
              fill.Solid();
              fill.Transparency = 1.0f;
            }
          }
          catch(System.Exception ex)
          {
            // Logging here rather than rethrowing lets the remaining slides still get their box.
            WriteLog(LogLevel.EXCEPTION, "EmbedHeaderFooter-1: " + ex.Message);
          }
          finally
          {
            if(fill != null) Marshal.ReleaseComObject(fill);
            if(pf2 != null) Marshal.ReleaseComObject(pf2);
            if(fill2 != null) Marshal.ReleaseComObject(fill2);
            if(font2 != null) Marshal.ReleaseComObject(font2);
            if(tr2 != null) Marshal.ReleaseComObject(tr2);
            if(tf2 != null) Marshal.ReleaseComObject(tf2);
            if(tf != null) Marshal.ReleaseComObject(tf);
            if(tb != null) Marshal.ReleaseComObject(tb);
            if(shs != null) Marshal.ReleaseComObject(shs);
            if(slide != null) Marshal.ReleaseComObject(slide);
          }
        }
      }
      catch(System.Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "EmbedHeaderFooter: " + ex.Message);
      }
      finally
      {
        // This releases the presentation-level collections after all per-slide objects have been
        // released in the loop.
        if(slides != null) Marshal.ReleaseComObject(slides);
        if(slideMaster != null) Marshal.ReleaseComObject(slideMaster);
        if(ps != null) Marshal.ReleaseComObject(ps);
      }
    }

    /// <summary>
    /// Adds a watermark to every slide of doc, either a centered picture from settings or a
    /// full-slide rotated text box. Each slide is handled in its own try block, so a failing slide
    /// is logged and skipped.
    /// </summary>
    private void EmbedWatermark_(Microsoft.Office.Interop.PowerPoint.Presentation doc, Settings settings)
    {
      Microsoft.Office.Interop.PowerPoint.PageSetup ps = null;
      Microsoft.Office.Interop.PowerPoint.Master slideMaster = null;
      Microsoft.Office.Interop.PowerPoint.Slides slides = null;
      try
      {
        ps = doc.PageSetup;
        float slideHeight = ps.SlideHeight;
        float slideWidth = ps.SlideWidth;
        slides = doc.Slides;
        Random rand = new Random();
        for(int i = 1; i <= slides.Count; ++i)
        {
          Microsoft.Office.Interop.PowerPoint.Slide slide = null;
          Microsoft.Office.Interop.PowerPoint.Shapes shs = null;
          Microsoft.Office.Interop.PowerPoint.Shape shape = null;
          Microsoft.Office.Interop.PowerPoint.TextFrame tf = null;
          Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
          Microsoft.Office.Interop.PowerPoint.TextRange tr = null;
          Microsoft.Office.Core.TextRange2 tr2 = null;
          Microsoft.Office.Interop.PowerPoint.Font txtFont = null;
          Microsoft.Office.Core.Font2 font = null;
          Microsoft.Office.Interop.PowerPoint.ColorFormat color = null;
          Microsoft.Office.Interop.PowerPoint.FillFormat fill = null;
          Microsoft.Office.Core.FillFormat fill2 = null;
          Microsoft.Office.Core.ParagraphFormat2 pf2 = null;
          try
          {
            slide = slides[i];
            shs = slide.Shapes;
            if
            (
              shs != null
            )
            {
              // The name joins the shared prefix, the letter W and a random number, so
              // DeleteWatermark's prefix match covers these shapes too.
              String shapname = mAttributeInternal + 'W' + rand.Next().ToString();
              if(settings.watermark.image)
              {
                String imgFile = Path.Combine(mWmImageDir, settings.watermark.imageFile);
                float imageLeft = (slideWidth - settings.watermark.imageWidth) / 2.0f;
                float imageTop = (slideHeight - settings.watermark.imageHeight) / 2.0f;
                // Passing -1 for width and height adds the picture at its native size. It is then
                // resized to the configured dimensions after naming and z-ordering.
                shape = shs.AddPicture(imgFile, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, imageLeft, imageTop, -1.0f, -1.0f);
                shape.Name = shapname;
                shape.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringForward);
                shape.Width = settings.watermark.imageWidth;
                shape.Height = settings.watermark.imageHeight;
              }
              else
              {

                shape = shs.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, slideWidth, slideHeight);
                shape.Name = shapname;
                shape.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringForward);
                tf = shape.TextFrame;
                tf.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;
                tf.WordWrap = Microsoft.Office.Core.MsoTriState.msoFalse;
                tf.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorMiddle;
                tf.HorizontalAnchor = Microsoft.Office.Core.MsoHorizontalAnchor.msoAnchorCenter;
                tr = tf.TextRange;
                // In this branch the text, rotation, color, size and transparency are fixed
                // literals rather than settings, and only bold and italic come from
                // settings.watermark.
                tr.Text = "OHOHO-OOOOOuuuuuuuuuuuuuuuuOOOO-ho\nbbbbbbbbbbbmmmmmmmmmmmmmmmmmmmmmmmmmmbbbbbbbbbbbbhhhh";
                shape.Rotation = -45;
                txtFont = tr.Font;
                color = txtFont.Color;
                color.RGB = 0xFF;
                txtFont.Size = 38;
                txtFont.Bold = settings.watermark.bold;
                txtFont.Italic = settings.watermark.italic;
                // set transparency for watermark Shape
                tf2 = shape.TextFrame2;
                tr2 = tf2.TextRange;
                font = tr2.Font;
                fill2 = font.Fill;
                fill2.Transparency = 0.8f;
                pf2 = tr2.ParagraphFormat;
                pf2.Alignment = Microsoft.Office.Core.MsoParagraphAlignment.msoAlignCenter;
                // transparent bkgnd
                fill = shape.Fill;
                fill.Solid();
                fill.Transparency = 1.0f;
              }
            }
          }
          catch(System.Exception ex)
          {
            WriteLog(LogLevel.EXCEPTION, "EmbedWatermark-1: " + ex.Message);
          }
          finally
          {
            if(fill != null) Marshal.ReleaseComObject(fill);
            if(pf2 != null) Marshal.ReleaseComObject(pf2);
            if(fill2 != null) Marshal.ReleaseComObject(fill2);
            if(font != null) Marshal.ReleaseComObject(font);
            if(tr2 != null) Marshal.ReleaseComObject(tr2);
            if(tf2 != null) Marshal.ReleaseComObject(tf2);
            if(color != null) Marshal.ReleaseComObject(color);
            if(txtFont != null) Marshal.ReleaseComObject(txtFont);
            if(tr != null) Marshal.ReleaseComObject(tr);
            if(tf != null) Marshal.ReleaseComObject(tf);
            if(shape != null) Marshal.ReleaseComObject(shape);
            if(shs != null) Marshal.ReleaseComObject(shs);
            if(slide != null) Marshal.ReleaseComObject(slide);
          }
        }
      }
      catch(System.Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "EmbedWatermark: " + ex.Message);
      }
      finally
      {
        if(slides != null) Marshal.ReleaseComObject(slides);
        if(slideMaster != null) Marshal.ReleaseComObject(slideMaster);
        if(ps != null) Marshal.ReleaseComObject(ps);
      }
    }
    
    /// <summary>
    /// Removes from the slide master every shape whose name contains mAttributeInternal. It looks
    /// only at the master's shapes, so shapes added directly to individual slides are not touched
    /// here.
    /// </summary>
    private void DeleteWatermark(Microsoft.Office.Interop.PowerPoint.Presentation doc)
    {
      Microsoft.Office.Interop.PowerPoint.Master slideMaster = null;
      Microsoft.Office.Interop.PowerPoint.Shapes shapes = null;
      Microsoft.Office.Interop.PowerPoint.Shape shape = null;
      try
      {
        slideMaster = doc.SlideMaster;
        shapes = slideMaster.Shapes;
        if(shapes != null && shapes.Count > 0)
        {
          // The loop runs from the last index down, so deleting a shape shifts only indices that
          // have already been visited.
          for(int i = shapes.Count; i >= 1; --i)
          {
            shape = shapes[i];
            // Contains, not StartsWith, is used, so the prefix can appear anywhere in the name.
            if(shape.Name.Contains(mAttributeInternal))
            {
              shape.Delete();
            }
            // Each shape is released inside the loop and the variable is cleared, so the finally
            // block releases only a shape still held when an exception interrupts the loop.
            Marshal.ReleaseComObject(shape);
            shape = null;
          }
        }
      }
      catch(System.Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "DeleteWatermark: " + ex.Message);
      }
      finally
      {
        if(shape != null) Marshal.ReleaseComObject(shape);
        if(shapes != null) Marshal.ReleaseComObject(shapes);
        if(slideMaster != null) Marshal.ReleaseComObject(slideMaster);
      }
    }

    /// <summary>
    /// Adds one full-slide text box to the slide master, anchored at the bottom and left-aligned.
    /// It is named with mAttributeInternal plus a random number so that DeleteWatermark can later
    /// find and remove it. Its text, color, size and transparency are fixed literals, and only bold
    /// and italic come from settings.watermark.
    /// </summary>
    private void EmbedFooter(Microsoft.Office.Interop.PowerPoint.Presentation doc, Settings settings)
    {
      Microsoft.Office.Interop.PowerPoint.PageSetup ps = null;
      Microsoft.Office.Interop.PowerPoint.Master slideMaster = null;
      Microsoft.Office.Interop.PowerPoint.Shapes shs = null;
      Microsoft.Office.Interop.PowerPoint.Shape shape = null;
      Microsoft.Office.Interop.PowerPoint.TextFrame tf = null;
      Microsoft.Office.Interop.PowerPoint.TextFrame2 tf2 = null;
      Microsoft.Office.Interop.PowerPoint.TextRange tr = null;
      Microsoft.Office.Core.TextRange2 tr2 = null;
      Microsoft.Office.Interop.PowerPoint.Font txtFont = null;
      Microsoft.Office.Core.Font2 font = null;
      Microsoft.Office.Interop.PowerPoint.ColorFormat color = null;
      Microsoft.Office.Interop.PowerPoint.FillFormat fill = null;
      Microsoft.Office.Core.FillFormat fill2 = null;
      Microsoft.Office.Core.ParagraphFormat2 pf2 = null;
      try
      {
        ps = doc.PageSetup;
        float slideHeight = ps.SlideHeight;
        float slideWidth = ps.SlideWidth;
        slideMaster = doc.SlideMaster;
        if
        (
          slideMaster != null
        )
        {
          // Shapes added to the master show on the slides that use it, so one box here reaches
          // those slides without a per-slide loop.
          shs = slideMaster.Shapes;
          if(shs != null)
          {
            Random rand = new Random();
            String shapname = mAttributeInternal + rand.Next().ToString();
            shape = shs.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, slideWidth, slideHeight);
            shape.Name = shapname;
            shape.ZOrder(Microsoft.Office.Core.MsoZOrderCmd.msoBringForward);
            tf = shape.TextFrame;
            tf.AutoSize = Microsoft.Office.Interop.PowerPoint.PpAutoSize.ppAutoSizeNone;
            tf.WordWrap = Microsoft.Office.Core.MsoTriState.msoFalse;
            tf.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorBottom;
            tr = tf.TextRange;
            tr.Text = "OHOHO-OOOOOuuuuuuuuuuuuuuuuOOOO-ho\nbbbbbbbbbbbmmmmmmmmmmmmmmmmmmmmmmmmmmbbbbbbbbbbbbhhhh";
            txtFont = tr.Font;
            color = txtFont.Color;
            color.RGB = 0xFF;
            txtFont.Size = 38;
            txtFont.Bold = settings.watermark.bold;
            txtFont.Italic = settings.watermark.italic;
            // set transparency for Shape
            tf2 =  shape.TextFrame2;
            tr2 = tf2.TextRange;
            font = tr2.Font;
            fill2 = font.Fill;
            // The text transparency here is a fixed 0.9, separate from the header, footer and
            // watermark values.
            fill2.Transparency = 0.9f;
            pf2 = tr2.ParagraphFormat;
            pf2.Alignment = Microsoft.Office.Core.MsoParagraphAlignment.msoAlignLeft;
            // transparent bkgnd
            fill = shape.Fill;
            fill.Solid();
            fill.Transparency = 1.0f;
          }
        }
      }
      catch(System.Exception ex)
      {
        WriteLog(LogLevel.EXCEPTION, "EmbedFooter: " + ex.Message);
      }
      finally
      {
        if(fill != null) Marshal.ReleaseComObject(fill);
        if(pf2 != null) Marshal.ReleaseComObject(pf2);
        if(fill2 != null) Marshal.ReleaseComObject(fill2);
        if(font != null) Marshal.ReleaseComObject(font);
        if(tr2 != null) Marshal.ReleaseComObject(tr2);
        if(tf2 != null) Marshal.ReleaseComObject(tf2);
        if(color != null) Marshal.ReleaseComObject(color);
        if(txtFont != null) Marshal.ReleaseComObject(txtFont);
        if(tr != null) Marshal.ReleaseComObject(tr);
        if(tf != null) Marshal.ReleaseComObject(tf);
        if(shape != null) Marshal.ReleaseComObject(shape);
        if(shs != null) Marshal.ReleaseComObject(shs);
        if(slideMaster != null) Marshal.ReleaseComObject(slideMaster);
        if(ps != null) Marshal.ReleaseComObject(ps);
      }
    }

    private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
    {
      // Both the begin-shutdown and the finalize events set the same flag, so it is set whichever
      // of them fires.
      mShuttingDown = true;
    }

    private void AddinModule_AddinFinalize(object sender, EventArgs e)
    {
      mShuttingDown = true;
    }
  }
}
