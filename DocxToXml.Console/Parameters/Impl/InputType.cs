/*
 * Input resolution outcomes; InvalidPath and InvalidSyntax fail InputParameter.IsValid.
 */
namespace DocxToXml.Console.Parameters.Impl
{
    public enum InputType
    {
        File,
        Directory,
        DirectoryWithMask,
        InvalidPath,
        InvalidSyntax
    }
}
