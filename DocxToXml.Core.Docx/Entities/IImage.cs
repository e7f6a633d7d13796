/*
 * Image data with a settable identifier, sequence number and location string.
 */
namespace DocxToXml.Core.Docx.Entities
{
    public interface IImage
    {
        string Id { get; set; }

        int Sequence { get; set; }

        string Location { get; set; }
    }
}
