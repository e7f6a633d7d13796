/*
 * Read-only data of one document comment: identifiers, author details, date and inner XML.
 */
namespace DocxToXml.Core.Docx.Entities
{
    using System;

    public interface IComment
    {
        string Id { get; }

        int Sequence { get; }

        string Author { get; }

        DateTime Date { get; }

        string Initials { get; }

        string InnerXml { get; }
    }
}
