/*
 * Runs a data unit's XML through a compiled XSLT stylesheet and wraps the output, elapsed time and
 * outcome in a transformation result. Transform calls the base class's Start and Validate, then
 * streams the input into an in-memory buffer. An XsltException becomes a failed result carrying
 * its message.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using DocxToXml.Core.Abstractions;
using DocxToXml.Core.NullObjects;

namespace DocxToXml.Core.Xslt
{
    public class XsltTransformation : TransformationBase
    {
        private readonly XslCompiledTransform xslCompiledTransform;

        public XsltTransformation(XslCompiledTransform xslCompiledTransform)
        {
            this.xslCompiledTransform = xslCompiledTransform ?? throw new ArgumentNullException();
        }

        public override ITransformationResult Transform(IDataUnit unit)
        {
            TimeSpan elapsedTime = default;

            if (unit == null)
            {
                throw new ArgumentNullException("unit");
            }

            Start();
            Validate(unit);

            // These defaults describe a failed run and are replaced only when the stylesheet
            // finishes without throwing.
            IDataUnit transformedDataUnit = new NullDataUnit();
            string errorMessage = string.Empty;
            bool successfulFlag = false;
            Stream resultStream = new MemoryStream();

            using (var reader = XmlReader.Create(unit.Data))
            using (var writer = XmlWriter.Create(resultStream))
            {
                try
                {
                    xslCompiledTransform.Transform(reader, writer);

                    successfulFlag = true;
                    // The writer is disposed after this, which flushes remaining output into the
                    // same stream.
                    transformedDataUnit = new DataUnit(unit.Id, resultStream);
                }
                catch (XsltException xsltException)
                {
                    errorMessage = xsltException.Message;
                }
                finally
                {
                    // Runs after success or a caught XsltException, so both results carry a
                    // timing.
                    elapsedTime = Stop();
                }                
            }

            return new TransformationResult(transformedDataUnit, elapsedTime, successfulFlag, errorMessage);
        }
    }
}
