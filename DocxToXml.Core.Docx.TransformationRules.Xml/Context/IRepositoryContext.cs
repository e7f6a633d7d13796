using System.Threading.Tasks;

namespace DocxToXml.Core.Docx.TransformationRules.Xml.Context
{
    /// <summary>
    /// Storage the rules repository reads from and writes to.
    /// </summary>
    public interface IRepositoryContext<T>
    {
        T Get();

        void Save(T item);

        Task<T> GetAsync();

        Task SaveAsync(T item);
    }
}
