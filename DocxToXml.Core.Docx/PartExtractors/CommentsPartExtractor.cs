/*
 * Copies the comments part of a WordprocessingML package into memory. It opens the input stream as
 * an Open Packaging Conventions package and follows the first package-level officeDocument
 * relationship to the main document part. From there it follows that part's first comments
 * relationship. The part's bytes are copied into a new MemoryStream and returned with the input Id
 * plus ":RelCommentsRelationshipType", because nameof gives the constant's name, not its URI. When
 * either relationship is missing, the unit carries the zero-length Stream.Null.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Text;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.NullObjects;

namespace DocxToXml.Core.Docx.PartExtractors
{
    internal class  CommentsPartExtractor: IPackagePartExtractor
    {
        private const string RelDocumentRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        private const string RelCommentsRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/comments";
    
        public IDataUnit Extract(IDataUnit unit)
        {
            if (unit == null) throw new ArgumentNullException(nameof(unit));

            var stream = unit.Data;
            var ms = new MemoryStream();
            // Package.Open is given the same stream through BaseStream, and leaveOpen true keeps
            // unit.Data open afterwards. stream.Length is read here, so the input must report a
            // length.
            using (var sr = new StreamReader(stream, Encoding.UTF8, true, (int)stream.Length, true)) {
                using (var package = Package.Open(sr.BaseStream))
                {
                    PackagePart docPart = null;
                    PackagePart commentsPart = null;
                    Uri docPartUri = null;
                    foreach (var docRelationship in package.GetRelationshipsByType(RelDocumentRelationshipType))
                    {
                        // Package-level targets resolve against the root "/", and the break keeps
                        // only the first relationship.
                        docPartUri =  PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), docRelationship.TargetUri);
                        docPart=package.GetPart(docPartUri);   //WordML document
                        break;
                    }

                    if (docPart != null)
                    {
                        foreach (var commentsRelationship in docPart.GetRelationshipsByType(RelCommentsRelationshipType))
                        {
                            // Part-level targets resolve against their source part: "comments.xml"
                            // from "/word/document.xml" gives "/word/comments.xml".
                            var commentsPartUri = PackUriHelper.ResolvePartUri(docPartUri, commentsRelationship.TargetUri);
                            commentsPart = package.GetPart(commentsPartUri);
                            break;
                        }
                    }

                    if (commentsPart == null) return new DataUnit(unit.Id + ":" + nameof(RelCommentsRelationshipType), Stream.Null);
                    commentsPart.GetStream().CopyTo(ms);
                }
            }

            return new DataUnit(unit.Id + ":" + nameof(RelCommentsRelationshipType), ms);
        }
    }
}
