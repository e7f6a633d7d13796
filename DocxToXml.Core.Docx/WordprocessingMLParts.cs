/*
 * Identifies the package part being read; INodeStrategyManager registers and looks up strategies
 * per part. Values are set explicitly, from 0 to 17.
 */
namespace DocxToXml.Core.Docx
{
    public enum WordprocessingMLParts
    {
        MainDocument = 0,
        StyleDefinitions = 1,
        Footnotes = 2,
        Comments = 3,
        DocumentSettings = 4,
        Endnotes = 5,
        FontTable = 6,
        Footer = 7,
        Glossary = 8,
        Header = 9,
        NumberingDefinitions = 10,
        WebSettings = 11,
        EmbeddedPackage = 12,
        ExtendedFileProperties = 13,
        FileProperties = 14,
        Font = 15,
        Image = 16,
        Theme = 17
    }
}
