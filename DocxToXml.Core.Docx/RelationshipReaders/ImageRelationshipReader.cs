/*
 * Reads image relationships from a relationships part. Every Relationship element in the package
 * relationships namespace, at any depth, whose Type equals ImageRelationship.Type becomes an
 * ImageRelationship built from its Id and Target. All matches are returned in a list, which is
 * empty when none match.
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
    /// &lt;Relationship Id="rId35" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/image" Target="media/image1.png" /&gt;
    /// </remark>
    internal sealed class ImageRelationshipReader: IRelationsReader<ImageRelationship>
    {
        private const string RelNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";

        public IList<ImageRelationship> Read(IDataUnit relationsStream)
        {
            var doc = XDocument.Load(relationsStream.Data);
            XNamespace relNs = RelNamespace;

            var relationships = doc
                .Descendants(relNs + "Relationship")
                .Where(r => r.Attribute("Type")?.Value == ImageRelationship.Type)
                .Select(r =>
                {
                    var id = r.Attribute("Id")?.Value;
                    // Target is kept as written and not resolved, so the remark's element gives
                    // "rId35" and "media/image1.png". A missing attribute gives null.
                    var target = r.Attribute("Target")?.Value;
                    return new ImageRelationship(id, target);
                })
                .ToList();

            return relationships;
        }
    }
}
