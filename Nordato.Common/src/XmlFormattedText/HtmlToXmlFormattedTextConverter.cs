using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using Nordato.Common.XmlFormattedText.XmlFormattedTextLegacyHelpers;

namespace Nordato.Common.XmlFormattedText
{
    public class HtmlToXmlFormattedTextConverter
    {
        /// <summary>
        /// Converts the HTML text to Legacy XML format text
        /// </summary>
        /// <param name="htmlText">HTML text</param>
        /// <returns>Legacy XML format text</returns>
        public XmlFormattedText.XmlFormattedTextLegacyHelpers.XmlFormattedText GetXml(string htmlText)
        {
            // One StyleCollection per open node; the top is the effective style of the current
            // node, including everything inherited.
            var htmlNodeStyleStack = new Stack<StyleCollection>();
            var xmlFormattedText = new XmlFormattedText.XmlFormattedTextLegacyHelpers.XmlFormattedText();

            // AppendFormattedString doesn't work well with any html new line. To get around that, removing new lines
            htmlText = htmlText.Replace(System.Environment.NewLine, string.Empty);

            var htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(htmlText);

            // Loads the HTML, serialises it and loads it again so the tree is built from
            // HtmlAgilityPack's normalised markup.
            string normalizedHtmlText = htmlDocument.DocumentNode.OuterHtml;
            htmlDocument.LoadHtml(normalizedHtmlText);


            ProcessHtmlNode(htmlDocument.DocumentNode, htmlNodeStyleStack, xmlFormattedText);

            return xmlFormattedText;
        }


        /// <summary>
        /// Walks the tree depth first and appends text runs in document order, each with its merged
        /// style.
        /// </summary>
        private void ProcessHtmlNode(HtmlNode htmlNode, Stack<StyleCollection> htmlNodeStyleStack, XmlFormattedText.XmlFormattedTextLegacyHelpers.XmlFormattedText xmlFormattedText)
        {
            var nodeStyleCollection = ReadCssStyle(htmlNode);
            try
            {
                bool doNotContinue = false;
                if (htmlNodeStyleStack.Count > 0)
                {
                    StyleCollection parentNodeStyle = htmlNodeStyleStack.Peek();
                    // Import happens after the node's own style is read, so the node's own values
                    // override the parent's.
                    nodeStyleCollection.ImportStyle(parentNodeStyle);
                }
                htmlNodeStyleStack.Push(nodeStyleCollection);

                if (htmlNode.NodeType == HtmlNodeType.Text)
                {
                    XmlFormatDescription xmlFormatDescription = GetXmlFormatDescriptionForStyle(nodeStyleCollection);
                    xmlFormattedText.AppendFormattedString(xmlFormatDescription, GetHtmlNodeText(htmlNode));
                }
                else if (htmlNode.NodeType == HtmlNodeType.Element)
                {
                    if (htmlNode.Name.ToLower() == "br")
                    {
                        XmlFormatDescription xmlFormatDescription = GetXmlFormatDescriptionForStyle(nodeStyleCollection);
                        xmlFormattedText.AppendFormattedString(xmlFormatDescription, System.Environment.NewLine);
                    }
                    else if 
                        (htmlNode.Name == "a" && htmlNode.HasAttributes && htmlNode.Attributes["href"] != null)
                    {
                        XmlFormatDescription xmlFormatDescription = GetXmlFormatDescriptionForStyle(nodeStyleCollection);
                        xmlFormattedText.AppendFormattedString(xmlFormatDescription, GetHtmlNodeText(htmlNode));
                        // A link's whole inner text is emitted at once, so its children are not
                        // walked, which would emit the text twice.
                        doNotContinue = true;
                    }

                }

                if (htmlNode.HasChildNodes)
                {
                    foreach (HtmlNode childNode in htmlNode.ChildNodes)
                    {
                        if (doNotContinue == false)
                        {
                            ProcessHtmlNode(childNode, htmlNodeStyleStack, xmlFormattedText);
                        }
                    }
                }
            }
            finally
            {
                // Pops even if appending throws, so the stack stays balanced with the recursion
                // depth.
                htmlNodeStyleStack.Pop();
            }
        }

        /// <summary>
        /// Get the XmlFormattedText.XmlFormatDescription based on the style collection value
        /// </summary>
        private XmlFormatDescription GetXmlFormatDescriptionForStyle(StyleCollection styleCollection)
        {
            XmlFormatDescription xmlFormatDescription = new XmlFormatDescription();
            if (styleCollection != null)
            {
                // Values were lower-cased by ReadStyle but not by ReadAttributeFromNode, so tag
                // attributes keep their case.
                if (styleCollection.AttributeNames.Contains("color"))
                {
                    xmlFormatDescription.TextColor = HtmlTranslator.GetColor(styleCollection["color"]);
                }

                // The font tag's size attribute takes priority over a CSS font-size.
                if (styleCollection.AttributeNames.Contains("size"))
                {
                    xmlFormatDescription.TextSize = HtmlTranslator.GetFontSize(styleCollection["size"]);
                }
                else if (styleCollection.AttributeNames.Contains("font-size"))
                {
                    xmlFormatDescription.TextSize = HtmlTranslator.GetFontSizeFromPoints(styleCollection["font-size"]);
                }

                if (styleCollection.AttributeNames.Contains("face") ||
                    styleCollection.AttributeNames.Contains("font-family"))
                {
                    // A face attribute takes priority over a CSS font-family.
                    var fontFamily = styleCollection.AttributeNames.Contains("face")
                        ? styleCollection["face"]
                        : styleCollection["font-family"];

                    if (!string.IsNullOrWhiteSpace(fontFamily))
                    {
                        xmlFormatDescription.FontFamily = fontFamily.Trim();
                    }
                }

                if (styleCollection.AttributeNames.Contains("text-align"))
                {
                    // Unknown values such as "justify" leave the default alignment.
                    switch (styleCollection["text-align"])
                    {
                        case "right":
                            xmlFormatDescription.ParaAlign = XmlFormatDescription.ParagraphAlignment.Right;
                            break;
                        case "left":
                            xmlFormatDescription.ParaAlign = XmlFormatDescription.ParagraphAlignment.Left;
                            break;
                        case "center":
                            xmlFormatDescription.ParaAlign = XmlFormatDescription.ParagraphAlignment.Center;
                            break;
                    }
                }

                // Only exact values count, so font-weight "700" is not treated as bold.
                xmlFormatDescription.FontWeight = styleCollection.AttributeNames.Contains("font-weight") &&
                                                  styleCollection["font-weight"] == "bold";
                xmlFormatDescription.FontStyle = styleCollection.AttributeNames.Contains("font-style") &&
                                                 styleCollection["font-style"] == "italic";
                // text-decoration holds one value, so strike-through and underline are mutually
                // exclusive; the nearer tag or style wins.
                xmlFormatDescription.StrikeThrough = styleCollection.AttributeNames.Contains("text-decoration") &&
                                                     styleCollection["text-decoration"] == "line-through";
                xmlFormatDescription.FontDecoration = styleCollection.AttributeNames.Contains("text-decoration") &&
                                                      styleCollection["text-decoration"] == "underline";
                // Sub and sup are stored as names only, so presence alone sets the flag.
                xmlFormatDescription.Subscript = styleCollection.AttributeNames.Contains("sub");
                xmlFormatDescription.Superscript = styleCollection.AttributeNames.Contains("sup");
                xmlFormatDescription.HyperlinkRef = styleCollection.AttributeNames.Contains("href") ? styleCollection["href"] : string.Empty;
            }

            return xmlFormatDescription;
        }

        /// <summary>
        /// Reads style and other known attributes(eg: bold , italic tags) and translate it to style
        /// </summary>
        private StyleCollection ReadCssStyle(HtmlNode htmlNode)
        {
            var nodeStyleCollection = new StyleCollection();

            // Inline style is read before tag-derived attributes, so "style" overrides what the
            // tag implies for the same name.
            string nodeStyleText = htmlNode.GetAttributeValue("style", null);
            if (!string.IsNullOrWhiteSpace(nodeStyleText))
            {
                nodeStyleCollection.ReadStyle(nodeStyleText);
            }

            if (htmlNode.NodeType == HtmlNodeType.Element)
            {
                if (htmlNode.Name == "font")
                {
                    ReadFontTag(htmlNode, nodeStyleCollection); // this can have color and face and size all together
                }
                else if (htmlNode.Name == "b" || htmlNode.Name == "strong")
                {
                    ReadBoldTag(htmlNode, nodeStyleCollection);
                }
                else if (htmlNode.Name == "i" || htmlNode.Name == "em")
                {
                    ReadItalicTag(htmlNode, nodeStyleCollection);
                }
                else if (htmlNode.Name == "sub")
                {
                    ReadSubScriptTag(htmlNode, nodeStyleCollection);
                }
                else if (htmlNode.Name == "sup")
                {
                    ReadSuperScriptTag(htmlNode, nodeStyleCollection);
                }
                else if (htmlNode.Name == "s" || htmlNode.Name == "del" || htmlNode.Name == "strike")
                {
                    ReadStrikeOutTag(htmlNode, nodeStyleCollection);
                }
                else if (htmlNode.Name == "u")
                {
                    ReadUnderlineTag(htmlNode, nodeStyleCollection);
                }
                else if (htmlNode.Name == "a")
                {
                    ReadAttributeFromNode(nodeStyleCollection, htmlNode, "href");
                }
                else
                {
                    // Any other element maps its align attribute to text-align, which lets div or
                    // p alignment inherit to its text.
                    ReadAttributeFromNode(nodeStyleCollection, htmlNode, "align", "text-align");
                }
            }

            return nodeStyleCollection;
        }

        private void ReadFontTag(HtmlNode htmlNode, StyleCollection nodeStyleCollection)
        {
            ReadAttributeFromNode(nodeStyleCollection, htmlNode, "color");
            ReadAttributeFromNode(nodeStyleCollection, htmlNode, "face");
            ReadAttributeFromNode(nodeStyleCollection, htmlNode, "size");
            ReadAttributeFromNode(nodeStyleCollection, htmlNode, "color");
        }

        private void ReadItalicTag(HtmlNode htmlNode, StyleCollection nodeStyleCollection)
        {
            if (htmlNode != null &&
                 (htmlNode.Name == "i"
                 || htmlNode.Name == "em"))
            {
                nodeStyleCollection.AddStyleAttribute("font-style", "italic");
            }
        }

        private void ReadBoldTag(HtmlNode htmlNode, StyleCollection nodeStyleCollection)
        {
            if (htmlNode != null &&
                (htmlNode.Name == "b"
                || htmlNode.Name == "strong"))
            {
                nodeStyleCollection.AddStyleAttribute("font-weight", "bold");
            }
        }

        private void ReadStrikeOutTag(HtmlNode htmlNode, StyleCollection nodeStyleCollection)
        {
            if (htmlNode != null && (htmlNode.Name == "s" || htmlNode.Name == "del" || htmlNode.Name == "strike"))
            {
                nodeStyleCollection.AddStyleAttribute("text-decoration", "line-through");
            }
        }

        private void ReadUnderlineTag(HtmlNode htmlNode, StyleCollection nodeStyleCollection)
        {
            if (htmlNode != null && htmlNode.Name == "u")
            {
                nodeStyleCollection.AddStyleAttribute("text-decoration", "underline");
            }
        }

        private void ReadSubScriptTag(HtmlNode htmlNode, StyleCollection nodeStyleCollection)
        {
            if (htmlNode != null && htmlNode.Name == "sub")
            {
                // The empty value is accepted here because AddStyleAttribute does not check
                // values, unlike ReadStyle.
                nodeStyleCollection.AddStyleAttribute("sub", string.Empty);
            }
        }

        private void ReadSuperScriptTag(HtmlNode htmlNode, StyleCollection nodeStyleCollection)
        {
            if (htmlNode != null && htmlNode.Name == "sup")
            {
                nodeStyleCollection.AddStyleAttribute("sup", string.Empty);
            }
        }

        private void ReadAttributeFromNode(StyleCollection nodeStyleCollection, HtmlNode htmlNode, string attributeName, string styleNameToUse = null)
        {
            if (htmlNode.Attributes[attributeName] != null)
            {
                // Stored with its original casing; ReadAttributeFromNode does not lower-case.
                nodeStyleCollection.AddStyleAttribute(styleNameToUse ?? attributeName, htmlNode.Attributes[attributeName].Value);
            }
        }

        private string GetHtmlNodeText(HtmlNode htmlNode)
        {
            string nodeText;
            try
            {
                // Falls back to the raw text when an entity name is not recognised.
                nodeText = HtmlEntity.DeEntitize(htmlNode.InnerText);
            }
            catch (KeyNotFoundException)
            {
                nodeText = htmlNode.InnerText;
            }
            if (htmlNode.ParentNode != null)
            {
                bool htmlParentNodeIsDiv = htmlNode.ParentNode.NodeType == HtmlNodeType.Element &&
                (htmlNode.ParentNode.Name.ToLower() == "div" || htmlNode.ParentNode.Name.ToLower() == "p");

                bool nextHtmlSibilingNodeIsDiv = htmlNode.NodeType == HtmlNodeType.Text &&
                                                 htmlNode.NextSibling != null &&
                                                 htmlNode.NextSibling.NodeType == HtmlNodeType.Element &&
                                                 (htmlNode.NextSibling.Name.ToLower() == "div" ||
                                                  htmlNode.NextSibling.Name.ToLower() == "p");

                // Text inside a div or p that is directly followed by another div or p gets a line
                // break, since the block boundary is otherwise lost after new lines were removed.
                if (htmlParentNodeIsDiv && nextHtmlSibilingNodeIsDiv)
                {
                    nodeText = (nodeText ?? string.Empty) + System.Environment.NewLine;
                }
            }
            return nodeText;
        }
    }
}
