/*
 * Base for element-tree nodes that hold ordered children and attributes and are written as one XML
 * element, or, when tagless, as their children alone. Children are kept both in a private list and
 * in a doubly linked sibling chain, and the pre-write, write and post-write passes all walk that
 * chain. Before writing, children are pre-written first. Configured merge rules then fold this
 * element into a like-named previous sibling or pull like-named following siblings into it. Last,
 * an xml:space="preserve" attribute is added or removed according to the leading and trailing
 * whitespace of the text children.
 */
namespace DocxToXml.Core.Docx.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using Entities;
    using Extensions;
    using Serilog;
    using TransformationRules.Abstractions;
    using XmlAttribute = DocxToXml.Core.Docx.Entities.XmlAttribute;

    public abstract class NonTerminalElement : ElementBase
    {
        public const string DefaultLocalName = "element";
        /// <summary>
        /// A merge rule name of "*" stands for this element's own local name.
        /// </summary>
        private const string Asterisk = "*";

        protected NonTerminalElement(string prefix, string localName, string ns)
        {
            // Elements start Open; ToClosedState is the only member here that changes State.
            State = ElementState.Open;
            UpdateName(prefix, localName, ns);
        }

        public IList<XmlAttribute> Attributes { get; } = new List<XmlAttribute>();

        public string LocalName { get; private set; } = DefaultLocalName;

        public string Prefix { get; private set; } = string.Empty;

        public string Namespace { get; private set; } = string.Empty;

        /// <summary>
        /// List order matches the PreviousSibling/NextSibling chain, which AddChildElement and
        /// RemoveChildElement keep in step; the passes below follow the chain rather than the list.
        /// </summary>
        private IList<IElement> Children { get; } = new List<IElement>();

        /// <summary>
        /// Counts any child, even one with blank text, so an element whose children are all blank
        /// still reads as non-empty until those children remove themselves during pre-write.
        /// </summary>
        public override bool Empty => Children.Any() == false;

        /// <summary>
        /// When set, Write emits only the children, with no start tag, attributes or end tag, and
        /// SolvePreserveSpace climbs past this element to put xml:space on a tagged ancestor.
        /// </summary>
        public bool WithoutTag { get; set; }

        public void UpdateName(string prefix, string localName, string ns)
        {
            Prefix = prefix ?? throw new ArgumentNullException(nameof(prefix), "Elements namespace prefix cannot be null, but can be empty string.");
            Namespace = ns ?? throw new ArgumentNullException(nameof(ns), "Elements namespace cannot be null, but can be empty string.");
            // The name goes through EncodeTagName, so LocalName may differ from the string passed
            // in; prefix and namespace are stored as given.
            LocalName = EncodeTagName(localName ?? throw new ArgumentNullException(nameof(localName), "Every non-terminal element must have local name."));
        }

        public void ToClosedState() => State = ElementState.Closed;

        public void AddChildElement(IElement element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            if (ReferenceEquals(element, this))
                throw new InvalidOperationException("Cannot add self as child element.");
            // Duplicates are rejected because adding the same element twice would chain the last
            // child back to it and loop the sibling walk.
            if (Children.Contains(element))
                throw new InvalidOperationException("Cannot add child element. Given element is already a child.");
            // Linking has to happen before Add: SetChildrenSiblings reads Children.Last(), which
            // must still be the old last child.
            element.Parent = this;
            SetChildrenSiblings(element);
            Children.Add(element);
        }

        public void RemoveChildElement(IElement element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            if (Children.Contains(element) == false)
                throw new InvalidOperationException("Cannot remove child element. The element does not have given child element.");
            // The element is spliced out by joining its neighbours, then its own links are cleared
            // so that PreWriteChildren can tell it was removed.
            if (element.PreviousSibling != null)
                element.PreviousSibling.NextSibling = element.NextSibling;
            if (element.NextSibling != null)
                element.NextSibling.PreviousSibling = element.PreviousSibling;
            element.NextSibling = null;
            element.PreviousSibling = null;
            Children.Remove(element);
        }

        /// <summary>
        /// Empties the list only; Parent and sibling links on the former children are left as they
        /// were.
        /// </summary>
        public void ClearChildren() => Children.Clear();

        public bool AddAttribute(string localName, string value) => AddAttribute(string.Empty, localName, string.Empty, value);

        public bool AddAttribute(string prefix, string localName, string ns, string value)
        {
            // VerifyName throws XmlException for an invalid name. On a duplicate local name and
            // namespace, the existing value is kept and false is returned; the prefix is not part
            // of that match.
            localName = XmlConvert.VerifyName(localName);
            if (Attributes.Any(a => a.LocalName == localName && a.Namespace == ns))
                return false;
            Attributes.Add(new XmlAttribute(prefix, localName, ns, value));
            return true;
        }

        /// <summary>
        /// No name check here; a null namespace means no namespace.
        /// </summary>
        public bool HasAttribute(string localName, string ns = null)
        {
            if (ns == null)
                ns = string.Empty;
            return Attributes.Any(a => a.LocalName == localName && a.Namespace == ns);
        }

        public bool RemoveAttribute(string localName, string ns = null)
        {
            if (ns == null)
                ns = string.Empty;
            localName = XmlConvert.VerifyName(localName);
            // SingleOrDefault throws if more than one entry matches; AddAttribute never adds a
            // second entry for the same pair. Returns false when nothing matched.
            var attribute = Attributes.SingleOrDefault(a => a.LocalName == localName && a.Namespace == ns);
            return attribute != null && Attributes.Remove(attribute);
        }

        public XmlAttribute GetAttribute(string localName, string ns = null)
        {
            if (ns == null)
                ns = string.Empty;
            return Attributes.FirstOrDefault(a => a.LocalName == localName && a.Namespace == ns);
        }

        /// <summary>
        /// Returns the live list, so adding or removing children while enumerating the result
        /// throws InvalidOperationException.
        /// </summary>
        public IEnumerable<IElement> GetChildren() => Children;

        public IEnumerable<T> GetChildren<T>() where T : class, IElement
        {
            return Children.OfType<T>();
        }

        /// <summary>
        /// Terminal children drop themselves when empty and join same-type neighbours before merge
        /// rules move whole elements. xml:space is decided last, from the final text children. The
        /// applyReplacements argument is not passed on: children always get false.
        /// </summary>
        protected override void PreWriteElement(IDocxTransformationSettings settings, bool applyReplacements)
        {
            PreWriteChildren(settings, applyReplacements: false);
            ApplyMergeRules(Merges);
            PreWriteChildrenAfterMerge(settings);
            SolvePreserveSpace();
        }

        protected virtual void PreWriteChildrenAfterMerge(IDocxTransformationSettings settings)
        {
        }

        protected override void PostWriteElement()
        {
            // Walks the chain from the first list entry, so PostWrite reaches the children in
            // chain order.
            var child = Children.FirstOrDefault();
            while (child != null)
            {
                child.PostWrite();
                child = child.NextSibling;
            }
        }

        protected override void WriteElement(ref XmlWriter writer)
        {
            // A tagless element flattens into its parent's output.
            if (WithoutTag)
            {
                WriteChildElements(ref writer);
                return;
            }

            WriteStartElement(ref writer);
            WriteAttributes(ref writer);
            WriteChildElements(ref writer);
            WriteEndElement(ref writer);
        }

        private void WriteStartElement(ref XmlWriter writer)
        {
            Log.ForContext<NonTerminalElement>().Debug("Writing {0} element.", LocalName);
            writer.WriteStartElement(Prefix, LocalName, Namespace);
        }

        private void WriteEndElement(ref XmlWriter writer)
        {
            Log.ForContext<ElementBase>().Debug("Writing {0} end element.", LocalName);
            writer.WriteEndElement();
        }

        private void WriteAttributes(ref XmlWriter writer)
        {
            foreach (var attribute in Attributes)
            {
                Log.ForContext<ElementBase>().Debug("Writing {0}={1} attribute.", attribute.LocalName, attribute.Value);
                // Attributes without a namespace are written unprefixed; the rest are written with
                // their prefix and namespace, as xml:space is under the XML namespace.
                if (string.IsNullOrEmpty(attribute.Namespace))
                    writer.WriteAttributeString(attribute.LocalName, attribute.Value);
                else
                    writer.WriteAttributeString(attribute.Prefix, attribute.LocalName, attribute.Namespace, attribute.Value);
            }
        }

        private void WriteChildElements(ref XmlWriter writer)
        {
            Log.ForContext<IElement>().Debug("Writing child elements.");
            var child = Children.FirstOrDefault();
            while (child != null)
            {
                child.Write(ref writer);
                child = child.NextSibling;
            }
        }

        /// <summary>
        /// Trace with children A, B and C: if B is empty, it removes itself, and the walk resumes
        /// at A.NextSibling, which is now C. If A is removed, previousSibling is null and the walk
        /// restarts at the new first child. A child that absorbed later siblings is still listed,
        /// so the walk continues from its updated NextSibling.
        /// </summary>
        protected void PreWriteChildren(IDocxTransformationSettings settings, bool applyReplacements)
        {
            if (Empty)
                return;
            var child = Children.First();
            while (child != null)
            {
                // A child that removes itself, being empty or merged into its previous sibling, has
                // its links cleared, so the walk goes on from what now follows that sibling.
                var previousSibling = child.PreviousSibling;
                child.PreWrite(settings, applyReplacements);
                child = child.NextSibling != null || Children.Contains(child)
                    ? child.NextSibling
                    : previousSibling == null ? Children.FirstOrDefault() : previousSibling.NextSibling;
            }
        }

        /// <summary>
        /// Spaces and parentheses become underscores, then XmlConvert.EncodeLocalName escapes any
        /// other character not allowed in a name; e.g. "My Style (1)" becomes "My_Style__1_".
        /// </summary>
        internal static string EncodeTagName(string s)
            => XmlConvert.EncodeLocalName(s.Replace(" ", "_").Replace("(", "_").Replace(")", "_")) ?? DefaultLocalName;

        /// <summary>
        /// Takes the PreserveSpace flag of the first text child only, but the joined text of all
        /// text children. E.g. " a" and "b" join to " ab", which trims to "ab"; the lengths differ,
        /// so if the first child asks to preserve space, the nearest tagged element from its parent
        /// upward gets xml:space="preserve". Otherwise any xml:space there is removed.
        /// </summary>
        private void SolvePreserveSpace()
        {
            var elements = this.GetChildren<TextElement>().ToArray();
            if (elements.Length == 0)
                return;
            var textElement = elements.First();
            var fullText = elements.Length == 1
                ? textElement.Text
                : string.Join(string.Empty, elements.Select(s => s.Text));
            var trimmedText = fullText.Trim();
            if (textElement.PreserveSpace && trimmedText.Length != fullText.Length)
            {
                var parent = textElement.Parent;
                while (parent != null && parent.WithoutTag)
                    parent = parent.Parent;
                parent?.AddAttribute("xml", "space", "http://www.w3.org/XML/1998/namespace", "preserve");
            }
            else
            {
                var parent = textElement.Parent;
                while (parent != null && parent.WithoutTag)
                    parent = parent.Parent;
                parent?.RemoveAttribute("space", "http://www.w3.org/XML/1998/namespace");
            }
        }

        private void SetChildrenSiblings(IElement element)
        {
            // The first child gets no sibling links; each later child is chained after the current
            // last one.
            if (Children.Any() == false)
                return;
            var lastChild = Children.Last();
            lastChild.NextSibling = element;
            element.PreviousSibling = lastChild;
        }

        /// <summary>
        /// Rules run in array order, and a null array means there are none; None is skipped and an
        /// unknown value throws.
        /// </summary>
        private void ApplyMergeRules(IMerge[] merges)
        {
            if (merges == null)
                return;
            foreach (var merge in merges)
            {
                switch (merge.MergeElement)
                {
                    case MergeElement.None:
                        continue;
                    case MergeElement.Previous:
                        MergeWithPreviousElement(merge.Name);
                        break;
                    case MergeElement.NextNonEmpty:
                        var mergedWithNextElement = MergeWithNextElement(merge.Name);
                        // Repeats until the next sibling is missing, not a NonTerminalElement, or
                        // named differently. E.g. with "*" on the first of p, p, p, table, both
                        // later p elements are absorbed and the loop stops at table.
                        while (mergedWithNextElement)
                            mergedWithNextElement = MergeWithNextElement(merge.Name);
                        break;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Moves the next sibling's children, first to last, onto the end of this element, then
        /// removes the emptied sibling from the shared parent; that relinks NextSibling to the
        /// element after it.
        /// </summary>
        private bool MergeWithNextElement(string nextElementName)
        {
            if (NextSibling == null)
                return false;
            if (nextElementName == Asterisk)
                nextElementName = LocalName;
            if (!(NextSibling is NonTerminalElement nextElement) || nextElement.LocalName != nextElementName)
                return false;
            while (!nextElement.Empty)
            {
                var childElement = nextElement.Children.FirstOrDefault();
                nextElement.RemoveChildElement(childElement);
                AddChildElement(childElement);
            }
            Parent.RemoveChildElement(nextElement);
            return true;
        }

        /// <summary>
        /// Mirror image: this element's children go, in order, to the end of a previous sibling of
        /// the wanted name, and this element then leaves its parent.
        /// </summary>
        private void MergeWithPreviousElement(string previousElementName)
        {
            if (PreviousSibling == null)
                return;
            if (previousElementName == Asterisk)
                previousElementName = LocalName;
            if (!(PreviousSibling is NonTerminalElement previousElement) || previousElement.LocalName != previousElementName)
                return;
            while (Empty == false)
            {
                var childElement = Children.FirstOrDefault();
                RemoveChildElement(childElement);
                previousElement.AddChildElement(childElement);
            }
            Parent.RemoveChildElement(this);
        }
    }
}
