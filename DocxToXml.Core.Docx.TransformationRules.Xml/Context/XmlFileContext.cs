/*
 * Keeps the rule set in one XML file given at construction. Get deserializes the file into a
 * DocxTransformationRulesDto and converts it to rules. Save wraps the rules in a new DTO and
 * serializes that. The async methods run the blocking ones on the thread pool, so errors surface
 * when the task is awaited.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Xml.DataTransferObjects;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.Context
{
    /// <summary>
    /// Reads the rules from an XML rules file and writes them to it.
    /// </summary>
    public class XmlFileContext : IRepositoryContext<IDocxTransformationRules>
    {
        private readonly FileInfo file;

        public XmlFileContext(FileInfo file)
        {
            // A null file is rejected here, so Get and Save can use the field without checking it.
            this.file = file ?? throw new ArgumentNullException(nameof(file));
        }

        public IDocxTransformationRules Get()
        {
            // OpenRead throws if the file does not exist; no method in this class creates it on
            // read.
            using (var stream = file.OpenRead())
            {
                var dto = (DocxTransformationRulesDto)new XmlSerializer(typeof(DocxTransformationRulesDto)).Deserialize(stream);
                return dto.ToDocxTransformationRules();
            }
        }

        public void Save(IDocxTransformationRules item)
        {
            // FileInfo.Create replaces the contents of an existing file, so each save writes the
            // whole rule set anew.
            using (var stream = file.Create())
            {
                new XmlSerializer(typeof(DocxTransformationRulesDto)).Serialize(stream, new DocxTransformationRulesDto(item));
            }
        }

        public Task<IDocxTransformationRules> GetAsync() => Task.Run(Get);

        public Task SaveAsync(IDocxTransformationRules item) => Task.Run(() => Save(item));
    }
}
