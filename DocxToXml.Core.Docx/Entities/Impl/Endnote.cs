/*
 * Plain data holder for an endnote: id, sequence number and inner XML.
 */
namespace DocxToXml.Core.Docx.Entities.Impl
{
    internal class Endnote : IEndnote
    {
        public string Id { get; set; }
        public int Sequence { get; set; }
        public string InnerXml { get; set; }
    }
}
