using System.Diagnostics.CodeAnalysis;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx.Entities;
using Serilog;

namespace DocxToXml.Core.Docx.Elements {
    /// <summary>
    /// A formatted run whose split child runs are merged before writing, so fewer runs reach the
    /// output.
    /// </summary>
    internal class TextRunElement : NonTerminalElement {
        #region Constructor(s)

        public TextRunElement(string prefix, string localName, string ns) : base(prefix, localName, ns) { }

        #endregion

        #region Public Properties

        /// <summary>
        /// The constructor never sets this, so it stays null until assigned.
        /// </summary>
        public IStyle Style { get; set; }

        #endregion

        #region DocxElement Overrides

        protected override void PreWriteChildrenAfterMerge(IDocxTransformationSettings settings) {
            // Some docx files split a single word XML run into multiple runs.
            // We want a minimum number of runs so PreWriteChildren is called to merge
            // all the children runs into 1 run.
            PreWriteChildren(settings, true);
        }

        #endregion
    }
}
