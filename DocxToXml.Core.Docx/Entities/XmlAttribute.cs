/*
 * Immutable XML attribute made of prefix, local name, namespace and value, with value equality and
 * an ordering over all four fields, each compared ordinally.
 */
using System;
using JetBrains.Annotations;

namespace DocxToXml.Core.Docx.Entities
{
    public class XmlAttribute : IComparable<XmlAttribute>
    {
        [NotNull]
        public string Prefix { get; }

        [NotNull]
        public string LocalName { get; }

        [NotNull]
        public string Namespace { get; }

        [NotNull]
        public string Value { get; }

        /// <summary>
        /// Joins prefix and local name with a colon; an empty prefix gives ":" followed by the
        /// local name.
        /// </summary>
        [NotNull]
        public string FullName => Prefix + ":" + LocalName;

        /// <summary>
        /// Every argument is checked here, so none of the four properties can be null.
        /// </summary>
        public XmlAttribute([NotNull] string prefix, [NotNull] string localName, [NotNull] string ns, [NotNull] string value)
        {
            Prefix = prefix ?? throw new ArgumentNullException(nameof(prefix));
            LocalName = localName ?? throw new ArgumentNullException(nameof(localName));
            Namespace = ns ?? throw new ArgumentNullException(nameof(ns));
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }

        [Pure]
        public override bool Equals(object obj)
        {
            var attr = obj as XmlAttribute;
            if (attr == null)
            {
                return false;
            }

            // Equal only when all four strings match character for character, case included; a
            // null argument or one that is not an XmlAttribute gives false.
            return string.Compare(Prefix, attr.Prefix, StringComparison.Ordinal) == 0
                   && string.Compare(LocalName, attr.LocalName, StringComparison.Ordinal) == 0
                   && string.Compare(Namespace, attr.Namespace, StringComparison.Ordinal) == 0
                   && string.Compare(Value, attr.Value, StringComparison.Ordinal) == 0;
        }

        [Pure]
        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing; each step multiplies by 31 and adds the next
            // field's hash, in the same field order that Equals checks.
            unchecked
            {
                var hash = Prefix.GetHashCode();
                hash = hash * 31 + LocalName.GetHashCode();
                hash = hash * 31 + Namespace.GetHashCode();
                return hash * 31 + Value.GetHashCode();
            }
        }

        /// <summary>
        /// Orders by prefix, then local name, then namespace, then value, stopping at the first
        /// difference; the same reference gives 0, and any instance sorts after null.
        /// </summary>
        public int CompareTo(XmlAttribute other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (other is null)
            {
                return 1;
            }

            var prefixCompareResult = string.Compare(Prefix, other.Prefix, StringComparison.Ordinal);
            if (prefixCompareResult != 0)
            {
                return prefixCompareResult;
            }

            var localNameCompareResult = string.Compare(LocalName, other.LocalName, StringComparison.Ordinal);
            if (localNameCompareResult != 0)
            {
                return localNameCompareResult;
            }

            var namespaceCompareResult = string.Compare(Namespace, other.Namespace, StringComparison.Ordinal);
            if (namespaceCompareResult != 0)
            {
                return namespaceCompareResult;
            }

            return string.Compare(Value, other.Value, StringComparison.Ordinal);
        }
    }
}
