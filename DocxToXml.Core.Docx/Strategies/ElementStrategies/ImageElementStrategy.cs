/*
 * Turns a picture-bearing element (w:pict, v:imagedata or w:drawing) into an empty image element
 * in the state's output tree, unless the image rules say to skip images. The whole source element
 * is read into a detached XmlDocument node. A relationship id is pulled from its v:imagedata or
 * a:blip descendant and looked up in the state's image relationships to get the image's location.
 * Each handled image takes the state's image counter as its sequence number and then advances it.
 * Reading the node consumes it from the reader, so the strategy sets SkipRead to keep the caller
 * from reading past the next node.
 */
namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using Elements;
    using Entities;
    using Entities.Impl;
    using TransformationRules.Abstractions;
    using TransformationRules.Abstractions.Image;

    internal sealed class ImageElementStrategy : ElementStrategyBase
    {
        /// <summary>
        /// When the base-class check on this attribute reports true, the image gets an empty text
        /// child instead of id, n and url attributes.
        /// </summary>
        private const string CustomMarkFollowsAttributeName = "customMarkFollows";

        public override IDocxTransformationState Process(
            XmlReader xmlReader,
            XmlWriter xmlWriter,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            if (xmlReader.NodeType != XmlNodeType.Element)
            {
                return state;
            }

            return this.ProcessElementNode(xmlReader, settings.TransformationRules.ImageRules, state, settings.PreserveSpace);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader xmlReader, XmlWriter xmlWriter, IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            if (state.SkipRead)
            {
                return state;
            }

            var image = this.GetImageData(state.ImageCounter, state, xmlReader);
            state.IncrementImageCounter();
            WritePicture(image, settings, state, xmlWriter);

            return state;
        }

        private IDocxTransformationState ProcessElementNode(XmlReader xmlReader, IImageRules imageRules, IDocxTransformationState state, bool preserveSpace)
        {
            // On Skip nothing is read and the image counter is not advanced, so skipped images do
            // not use up sequence numbers.
            if (imageRules.Skip == SkipRule.Skip)
            {
                return state;
            }

            // The counter is read inside GetImageData before it is incremented, so if the counter
            // starts at 1, the first image gets n="1" and leaves the counter at 2.
            var image = this.GetImageData(state.ImageCounter, state, xmlReader);
            state.IncrementImageCounter();

            var imageElement = new ImageElement(imageRules.ImageRule);

            // This marks a custom-mark image: it carries no id, n or url, only an empty text child
            // built with the PreserveSpace setting.
            if (IsAttributeValueTrue(CustomMarkFollowsAttributeName, true))
            {
                imageElement.AddChildElement(new TextElement(string.Empty, preserveSpace));
            }
            else
            {
                imageElement.AddAttribute("id", image.Id);
                imageElement.AddAttribute("n", image.Sequence.ToString());
                imageElement.AddUrlAttribute(image.Location);
            }

            // The image has no streamed content, so it is opened and closed at once, leaving the
            // current element unchanged.
            state.OpenElement(imageElement);
            state.CloseElement();
            // GetImageData has already moved the reader past the element's end tag, so the caller
            // must not call Read again or it would skip the following node.
            state.SkipRead = true;

            return state;
        }

        private void WritePicture(Entities.Impl.Image image, IDocxTransformationSettings settings, IDocxTransformationState state, XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("picture");
            {
                xmlWriter.WriteAttributeString("id", image.Id);
                xmlWriter.WriteAttributeString("n", image.Sequence.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("url", image.Location);
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Builds an Image whose Id and Location come from the matching image relationship and
        /// whose Sequence is the passed counter value; the reader is left on the node after the
        /// consumed element.
        /// </summary>
        private Entities.Impl.Image GetImageData(int currentPicture, IDocxTransformationState docxTransformationState, XmlReader xmlReader)
        {
            var nodeName = xmlReader.Name;

            // The document shares the reader's name table, and ReadNode consumes the element with
            // all its descendants and its end tag.
            var xmlDocument = new XmlDocument(xmlReader.NameTable);
            var xmlNode = xmlDocument.ReadNode(xmlReader);

            // XPath prefixes resolve only through this manager, so every prefix used in the
            // queries below must be registered here, whatever prefixes the source uses.
            var xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
            xmlNamespaceManager.AddNamespace("w", OoxmlNamespaces.W);
            xmlNamespaceManager.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            xmlNamespaceManager.AddNamespace("a14", "http://schemas.microsoft.com/office/drawing/2010/main");
            xmlNamespaceManager.AddNamespace("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            xmlNamespaceManager.AddNamespace("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            xmlNamespaceManager.AddNamespace("pic", "http://schemas.openxmlformats.org/drawingml/2006/picture");
            xmlNamespaceManager.AddNamespace("pr", "http://schemas.openxmlformats.org/package/2006/relationships");
            xmlNamespaceManager.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            xmlNamespaceManager.AddNamespace("v", OoxmlNamespaces.V);

            string imageId = null;

            // Node and attribute names are compared as written with their prefixes, so these
            // branches match only elements that use the w:, v: and r: prefixes.
            if (nodeName == "w:pict")
            {
                var xmlNodeImagedata = xmlNode.SelectSingleNode("//v:imagedata", xmlNamespaceManager);
                if (xmlNodeImagedata?.Attributes["r:id"] != null)
                {
                    imageId = xmlNodeImagedata.Attributes["r:id"].Value;
                }
                    
            }

            if (nodeName == "v:imagedata")
            {
                imageId = xmlNode?.Attributes?["r:id"]?.Value;
            }

            // For a:blip an embedded part (r:embed) wins over an external link (r:link) when both
            // are present.
            if (nodeName == "w:drawing")
            {
                var xmlNodeBlip = xmlNode.SelectSingleNode("//a:blip", xmlNamespaceManager);
                if (xmlNodeBlip?.Attributes != null)
                {
                    if (xmlNodeBlip.Attributes["r:embed"] != null)
                    {
                        imageId = xmlNodeBlip.Attributes["r:embed"].Value;
                    } else if (xmlNodeBlip.Attributes["r:link"] != null)
                    {
                        imageId = xmlNodeBlip.Attributes["r:link"].Value;
                    }
                }
                    
            }

            // An id with no match, including a null id, falls back to a relationship with empty id
            // and target; e.g. r:embed="rId5" with no rId5 entry yields id="" and url="".
            ImageRelationship imageRelationship = docxTransformationState.ImageRelationships.Where(r => r.Id == imageId).DefaultIfEmpty(new ImageRelationship(string.Empty, string.Empty)).First();

            var image = new Entities.Impl.Image
            {
                Id = imageRelationship.Id,
                Location = imageRelationship.Target,
                Sequence = currentPicture,
            };

            return image;
        }
    }
}
