/*
 * Exposes transformation rules through the repository interface by forwarding each synchronous and
 * asynchronous get and save unchanged to the injected repository context. It keeps no state
 * besides that context and adds no validation or conversion of its own.
 */
namespace DocxToXml.Core.Docx.TransformationRules.Xml
{
    using System.Threading.Tasks;

    using DocxToXml.Core.Docx.TransformationRules.Abstractions;
    using DocxToXml.Core.Docx.TransformationRules.Xml.Context;

    public class XmlTransformationRulesRepository : ITransformationRulesRepository
    {
        private readonly IRepositoryContext<IDocxTransformationRules> context;

        public XmlTransformationRulesRepository(IRepositoryContext<IDocxTransformationRules> context)
        {
            this.context = context;
        }

        public IDocxTransformationRules Get() => this.context.Get();

        public void Save(IDocxTransformationRules rules) => this.context.Save(rules);

        /// <summary>
        /// The task comes straight from the context, so its completion, result and any exception
        /// are the context's own.
        /// </summary>
        public Task<IDocxTransformationRules> GetAsync() => this.context.GetAsync();

        public Task SaveAsync(IDocxTransformationRules rules) => this.context.SaveAsync(rules);
    }
}
