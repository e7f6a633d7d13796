/*
 * Tests the transformation rules. One test converts with the sample rules file; another saves
 * every rule kind through XmlFileContext and reads it back. The rest check how paragraph, run,
 * merge, skip, replacement, namespace and validation rules shape the XML. Most tests build a
 * DocxTransformationRules in code, run DocxTransformation with the standard strategies directly on
 * the sample report, and load the resulting stream as XML. The Settings helper fixes every option
 * except indentation, comment skipping and the rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DocxToXml.Core;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.Docx;
using DocxToXml.Core.Docx.Extensions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions;
using DocxToXml.Core.Docx.TransformationRules.Abstractions.Comment;
using DocxToXml.Core.Docx.TransformationRules.Xml.Context;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Comment;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Footnote;
using DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Image;
using DocxToXml.Core.Exception;
using Xunit;
using Attribute = DocxToXml.Core.Docx.TransformationRules.Xml.RulesImplementation.Attribute;

namespace DocxToXml.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// The arguments are positional: UTF-8 first, indentChars third, skipComments sixth and the
        /// rules last; the other flags are the same in every test.
        /// </summary>
        private static DocxTransformationSettings Settings(IDocxTransformationRules rules, string indentChars = " ",
            bool skipComments = false)
            => new DocxTransformationSettings(Encoding.UTF8, false, indentChars, true, false, skipComments, false, false, rules);

        /// <summary>
        /// Only paragraph rules are given, keyed by each rule's style UI name; two rules for one
        /// style make ToDictionary throw.
        /// </summary>
        private static IDocxTransformationRules ParagraphRules(params IParagraphRule[] rules)
            => new DocxTransformationRules(default, null, rules.ToDictionary(r => r.StyleUiName), null, null, null, null, null, null);

        /// <summary>
        /// A paragraph rule with no attributes, replacements, merges, namespace or prefix. style is
        /// the UI name it matches, and name is the element it writes.
        /// </summary>
        private static IParagraphRule ParagraphRule(string style, string name, SkipRule skip = SkipRule.NotSkipped)
            => new ParagraphRule(null, null, null, skip, false, name, style, null, null);

        private static XDocument Convert(DocxTransformation transformation)
        {
            // The sample stream stays open until the result has been loaded as XML.
            using var stream = File.OpenRead(TestRun.Sample("report.docx"));
            var result = transformation.Transform(new DataUnit("report.docx", stream));
            // Passes the message, so a failed transformation shows why in the test output.
            Assert.True(result.Success, result.Message);
            return XDocument.Load(result.Result.Data);
        }

        private static XDocument Convert(IDocxTransformationRules rules)
        {
            var transformation = new DocxTransformation(Settings(rules));
            // Adds the standard element strategies; the other overload lets a test add or remove
            // strategies before converting.
            transformation.AddStandardStrategies();
            return Convert(transformation);
        }

        [Fact]
        public async System.Threading.Tasks.Task RulesFileDecidesEveryElement()
        {
            // Each assertion pins one choice in the sample rules file: the root name and
            // attribute, the title text replacement, run names, the quote attribute, footnote
            // placement, table numbering and empty cell text, comment marks, and images.
            var document = await TestRun.ConvertReportAsync(t: TestRun.Sample("rules.xml"));
            var root = document.Root;

            Assert.Equal("book", root.Name.LocalName);
            Assert.Equal("1", (string)root.Attribute("version"));
            Assert.Equal("Yearly Report", root.Element("title").Value);
            Assert.Equal("Plain text and ", root.Element("para").Element("span").Value);
            Assert.Equal("emphasis", (string)root.Element("para").Element("em").Attribute("text"));
            var quote = root.Element("quote");
            Assert.Equal("q", (string)quote.Attribute("kind"));
            Assert.Equal("A quoted line1", quote.Elements("span").Single().Value);
            // The footnote element comes right after the quote that refers to it, and is numbered
            // 1.
            Assert.Equal("1", (string)quote.ElementsAfterSelf().First().Attribute("n"));
            Assert.Equal("fn", quote.ElementsAfterSelf().First().Name.LocalName);
            var table = root.Element("table");
            Assert.Equal("1", (string)table.Attribute("n"));
            // Row numbering restarts inside each table: the two rows get 1 and 2.
            Assert.Equal(new[] { "1", "2" }, table.Elements("row").Attributes("n").Select(a => a.Value));
            // The empty last cell is filled with the rules' empty cell text.
            Assert.Equal("-", table.Elements("row").Last().Elements("cell").Last().Value);
            Assert.Equal(new[] { "start", "end", "empty" }, root.Descendants("mark").Attributes("type").Select(a => a.Value));
            Assert.Equal("Jane Roe", (string)root.Element("note").Attribute("author"));
            Assert.Equal("media/image1.png", (string)root.Descendants("img").Single().Attribute("url"));
        }

        [Fact]
        public void SavedRulesReadBackEqual()
        {
            // Every rule kind is given distinct, non-default values, so a field lost or swapped on
            // the way through the file fails an assertion below.
            var rules = new DocxTransformationRules(new DateTime(2024, 1, 2, 3, 4, 5),
                new RootRules("b", "book", "urn:book", new IAttribute[] { new Attribute("version", "1") }),
                new Dictionary<string, IParagraphRule>
                {
                    ["Normal"] = new ParagraphRule(new IAttribute[] { new Attribute("kind", "q") },
                        new IReplacement[] { new Replacement("a", "b") }, new IMerge[] { new Merge(MergeElement.Previous, "para") },
                        SkipRule.SkipIfEmpty, true, "para", "Normal", "urn:p", "p")
                },
                new Dictionary<string, ITextRunRule>
                {
                    ["*"] = new TextRunRule(null, null, new IMerge[] { new Merge(MergeElement.NextNonEmpty, "*") },
                        SkipRule.Skipped, false, "span", "*", "urn:r", "r")
                },
                new IReplacement[] { new Replacement("Annual", "Yearly") },
                new TableRules(SkipRule.NotSkipped, new TableRule("t", "table", "urn:t", true),
                    new TableRowRule(null, "row", null, true), new TableCellRule(null, "cell", null, "-", false)),
                new FootnoteRules(new FootnoteReferenceRule(null, "fnref", null), new FootnoteRule(null, "fn", null), SkipRule.Skipped),
                new CommentRules(new CommentRule(null, "note", null), new CommentRangeRule("m", "mark", "urn:m"), SkipRule.NotSkipped),
                new ImageRules(new ImageRule(null, "img", null), SkipRule.NotSkipped));
            var file = new FileInfo(Path.Combine(TestRun.NewFolder(), "rules.xml"));

            // Separate contexts for writing and reading, so the read gets everything from the file
            // itself.
            new XmlFileContext(file).Save(rules);
            var read = new XmlFileContext(file).Get();

            Assert.Equal(rules.LastUpdated, read.LastUpdated);
            Assert.Equal(("b", "book", "urn:book"), (read.RootRules.Prefix, read.RootRules.LocalName, read.RootRules.Namespace));
            Assert.Equal("version=1", string.Join(";", read.RootRules.Attributes.Select(a => a.LocalName + "=" + a.Value)));
            var paragraph = read.ParagraphRules["Normal"];
            Assert.Equal(("p", "para", "urn:p", SkipRule.SkipIfEmpty, true),
                (paragraph.Prefix, paragraph.LocalName, paragraph.Namespace, paragraph.Skip, paragraph.WithoutTag));
            Assert.Equal("kind=q", string.Join(";", paragraph.Attributes.Select(a => a.LocalName + "=" + a.Value)));
            Assert.Equal(("a", "b"), (paragraph.Replacements.Single().What, paragraph.Replacements.Single().With));
            Assert.Equal((MergeElement.Previous, "para"), (paragraph.Merges.Single().MergeElement, paragraph.Merges.Single().Name));
            var run = read.TextRunRules["*"];
            Assert.Equal(("r", "span", "urn:r", SkipRule.Skipped), (run.Prefix, run.LocalName, run.Namespace, run.Skip));
            Assert.Equal(MergeElement.NextNonEmpty, run.Merges.Single().MergeElement);
            Assert.Equal(("Annual", "Yearly"), (read.Replacements.Single().What, read.Replacements.Single().With));
            Assert.Equal(("t", "table", "urn:t", true), (read.TableRules.TableRule.Prefix, read.TableRules.TableRule.LocalName,
                read.TableRules.TableRule.Namespace, read.TableRules.TableRule.NumberElements));
            Assert.True(read.TableRules.TableRowRule.NumberElements);
            Assert.Equal(("cell", "-", false), (read.TableRules.TableCellRule.LocalName, read.TableRules.TableCellRule.EmptyCellText,
                read.TableRules.TableCellRule.NumberElements));
            Assert.Equal((SkipRule.Skipped, "fnref", "fn"), (read.FootnoteRules.Skip, read.FootnoteRules.FootnoteReferenceRule.LocalName,
                read.FootnoteRules.FootnoteRule.LocalName));
            Assert.Equal(("note", "m", "mark", "urn:m"), (read.CommentRules.CommentRule.LocalName, read.CommentRules.CommentRangeRule.Prefix,
                read.CommentRules.CommentRangeRule.LocalName, read.CommentRules.CommentRangeRule.Namespace));
            Assert.Equal("img", read.ImageRules.ImageRule.LocalName);
        }

        [Fact]
        public void EmbeddedRulesCannotBeSaved()
        {
            // Saving to the embedded context must throw, even for the default rules.
            Assert.Throws<NotSupportedException>(() => new EmbeddedXmlResourceContext().Save(DocxTransformationRules.Defaults));
        }

        /// <summary>
        /// With the rule on Normální, all 11 paragraphs are kept; SkipIfEmpty drops the one empty
        /// paragraph, leaving 10; Skip removes them all. The heading has its own style, so it stays
        /// first in every case.
        /// </summary>
        [Theory]
        [InlineData(SkipRule.NotSkipped, 11)]
        [InlineData(SkipRule.SkipIfEmpty, 10)]
        [InlineData(SkipRule.Skip, 0)]
        public void ParagraphRuleSkipsParagraphs(SkipRule skip, int paragraphs)
        {
            var document = Convert(ParagraphRules(ParagraphRule("Normální", "para", skip)));

            Assert.Equal(paragraphs, document.Descendants("para").Count());
            Assert.Equal("Annual Report", document.Root.Elements().First().Value);
        }

        [Fact]
        public void AsteriskRuleAppliesWhenNoStyleRuleMatches()
        {
            // Nadpis 1 matches its own rule; the next paragraph's style has no rule, so the * rule
            // names it para.
            var document = Convert(ParagraphRules(ParagraphRule("Nadpis 1", "title"), ParagraphRule("*", "para")));

            Assert.Equal(new[] { "title", "para" }, document.Root.Elements().Take(2).Select(e => e.Name.LocalName));
        }

        [Fact]
        public void TextRunRuleReplacementsChangeTheRunsText()
        {
            // Replaces emph with EMPH in runs of the Emph style, so emphasis becomes EMPHasis.
            var rule = new TextRunRule(null, new IReplacement[] { new Replacement("emph", "EMPH") }, null, SkipRule.NotSkipped,
                false, "em", "Emph", null, null);

            var document = Convert(new DocxTransformationRules(default, null, null,
                new Dictionary<string, ITextRunRule> { ["Emph"] = rule }, null, null, null, null, null));

            Assert.Equal("EMPHasis", document.Descendants("em").Single().Value);
        }

        [Fact]
        public void MergeRulesJoinEveryMatchingSibling()
        {
            // The * keys match every paragraph and run style. Paragraphs merge into a previous
            // para, and runs into any previous run.
            var document = Convert(new DocxTransformationRules(default, null,
                new Dictionary<string, IParagraphRule>
                {
                    ["*"] = new ParagraphRule(null, null, new IMerge[] { new Merge(MergeElement.Previous, "para") },
                        SkipRule.NotSkipped, false, "para", "*", null, null)
                },
                new Dictionary<string, ITextRunRule>
                {
                    ["*"] = new TextRunRule(null, null, new IMerge[] { new Merge(MergeElement.Previous, "*") },
                        SkipRule.NotSkipped, false, "span", "*", null, null)
                }, null, null, null, null, null));

            // After merging, the second span of the first para holds the joined run text, and the
            // paragraphs are down to three.
            Assert.Equal("Plain text and emphasis more.", document.Root.Element("para").Elements("span").ElementAt(1).Value);
            Assert.Equal(3, document.Root.Elements("para").Count());
        }

        [Fact]
        public void RuleValidationReportsInvalidMembers()
        {
            // LocalName must be a non-empty XML name: a leading digit with a space fails, as do an
            // empty string and a null attribute name.
            Assert.Contains(ParagraphRule("*", "1 bad").Validate(), r => r.MemberNames.Contains("LocalName"));
            Assert.Contains(ParagraphRule("*", "").Validate(), r => r.MemberNames.Contains("LocalName"));
            Assert.Contains(new Attribute(null, "v").Validate(), r => r.MemberNames.Contains("LocalName"));
            // An empty What and a null With are each reported; an empty With passes, so a
            // replacement may delete text.
            Assert.Equal(new[] { "What", "With" }, new Replacement("", null).Validate().SelectMany(r => r.MemberNames));
            Assert.Empty(new Replacement("a", "").Validate());
        }

        [Theory]
        [InlineData(null)]
        [InlineData("http://example.org/book")]
        public void RulesTakeNoNamespaceOrAUri(string ns)
        {
            // Root, paragraph and run rules accept a null namespace or an absolute URI.
            Assert.Empty(new RootRules(null, "book", ns, null).Validate());
            Assert.Empty(new ParagraphRule(null, null, null, SkipRule.NotSkipped, false, "para", "*", ns, null).Validate());
            Assert.Empty(new TextRunRule(null, null, null, SkipRule.NotSkipped, false, "span", "*", ns, null).Validate());
        }

        [Fact]
        public void SkipFlagsReplaceOnlyRulesNotAlreadySkipped()
        {
            // The comment rules are already Skipped, so the skip flag must hand back the very same
            // rules object rather than a new one.
            var skipped = new DocxTransformationRules(default, null, null, null, null, null, null,
                new CommentRules(new CommentRule(null, "note", null), null, SkipRule.Skipped), null);

            Assert.Same(skipped, Settings(skipped, skipComments: true).TransformationRules);
            // The defaults do not skip comments, so with skipComments the resulting rules have
            // comments Skipped; without it they stay NotSkipped.
            Assert.Equal(SkipRule.Skipped, Settings(DocxTransformationRules.Defaults, skipComments: true).TransformationRules.CommentRules.Skip);
            Assert.Equal(SkipRule.NotSkipped, Settings(DocxTransformationRules.Defaults).TransformationRules.CommentRules.Skip);
        }

        [Fact]
        public void IndentCharsMustBeWhiteSpace()
        {
            // In " a-" the space is whitespace but a and - are not, giving two validation results.
            Assert.Equal(2, Settings(DocxTransformationRules.Defaults, " a-").Validate().Count);
            // The constructor validates its settings and throws on indent characters that are not
            // whitespace.
            Assert.Throws<ValidationException>(() => new DocxTransformation(Settings(DocxTransformationRules.Defaults, "\t-")));
        }

        [Fact]
        public void ElementStrategiesCanBeAddedAndRemoved()
        {
            var transformation = new DocxTransformation(Settings(DocxTransformationRules.Defaults));
            transformation.AddStandardStrategies();

            // Names are checked on add and remove: an invalid XML name gives XmlException, an
            // empty namespace ArgumentNullException.
            Assert.Throws<XmlException>(() => transformation.RemoveElementStrategy("1 bad", OoxmlNamespaces.W));
            Assert.Throws<ArgumentNullException>(() => transformation.RemoveElementStrategy("drawing", ""));
            Assert.Throws<ArgumentNullException>(() => transformation.AddElementStrategy("drawing", "", null, WordprocessingMLParts.MainDocument));
            // Before removal, the image gives an element with a url attribute; after the drawing
            // strategy is removed, none remains.
            Assert.Contains(Convert(transformation).Descendants(), e => e.Attribute("url") != null);

            transformation.RemoveElementStrategy("drawing", OoxmlNamespaces.W);

            Assert.DoesNotContain(Convert(transformation).Descendants(), e => e.Attribute("url") != null);
        }
    }
}
