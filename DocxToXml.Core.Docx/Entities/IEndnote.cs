/*
 * Endnote data: an identifier, a sequence number and inner XML.
 */
namespace DocxToXml.Core.Docx.Entities
{
    public interface IEndnote
    {
        string Id { get; }

        int Sequence { get; }

        string InnerXml { get; }
    }
}
