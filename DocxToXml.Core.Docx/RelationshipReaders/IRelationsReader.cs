/*
 * Reads a relationships data unit into a list of relationship entries of type T.
 */
namespace DocxToXml.Core.Docx.RelationshipReaders
{
    using System.Collections.Generic;
    using Abstractions;
    using Entities;

    internal interface IRelationsReader<T> where T : Relationship
    {
        IList<T> Read(IDataUnit relationsStream);
    }
}
