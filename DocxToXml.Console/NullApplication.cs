/*
 * An application whose run does nothing and completes at once.
 */
using System.Threading.Tasks;

namespace DocxToXml.Console
{
    public class NullApplication : IApplication
    {
        public Task RunAsync()
        {
            return Task.CompletedTask;
        }
    }
}
