/*
 * Plain data holder for a footnote: its id, sequence number and inner XML.
 */
namespace DocxToXml.Core.Docx.Entities
{
    internal class Footnote : IFootnote
    {
        public string Id { get; set; }
        public int Sequence { get; set; }
        public string InnerXml { get; set; }
    }
}
