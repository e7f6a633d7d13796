/*
 * XSLT outcome; NonSpecified is valid, only InvalidPath fails IsValid.
 */
namespace DocxToXml.Console.Parameters.Impl
{
    public enum XsltType
    {
        File,
        InvalidPath,
        NonSpecified
    }
}
