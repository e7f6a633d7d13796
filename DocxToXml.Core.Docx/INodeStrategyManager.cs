/*
 * Registry of element strategies, keyed by an element's local name and namespace URI within a
 * given document part. FindNodeStrategy also takes the reader's XmlNameTable, and
 * ListNodeStrategies returns one part's strategies as a string-keyed dictionary.
 */
namespace DocxToXml.Core.Docx
{
    using System.Collections.Generic;
    using System.Xml;
    using Strategies.ElementStrategies;

    public interface INodeStrategyManager
    {
        void AddNodeStrategy(
            string localName,
            string namespaceUri,
            WordprocessingMLParts documentPart,
            IElementStrategy nodeStrategy);

        void RemoveNodeStrategy(string localName, string namespaceUri, WordprocessingMLParts documentPart);

        IDictionary<string, IElementStrategy> ListNodeStrategies(WordprocessingMLParts documentPart);

        IElementStrategy FindNodeStrategy(string localName, string namespaceUri, XmlNameTable nameTable, WordprocessingMLParts documentPart);
    }
}
