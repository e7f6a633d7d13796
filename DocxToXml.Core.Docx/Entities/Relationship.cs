/*
 * Base for package relationships, holding an id and a target fixed at construction.
 */
namespace DocxToXml.Core.Docx.Entities
{
    public abstract class Relationship
    {
        public string Id { get; }
        public string Target { get; }

        protected Relationship(string id, string target)
        {
            Id = id;
            Target = target;
        }
    }
}
