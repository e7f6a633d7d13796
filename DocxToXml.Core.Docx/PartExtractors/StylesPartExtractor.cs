/*
 * Opens the unit's stream as an OPC package, follows the first package-level officeDocument
 * relationship to the main part and then that part's first styles relationship, and copies the
 * styles part into a new memory stream. The returned unit's id is the input id with a fixed
 * suffix; if either relationship is absent, the stream comes back empty.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using DocxToXml.Core.Abstractions;
using JetBrains.Annotations;
using Uri = System.Uri;

namespace DocxToXml.Core.Docx.PartExtractors
{
    internal class StylesPartExtractor : IPackagePartExtractor
    {
        private const string RelDocumentRelationshipType =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        private const string RelStylesRelationshipType =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";

        public IDataUnit Extract([NotNull] IDataUnit unit)
        {
            if (unit == null) throw new ArgumentNullException(nameof(unit));

            var dataStream = unit.Data;
            var dataCopyStream = new MemoryStream();
            using (var dataReader = new StreamReader(dataStream, Encoding.UTF8, true, (int)dataStream.Length, true))
            {
                using (var package = Package.Open(dataReader.BaseStream))
                {
                    var documentPackageRelationship = package.GetRelationshipsByType(RelDocumentRelationshipType).FirstOrDefault();
                    // The early return still disposes the package and the reader through the
                    // enclosing using blocks.
                    if (documentPackageRelationship == null) 
                        return new DataUnit(unit.Id + ":RelStylesRelationshipType", dataCopyStream);

                    var documentPartUri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative),
                        documentPackageRelationship.TargetUri);

                    var stylePackageRelationship = package.GetPart(documentPartUri)
                        .GetRelationshipsByType(RelStylesRelationshipType).FirstOrDefault();

                    if (stylePackageRelationship == null) 
                        return new DataUnit(unit.Id + ":RelStylesRelationshipType", dataCopyStream);

                    // The styles target is resolved against the main part's URI, not the root, so
                    // "styles.xml" from "/word/document.xml" becomes "/word/styles.xml".
                    var stylePartUri = PackUriHelper.ResolvePartUri(documentPartUri,
                        stylePackageRelationship.TargetUri);

                    package.GetPart(stylePartUri).GetStream().CopyTo(dataCopyStream);
                }
            }

            return new DataUnit(unit.Id + ":RelStylesRelationshipType", dataCopyStream);
        }
    }
}
