/*
 * Reports which parameters failed validation instead of converting anything. The constructor
 * copies the four parameter objects, and RunAsync prints one console message for each whose Type
 * marks an invalid path or invalid syntax.
 */
using System;
using System.Threading.Tasks;
using DocxToXml.Console.Parameters;
using DocxToXml.Console.Parameters.Impl;

namespace DocxToXml.Console
{
    public class InvalidParametersApplication : IApplication
    {
        private readonly IInputParameter inputParameter;
        private readonly IOutputParameter outputParam;
        private readonly ITransformationParameter transformationsParameter;
        private readonly IXsltParameter xsltParam;

        public InvalidParametersApplication(ApplicationParameters applicationParameters)
        {
            inputParameter = applicationParameters.InputParameter;
            outputParam = applicationParameters.OutputParameter;
            transformationsParameter = applicationParameters.TransformationsParameter;
            xsltParam = applicationParameters.XsltParameter;
        }

        /// <summary>
        /// The checks are independent, so every invalid parameter is reported in one run; the
        /// method does no asynchronous work and returns an already completed task.
        /// </summary>
        public Task RunAsync()
        {
            if (inputParameter.Type == InputType.InvalidPath)
            {
                System.Console.WriteLine($"The input (-i) parameter is invalid path.\n\tValue: {inputParameter.Source}");
            }
            if (inputParameter.Type == InputType.InvalidSyntax)
            {
                System.Console.WriteLine($"The input (-i) parameter has invalid syntax.\n\tValue: {inputParameter.Source}");
            }
            if (outputParam.Type == OutputType.InvalidPath)
            {
                System.Console.WriteLine($"The output (-o) parameter in invalid path.\n\tValue: {outputParam.Source}");
            }
            if (transformationsParameter.Type == TransformationRulesType.InvalidPath)
            {
                System.Console.WriteLine($"The transformation (-t) parameter in invalid path.\n\tValue: {transformationsParameter.Source}");
            }
            if (xsltParam.Type == XsltType.InvalidPath)
            {
                System.Console.WriteLine($"The XSLT (--xslt) parameter in invalid path.\n\tValue: {xsltParam.Source}");
            }
            return Task.CompletedTask;
        }
    }
}
