/*
 * Converts the input once, then keeps watching the input directory and queues changed files for
 * later conversion. RunAsync first awaits a SingleRunApplication pass that shares this instance's
 * parameters and cancellation source. It then configures a FileSystemWatcher and returns, and from
 * then on watcher events feed file paths into the base class TaskQueue. Created, Changed and
 * Renamed events enqueue a path only after IsDocxFile accepts it, while Deleted, Error and
 * Disposed only log. AwaitCompletion blocks the caller until the base class ProcessTaskQueueTask
 * ends.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace DocxToXml.Console
{
    internal class WatchingApplication : ApplicationBase, IApplication
    {
        /// <summary>
        /// Stays null until RunAsync has finished the initial pass.
        /// </summary>
        public FileSystemWatcher Watcher;

        /// <summary>
        /// A larger buffer lets more change notifications pile up before the watcher overflows and
        /// reports through Error.
        /// </summary>
        private const int MaxInternalBufferSize = 64000;

        /// <summary>
        /// Null when no mask was given, in which case IsDocxFile skips the name check.
        /// </summary>
        private Regex filePatternRegex;

        public WatchingApplication(ApplicationParameters applicationParameters, CancellationTokenSource cts) : base(applicationParameters, cts)
        {
        }

        public async Task RunAsync()
        {
            var singleRunApplication = new SingleRunApplication(applicationParameters, _cts, this); // do the init transformation

            await singleRunApplication.RunAsync();

            Log.ForContext<WatchingApplication>().Information("Watching the input path: " + applicationParameters.InputParameter.Input.FullName);
            // Raising events stays off until every handler below is attached, so no event fires
            // before the handlers are in place.
            Watcher = new FileSystemWatcher
                      {
                          EnableRaisingEvents = false,
                          Path = applicationParameters.InputParameter.Input.FullName,
                          Filter = applicationParameters.InputParameter.Mask,
                          IncludeSubdirectories = applicationParameters.Recursive,
                          InternalBufferSize = MaxInternalBufferSize,
                          NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName
                      };

            // The mask also becomes a case-insensitive regex, so IsDocxFile can check each event's
            // file name again.
            if (!string.IsNullOrEmpty(applicationParameters.InputParameter.Mask))
            {
                filePatternRegex = new Regex(WildCardToRegular(applicationParameters.InputParameter.Mask), RegexOptions.IgnoreCase);
            }

            Watcher.Changed += WatcherOnChanged;
            Watcher.Created += WatcherOnCreated;
            Watcher.Deleted += WatcherOnDeleted;
            Watcher.Error += WatcherOnError;
            Watcher.Renamed += WatcherOnRenamed;
            Watcher.Disposed += WatcherOnDisposed;

            Watcher.EnableRaisingEvents = true;
        }

        private void WatcherOnDisposed(object sender, EventArgs e)
        {
            Log.ForContext<WatchingApplication>().Debug($"WatcherOnDisposed");
        }

        /// <summary>
        /// Only the new path is tested, so a file renamed from a name that IsDocxTempFile flags to
        /// a regular name gets queued.
        /// </summary>
        private void WatcherOnRenamed(object sender, RenamedEventArgs e)
        {
            Log.ForContext<WatchingApplication>().Debug($"WatcherOnRenamed \n\tOldFullPath: {e.OldFullPath} \n\tFullPath: {e.FullPath} " +
                                                        $"\n\tChangeType: {e.ChangeType}");

            if (IsDocxFile(e.FullPath))
            {
                TaskQueue.Enqueue(new QueueItem(e.FullPath, 10, 0));
            }
        }

        private void WatcherOnError(object sender, ErrorEventArgs e)
        {
            Log.ForContext<WatchingApplication>().Error(e.GetException(), $"Error in {sender}: WatcherOnError.");
        }

        private void WatcherOnDeleted(object sender, FileSystemEventArgs e)
        {
            Log.ForContext<WatchingApplication>().Debug($"WatcherOnDeleted \n\tFullPath: {e.FullPath}" + $"\n\tChangeType: {e.ChangeType}");
        }

        private void WatcherOnCreated(object sender, FileSystemEventArgs e)
        {
            Log.ForContext<WatchingApplication>().Debug($"WatcherOnCreated\n\tFullPath: {e.FullPath} " + $"\n\tChangeType: {e.ChangeType}");

            if (IsDocxFile(e.FullPath))
            {
                TaskQueue.Enqueue(new QueueItem(e.FullPath, 10, 0));
            }
        }

        private void WatcherOnChanged(object sender, FileSystemEventArgs e)
        {
            var fi = new FileInfo(e.FullPath);
            Log.ForContext<WatchingApplication>().Debug($"WatcherOnChanged\n\tFullPath: {e.FullPath} " +
                                                        $"\n\tChangeType: {e.ChangeType}" +
                                                        $"\n\tLastWriteTime: {fi.LastWriteTime}");

            if (IsDocxFile(e.FullPath))
            {
                TaskQueue.Enqueue(new QueueItem(e.FullPath, 10, 0));
            }
        }

        /// <summary>
        /// Does not check the extension. It accepts any existing file whose name IsDocxTempFile
        /// does not flag and, when a mask was given, whose name matches that mask.
        /// </summary>
        private bool IsDocxFile(string fullpath)
        {
            var fi = new FileInfo(fullpath);

            // A file already removed by the time the event is handled is not queued.
            if (!fi.Exists)
            {
                return false;
            }

            if (IsDocxTempFile(fi.Name))
            {
                return false;
            }

            if (filePatternRegex != null && !filePatternRegex.IsMatch(fi.Name))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Example: "*.docx" escapes to "\*\.docx" and becomes "^.*\.docx$", so the whole name must
        /// match.
        /// </summary>
        private static string WildCardToRegular(string value)
        {
            return "^" + Regex.Escape(value).Replace("\\?", ".").Replace("\\*", ".*") + "$";
        }

        internal void AwaitCompletion()
        {
            Log.Debug("Explicitly waiting for ProcessTaskQueueTask to finish...");

            try
            {
                ProcessTaskQueueTask.Wait();
            }
            catch (AggregateException aggregateException)
            {
                // A lone TaskCanceledException means the queue task ended through cancellation,
                // and that is logged as a normal end.
                if (aggregateException.InnerExceptions.Count == 1 && aggregateException.InnerExceptions[0] is TaskCanceledException)
                {
                    Log.Debug("ProcessTaskQueueTask was successfully cancelled.");
                }
                else
                {
                    Log.Error(aggregateException, "ProcessTaskQueueTask did not finish nicely.");
                    Log.Debug(ProcessTaskQueueTask.Status.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unexpected expection.");
            }
        }
    }
}
