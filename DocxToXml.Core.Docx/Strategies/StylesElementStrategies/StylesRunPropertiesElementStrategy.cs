/*
 * Turns a w:rPr inside a style into run formatting on state.CurrentStyle. ReadNodeAsXmlDocument
 * re-serialises the reader's nodes, from the start tag to its matching end tag, into a standalone
 * XmlDocument. GetRunFormatting then maps that document's child elements to RunFormatting fields.
 * The new style copies Language and NoProof out of that formatting, and SkipRead is set because
 * the reader has already consumed the subtree. SerializeNode writes one reader node to an
 * XmlWriter, and the small attribute helpers turn OOXML toggle values into booleans.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using DocxToXml.Core.Docx.Entities;
using DocxToXml.Core.Docx.Entities.Impl;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;

namespace DocxToXml.Core.Docx.Strategies.StylesElementStrategies
{
    internal sealed class StylesRunPropertiesElementStrategy : ElementStrategyBase
    {
        public override IDocxTransformationState Process(
            XmlReader reader, XmlWriter writer,
            IDocxTransformationSettings settings, IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                return state;
            }
            return ProcessElementNode(reader, state);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader reader, IDocxTransformationState state)
        {
            // Process passes only start tags here, so the null return for non-elements is not
            // reached. Afterwards the reader is on the matching end tag, or still on the element
            // if it was self-closing.
            var runProperties = ReadNodeAsXmlDocument(reader);
            var runFormatting = GetRunFormatting(runProperties);
            // Language and NoProof are duplicated from the formatting onto the style itself.
            state.CurrentStyle = new Style(state.CurrentStyle) {RunFormatting = runFormatting, Language = runFormatting.Lang, NoProof = runFormatting.NoProof};
            state.SkipRead = true;
            return state;
        }

        public IRunFormatting GetRunFormatting(XmlDocument format)
        {
            var formatting = new RunFormatting();
            // Cases match the qualified name, so they depend on the prefix being exactly "w",
            // which SerializeNode keeps from the source. Unknown children are ignored, and a
            // repeated child overwrites an earlier one.
            foreach (XmlNode node in format.DocumentElement.ChildNodes)
            {
                var name = node.Name;
                switch (name)
                {
                    case "w:b":
                        // JeAtributValTrue with true: <w:b w:val="1"/> gives true, <w:b
                        // w:val="0"/> gives false, and a bare <w:b/> with no attributes gives
                        // false.
                        formatting.Bold = JeAtributValTrue(true, node);
                        break;
                    case "w:color":
                        formatting.Color = node.Attributes["val", OoxmlNamespaces.W].Value;
                        break;
                    case "w:caps":
                        formatting.Caps = JeAtributValTrue(true, node);
                        break;
                    case "w:rFonts":
                        // Only w:hAnsi is read. Without it, continue moves to the next child and
                        // keeps any earlier FontName.
                        if (node.Attributes["hAnsi", OoxmlNamespaces.W] == null)
                        {
                            continue;
                        }
                        formatting.FontName = node.Attributes["hAnsi", OoxmlNamespaces.W].Value;
                        break;
                    case "w:sz":
                        // The raw w:sz number is kept, which is in half-points per OOXML: "24" is
                        // stored as 24, meaning 12 pt. A non-integer value makes int.Parse throw
                        // FormatException.
                        formatting.FontSize = int.Parse(node.Attributes["val", OoxmlNamespaces.W].Value);
                        break;
                    case "w:i":
                        formatting.Italic = JeAtributValTrue(true, node);
                        break;
                    case "w:lang":
                        // The language is the val attribute, e.g. w:val="cs-CZ".
                        formatting.Lang = GetAtributeValue(node, "val");
                        break;
                    case "w:noProof":
                        // The flag false makes a bare <w:noProof/> count as true, unlike the
                        // toggles above.
                        formatting.NoProof = JeAtributValTrue(false, node);
                        break;
                    case "w:smallCaps":
                        formatting.SmallCaps = JeAtributValTrue(true, node);
                        break;
                    case "w:u":
                        // Kept as the raw w:val string, for example "single", or null when absent.
                        formatting.Underline = GetAtributeValue(node, "val");
                        break;
                    case "w:verticalAlign":
                        formatting.VerticalAlign = node.Attributes["val", OoxmlNamespaces.W].Value;
                        break;
                }
            }
            return formatting;
        }

        public static XmlDocument ReadNodeAsXmlDocument(XmlReader reader)
        {
            if (reader.NodeType == XmlNodeType.Attribute)
            {
                reader.MoveToElement();
            }
            if (reader.NodeType != XmlNodeType.Element)
            {
                return null;
            }

            // With no resolver, LoadXml fetches no external DTDs or entities.
            var xd = new XmlDocument {XmlResolver = null};

            // Read the entire XML node (including it's children)
            var value = reader.Name;
            // Name and depth together identify this element's own end tag; nested elements of the
            // same name sit deeper and do not match.
            var depth = reader.Depth;

            using (var memoryStream = new MemoryStream())
            {
                var xws = new XmlWriterSettings();
                xws.OmitXmlDeclaration = true;
                using (var xw = XmlWriter.Create(memoryStream, xws))
                {
                    // Captured before SerializeNode moves the reader onto attributes, where
                    // IsEmptyElement reads false.
                    var isEmptyElement = reader.IsEmptyElement;
                    try
                    {
                        SerializeNode(reader, xw);
                        // A self-closing <w:rPr/> is complete after one node. The reader stays on
                        // it because SerializeNode moves back to the element.
                        if (isEmptyElement && reader.Name == value && reader.Depth == depth)
                        {
                            LoadXmlString(xw, memoryStream, xd);
                            return xd;
                        }
                        // An exception while copying passes to the caller, so no empty or partly
                        // loaded document is read as the style's formatting.
                        while (reader.Read())
                        {
                            // Captured again before serialising, for the same reason as the first
                            // node.
                            isEmptyElement = reader.IsEmptyElement;
                            SerializeNode(reader, xw);
                            if (isEmptyElement && reader.Name == value && reader.Depth == depth)
                            {
                                LoadXmlString(xw, memoryStream, xd);
                                break;
                            }
                            // The matching end tag completes the copy. If the input ends first,
                            // the loop exits and xd is returned with nothing loaded.
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == value && reader.Depth == depth)
                            {
                                LoadXmlString(xw, memoryStream, xd);
                                break;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }
                }
            }
            return xd;
        }

        private static void LoadXmlString(XmlWriter xw, MemoryStream memoryStream, XmlDocument xd)
        {
            // Close flushes the writer's buffered output into the stream; without it the bytes
            // read next could be incomplete.
            xw.Close();
            var xmlData = Encoding.UTF8.GetString(memoryStream.ToArray());
            // The writer's default UTF-8 encoding writes a byte order mark. GetString decodes it
            // as a leading U+FEFF, which Substring(1) drops before parsing.
            xd.LoadXml(xmlData.Substring(1));
        }

        public static void SerializeNode(XmlReader reader, XmlWriter w)
        {
            // By default, attributes the reader reports as IsDefault, which come from a DTD or
            // schema and not the text, are left out.
            SerializeNode(reader, w, false);
        }

        public static void SerializeNode(XmlReader reader, XmlWriter w, bool blnVypisovatVychoziHodnoty)
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    // Only the start tag is written here; the end comes later from an EndElement
                    // node or from the empty-element branch below.
                    w.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    var isEmptyElement = reader.IsEmptyElement;
                    var hasAttributes = reader.HasAttributes;
                    // For a non-empty element the reader is left on its last attribute; the
                    // caller's next Read continues past the element from there.
                    while (reader.MoveToNextAttribute())
                    {
                        if (blnVypisovatVychoziHodnoty)
                        {
                            w.WriteStartAttribute(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                            w.WriteString(reader.Value);
                            w.WriteEndAttribute();
                        }
                        else if (!reader.IsDefault)
                        {
                            w.WriteStartAttribute(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                            w.WriteString(reader.Value);
                            w.WriteEndAttribute();
                        }
                    }
                    // A self-closing element is finished at once. With attributes, the reader
                    // moves back to the element so the caller's Name and Depth checks see the
                    // element.
                    if (isEmptyElement)
                    {
                        w.WriteEndElement();
                        if (hasAttributes)
                        {
                            reader.MoveToElement();
                        }
                    }
                    break;
                case XmlNodeType.Text:
                    w.WriteString(reader.Value);
                    break;
                case XmlNodeType.CDATA:
                    w.WriteCData(reader.Value);
                    break;
                case XmlNodeType.ProcessingInstruction:
                case XmlNodeType.XmlDeclaration:
                    // A declaration named "xml" is written only while the writer is at Start,
                    // where XmlWriter accepts it; later ones are dropped.
                    if (reader.Name == "xml")
                    {
                        if (w.WriteState == WriteState.Start)
                        {
                            w.WriteProcessingInstruction(reader.Name, reader.Value);
                        }
                    }
                    else
                    {
                        w.WriteProcessingInstruction(reader.Name, reader.Value);
                    }
                    break;
                case XmlNodeType.Comment:
                    w.WriteComment(reader.Value);
                    break;
                case XmlNodeType.EndElement:
                    // WriteFullEndElement always writes an explicit end tag, so an empty source
                    // element such as <w:t></w:t> is not collapsed.
                    w.WriteFullEndElement();
                    break;
                case XmlNodeType.Attribute:
                    if (reader.LocalName == "" && reader.Prefix == "xmlns")
                    {
                        w.WriteAttributeString("xmlns", null, null, reader.Value);
                        break;
                    }
                    // An attribute the writer rejects with XmlException is left out, and
                    // serialisation continues.
                    try
                    {
                        w.WriteStartAttribute(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                        w.WriteString(reader.Value);
                        w.WriteEndAttribute();
                    }
                    catch (XmlException)
                    {
                    }
                    break;
                case XmlNodeType.EntityReference:
                    w.WriteEntityRef(reader.Name);
                    break;
                case XmlNodeType.DocumentType:
                    w.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);
                    break;
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    w.WriteWhitespace(reader.Value);
                    break;
            }
        }

        /// <summary>
        /// Reads a toggle from any attribute whose local name is "val". With no attributes it
        /// defers to IsAttributeValueTrue(null, flag): true gives false, false gives true. A
        /// present val gives true only for "1", "on" or "true".
        /// </summary>
        private static bool JeAtributValTrue(bool nullJeFalse, XmlNode node)
        {
            if (node.Attributes.Count == 0)
            {
                return IsAttributeValueTrue(null, nullJeFalse);
            }
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                if (node.Attributes[i].LocalName == "val")
                {
                    return IsAttributeValueTrue(node.Attributes[i].Value, nullJeFalse);
                }
            }
            // Reached when the element has attributes but none is val; the flag itself is then
            // returned.
            return nullJeFalse;
        }

        /// <summary>
        /// Returns the first attribute whose local name matches, in any namespace, or null when
        /// none does.
        /// </summary>
        private static string GetAtributeValue(XmlNode node, string name)
        {
            if (node.Attributes.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                if (node.Attributes[i].LocalName == name)
                {
                    return node.Attributes[i].Value;
                }
            }
            return null;
        }
    }
}
