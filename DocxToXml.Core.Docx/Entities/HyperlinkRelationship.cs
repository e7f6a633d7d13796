/*
 * Relationship that also carries a target mode; Type holds the relationship type URI that marks
 * hyperlink relationships in an OOXML package.
 */
namespace DocxToXml.Core.Docx.Entities
{
    public sealed class HyperlinkRelationship : Relationship
    {
        public const string Type = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/hyperlink";

        public HyperlinkRelationship(string id, string target, string targetMode) : base(id, target)
        {
            TargetMode = targetMode;
        }

        public string TargetMode { get; }
    }
}
