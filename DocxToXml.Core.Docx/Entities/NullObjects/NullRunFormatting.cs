/*
 * Null object for run formatting, marked with NullObject for IRunFormatting, that answers every
 * read with a neutral value instead of null: false for the flags, 0 for the numbers and an empty
 * string for the text fields. Every setter throws NotImplementedException, as does
 * MergeFormatting, so an instance can be read but never changed or merged.
 */
using DocxToXml.Core.Abstractions;

namespace DocxToXml.Core.Docx.Entities.NullObjects
{
    [NullObject(typeof(IRunFormatting))]
    public class NullRunFormatting : IRunFormatting
    {
        /// <summary>
        /// The type is nullable, but this getter never yields null, so a HasValue test always
        /// succeeds here and in each of the other nullable getters.
        /// </summary>
        public bool? Bold
        {
            get
            {
                return false;
            }
            // Writing any property throws, so code that fills in formatting must work on a real
            // instance and not on this one.
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public bool? Caps
        {
            get
            {
                return false;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Text properties return string.Empty rather than null, so string calls on the result need
        /// no null check.
        /// </summary>
        public string Color
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public bool? DoubleStrike {
            get
            {
                return false;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Numeric properties return 0 and never null, so FitText, FontSize, Position and Spacing
        /// all read as zero.
        /// </summary>
        public int? FitText
        {
            get
            {
                return 0;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public string FontName
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public int? FontSize
        {
            get
            {
                return 0;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public bool? Italic
        {
            get
            {
                return false;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Lang also reads as an empty string, not null.
        /// </summary>
        public string Lang
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public bool? NoProof
        {
            get
            {
                return false;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public int? Position
        {
            get
            {
                return 0;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public bool? SingleStrikethrough
        {
            get
            {
                return false;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public bool? SmallCaps
        {
            get
            {
                return false;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public int? Spacing {
            get
            {
                return 0;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Underline and VerticalAlign are text values as well and read as empty strings.
        /// </summary>
        public string Underline
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        public string VerticalAlign
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Throws on every call, so merging nested formatting must not start from this instance.
        /// </summary>
        public IRunFormatting MergeFormatting(IRunFormatting nestedFormatting)
        {
            throw new System.NotImplementedException();
        }
    }
}
