/*
 * One file waiting in the conversion queue, with how many retries it still has and how many
 * milliseconds to wait before processing.
 */
using System;
using System.IO;

namespace DocxToXml.Console
{
    public class QueueItem
    {
        private FileInfo _fileInfo;

        public string FullPath { get; private set; }
        public int RetriesLeft { get; private set; }
        public int Delay { get; private set; }

        /// <summary>
        /// The defaults give a first attempt ten retries and no delay.
        /// </summary>
        public QueueItem(string fullPath, int retriesLeft = 10, int delay = 0)
        {
            FullPath = fullPath;
            RetriesLeft = retriesLeft;
            Delay = delay;
            // The check runs after the properties are set, so a negative count throws from the
            // constructor and no item is returned.
            if (retriesLeft < 0)
            {
                throw new ArgumentException("'retriesLeft must be >= 0!'");
            }
        }

        public FileInfo FileInfo
        {
            get
            {
                // The FileInfo is created on first access and then reused for this item.
                if (_fileInfo is null)
                {
                    _fileInfo = new FileInfo(FullPath);
                }

                return _fileInfo;
            }
        }
    }
}
