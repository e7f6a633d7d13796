/*
 * Turns a symbol element into literal text. The namespaced char attribute is read as a hexadecimal
 * code point, and the resulting character is inserted as a terminal text element that honours
 * PreserveSpace.
 */
namespace DocxToXml.Core.Docx.Strategies.ElementStrategies
{
    using System;
    using System.Xml;
    using DocxToXml.Core.Docx.Elements;

    internal sealed class SymbolCharElementStrategy : ElementStrategyBase
    {
        private const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private const string CharAttributeName = "char";

        public override IDocxTransformationState Process(
            XmlReader xmlReader,
            XmlWriter xmlWriter,
            IDocxTransformationSettings settings,
            IDocxTransformationState state,
            INodeStrategyManager nodeStrategyManager)
        {
            if (xmlReader.NodeType != XmlNodeType.Element)
            {
                return state;
            }

            return this.ProcessElementNode(xmlReader, settings, state);
        }

        private IDocxTransformationState ProcessElementNode(XmlReader xmlReader, IDocxTransformationSettings settings, IDocxTransformationState state)
        {
            var value = xmlReader.GetAttribute(CharAttributeName, W);
            var character = this.ConvertCharacterFromHexadecimalToString(value);
            state.InsertTerminalElement(new TextElement(character, settings.PreserveSpace));

            return state;
        }

        /// <summary>
        /// Parses the string in base 16 and converts the code point to a string; e.g. "41" gives
        /// 65, which becomes "A". A missing attribute parses as 0, malformed hex throws
        /// FormatException, and surrogate or above-0x10FFFF values throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string ConvertCharacterFromHexadecimalToString(string hexadecimal)
        {
            return char.ConvertFromUtf32(Convert.ToInt32(hexadecimal, 16));
        }
    }
}
