/*
 * Abstract tree node that holds parent and sibling links, a write state and merge entries, and
 * fixes the write lifecycle. PreWrite marks the node Writing and then runs the subclass hook,
 * Write delegates to WriteElement, and PostWrite runs its hook before marking the node Written.
 */
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using JetBrains.Annotations;
using System.Xml;

namespace DocxToXml.Core.Docx.Elements
{
    public abstract class ElementBase : IElement
    {
        public abstract bool Empty { get; }
        public NonTerminalElement Parent { get; set; }
        public IElement PreviousSibling { get; set; }
        public IElement NextSibling { get; set; }
        public ElementState State { get; protected set; }
        public IMerge[] Merges { get; set; }

        public virtual void Write(ref XmlWriter writer)
        {
            WriteElement(ref writer);
        }

        public void PreWrite(IDocxTransformationSettings settings, bool applyReplacements)
        {
            State = ElementState.Writing;
            PreWriteElement(settings, applyReplacements);
        }

        public void PostWrite()
        {
            PostWriteElement();
            State = ElementState.Written;
        }

        /// <summary>
        /// Walks up the Parent chain starting with this node and returns the first node of type T,
        /// or null once the chain ends without one; a node that is itself a T is returned at once.
        /// </summary>
        public T NearestAncestorIncludingSelf<T>() where T : class, IElement
        {
            IElement ancestor = this;
            var elem = ancestor as T;
            while (elem == null)
            {
                ancestor = ancestor.Parent;
                if (ancestor == null)
                {
                    return null;
                }

                elem = ancestor as T;
            }

            return elem;
        }


        protected abstract void PreWriteElement(IDocxTransformationSettings settings,
            bool applyReplacements);
        protected abstract void PostWriteElement();
        protected abstract void WriteElement(ref XmlWriter writer);
    }
}
