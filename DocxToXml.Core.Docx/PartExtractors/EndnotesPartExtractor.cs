/*
 * Copies the endnotes part of a WordprocessingML package into memory. The package's first
 * officeDocument relationship leads to the main document part, and that part's first endnotes
 * relationship leads to the endnotes part. Its stream is copied into a new MemoryStream. The
 * returned unit's Id is the input Id plus ":RelEndnotesRelationshipType". If either relationship
 * is absent, the unit carries the zero-length Stream.Null instead.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Text;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.NullObjects;

namespace DocxToXml.Core.Docx.PartExtractors
{
    internal class EndnotesPartExtractor : IPackagePartExtractor
    {
        private const string RelDocumentRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        private const string RelEndnotesRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/endnotes";

        public IDataUnit Extract(IDataUnit unit)
        {
            if (unit == null) throw new ArgumentNullException(nameof(unit));

            var stream = unit.Data;
            var ms = new MemoryStream();
            // Package.Open gets the same stream through BaseStream, and leaveOpen true keeps
            // unit.Data open. stream.Length is read, so the stream must report a length.
            using (var sr = new StreamReader(stream, Encoding.UTF8, true, (int)stream.Length, true))
            using (var package = Package.Open(sr.BaseStream))
            {
                PackagePart docPart = null;
                PackagePart endnotesPart = null;
                Uri docPartUri = null;
                foreach (var docRelationship in package.GetRelationshipsByType(RelDocumentRelationshipType))
                {
                    docPartUri =  PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), docRelationship.TargetUri);
                    docPart=package.GetPart(docPartUri);   //WordML document
                    break;
                }

                if (docPart != null)
                {
                    foreach (var endnotesRelationship in docPart.GetRelationshipsByType(RelEndnotesRelationshipType))
                    {
                        // This resolves against the document part, not the root, because part
                        // relationship targets are relative to their source part.
                        var endnotesPartUri = PackUriHelper.ResolvePartUri(docPartUri, endnotesRelationship.TargetUri);
                        endnotesPart = package.GetPart(endnotesPartUri);
                        break;
                    }
                }

                if (endnotesPart == null) return new DataUnit(unit.Id + ":" + nameof(RelEndnotesRelationshipType), Stream.Null);
                endnotesPart.GetStream().CopyTo(ms);
            }

            return new DataUnit(unit.Id + ":" + nameof(RelEndnotesRelationshipType), ms);
        }
    }
}
