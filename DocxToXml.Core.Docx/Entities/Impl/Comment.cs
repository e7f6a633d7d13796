/*
 * Plain data holder for a comment: id, sequence number, author, initials, date and the comment's
 * inner XML.
 */
using System;

namespace DocxToXml.Core.Docx.Entities.Impl
{
    internal class Comment : IComment
    {
        public string Id { get; set; }
        public int Sequence { get; set; }
        public string Author { get; set; }
        public DateTime Date { get; set; }
        public string Initials { get; set; }
        public string InnerXml { get; set; }
    }
}
