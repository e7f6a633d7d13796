/*
 * Runs one conversion pass over the files selected by the input parameter. RunAsync lists the
 * files, starts loading them into data units and builds the transformations, and it stops with an
 * error log if there are none. Otherwise it waits for the loaded units, passes them with the
 * transformations to the converter as read-only collections, and hands the results to
 * SaveResultsAsync. Files that are locked during loading go onto the base class TaskQueue instead
 * of being converted now. WatchingApplication reuses this class for its initial pass and passes
 * itself as the main application.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DocxToXml.Console.Exceptions;
using DocxToXml.Console.Parameters;
using DocxToXml.Console.Parameters.Impl;
using DocxToXml.Core;
using DocxToXml.Core.Abstractions;
using Serilog;

namespace DocxToXml.Console
{
    public class SingleRunApplication : ApplicationBase, IApplication
    {
        public SingleRunApplication(ApplicationParameters applicationParameters, CancellationTokenSource cts, ApplicationBase mainApplication = null) :
            base(applicationParameters, cts, mainApplication)
        {
        }

        public async Task RunAsync()
        {
            // NoParallel is inverted, so parallel conversion is on unless that option was set.
            IDocxToXmlSettings docxToXmlSettings = new DocxToXmlSettings
            {
                Parallel = !applicationParameters.NoParallel
            };

            IDocxToXml docxToXml = new DocxToXmlConverter(docxToXmlSettings);
            // Throws UnsupportedInputException before any other work if the input resolved to an
            // invalid path or invalid syntax.
            IList<FileInfo> filesToTransform = LoadFilesToTransform(applicationParameters);

            // Loading starts before transformations are set up and is awaited only after at least
            // one transformation exists.
            Task<IList<IDataUnit>> dataUnitsTask = PrepareTransformationUnitsAsync(filesToTransform);
            IList<ITransformation> transformations = SetupTransformations();

            if (!transformations.Any())
            {
                Log.ForContext<SingleRunApplication>().Error("No transformation specified. Add at least one transformation (-t or --xslt)");
                return;
            }

            // Result is read only after the await, so it does not block.
            await dataUnitsTask;
            IEnumerable<ITransformationResult> results = await docxToXml
                .Transform(new ReadOnlyCollection<IDataUnit>(dataUnitsTask.Result), new ReadOnlyCollection<ITransformation>(transformations));

            await SaveResultsAsync(results);
        }

        private IList<FileInfo> LoadFilesToTransform(ApplicationParameters applicationParameters)
        {
            IList<FileInfo> filesToTransform = new List<FileInfo>();
            IInputParameter inputParameter = applicationParameters.InputParameter;

            // Each valid input type maps to a file list; the two invalid types fall through to
            // default and throw.
            switch (inputParameter.Type)
            {
                case InputType.File:
                    if (!IsDocxTempFile(inputParameter.Input.Name)) // add only non-temp docx files
                    {
                        filesToTransform.Add(new FileInfo(inputParameter.Input.FullName));
                    }
                    break;
                case InputType.Directory:
                    string[] docxFiles = Directory.GetFiles(inputParameter.Input.FullName, "*.docx",
                                                            applicationParameters.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                    foreach (FileInfo fileToTransform in AddOnlyFullDocxFiles(docxFiles))
                    {
                        filesToTransform.Add(fileToTransform);
                    }
                    break;
                case InputType.DirectoryWithMask:
                    // The user's mask takes the place of *.docx, so it alone decides which file
                    // names are picked up.
                    string[] filteredDocxFiles = Directory.GetFiles(inputParameter.Input.FullName, inputParameter.Mask,
                                                                    applicationParameters.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                    foreach (FileInfo filteredFullDocxFile in AddOnlyFullDocxFiles(filteredDocxFiles))
                    {
                        filesToTransform.Add(filteredFullDocxFile);
                    }
                    break;
                default:
                    throw new UnsupportedInputException($"Given {inputParameter.Source} is not supported.");
            }

            return filesToTransform;
        }

        /// <summary>
        /// Loads files one at a time, awaiting each one. The returned list can be shorter than the
        /// input because failed files are skipped or queued.
        /// </summary>
        private async Task<IList<IDataUnit>> PrepareTransformationUnitsAsync(IList<FileInfo> filesToTransform)
        {
            IList<IDataUnit> transformationUnits = new List<IDataUnit>(filesToTransform.Count);

            foreach (FileInfo fileInfo in filesToTransform)
            {
                Task<IDataUnit> loadingFileTask = LoadFileToConvertAsync(fileInfo);
                IDataUnit transformationUnit;
                // FileNotFoundException derives from IOException, so it must be caught first;
                // otherwise missing files would be treated as locked and queued.
                try
                {
                    transformationUnit = await loadingFileTask;
                }
                catch (FileNotFoundException)
                {
                    Log.Warning("File '" + fileInfo.FullName + "' not found, skipping.");
                    continue;
                }
                catch (IOException)
                {
                    Log.Warning("The file '" + fileInfo.FullName + "' is (probably still) locked, will retry in a second...");
                    // A locked file is handed to the shared TaskQueue instead of being converted
                    // in this pass.
                    TaskQueue.Enqueue(new QueueItem(fileInfo.FullName, 10, 1000));
                    continue;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Couldn't open '" + fileInfo.FullName + "' (which is probably NOT locked), skipping.");
                    continue;
                }

                transformationUnits.Add(transformationUnit);
            }

            return transformationUnits;
        }

        /// <summary>
        /// Turns full paths into FileInfo objects and leaves out names that IsDocxTempFile flags.
        /// </summary>
        private IList<FileInfo> AddOnlyFullDocxFiles(string[] docxFiles)
        {
            IList<FileInfo> filesToTransform = new List<FileInfo>();
            foreach (string fullPath in docxFiles)
            {
                var file = new FileInfo(fullPath);
                if (!IsDocxTempFile(file.Name))
                {
                    filesToTransform.Add(file);
                }
            }

            return filesToTransform;
        }
    }
}
