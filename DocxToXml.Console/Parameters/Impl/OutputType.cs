/*
 * Output resolution outcome; only Directory passes OutputParam.IsValid.
 */
namespace DocxToXml.Console.Parameters.Impl
{
    public enum OutputType
    {
        Directory,
        InvalidPath
    }
}
