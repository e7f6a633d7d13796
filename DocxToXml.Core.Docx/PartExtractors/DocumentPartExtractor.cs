/*
 * Copies the main document part of a WordprocessingML package into memory. The first package-level
 * officeDocument relationship is resolved against the package root, and that part's stream is
 * copied into a new MemoryStream. The result carries the input Id plus
 * ":RelDocumentRelationshipType", since nameof yields the constant's name rather than its URI.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.PartExtractors
{
    /// <summary>
    /// Document Part Extractor
    /// </summary>
    internal class DocumentPartExtractor : IPackagePartExtractor
    {
        private const string RelDocumentRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        public IDataUnit Extract(IDataUnit unit)
        {
            if (unit == null) throw new ArgumentNullException(nameof(unit));

            var stream = unit.Data;
            var ms = new MemoryStream();
            // Package.Open reads the original stream through BaseStream, and leaveOpen true leaves
            // unit.Data undisposed.
            using (var sr = new StreamReader(stream, Encoding.UTF8, true, (int)stream.Length, true))
            {
                using (var package = Package.Open(sr.BaseStream))
                {
                    var relDocument =
                        package.GetRelationshipsByType(RelDocumentRelationshipType).FirstOrDefault();
                    // Without the relationship, the unit holds Stream.Null, whose length is zero.
                    if (relDocument == null) return new DataUnit(unit.Id + ":" + nameof(RelDocumentRelationshipType), Stream.Null);
                    var relDocumentItemUri =
                        PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relDocument.TargetUri);
                    var documentPart=package.GetPart(relDocumentItemUri);   //WordML document
                    documentPart.GetStream().CopyTo(ms);
                }
            }
            return new DataUnit(unit.Id + ":" + nameof(RelDocumentRelationshipType), ms);
        }
    }
}
