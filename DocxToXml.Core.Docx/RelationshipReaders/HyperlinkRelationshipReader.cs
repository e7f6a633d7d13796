/*
 * Reads hyperlink relationships from a relationships part. The XML is loaded into an XDocument,
 * and every Relationship element in the package relationships namespace, at any depth, whose Type
 * equals HyperlinkRelationship.Type becomes a HyperlinkRelationship built from its Id, Target and
 * TargetMode. The matches are returned as a list, which is empty when none match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.Entities;

namespace DocxToXml.Core.Docx.RelationshipReaders
{
    /// <summary>
    /// Body Relationship Reader
    /// </summary>
    /// <remark>
    ///  &lt;Relationship Id="rId34" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/hyperlink" Target="http://docs.example/file.pdf" TargetMode="External" /&gt;
    /// </remark>
    internal class HyperlinkRelationshipReader : IRelationsReader<HyperlinkRelationship>
    {
        private const string RelNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";

        public IList<HyperlinkRelationship> Read(IDataUnit relationsStream)
        {
            var doc = XDocument.Load(relationsStream.Data);
            XNamespace relNs = RelNamespace;

            var relationships = doc
                .Descendants(relNs + "Relationship")
                .Where(r => r.Attribute("Type")?.Value == HyperlinkRelationship.Type)
                .Select(r =>
                {
                    var id = r.Attribute("Id")?.Value;
                    var target = r.Attribute("Target")?.Value;
                    // Absent attributes give null. For the element in the remark, the values are
                    // "rId34", its Target and "External".
                    var targetMode = r.Attribute("TargetMode")?.Value;
                    return new HyperlinkRelationship(id, target, targetMode);
                })
                .ToList();

            return relationships;
        }
    }
}
