/*
 * Checks the default conversion of the sample report, conversion when style ids are missing from
 * the styles part, and how a bare mask input parameter is resolved.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using DocxToXml.Console.Parameters.Impl;
using Xunit;

namespace DocxToXml.Tests
{
    public class ConsoleTests
    {
        [Fact]
        public async Task DefaultRulesNameEachParagraphAndRunAfterItsStyle()
        {
            // With no rules file, the embedded defaults name each element after its style's UI
            // name with spaces turned to underscores, for example Nadpis 1 into Nadpis_1.
            var document = await TestRun.ConvertReportAsync();
            var root = document.Root;
            var children = root.Elements().ToList();

            Assert.Equal("document", root.Name.LocalName);
            Assert.Equal("Nadpis_1", children[0].Name.LocalName);
            Assert.Equal("Annual Report", children[0].Value);
            Assert.Equal("Normální", children[1].Name.LocalName);
            // The footnote follows the quote paragraph that refers to it, then comes the table.
            Assert.Equal("Quote_Block", children[2].Name.LocalName);
            Assert.Equal("1", (string)children[3].Attribute("id"));
            Assert.Contains(" Footnote body text.", children[3].Value);
            // Cell texts row by row; the empty last cell gives an empty string under the defaults.
            Assert.Equal(new[] { "A1", "B1", "A2", "" },
                children[4].Elements().Elements().Select(cell => cell.Value));
            // Comment range markers come in document order: start, end, then the empty one.
            Assert.Equal(new[] { "start", "end", "empty" },
                children[5].Descendants().Attributes("type").Select(a => a.Value));
            Assert.Equal("Jane Roe", (string)children[6].Attribute("author"));
            Assert.Equal("media/image1.png", children[7].Descendants().Attributes("url").Single().Value);
        }

        [Fact]
        public async Task StyleIdsMissingFromTheStylesPartStillConvert()
        {
            // Rewrites two parts of the report: the heading now refers to a style id Missing, and
            // a style's basedOn points to Gone. Neither id exists in the styles part.
            var input = TestRun.ReportWith(("word/document.xml", "w:val=\"Heading1\"", "w:val=\"Missing\""),
                ("word/styles.xml", "<w:basedOn w:val=\"Normal\"/>", "<w:basedOn w:val=\"Gone\"/>"));

            var heading = (await TestRun.ConvertReportAsync(input: input)).Root.Elements().First();

            // With no style found for it, the heading element takes the raw id as its name and
            // keeps its text.
            Assert.Equal(("Missing", "Annual Report"), (heading.Name.LocalName, heading.Value));
        }

        [Fact]
        public void BareMaskInputMeansTheCurrentFolder()
        {
            // A mask with no folder part resolves to the current directory with that mask.
            var input = new InputParameter("*.docx");

            Assert.Equal((InputType.DirectoryWithMask, "*.docx"), (input.Type, input.Mask));
            Assert.Equal(Directory.GetCurrentDirectory(), input.Input.FullName);
        }
    }
}
