/*
 * Copies the footnotes part of a WordprocessingML package into memory. The first package-level
 * officeDocument relationship leads to the main document part, and that part's first footnotes
 * relationship leads to the footnotes part. Its bytes are copied into a new MemoryStream. The
 * result is tagged with the input Id plus ":RelFootnotesRelationshipType". When either
 * relationship is missing, the unit carries the zero-length Stream.Null.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Text;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.NullObjects;

namespace DocxToXml.Core.Docx.PartExtractors
{
    internal class FootnotesPartExtractor : IPackagePartExtractor
    {
        private const string RelDocumentRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        private const string RelFootnotesRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/footnotes";
      
        public IDataUnit Extract(IDataUnit unit)
        {
            if (unit == null) throw new ArgumentNullException(nameof(unit));

            var stream = unit.Data;
            var ms = new MemoryStream();
            // The reader only hands its BaseStream, the same stream, to Package.Open, and
            // leaveOpen true keeps unit.Data open. stream.Length is read, so the stream must
            // report a length.
            using (var sr = new StreamReader(stream, Encoding.UTF8, true, (int)stream.Length, true)) {
                using (var package = Package.Open(sr.BaseStream))
                {
                    PackagePart docPart = null;
                    PackagePart footnotesPart = null;
                    Uri docPartUri = null;
                    foreach (var docRelationship in package.GetRelationshipsByType(RelDocumentRelationshipType))
                    {
                        docPartUri =  PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), docRelationship.TargetUri);
                        docPart=package.GetPart(docPartUri);   //WordML document
                        break;
                    }

                    if (docPart != null)
                    {
                        foreach (var footnotesRelationship in docPart.GetRelationshipsByType(RelFootnotesRelationshipType))
                        {
                            // Relative to the document part: "footnotes.xml" from
                            // "/word/document.xml" resolves to "/word/footnotes.xml".
                            var footnotesPartUri = PackUriHelper.ResolvePartUri(docPartUri, footnotesRelationship.TargetUri);
                            footnotesPart = package.GetPart(footnotesPartUri);
                            break;
                        }
                    }

                    if (footnotesPart == null) return new DataUnit(unit.Id + ":" + nameof(RelFootnotesRelationshipType), Stream.Null);
                    footnotesPart.GetStream().CopyTo(ms);
                }
            }

            return new DataUnit(unit.Id + ":" + nameof(RelFootnotesRelationshipType), ms);
        }
    }
}
