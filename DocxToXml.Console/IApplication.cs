/*
 * Common entry point that both single-run and watching applications implement.
 */
using System.Threading.Tasks;

namespace DocxToXml.Console
{
    public interface IApplication
    {
        Task RunAsync();
    }
}
