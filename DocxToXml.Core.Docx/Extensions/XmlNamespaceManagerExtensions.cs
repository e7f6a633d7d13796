/*
 * Registers each prefix and URI pair from the list with the namespace manager, one AddNamespace
 * call per entry, in list order.
 */
using System.Collections.Generic;
using System.Xml;
using DocxToXml.Core.Docx.Entities;

namespace DocxToXml.Core.Docx.Extensions
{
    internal static class XmlNamespaceManagerExtensions
    {
        public static void AddNamespaces(this XmlNamespaceManager manager, IList<XmlNamespace> namespaces)
        {
            foreach (var ns in namespaces)
            {
                manager.AddNamespace(ns.Prefix, ns.Uri);
            }
        }
    }
}
