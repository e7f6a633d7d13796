/*
 * Leaf node holding text, created already Closed. In pre-write it removes itself from its parent
 * when its text is null or empty. Otherwise it absorbs the following siblings of the exact same
 * runtime type and then, if asked, applies replacement rules. It writes its text as character
 * data, which XmlWriter escapes.
 */
namespace DocxToXml.Core.Docx.Elements
{
    using System.Xml;
    using Extensions;
    using Serilog;

    public abstract class TerminalElement : ElementBase
    {
        protected TerminalElement(string text, bool preserveSpace)
        {
            State = ElementState.Closed;
            Text = text;
            PreserveSpace = preserveSpace;
        }

        public string Text { get; set; }

        public bool PreserveSpace { get; private set; }

        public override bool Empty => string.IsNullOrEmpty(Text);

        protected override void PreWriteElement(IDocxTransformationSettings settings, bool applyReplacements)
        {
            if (Empty)
            {
                Parent.RemoveChildElement(this);
                return;
            }

            MergeSiblings();
            // Runs after merging, so replacements see text joined across neighbouring elements.
            if (applyReplacements)
                Text = Text.ApplyReplacements(settings.TransformationRules.Replacements);
        }

        protected override void PostWriteElement()
        {
        }

        protected override void WriteElement(ref XmlWriter writer)
        {
            Log.ForContext<ElementBase>().Debug("Writing text=\"{0}\".", Text);
            writer.WriteString(Text);
        }

        private void MergeSiblings()
        {
            // GetType compares runtime types, so neighbours of different TerminalElement
            // subclasses stay apart; removing the absorbed sibling relinks NextSibling, which
            // moves the loop on.
            while (NextSibling != null && GetType() == NextSibling.GetType())
            {
                var nextElement = NextSibling as TerminalElement;
                MergeWithNextElement(nextElement);
            }
        }

        private void MergeWithNextElement(TerminalElement nextElement)
        {
            if (nextElement == null)
                return;
            // Space is kept if either part asked for it: "Hel" (false) plus "lo " (true) gives
            // "Hello " with PreserveSpace true.
            PreserveSpace |= nextElement.PreserveSpace;
            Text += nextElement.Text;
            Parent.RemoveChildElement(nextElement);
        }
    }
}
