/*
 * Checks the HTML-to-formatted-text converter and the legacy formatted text type. HTML is turned
 * into an ordered list of sections, each a body string with its own format, and the result can be
 * written to XML and read back. The tests cover styles inherited from enclosing tags, line breaks,
 * links and decorations, culture-independent parsing of sizes, string replacement across section
 * boundaries and appending after a reload.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Nordato.Common.XmlFormattedText;
using Nordato.Common.XmlFormattedText.XmlFormattedTextLegacyHelpers;
using Xunit;

namespace Nordato.Common.Tests
{
    public class XmlFormattedTextTests
    {
        [Fact]
        public void StyledHtmlBecomesFormattedSectionsAndXml()
        {
            // The div gives a colour and a 10pt size to every child, and the b tag, the plain text
            // and the font tag become three sections whose bodies, in order, make up the plain
            // text.
            var text = new HtmlToXmlFormattedTextConverter().GetXml(
                "<div style=\"color: rgb(255, 0, 0); font-size: 10pt\"><b>Secret</b> label <font face=\"Arial\" size=\"5\">big</font></div>");

            Assert.Equal("Secret label big", text.ToString());

            var sections = text.FormattedSections;
            Assert.Equal(3, sections.Count);
            Assert.True(sections[0].Format.FontWeight);
            Assert.False(sections[1].Format.FontWeight);
            // The colour is inherited from the div; red sits in the low byte.
            Assert.All(sections, s => Assert.Equal(0x0000FF, s.Format.TextColor));
            // Sizes are held in twips, twenty per point, so the div's 10pt becomes 200 on the bold
            // section.
            Assert.Equal(200f, sections[0].Format.TextSize);
            Assert.Equal("Arial", sections[2].Format.FontFamily);
            // The font tag's size wins over the inherited CSS font-size.
            Assert.Equal(18 * 20f, sections[2].Format.TextSize);

            // Round-trips through ToXml and FromXmlString so that both the text and the bold flag
            // are checked after serialization.
            var reread = XmlFormattedText.XmlFormattedTextLegacyHelpers.XmlFormattedText.FromXmlString(text.ToXml());
            Assert.Equal(text.ToString(), reread.ToString());
            Assert.True(reread.FormattedSections[0].Format.FontWeight);
        }

        [Fact]
        public void LineBreaksLinksAndDecorations()
        {
            // The br tag must become Environment.NewLine in the text, while u, s and a set the
            // decoration, strike-through and link values on their own sections.
            var text = new HtmlToXmlFormattedTextConverter().GetXml(
                "<u>one</u><br><a href=\"http://127.0.0.1/x\"><i>two</i></a><s>three</s>");

            Assert.Equal("one" + Environment.NewLine + "twothree", text.ToString());
            var sections = text.FormattedSections;
            Assert.True(sections.First(s => s.Body == "one").Format.FontDecoration);
            // A link's text is emitted once, with its href, and its children are not walked again.
            var link = sections.Single(s => s.Body == "two");
            Assert.Equal("http://127.0.0.1/x", link.Format.HyperlinkRef);
            // Because the link's children are not walked again, the i inside it does not set the
            // italic flag on the emitted section.
            Assert.False(link.Format.FontStyle);
            Assert.True(sections.First(s => s.Body == "three").Format.StrikeThrough);
        }

        [Fact]
        public void FractionalFontSizeIsReadTheSameUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Switches to a culture that uses a comma as its decimal separator, so a
            // culture-sensitive parse of "10.5" would misread the size; the finally block restores
            // the culture for later tests on this thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var text = new HtmlToXmlFormattedTextConverter().GetXml("<font size=\"10.5pt\">small</font>");

                // 10.5 points are 210 twips.
                Assert.Equal(210f, text.FormattedSections.Single().Format.TextSize);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ReplaceStringAcrossSections()
        {
            // Builds two sections by hand: "ab" in bold and "cd" plain.
            var text = new XmlFormattedText.XmlFormattedTextLegacyHelpers.XmlFormattedText();
            text.AppendFormattedString(new XmlFormatDescription { FontWeight = true }, "ab");
            text.AppendFormattedString(new XmlFormatDescription(), "cd");

            // The match "bc" starts in the first section and ends in the second; the expected
            // result puts the whole replacement in the first section and leaves only the unmatched
            // "d" in the second.
            text.ReplaceString("bc", "X");

            Assert.Equal(new[] { "aX", "d" }, text.FormattedSections.Select(s => s.Body));
        }

        [Fact]
        public void ReplaceStringReplacesEachOccurrenceOnce()
        {
            var text = new XmlFormattedText.XmlFormattedTextLegacyHelpers.XmlFormattedText();
            text.AppendFormattedString(new XmlFormatDescription { FontWeight = true }, "Dear name,");
            text.AppendFormattedString(new XmlFormatDescription(), " thanks name and name");

            // Three occurrences spread over two sections are each replaced by a longer string, so
            // every later match sits at a shifted offset.
            text.ReplaceString("name", "Jonathan Smithers");
            Assert.Equal(new[] { "Dear Jonathan Smithers,", " thanks Jonathan Smithers and Jonathan Smithers" },
                text.FormattedSections.Select(s => s.Body));

            // This replacement contains the search text itself, so rescanning its own output would
            // never end; the expected bodies show each occurrence replaced exactly once.
            text.ReplaceString("Smithers", "Smithers Jr");
            Assert.Equal(new[] { "Dear Jonathan Smithers Jr,", " thanks Jonathan Smithers Jr and Jonathan Smithers Jr" },
                text.FormattedSections.Select(s => s.Body));
        }

        [Fact]
        public void AppendAfterLoadingKeepsLoadedFormats()
        {
            var text = new XmlFormattedText.XmlFormattedTextLegacyHelpers.XmlFormattedText();
            text.AppendFormattedString(new XmlFormatDescription { FontWeight = true }, "bold");
            // Reloads from XML before appending, so the new section joins a text whose formats
            // were parsed rather than built in memory.
            var reread = XmlFormattedText.XmlFormattedTextLegacyHelpers.XmlFormattedText.FromXmlString(text.ToXml());

            reread.AppendFormattedString(new XmlFormatDescription { FontStyle = true }, "italic");

            // The loaded section must keep bold and must not take on the italic of the appended
            // section, which keeps its own italic.
            Assert.True(reread.FormattedSections[0].Format.FontWeight);
            Assert.False(reread.FormattedSections[0].Format.FontStyle);
            Assert.True(reread.FormattedSections[1].Format.FontStyle);
        }
    }
}
