/*
 * Plain data holder for an image: id, sequence number and location.
 */
namespace DocxToXml.Core.Docx.Entities.Impl
{
    internal class Image : IImage
    {
        public string Id { get; set; }
        public int Sequence { get; set; }
        public string Location { get; set; }
    }
}
