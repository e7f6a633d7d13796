/*
 * Contract for nodes of the output element tree: each node links to its parent and siblings, and
 * exposes PreWrite, Write and PostWrite, which NonTerminalElement calls on each child along the
 * sibling chain.
 */
namespace DocxToXml.Core.Docx.Elements
{
    using System.Xml;
    using Serilog;
    using TransformationRules.Abstractions;

    public enum ElementState
    {
        Open = 0,
        Closed = 1,
        Writing = 2,
        Written = 3,
    }

    public interface IElement
    {
        NonTerminalElement Parent { get; set; }

        IElement PreviousSibling { get; set; }

        IElement NextSibling { get; set; }

        bool Empty { get; }

        ElementState State { get; }

        void PreWrite(IDocxTransformationSettings settings, bool applyReplacements);

        void Write(ref XmlWriter writer);

        void PostWrite();
    }
}
