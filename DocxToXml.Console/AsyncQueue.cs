using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks.Dataflow;

namespace DocxToXml.Console
{
    /// <summary>
    /// Single-consumer async queue: posting never blocks, and enumeration waits for items.
    /// </summary>
    public class AsyncQueue<T> : IAsyncEnumerable<T>
    {
        private readonly SemaphoreSlim _enumerationSemaphore = new(1);
        private readonly BufferBlock<T> _bufferBlock = new();

        public void Enqueue(T item)
        {
            // Post on an unbounded BufferBlock accepts every item, including duplicates.
            _bufferBlock.Post(item);
        }

        public async IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken token = default)
        {
            // Make sure just once at a time enumerator is created.
            // Multiple calls to GetAsyncEnumerator would suspend here.
            await _enumerationSemaphore.WaitAsync();

            try
            {
                while (true)
                {
                    // Checked before each receive so cancellation stops the loop even when items
                    // are waiting.
                    token.ThrowIfCancellationRequested();

                    // This call suspends until item is available
                    var value = await _bufferBlock.ReceiveAsync(token);

                    yield return value;
                }
            }
            finally
            {
                // Releasing on exit, including cancellation, lets a later enumerator start.
                _enumerationSemaphore.Release();
            }
        }
    }
}
