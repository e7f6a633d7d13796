/*
 * Opens the unit's stream as an OPC package, follows the package-level officeDocument relationship
 * to the main part, and copies that part's relationships part into a new memory stream. The result
 * is a new data unit whose id is the input id with a fixed suffix; when no relationship or no
 * relationships part is found, its stream is empty.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Text;
using DocxToXml.Core.Abstractions;
using JetBrains.Annotations;
using Uri = System.Uri;

namespace DocxToXml.Core.Docx.PartExtractors
{
    internal class RelationsPartExtractor : IPackagePartExtractor
    {
        private const string RelDocumentRelationshipType =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";

        public IDataUnit Extract([NotNull]IDataUnit unit)
        {
            if (unit == null) throw new ArgumentNullException(nameof(unit));

            var dataStream = unit.Data;
            var dataCopyStream = new MemoryStream();
            // The reader only supplies its BaseStream, the unit's own stream, and leaveOpen keeps
            // that stream open after disposal; reading Length needs a seekable stream.
            using (var dataReader = new StreamReader(dataStream, Encoding.UTF8, true, (int)dataStream.Length, true))
            {
                using (var package = Package.Open(dataReader.BaseStream))
                {
                    foreach (var packageRelationship in package.GetRelationshipsByType(RelDocumentRelationshipType))
                    {
                        var relationDocumentPartUri = PackUriHelper.ResolvePartUri(
                            new Uri("/", UriKind.Relative), packageRelationship.TargetUri);

                        // Inserts "_rels" before the file name and appends ".rels": for
                        // "/word/document.xml" the last slash is at index 5, giving "/word/" +
                        // "_rels" + "/document.xml" + ".rels" = "/word/_rels/document.xml.rels".
                        var relationsPartUri = new Uri(
                            relationDocumentPartUri.OriginalString.Substring(
                                0, relationDocumentPartUri.OriginalString.LastIndexOf('/') + 1) +
                            "_rels" +
                            relationDocumentPartUri.OriginalString.Substring(
                                relationDocumentPartUri.OriginalString.LastIndexOf('/')) +
                            ".rels", UriKind.Relative);

                        if (!package.PartExists(relationsPartUri))
                        {
                            // Both branches break, so only the first matching relationship is ever
                            // looked at.
                            break;
                        }

                        package.GetPart(relationsPartUri).GetStream().CopyTo(dataCopyStream);
                        break;
                    }

                    package.Close();
                }
            }

            return new DataUnit(unit.Id + ":RelDocumentRelationshipType", dataCopyStream);
        }
    }
}
