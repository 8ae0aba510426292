/*
 * Strips the header, footer and watermark elements described by an old settings object from each
 * worksheet of an Excel workbook, then writes the elements described by a new settings object.
 * ClassifyXLSX walks the sheets one at a time. For each sheet it takes the PageSetup and its
 * EvenPage and FirstPage objects. It first runs removal over the standard, even and first page,
 * and then runs insertion over the same three pages in the same order. Partial-class helpers
 * (RemoveHeaderFooter, RemoveTextWatermark, RemovePictureWatermark and the Compose* methods) build
 * or clean the text, while this code picks the slot, guards the combined length and releases the
 * COM objects it obtains.
 */
using AddinExpress.MSO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.InteropServices;

namespace EvvoTo
{
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Takes the workbook plus two settings objects. settingsOld is dereferenced for every
        /// sheet without a null check, so a null value makes each sheet throw inside the per-sheet
        /// try and be logged as Classify-2. A null settingsNew is allowed and switches the method
        /// into remove-only mode. Nothing is returned, and failures never escape: they are logged
        /// or swallowed.
        /// </summary>
        private void ClassifyXLSX(Microsoft.Office.Interop.Excel.Workbook book, Settings settingsOld, Settings settingsNew)
        {
            // Declared outside the try so that the null check after it can tell whether the
            // collection was obtained.
            Sheets sheets = null;
            try
            {
                // Any COM failure while fetching the collection is logged with the Classify-1 tag,
                // and the method then returns at the null check below without touching any sheet.
                sheets = book.Worksheets;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, $"Classify-1: {ex.Message}");
            }

            // With no sheets collection there is nothing to release or process, so the method
            // returns early here.
            if (sheets == null) return;

            // When no new settings are supplied, each sheet only has the old elements removed, and
            // the insertion part of the loop is skipped by the continue further down.
            var procOnly = settingsNew == null;

            // Excel collections are 1-based, so the index runs from 1 through Count inclusive.
            // Count is read through COM on every pass of the loop.
            for (int i = 1; i <= sheets.Count; i++)
            {
                // These seven references are declared outside the try so the finally block can
                // release whatever is still held if an exception interrupts the sheet. Each
                // header/footer variable is reused for several slots and set back to null after
                // each release.
                Worksheet sheet = null;
                PageSetup pageSetup = null;
                Page evenPage = null;
                Page firstPage = null;
                HeaderFooter hfLeft = null;
                HeaderFooter hfCenter = null;
                HeaderFooter hfRight = null;

                try
                {
                    // Worksheets holds only worksheets, so the cast fits each item. The sheet
                    // reference is released in the finally block.
                    sheet = (Worksheet)sheets[i];
                    pageSetup = sheet.PageSetup;

                    // All processing for the sheet sits inside this check. A sheet without a
                    // PageSetup is only released.
                    if (pageSetup != null)
                    {
                        pageSetup.PaperSize.ToString();
                        pageSetup.Orientation.ToString();

                        // The even-page and first-page header/footer sets are handled separately
                        // from the standard ones. No page-setup switch is read before they are
                        // cleaned or written, so they are processed whether or not the sheet
                        // prints them.
                        evenPage = pageSetup.EvenPage;
                        firstPage = pageSetup.FirstPage;

                        // Remove old header/footer elements (Standard page)
                        if (settingsOld.header.enabled)
                        {
                            // Only the slot named by the old alignment is cleaned, so an element
                            // that was placed left is looked for only in the left header. The
                            // Length > 0 guard skips the helper call and the COM write for empty
                            // slots. The final flag tells RemoveHeaderFooter it is working on a
                            // header.
                            switch (settingsOld.header.alignment)
                            {
                                case ALIGNMENT.Left:
                                    if (pageSetup.LeftHeader.Length > 0)
                                        pageSetup.LeftHeader = RemoveHeaderFooter(pageSetup.LeftHeader, settingsOld, true);
                                    break;
                                case ALIGNMENT.Center:
                                    if (pageSetup.CenterHeader.Length > 0)
                                        pageSetup.CenterHeader = RemoveHeaderFooter(pageSetup.CenterHeader, settingsOld, true);
                                    break;
                                case ALIGNMENT.Right:
                                    if (pageSetup.RightHeader.Length > 0)
                                        pageSetup.RightHeader = RemoveHeaderFooter(pageSetup.RightHeader, settingsOld, true);
                                    break;
                            }
                        }

                        // The old watermark is always looked for in the center header, whatever
                        // the header alignment. An image watermark is detected through the center
                        // header picture, and a text watermark through the center header text.
                        if (settingsOld.watermark.enabled)
                        {
                            if (settingsOld.watermark.image)
                            {
                                Graphic g = null;
                                try
                                {
                                    // The picture is recognised as the watermark only when its
                                    // file name contains mWmImageFileName. Insertion below loads
                                    // mWmImageFileCopy, so removing an inserted picture depends on
                                    // that copy's path containing mWmImageFileName. Any exception
                                    // here, including a missing picture or a null file name, is
                                    // swallowed, and the sheet continues.
                                    g = pageSetup.CenterHeaderPicture;
                                    if (g.Filename.Contains(mWmImageFileName))
                                    {
                                        // The header text is cleaned first, then the picture's
                                        // file name is cleared. If clearing the file name throws,
                                        // the text has already been updated and the empty catch
                                        // hides the error.
                                        pageSetup.CenterHeader = RemovePictureWatermark(pageSetup.CenterHeader);
                                        g.Filename = null;
                                    }
                                }
                                catch (Exception) { }
                                finally
                                {
                                    // The Graphic is released in finally so that it is freed even
                                    // when the file-name check or the assignments throw.
                                    if (g != null) Marshal.ReleaseComObject(g);
                                }
                            }
                            else if (pageSetup.CenterHeader.Length > 0)
                            {
                                // For a text watermark the old settings are passed in, so
                                // RemoveTextWatermark can match the text that was composed from
                                // them.
                                pageSetup.CenterHeader = RemoveTextWatermark(pageSetup.CenterHeader, settingsOld);
                            }
                        }

                        // Mirrors the header removal, with false telling RemoveHeaderFooter it is
                        // cleaning a footer. Only the slot named by the old footer alignment is
                        // touched.
                        if (settingsOld.footer.enabled)
                        {
                            switch (settingsOld.footer.alignment)
                            {
                                case ALIGNMENT.Left:
                                    if (pageSetup.LeftFooter.Length > 0)
                                        pageSetup.LeftFooter = RemoveHeaderFooter(pageSetup.LeftFooter, settingsOld, false);
                                    break;
                                case ALIGNMENT.Center:
                                    if (pageSetup.CenterFooter.Length > 0)
                                        pageSetup.CenterFooter = RemoveHeaderFooter(pageSetup.CenterFooter, settingsOld, false);
                                    break;
                                case ALIGNMENT.Right:
                                    if (pageSetup.RightFooter.Length > 0)
                                        pageSetup.RightFooter = RemoveHeaderFooter(pageSetup.RightFooter, settingsOld, false);
                                    break;
                            }
                        }

                        // Remove from even page
                        if (evenPage != null)
                        {
                            // The even page exposes HeaderFooter objects whose Text property holds
                            // the slot contents, unlike the plain strings on PageSetup. Each one
                            // is fetched, cleaned if non-empty, and released immediately.
                            if (settingsOld.header.enabled)
                            {
                                switch (settingsOld.header.alignment)
                                {
                                    case ALIGNMENT.Left:
                                        hfLeft = evenPage.LeftHeader;
                                        if (hfLeft != null)
                                        {
                                            if (hfLeft.Text.Length > 0) hfLeft.Text = RemoveHeaderFooter(hfLeft.Text, settingsOld, true);
                                            // Releasing the object and nulling the variable right
                                            // away keeps the shared variable free for the next
                                            // slot. It also stops the finally block from releasing
                                            // the same object a second time.
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        break;
                                    case ALIGNMENT.Center:
                                        hfCenter = evenPage.CenterHeader;
                                        if (hfCenter != null)
                                        {
                                            if (hfCenter.Text.Length > 0) hfCenter.Text = RemoveHeaderFooter(hfCenter.Text, settingsOld, true);
                                            Marshal.ReleaseComObject(hfCenter);
                                            hfCenter = null;
                                        }
                                        break;
                                    case ALIGNMENT.Right:
                                        hfRight = evenPage.RightHeader;
                                        if (hfRight != null)
                                        {
                                            if (hfRight.Text.Length > 0) hfRight.Text = RemoveHeaderFooter(hfRight.Text, settingsOld, true);
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }
                                        break;
                                }
                            }
                            // As on the standard page, the old watermark is looked for only in the
                            // center header. Here the picture is reached through the
                            // HeaderFooter's Picture property rather than
                            // PageSetup.CenterHeaderPicture.
                            if (settingsOld.watermark.enabled)
                            {
                                hfCenter = evenPage.CenterHeader;
                                if (hfCenter != null)
                                {
                                    if (settingsOld.watermark.image)
                                    {
                                        Graphic g = null;
                                        try
                                        {
                                            g = hfCenter.Picture;
                                            if (g.Filename.Contains(mWmImageFileName))
                                            {
                                                hfCenter.Text = RemovePictureWatermark(hfCenter.Text);
                                                g.Filename = null;
                                            }
                                        }
                                        catch (Exception) { }
                                        finally
                                        {
                                            if (g != null) Marshal.ReleaseComObject(g);
                                        }
                                    }
                                    else if (hfCenter.Text.Length > 0)
                                    {
                                        hfCenter.Text = RemoveTextWatermark(hfCenter.Text, settingsOld);
                                    }

                                    // Released after either branch, whether or not anything was
                                    // removed, because the center header object was fetched
                                    // unconditionally above.
                                    Marshal.ReleaseComObject(hfCenter);
                                    hfCenter = null;
                                }
                            }
                            // Footer cleanup for the even page follows the same fetch, clean,
                            // release pattern as the header, passing false to RemoveHeaderFooter.
                            if (settingsOld.footer.enabled)
                            {
                                switch (settingsOld.footer.alignment)
                                {
                                    case ALIGNMENT.Left:
                                        hfLeft = evenPage.LeftFooter;
                                        if (hfLeft != null)
                                        {
                                            if (hfLeft.Text.Length > 0) hfLeft.Text = RemoveHeaderFooter(hfLeft.Text, settingsOld, false);
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        break;
                                    case ALIGNMENT.Center:
                                        hfCenter = evenPage.CenterFooter;
                                        if (hfCenter != null)
                                        {
                                            if (hfCenter.Text.Length > 0) hfCenter.Text = RemoveHeaderFooter(hfCenter.Text, settingsOld, false);
                                            Marshal.ReleaseComObject(hfCenter);
                                            hfCenter = null;
                                        }
                                        break;
                                    case ALIGNMENT.Right:
                                        hfRight = evenPage.RightFooter;
                                        if (hfRight != null)
                                        {
                                            if (hfRight.Text.Length > 0) hfRight.Text = RemoveHeaderFooter(hfRight.Text, settingsOld, false);
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }
                                        break;
                                }
                            }
                        }

                        // Remove from first page
                        if (firstPage != null)
                        {
                            // The first page gets the same three removal steps as the even page:
                            // header slot, center watermark, then footer slot, all driven by
                            // settingsOld.
                            if (settingsOld.header.enabled)
                            {
                                switch (settingsOld.header.alignment)
                                {
                                    case ALIGNMENT.Left:
                                        hfLeft = firstPage.LeftHeader;
                                        if (hfLeft != null)
                                        {
                                            if (hfLeft.Text.Length > 0) hfLeft.Text = RemoveHeaderFooter(hfLeft.Text, settingsOld, true);
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        break;
                                    case ALIGNMENT.Center:
                                        hfCenter = firstPage.CenterHeader;
                                        if (hfCenter != null)
                                        {
                                            if (hfCenter.Text.Length > 0) hfCenter.Text = RemoveHeaderFooter(hfCenter.Text, settingsOld, true);
                                            Marshal.ReleaseComObject(hfCenter);
                                            hfCenter = null;
                                        }
                                        break;
                                    case ALIGNMENT.Right:
                                        hfRight = firstPage.RightHeader;
                                        if (hfRight != null)
                                        {
                                            if (hfRight.Text.Length > 0) hfRight.Text = RemoveHeaderFooter(hfRight.Text, settingsOld, true);
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }
                                        break;
                                }
                            }
                            // The first-page watermark removal repeats the even-page logic.
                            // Picture detection by file name and its exceptions stay local to the
                            // inner try.
                            if (settingsOld.watermark.enabled)
                            {
                                hfCenter = firstPage.CenterHeader;
                                if (hfCenter != null)
                                {
                                    if (settingsOld.watermark.image)
                                    {
                                        Graphic g = null;
                                        try
                                        {
                                            g = hfCenter.Picture;
                                            if (g.Filename.Contains(mWmImageFileName))
                                            {
                                                hfCenter.Text = RemovePictureWatermark(hfCenter.Text);
                                                g.Filename = null;
                                            }
                                        }
                                        catch (Exception) { }
                                        finally
                                        {
                                            if (g != null) Marshal.ReleaseComObject(g);
                                        }
                                    }
                                    else if (hfCenter.Text.Length > 0)
                                    {
                                        hfCenter.Text = RemoveTextWatermark(hfCenter.Text, settingsOld);
                                    }

                                    // Released even when neither removal branch changed the text,
                                    // because the object was obtained before the branch.
                                    Marshal.ReleaseComObject(hfCenter);
                                    hfCenter = null;
                                }
                            }
                            if (settingsOld.footer.enabled)
                            {
                                switch (settingsOld.footer.alignment)
                                {
                                    case ALIGNMENT.Left:
                                        hfLeft = firstPage.LeftFooter;
                                        if (hfLeft != null)
                                        {
                                            if (hfLeft.Text.Length > 0) hfLeft.Text = RemoveHeaderFooter(hfLeft.Text, settingsOld, false);
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        break;
                                    case ALIGNMENT.Center:
                                        hfCenter = firstPage.CenterFooter;
                                        if (hfCenter != null)
                                        {
                                            if (hfCenter.Text.Length > 0) hfCenter.Text = RemoveHeaderFooter(hfCenter.Text, settingsOld, false);
                                            Marshal.ReleaseComObject(hfCenter);
                                            hfCenter = null;
                                        }
                                        break;
                                    case ALIGNMENT.Right:
                                        hfRight = firstPage.RightFooter;
                                        if (hfRight != null)
                                        {
                                            if (hfRight.Text.Length > 0) hfRight.Text = RemoveHeaderFooter(hfRight.Text, settingsOld, false);
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }
                                        break;
                                }
                            }

                        }

                        // In remove-only mode the loop moves to the next sheet here. The continue
                        // leaves the try, so the finally block still releases the page objects and
                        // the sheet.
                        if (procOnly) continue;

                        // pageW stays 0 and textLineHeight stays 5 unless a watermark is enabled.
                        // Both are computed once per sheet and reused for the standard, even and
                        // first page. The Compose helpers only receive pageW while a watermark is
                        // enabled, and in that case it has been set.
                        var pageW = 0;
                        int pageH;
                        var textLineHeight = 5;
                        TextProps textProps = null;

                        if (settingsNew.watermark.enabled)
                        {
                            // Page dimensions are needed only for watermark placement. pageW feeds
                            // the picture watermark and the text line-height formula.
                            GetPageDimensionsInPoints(pageSetup, out pageW, out pageH);

                            if (!settingsNew.watermark.image)
                            {
                                // A font size that does not parse as an integer leaves
                                // textLineHeight at its default of 5. A font size of 0 makes the
                                // divisor 0, so the division below throws, and the sheet is
                                // abandoned into the Classify-2 log.
                                if (int.TryParse(settingsNew.watermark.fontSize, out var fontSize))
                                {
                                    // linesCount is 1 plus the number of '\n' characters, so the
                                    // text "A\nB" gives 2. Worked example of the formula below
                                    // with pageW 595, fontSize 40 and one line: 40 * 0.1625 = 6.5
                                    // truncates to 6, the divisor is 46, 595 / 46 = 12 with
                                    // integer division, 12 - 2 - 1 = 9, and 9 / 2 = 4.
                                    var linesCount = 1;
                                    var myText = settingsNew.watermark.text;
                                    for (var ix = 0; ix < myText.Length; ix++)
                                    {
                                        if (myText[ix] == '\n') linesCount++;
                                    }

                                    // WmText consists of at least two linefeeds + correction if more than 1 line
                                    textLineHeight = (pageW / (fontSize + (int)(fontSize * 0.1625)) - 2 - linesCount) / 2;
                                }
                            }
                        }



                        // Process Standard page

                        var textPropsAdded = false;

                        // Set header footer elements
                        if (settingsNew.header.enabled)
                        {
                            // Insertion fills only the slot named by the new alignment, and only
                            // if IsEmpty accepts its current contents. Because removal ran first,
                            // a slot holding the old element is cleared before this check, so old
                            // and new elements in the same slot are replaced rather than skipped.
                            switch (settingsNew.header.alignment)
                            {
                                case ALIGNMENT.Left:
                                    // An occupied left header is left alone: the new header is not
                                    // written and no error is logged.
                                    if (IsEmpty(pageSetup.LeftHeader))
                                    {
                                        var headerText = ComposeHeaderFooter(settingsNew.header);
                                        // The three header slots together must stay below 249
                                        // characters or the new text is silently dropped. For
                                        // example, a composed text of 40, a center of 150 and a
                                        // right of 58 gives 248 and is written; a right of 59
                                        // gives 249 and nothing is written.
                                        if (headerText.Length + pageSetup.CenterHeader.Length + pageSetup.RightHeader.Length < 249)
                                            pageSetup.LeftHeader = headerText;
                                    }
                                    break;
                                case ALIGNMENT.Center:
                                    if (IsEmpty(pageSetup.CenterHeader))
                                    {
                                        // Only the center alignment uses ComposeCenterHeader,
                                        // which also returns textProps through the out parameter.
                                        // textProps is set even when the length check then rejects
                                        // the text, but textPropsAdded stays false in that case.
                                        var headerText = ComposeCenterHeader(settingsNew, out textProps);
                                        if (pageSetup.LeftHeader.Length + headerText.Length + pageSetup.RightHeader.Length < 249)
                                        {
                                            pageSetup.CenterHeader = headerText;
                                            // textPropsAdded records that this run wrote the
                                            // center header. The watermark step then appends to it
                                            // instead of requiring an empty slot.
                                            textPropsAdded = true;
                                        }
                                    }
                                    break;
                                case ALIGNMENT.Right:
                                    if (IsEmpty(pageSetup.RightHeader))
                                    {
                                        var headerText = ComposeHeaderFooter(settingsNew.header);
                                        if (pageSetup.LeftHeader.Length + pageSetup.CenterHeader.Length + headerText.Length < 249)
                                            pageSetup.RightHeader = headerText;
                                    }
                                    break;
                            }
                        }

                        // A new watermark is placed only when the center header is empty or holds
                        // the header text just written by this run. A center header with other
                        // existing content blocks the watermark.
                        if (settingsNew.watermark.enabled && (IsEmpty(pageSetup.CenterHeader) || textPropsAdded))
                        {
                            if (settingsNew.watermark.image)
                            {
                                // &G is the Excel header code that places the header picture. A
                                // center header that already contains it is not given a second
                                // picture.
                                if (!pageSetup.CenterHeader.Contains("&G"))
                                {
                                    // The current center header text and textProps go into
                                    // ComposePictureWatermark, and only its result is counted for
                                    // the center in the length check. The composed text therefore
                                    // replaces the center slot outright. pageW and the configured
                                    // image height are passed for placement.
                                    var wmText = ComposePictureWatermark(pageSetup.CenterHeader, textProps, pageW, settingsNew.watermark.imageHeight);
                                    if (pageSetup.LeftHeader.Length + wmText.Length + pageSetup.RightHeader.Length < 249)
                                    {
                                        Graphic g = null;
                                        try
                                        {
                                            // The picture is configured before the header text is
                                            // assigned. If loading mWmImageFileCopy or resizing
                                            // throws, the empty catch skips the text assignment,
                                            // so no &G code is written for a picture that failed.
                                            g = pageSetup.CenterHeaderPicture;
                                            g.Filename = mWmImageFileCopy;
                                            var pictImgWidth = g.Width;
                                            var pictImgHeight = g.Height;
                                            // Aspect-ratio locking is turned off so that width and
                                            // height can be set independently to the configured
                                            // values.
                                            g.LockAspectRatio = MsoTriState.msoFalse;
                                            g.Width = settingsNew.watermark.imageWidth;
                                            g.Height = settingsNew.watermark.imageHeight;
                                            pageSetup.CenterHeader = wmText;
                                        }
                                        catch (Exception) { }
                                        finally
                                        {
                                            // Released in finally because several COM calls in the
                                            // try can throw and the catch swallows them.
                                            if (g != null) Marshal.ReleaseComObject(g);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A text watermark is prefixed with the existing center header
                                // only when this run wrote that header. Otherwise the slot was
                                // empty by IsEmpty and the watermark alone becomes its text.
                                // textLineHeight comes from the formula above, or is 5.
                                var wmText = string.Empty;
                                if (textPropsAdded) wmText += pageSetup.CenterHeader;
                                wmText += ComposeTextWatermark(settingsNew.watermark, textProps, textLineHeight);
                                // The same below-249 combined-length rule applies. An over-long
                                // watermark is silently not written.
                                if (pageSetup.LeftHeader.Length + wmText.Length + pageSetup.RightHeader.Length < 249)
                                    pageSetup.CenterHeader = wmText;
                            }
                        }

                        // Footers on the standard page use ComposeHeaderFooter for every
                        // alignment, so no textProps are produced. They follow the same empty-slot
                        // and below-249 rules as the header.
                        if (settingsNew.footer.enabled)
                        {
                            switch (settingsNew.footer.alignment)
                            {
                                case ALIGNMENT.Left:
                                    if (IsEmpty(pageSetup.LeftFooter))
                                    {
                                        var footerText = ComposeHeaderFooter(settingsNew.footer);
                                        if (footerText.Length + pageSetup.CenterFooter.Length + pageSetup.RightFooter.Length < 249)
                                            pageSetup.LeftFooter = footerText;
                                    }
                                    break;
                                case ALIGNMENT.Center:
                                    if (IsEmpty(pageSetup.CenterFooter))
                                    {
                                        var footerText = ComposeHeaderFooter(settingsNew.footer);
                                        if (pageSetup.LeftFooter.Length + footerText.Length + pageSetup.RightFooter.Length < 249)
                                            pageSetup.CenterFooter = footerText;
                                    }
                                    break;
                                case ALIGNMENT.Right:
                                    if (IsEmpty(pageSetup.RightFooter))
                                    {
                                        var footerText = ComposeHeaderFooter(settingsNew.footer);
                                        if (pageSetup.LeftFooter.Length + pageSetup.CenterFooter.Length + footerText.Length < 249)
                                            pageSetup.RightFooter = footerText;
                                    }
                                    break;
                            }
                        }

                        // Process even page
                        if (evenPage != null)
                        {
                            // Both values are reset so that an even-page watermark cannot append
                            // to, or take text properties from, a center header that was composed
                            // for the standard page.
                            textPropsAdded = false;
                            textProps = null;

                            // Set header footer elements
                            if (settingsNew.header.enabled)
                            {
                                // The neighbouring slot texts default to empty strings. They are
                                // only read when the target slot is empty, and a slot object that
                                // comes back null counts as length 0 in the length check.
                                var leftHeader = string.Empty;
                                var centerHeader = string.Empty;
                                var rightHeader = string.Empty;

                                switch (settingsNew.header.alignment)
                                {
                                    case ALIGNMENT.Left:
                                        // On the even page the neighbouring slots live in separate
                                        // HeaderFooter objects, so their texts are read and
                                        // released one at a time before the combined length can be
                                        // checked.
                                        hfLeft = evenPage.LeftHeader;
                                        if (hfLeft != null)
                                        {
                                            if (IsEmpty(hfLeft.Text))
                                            {
                                                hfCenter = evenPage.CenterHeader;
                                                if (hfCenter != null)
                                                {
                                                    centerHeader = hfCenter.Text;
                                                    Marshal.ReleaseComObject(hfCenter);
                                                    hfCenter = null;
                                                }
                                                hfRight = evenPage.RightHeader;
                                                if (hfRight != null)
                                                {
                                                    rightHeader = hfRight.Text;
                                                    Marshal.ReleaseComObject(hfRight);
                                                    hfRight = null;
                                                }

                                                var headerText = ComposeHeaderFooter(settingsNew.header);
                                                if (headerText.Length + centerHeader.Length + rightHeader.Length < 249)
                                                {
                                                    // Writing the Text property of the HeaderFooter
                                                    // object updates the even-page left header directly.
                                                    // The check above used the texts of the other two
                                                    // even-page slots, not the standard-page ones.
                                                    hfLeft.Text = headerText;
                                                }
                                            }
                                            // The target slot object is released whether or not it
                                            // was empty or written, which balances its fetch
                                            // above.
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        break;
                                    case ALIGNMENT.Center:
                                        hfCenter = evenPage.CenterHeader;
                                        if (hfCenter != null)
                                        {
                                            if (IsEmpty(hfCenter.Text))
                                            {
                                                hfLeft = evenPage.LeftHeader;
                                                if (hfLeft != null)
                                                {
                                                    leftHeader = hfLeft.Text;
                                                    Marshal.ReleaseComObject(hfLeft);
                                                    hfLeft = null;
                                                }
                                                hfRight = evenPage.RightHeader;
                                                if (hfRight != null)
                                                {
                                                    rightHeader = hfRight.Text;
                                                    Marshal.ReleaseComObject(hfRight);
                                                    hfRight = null;
                                                }
                                                
                                                // As on the standard page, only the center alignment
                                                // yields textProps. The watermark step below uses
                                                // them, and textPropsAdded is set only when the text
                                                // was actually written.
                                                var headerText = ComposeCenterHeader(settingsNew, out textProps);
                                                if (leftHeader.Length + headerText.Length + rightHeader.Length < 249)
                                                {
                                                    hfCenter.Text = headerText;
                                                    textPropsAdded = true;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfCenter);
                                            hfCenter = null;
                                        }
                                        break;
                                    case ALIGNMENT.Right:
                                        hfRight = evenPage.RightHeader;
                                        if (hfRight != null)
                                        {
                                            if (IsEmpty(hfRight.Text))
                                            {
                                                hfLeft = evenPage.LeftHeader;
                                                if (hfLeft != null)
                                                {
                                                    leftHeader = hfLeft.Text;
                                                    Marshal.ReleaseComObject(hfLeft);
                                                    hfLeft = null;
                                                }
                                                hfCenter = evenPage.CenterHeader;
                                                if (hfCenter != null)
                                                {
                                                    centerHeader = hfCenter.Text;
                                                    Marshal.ReleaseComObject(hfCenter);
                                                    hfCenter = null;
                                                }
                                                var headerText = ComposeHeaderFooter(settingsNew.header);
                                                if (leftHeader.Length + centerHeader.Length + headerText.Length < 249)
                                                {
                                                    hfRight.Text = headerText;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }
                                        break;
                                }
                            }

                            // The center header object is fetched again here because the header
                            // step released its own reference. Left and right texts are read
                            // afresh, since the header step may have just changed one of them.
                            if (settingsNew.watermark.enabled)
                            {
                                hfCenter = evenPage.CenterHeader;
                                if (hfCenter != null)
                                {
                                    // This is the same gate as on the standard page: the watermark
                                    // goes only into an empty center header or into one written by
                                    // this run on this page.
                                    if (IsEmpty(hfCenter.Text) || textPropsAdded)
                                    {
                                        var leftHeader = string.Empty;
                                        var rightHeader = string.Empty;
                                        hfLeft = evenPage.LeftHeader;
                                        if (hfLeft != null)
                                        {
                                            leftHeader = hfLeft.Text;
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        hfRight = evenPage.RightHeader;
                                        if (hfRight != null)
                                        {
                                            rightHeader = hfRight.Text;
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }

                                        if (settingsNew.watermark.image)
                                        {
                                            // A center header that already holds the &G picture
                                            // code is skipped, so an existing picture is not
                                            // overwritten.
                                            if (!hfCenter.Text.Contains("&G"))
                                            {
                                                // The even page reuses the pageW measured for the
                                                // sheet's standard page setup. No separate
                                                // dimensions are taken for it.
                                                var wmText = ComposePictureWatermark(hfCenter.Text, textProps, pageW, settingsNew.watermark.imageHeight);
                                                if (leftHeader.Length + wmText.Length + rightHeader.Length < 249)
                                                {
                                                    Graphic g = null;
                                                    try
                                                    {
                                                        // As on the standard page, the picture file and size
                                                        // are set before the text containing the picture
                                                        // code. A failure aborts the text write through the
                                                        // swallowed exception.
                                                        g = hfCenter.Picture;
                                                        g.Filename = mWmImageFileCopy;
                                                        var pictImgWidth = g.Width;
                                                        var pictImgHeight = g.Height;
                                                        g.LockAspectRatio = MsoTriState.msoFalse;
                                                        g.Width = settingsNew.watermark.imageWidth;
                                                        g.Height = settingsNew.watermark.imageHeight;
                                                        hfCenter.Text = wmText;
                                                    }
                                                    catch (Exception) { }
                                                    finally
                                                    {
                                                        if (g != null) Marshal.ReleaseComObject(g);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            var wmText = string.Empty;
                                            // The watermark is appended to the center header text
                                            // written a moment earlier only when textPropsAdded is
                                            // true. Otherwise it becomes the whole text of the
                                            // empty slot.
                                            if (textPropsAdded) wmText += hfCenter.Text;
                                            wmText += ComposeTextWatermark(settingsNew.watermark, textProps, textLineHeight);
                                            if (leftHeader.Length + wmText.Length + rightHeader.Length < 249)
                                                hfCenter.Text = wmText;
                                        }
                                    }
                                    // Released after the watermark step whether or not anything
                                    // was written, since the object was fetched unconditionally.
                                    Marshal.ReleaseComObject(hfCenter);
                                    hfCenter = null;
                                }
                            }

                            // Even-page footers follow the header pattern: the target slot must be
                            // empty, the other two slot texts are read for the below-249 check,
                            // and every object is released before moving on.
                            if (settingsNew.footer.enabled)
                            {
                                var leftFooter = string.Empty;
                                var centerFooter = string.Empty;
                                var rightFooter = string.Empty;

                                switch (settingsNew.footer.alignment)
                                {
                                    case ALIGNMENT.Left:
                                        // If the left footer object comes back null, the footer is
                                        // not written at all.
                                        hfLeft = evenPage.LeftFooter;
                                        if (hfLeft != null)
                                        {
                                            if (IsEmpty(hfLeft.Text))
                                            {
                                                hfCenter = evenPage.CenterFooter;
                                                if (hfCenter != null)
                                                {
                                                    centerFooter = hfCenter.Text;
                                                    Marshal.ReleaseComObject(hfCenter);
                                                    hfCenter = null;
                                                }
                                                hfRight = evenPage.RightFooter;
                                                if (hfRight != null)
                                                {
                                                    rightFooter = hfRight.Text;
                                                    Marshal.ReleaseComObject(hfRight);
                                                    hfRight = null;
                                                }

                                                // The footer text is composed only after the
                                                // neighbouring slots are read. The write is skipped
                                                // when the three lengths together reach 249.
                                                var footerText = ComposeHeaderFooter(settingsNew.footer);
                                                if (footerText.Length + centerFooter.Length + rightFooter.Length < 249)
                                                {
                                                    hfLeft.Text = footerText;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        break;
                                    case ALIGNMENT.Center:
                                        hfCenter = evenPage.CenterFooter;
                                        if (hfCenter != null)
                                        {
                                            if (IsEmpty(hfCenter.Text))
                                            {
                                                hfLeft = evenPage.LeftFooter;
                                                if (hfLeft != null)
                                                {
                                                    leftFooter = hfLeft.Text;
                                                    Marshal.ReleaseComObject(hfLeft);
                                                    hfLeft = null;
                                                }
                                                hfRight = evenPage.RightFooter;
                                                if (hfRight != null)
                                                {
                                                    rightFooter = hfRight.Text;
                                                    Marshal.ReleaseComObject(hfRight);
                                                    hfRight = null;
                                                }

                                                var footerText = ComposeHeaderFooter(settingsNew.footer);
                                                if (leftFooter.Length + footerText.Length + rightFooter.Length < 249)
                                                {
                                                    hfCenter.Text = footerText;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfCenter);
                                            hfCenter = null;
                                        }
                                        break;
                                    case ALIGNMENT.Right:
                                        hfRight = evenPage.RightFooter;
                                        if (hfRight != null)
                                        {
                                            if (IsEmpty(hfRight.Text))
                                            {
                                                hfLeft = evenPage.LeftFooter;
                                                if (hfLeft != null)
                                                {
                                                    leftFooter = hfLeft.Text;
                                                    Marshal.ReleaseComObject(hfLeft);
                                                    hfLeft = null;
                                                }
                                                hfCenter = evenPage.CenterFooter;
                                                if (hfCenter != null)
                                                {
                                                    centerFooter = hfCenter.Text;
                                                    Marshal.ReleaseComObject(hfCenter);
                                                    hfCenter = null;
                                                }

                                                var footerText = ComposeHeaderFooter(settingsNew.footer);
                                                if (leftFooter.Length + centerFooter.Length + footerText.Length < 249)
                                                {
                                                    hfRight.Text = footerText;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }
                                        break;
                                }
                            }

                        }

                        // Process first page
                        if (firstPage != null)
                        {
                            // The first page repeats the even-page insertion with firstPage in
                            // place of evenPage. The reset stops it from building on the standard
                            // or even page's center header state.
                            textPropsAdded = false;
                            textProps = null;

                            // Set header footer elements
                            if (settingsNew.header.enabled)
                            {
                                // These locals are scoped to this header block, so values read
                                // from the first page never mix with the even-page ones.
                                var leftHeader = string.Empty;
                                var centerHeader = string.Empty;
                                var rightHeader = string.Empty;

                                switch (settingsNew.header.alignment)
                                {
                                    case ALIGNMENT.Left:
                                        hfLeft = firstPage.LeftHeader;
                                        if (hfLeft != null)
                                        {
                                            if (IsEmpty(hfLeft.Text))
                                            {
                                                hfCenter = firstPage.CenterHeader;
                                                if (hfCenter != null)
                                                {
                                                    centerHeader = hfCenter.Text;
                                                    Marshal.ReleaseComObject(hfCenter);
                                                    hfCenter = null;
                                                }
                                                hfRight = firstPage.RightHeader;
                                                if (hfRight != null)
                                                {
                                                    rightHeader = hfRight.Text;
                                                    Marshal.ReleaseComObject(hfRight);
                                                    hfRight = null;
                                                }

                                                var headerText = ComposeHeaderFooter(settingsNew.header);
                                                if (headerText.Length + centerHeader.Length + rightHeader.Length < 249)
                                                {
                                                    hfLeft.Text = headerText;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        break;
                                    case ALIGNMENT.Center:
                                        hfCenter = firstPage.CenterHeader;
                                        if (hfCenter != null)
                                        {
                                            if (IsEmpty(hfCenter.Text))
                                            {
                                                hfLeft = firstPage.LeftHeader;
                                                if (hfLeft != null)
                                                {
                                                    leftHeader = hfLeft.Text;
                                                    Marshal.ReleaseComObject(hfLeft);
                                                    hfLeft = null;
                                                }
                                                hfRight = firstPage.RightHeader;
                                                if (hfRight != null)
                                                {
                                                    rightHeader = hfRight.Text;
                                                    Marshal.ReleaseComObject(hfRight);
                                                    hfRight = null;
                                                }

                                                // textProps from this call serve only the first-page
                                                // watermark step that follows. textPropsAdded again
                                                // records whether the center text was actually
                                                // written.
                                                var headerText = ComposeCenterHeader(settingsNew, out textProps);
                                                if (leftHeader.Length + headerText.Length + rightHeader.Length < 249)
                                                {
                                                    hfCenter.Text = headerText;
                                                    textPropsAdded = true;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfCenter);
                                            hfCenter = null;
                                        }
                                        break;
                                    case ALIGNMENT.Right:
                                        hfRight = firstPage.RightHeader;
                                        if (hfRight != null)
                                        {
                                            if (IsEmpty(hfRight.Text))
                                            {
                                                hfLeft = firstPage.LeftHeader;
                                                if (hfLeft != null)
                                                {
                                                    leftHeader = hfLeft.Text;
                                                    Marshal.ReleaseComObject(hfLeft);
                                                    hfLeft = null;
                                                }
                                                hfCenter = firstPage.CenterHeader;
                                                if (hfCenter != null)
                                                {
                                                    centerHeader = hfCenter.Text;
                                                    Marshal.ReleaseComObject(hfCenter);
                                                    hfCenter = null;
                                                }

                                                var headerText = ComposeHeaderFooter(settingsNew.header);
                                                if (leftHeader.Length + centerHeader.Length + headerText.Length < 249)
                                                {
                                                    hfRight.Text = headerText;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }
                                        break;
                                }
                            }

                            // The watermark step for the first page uses the same pageW and
                            // textLineHeight computed once for the sheet.
                            if (settingsNew.watermark.enabled)
                            {
                                hfCenter = firstPage.CenterHeader;
                                if (hfCenter != null)
                                {
                                    // An unrelated, non-empty center header on the first page
                                    // blocks the watermark, just as on the other two pages.
                                    if (IsEmpty(hfCenter.Text) || textPropsAdded)
                                    {
                                        var leftHeader = string.Empty;
                                        var rightHeader = string.Empty;
                                        hfLeft = firstPage.LeftHeader;
                                        if (hfLeft != null)
                                        {
                                            leftHeader = hfLeft.Text;
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        hfRight = firstPage.RightHeader;
                                        if (hfRight != null)
                                        {
                                            rightHeader = hfRight.Text;
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }

                                        if (settingsNew.watermark.image)
                                        {
                                            if (!hfCenter.Text.Contains("&G"))
                                            {
                                                // The current first-page center text, textProps and
                                                // the shared pageW go into the picture composition.
                                                // The result must fit with the left and right texts
                                                // under 249 characters.
                                                var wmText = ComposePictureWatermark(hfCenter.Text, textProps, pageW, settingsNew.watermark.imageHeight);
                                                if (leftHeader.Length + wmText.Length + rightHeader.Length < 249)
                                                {
                                                    Graphic g = null;
                                                    try
                                                    {
                                                        // The picture is set up before the text for the same
                                                        // reason as on the other pages: a swallowed failure
                                                        // leaves the header text unchanged.
                                                        g = hfCenter.Picture;
                                                        g.Filename = mWmImageFileCopy;
                                                        var pictImgWidth = g.Width;
                                                        var pictImgHeight = g.Height;
                                                        g.LockAspectRatio = MsoTriState.msoFalse;
                                                        g.Width = settingsNew.watermark.imageWidth;
                                                        g.Height = settingsNew.watermark.imageHeight;
                                                        hfCenter.Text = wmText;
                                                    }
                                                    catch (Exception) { }
                                                    finally
                                                    {
                                                        if (g != null) Marshal.ReleaseComObject(g);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            var wmText = string.Empty;
                                            if (textPropsAdded) wmText += hfCenter.Text;
                                            // textProps is null here unless the first-page center
                                            // header was composed in this pass.
                                            // ComposeTextWatermark receives it as is.
                                            wmText += ComposeTextWatermark(settingsNew.watermark, textProps, textLineHeight);
                                            if (leftHeader.Length + wmText.Length + rightHeader.Length < 249)
                                                hfCenter.Text = wmText;
                                        }
                                    }
                                    Marshal.ReleaseComObject(hfCenter);
                                    hfCenter = null;
                                }
                            }

                            // First-page footers close the per-page work with the same empty-slot,
                            // read-neighbours and combined-length rules as the even page.
                            if (settingsNew.footer.enabled)
                            {
                                var leftFooter = string.Empty;
                                var centerFooter = string.Empty;
                                var rightFooter = string.Empty;

                                switch (settingsNew.footer.alignment)
                                {
                                    case ALIGNMENT.Left:
                                        hfLeft = firstPage.LeftFooter;
                                        if (hfLeft != null)
                                        {
                                            if (IsEmpty(hfLeft.Text))
                                            {
                                                hfCenter = firstPage.CenterFooter;
                                                if (hfCenter != null)
                                                {
                                                    centerFooter = hfCenter.Text;
                                                    Marshal.ReleaseComObject(hfCenter);
                                                    hfCenter = null;
                                                }
                                                hfRight = firstPage.RightFooter;
                                                if (hfRight != null)
                                                {
                                                    rightFooter = hfRight.Text;
                                                    Marshal.ReleaseComObject(hfRight);
                                                    hfRight = null;
                                                }

                                                // Composition happens only when the target footer
                                                // slot is empty, so an occupied slot costs no
                                                // ComposeHeaderFooter call.
                                                var footerText = ComposeHeaderFooter(settingsNew.footer);
                                                if (footerText.Length + centerFooter.Length + rightFooter.Length < 249)
                                                {
                                                    hfLeft.Text = footerText;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfLeft);
                                            hfLeft = null;
                                        }
                                        break;
                                    case ALIGNMENT.Center:
                                        hfCenter = firstPage.CenterFooter;
                                        if (hfCenter != null)
                                        {
                                            if (IsEmpty(hfCenter.Text))
                                            {
                                                hfLeft = firstPage.LeftFooter;
                                                if (hfLeft != null)
                                                {
                                                    leftFooter = hfLeft.Text;
                                                    Marshal.ReleaseComObject(hfLeft);
                                                    hfLeft = null;
                                                }
                                                hfRight = firstPage.RightFooter;
                                                if (hfRight != null)
                                                {
                                                    rightFooter = hfRight.Text;
                                                    Marshal.ReleaseComObject(hfRight);
                                                    hfRight = null;
                                                }

                                                var footerText = ComposeHeaderFooter(settingsNew.footer);
                                                if (leftFooter.Length + footerText.Length + rightFooter.Length < 249)
                                                {
                                                    hfCenter.Text = footerText;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfCenter);
                                            hfCenter = null;
                                        }
                                        break;
                                    case ALIGNMENT.Right:
                                        hfRight = firstPage.RightFooter;
                                        if (hfRight != null)
                                        {
                                            if (IsEmpty(hfRight.Text))
                                            {
                                                hfLeft = firstPage.LeftFooter;
                                                if (hfLeft != null)
                                                {
                                                    leftFooter = hfLeft.Text;
                                                    Marshal.ReleaseComObject(hfLeft);
                                                    hfLeft = null;
                                                }
                                                hfCenter = firstPage.CenterFooter;
                                                if (hfCenter != null)
                                                {
                                                    centerFooter = hfCenter.Text;
                                                    Marshal.ReleaseComObject(hfCenter);
                                                    hfCenter = null;
                                                }

                                                var footerText = ComposeHeaderFooter(settingsNew.footer);
                                                if (leftFooter.Length + centerFooter.Length + footerText.Length < 249)
                                                {
                                                    hfRight.Text = footerText;
                                                }
                                            }
                                            Marshal.ReleaseComObject(hfRight);
                                            hfRight = null;
                                        }
                                        break;
                                }
                            }

                        }

                    }
                }
                catch (Exception ex)
                {
                    // Any exception not caught by the inner picture handlers ends the work on the
                    // current sheet only. The message is logged with the Classify-2 tag, and the
                    // loop continues with the next sheet.
                    WriteLog(LogLevel.EXCEPTION, $"Classify-2: {ex.Message}");
                }
                finally
                {
                    // Only objects still held when an exception interrupted the sheet are non-null
                    // here. On the normal path every header/footer reference was already released
                    // and nulled.
                    if (hfLeft != null) Marshal.ReleaseComObject(hfLeft);
                    if (hfCenter != null) Marshal.ReleaseComObject(hfCenter);
                    if (hfRight != null) Marshal.ReleaseComObject(hfRight);
                    // Page objects, the page setup and the sheet are released in roughly the
                    // reverse order of acquisition, once per sheet, including after the
                    // remove-only continue.
                    if (evenPage != null) Marshal.ReleaseComObject(evenPage);
                    if (firstPage != null) Marshal.ReleaseComObject(firstPage);
                    if (pageSetup != null) Marshal.ReleaseComObject(pageSetup);
                    if (sheet != null) Marshal.ReleaseComObject(sheet);
                }
            }

            // The Worksheets collection is released after all sheets have been processed. It is
            // reached only when the collection was obtained, because the early return handles the
            // failure case.
            Marshal.ReleaseComObject(sheets);
        }
    }
}
