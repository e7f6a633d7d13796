/*
 * Reads the rule set from an XML resource in this assembly: the stream is deserialized into a
 * DocxTransformationRulesDto, which is then turned into rules. Nothing is cached, so each Get
 * reads and parses the resource again. Saving is refused, and the async methods only run the
 * blocking ones on the thread pool.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects;
using DocxToXml.Core.Docx.TransformationRules.Xml.Helpers;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.Context
{
    /// <summary>
    /// Reads the default rules embedded in this assembly. An embedded resource cannot be written.
    /// </summary>
    public class EmbeddedXmlResourceContext : IRepositoryContext<IDocxTransformationRules>
    {
        private const string ResourceName = "Resources/DefaultTransformationRules.xml";

        public IDocxTransformationRules Get()
        {
            using (var stream = ResourceHelper.GetEmbeddedResourceAsStream(ResourceName, typeof(EmbeddedXmlResourceContext).Assembly))
            {
                // A new serializer is built on every call; the stream is disposed by the using
                // block once the DTO is converted.
                var dto = (DocxTransformationRulesDto)new XmlSerializer(typeof(DocxTransformationRulesDto)).Deserialize(stream);
                return dto.ToDocxTransformationRules();
            }
        }

        public void Save(IDocxTransformationRules item) => throw new NotSupportedException("Embedded rules cannot be saved.");

        public Task<IDocxTransformationRules> GetAsync() => Task.Run(Get);

        /// <summary>
        /// Save throws inside Task.Run, so the NotSupportedException is not thrown here but
        /// surfaces when the returned task is awaited.
        /// </summary>
        public Task SaveAsync(IDocxTransformationRules item) => Task.Run(() => Save(item));
    }
}
