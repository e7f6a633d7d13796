using System.IO;
using DocxToXml.Console.Parameters.Impl;

namespace DocxToXml.Console.Parameters
{
    // 'docxtoxml x/*.docx'
    // '-i' can be:
    //  - specific existing path to directory
    //  - specific existing path to file
    //  - default value is the current directory
    //  - mask 'docxtoxml x/*.docx'
    public interface IInputParameter : IValidatableParameter
    {
        /// <summary>
        /// Raw text as given, kept even when the input is invalid.
        /// </summary>
        string Source { get; }

        FileSystemInfo Input { get; }

        InputType Type { get; }

        string Mask { get; }
    }
}
