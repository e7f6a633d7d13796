/*
 * Exposes one setting: whether the converter processes data units in parallel.
 */
namespace DocxToXml.Core.Abstractions
{
    public interface IDocxToXmlSettings
    {
        bool Parallel { get; }
    }
}
