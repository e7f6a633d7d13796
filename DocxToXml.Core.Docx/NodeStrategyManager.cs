/*
 * Keeps a registry of element strategies grouped by WordprocessingML part and resolves the
 * strategy for a node being read. Each namespace URI gets a generated prefix (w1, w2, ...) the
 * first time it is seen, and that prefix joined to the local name forms the lookup key. Lookups
 * rebuild an XmlNamespaceManager from the same URI-to-prefix map, so a node's namespace URI maps
 * back to the prefix used at registration.
 */
using System.Collections.Generic;
using System.Xml;
using DocxToXml.Core.Docx.Strategies.ElementStrategies;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;

namespace DocxToXml.Core.Docx
{
    internal sealed class NodeStrategyManager : INodeStrategyManager
    {
        private const string NamespacePrefixLetter = "w";

        /// <summary>
        /// The outer key is the part and the inner key is "prefix:localName". An inner dictionary
        /// is created when the first strategy for its part is added.
        /// </summary>
        private readonly IDictionary<WordprocessingMLParts, IDictionary<string, IElementStrategy>> strategies =
            new Dictionary<WordprocessingMLParts, IDictionary<string, IElementStrategy>>(37);

        private readonly IDictionary<string, string> namespaces = new Dictionary<string, string>();

        private int namespacePrefixCounter;

        public void AddNodeStrategy(
            string localName,
            string namespaceUri,
            WordprocessingMLParts part,
            IElementStrategy strategy)
        {
            // Registering the same local name and namespace twice for one part makes the inner
            // Dictionary.Add throw ArgumentException.
            string prefix = this.AddNamespace(namespaceUri);

            string elementFullName = CreateElementFullName(prefix, localName);
            if (this.strategies.ContainsKey(part))
            {
                this.strategies[part].Add(elementFullName, strategy);
            }
            else
            {
                IDictionary<string, IElementStrategy> partDictionary =
                    new Dictionary<string, IElementStrategy>
                        {{elementFullName, strategy}};
                this.strategies.Add(part, partDictionary);
            }
        }

        public void RemoveNodeStrategy(
            string localName,
            string namespaceUri,
            WordprocessingMLParts part)
        {
            if (this.strategies.ContainsKey(part))
            {
                IDictionary<string, IElementStrategy> partDictionary = this.strategies[part];

                // This goes through AddNamespace, so an unseen URI is given a prefix here even
                // though nothing is removed.
                string elementFullName = CreateElementFullName(
                    this.AddNamespace(namespaceUri),
                    localName);
                if (partDictionary.ContainsKey(elementFullName))
                {
                    partDictionary.Remove(elementFullName);
                }
            }
        }

        public IDictionary<string, IElementStrategy> ListNodeStrategies(
            WordprocessingMLParts part)
        {
            // An unknown part gets a new empty dictionary that is not stored. A known part gets
            // the stored dictionary itself, so changes to it change the registry.
            if (!this.strategies.ContainsKey(part))
            {
                return new Dictionary<string, IElementStrategy>();
            }

            return this.strategies[part];
        }

        public IElementStrategy FindNodeStrategy(
            string localName,
            string namespaceUri,
            XmlNameTable nameTable,
            WordprocessingMLParts part)
        {
            // Built anew on every call from the caller's name table and the current map.
            XmlNamespaceManager manager = CreateXmlNamespaceManager(nameTable, this.namespaces);

            if (this.strategies.ContainsKey(part))
            {
                IDictionary<string, IElementStrategy> partDictionary = this.strategies[part];

                // A null prefix means the URI was never registered. Every miss returns a
                // NullElementStrategy, never null.
                string prefix = manager.LookupPrefix(namespaceUri);
                if (prefix == null)
                {
                    return new NullElementStrategy();
                }

                string elementFullName = CreateElementFullName(prefix, localName);
                if (partDictionary.ContainsKey(elementFullName))
                {
                    return partDictionary[elementFullName];
                }
            }

            return new NullElementStrategy();
        }

        private static XmlNamespaceManager CreateXmlNamespaceManager(
            XmlNameTable xmlNameTable,
            IDictionary<string, string> namespaces)
        {
            var manager = new XmlNamespaceManager(xmlNameTable);

            foreach (string key in namespaces.Keys)
            {
                // The map goes from URI to prefix, so the value is passed as the prefix and the
                // key as the URI.
                manager.AddNamespace(namespaces[key], key);
            }

            return manager;
        }

        private static string CreateNamespacePrefix(string letter, int counter)
        {
            return $"{letter}{counter}";
        }

        private static string CreateElementFullName(string prefix, string name)
        {
            return prefix + ":" + name;
        }

        /// <summary>
        /// A known URI keeps its prefix. Otherwise the counter is pre-incremented, so the first URI
        /// gets w1 and the second w2.
        /// </summary>
        private string AddNamespace(string namespaceUri)
        {
            if (this.namespaces.ContainsKey(namespaceUri))
            {
                return this.namespaces[namespaceUri];
            }

            string prefix =
                CreateNamespacePrefix(NamespacePrefixLetter, ++this.namespacePrefixCounter);
            this.namespaces.Add(namespaceUri, prefix);

            return prefix;
        }
    }
}
