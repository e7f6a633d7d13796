/*
 * Footnote data with settable identifier, sequence number and inner XML.
 */
namespace DocxToXml.Core.Docx.Entities
{
    public interface IFootnote
    {
        string Id { get; set; }

        int Sequence { get; set; }

        string InnerXml { get; set; }
    }
}
