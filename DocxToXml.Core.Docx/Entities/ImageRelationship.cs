/*
 * Represents a document relationship that points to an image, using the Open XML image
 * relationship type URI.
 */
namespace DocxToXml.Core.Docx.Entities
{
    public sealed class ImageRelationship : Relationship
    {
        public const string
            Type = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";

        public ImageRelationship(string id, string target) : base(id, target) { }
    }
}
