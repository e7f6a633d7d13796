/*
 * Declares matching blocking and Task-returning pairs that load or save one complete
 * IDocxTransformationRules set at a time.
 */
using System.Threading.Tasks;

namespace DocxToXml.Core.Docx.TransformationRules.Abstractions
{
    /// <summary>
    /// Loads and stores transformation rules.
    /// </summary>
    public interface ITransformationRulesRepository
    {
        IDocxTransformationRules Get();

        void Save(IDocxTransformationRules rules);

        Task<IDocxTransformationRules> GetAsync();

        Task SaveAsync(IDocxTransformationRules rules);
    }
}
