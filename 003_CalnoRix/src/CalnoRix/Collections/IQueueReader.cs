using System;

namespace CalnoRix.Collections
{
    /// <summary>
    /// The reading side of a blocking queue.
    /// </summary>
    public interface IQueueReader<T> : IDisposable
    {
        T Dequeue();
        void ReleaseReader();
    }

    /// <summary>
    /// The writing side of a blocking queue.
    /// </summary>
    public interface IQueueWriter<T> : IDisposable
    {
        void Enqueue(T data);
    }
}
