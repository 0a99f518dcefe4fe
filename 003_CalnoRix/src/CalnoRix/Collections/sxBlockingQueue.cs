/*
 * Wraps PriorityQueue as a blocking producer-consumer queue. Every successful enqueue adds one
 * count to a semaphore, and Dequeue blocks until it can take a count or until the release event is
 * set. Access to the inner queue is serialized by locking on it. Setting the release event wakes
 * blocked readers, and nothing here resets it, so from then on Dequeue returns at once, giving
 * default(T) when the queue is empty. Dispose closes the semaphore, clears the items and marks the
 * queue disposed, so later enqueues add the item without releasing a count.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

namespace CalnoRix.Collections
{
    public class sxBlockingQueue<T> : IQueueReader<T>, 
           IQueueWriter<T>,IDisposable
    {
        public sxBlockingQueue()
        {
            m_Queue = new PriorityQueue<T>();
            // Starts at zero permits with an Int32.MaxValue ceiling, so the permit count tracks
            // the number of items enqueued but not yet waited for.
            m_Sephophore = new Semaphore(0, Int32.MaxValue);
            // Manual-reset and initially unsignalled; once set it stays signalled for every
            // waiter.
            m_Mutex = new ManualResetEvent(false);
            m_SyncRoot = new object();

            // Order matters: when both handles are signalled WaitAny picks the lowest index, so a
            // pending item permit is taken before the release event is seen.
            m_WaitHandles = new WaitHandle[] { m_Sephophore, m_Mutex }; 
        }

        public void Enqueue(T data)
        {
            // Any exception is only written to debug output, so callers never learn that an
            // enqueue failed.
            try
            {
                lock (m_Queue)
                {
                    // Goes in at the default priority 1.
                    m_Queue.Enqueue(data);
                }

                // The disposed check and Release share m_SyncRoot with Dispose, so Release cannot
                // run against a semaphore that Dispose has closed and nulled.
                lock (m_SyncRoot)
                {
                    if (m_isDisposed == false)
                        m_Sephophore.Release();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Enqueue Add Priority Add to Queue
        /// </summary>
        public void Enqueue(T data, int Priority)
        {
            try
            {
                lock (m_Queue)
                {
                    // Larger Priority values are dequeued first; note the argument order is the
                    // reverse of PriorityQueue.Enqueue.
                    m_Queue.Enqueue(Priority, data);
                }
                lock (m_SyncRoot)
                {
                    if (m_isDisposed == false)
                        m_Sephophore.Release();
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// waited for the value try dequeue.
        /// </summary>
        public T Dequeue()
        {
            T oItem;

            // Blocks with no timeout until an item permit or the release event is available.
            WaitHandle.WaitAny(m_WaitHandles);

            // Check Whether we got item or we are getting released
            lock (m_Queue)
            {
                // An empty queue here means the wake came from the release event; default(T) is
                // then returned, which callers cannot tell apart from a stored default value.
                if (m_Queue.Count > 0)
                {
                    oItem = m_Queue.Dequeue();
                }
                else
                {
                    oItem = default(T);
                }

            }

            return oItem;


        }

        /// <summary>
        /// ReleaseReader.
        /// </summary>
        public void ReleaseReader()
        {
            // All waiting and future Dequeue calls return immediately after this.
            m_Mutex.Set();

        }

        #region IDisposable Members

        /// <summary>
        /// Explicit implementation, reachable only through an IDisposable reference; the null check
        /// makes a second call skip closing and clearing.
        /// </summary>
        void IDisposable.Dispose()
        {
            
           lock (m_SyncRoot)
           {
               if (m_Sephophore != null)
               {
                   m_Sephophore.Close();
                   m_Sephophore = null;

                   m_Queue.Clear();
               }

               m_isDisposed = true;
           }
        }

        #endregion

        public int Count
        {
            get 
            { 
                lock (m_Queue)
	            {
                    // The value may be stale as soon as the lock is released.
                    return m_Queue.Count;
	            }
            }
        }
        
        /// <summary>
        /// PriorityQueue
        /// </summary>
        private PriorityQueue<T> m_Queue;

        /// <summary>
        /// Semaphore
        /// </summary>
        private Semaphore m_Sephophore;

        /// <summary>
        /// ManualResetEvent
        /// </summary>
        private ManualResetEvent m_Mutex;

        /// <summary>
        /// Wait Handle Array
        /// </summary>
        private WaitHandle[] m_WaitHandles;

        /// <summary>
        /// Sync Object
        /// </summary>
        private object m_SyncRoot;

        private bool m_isDisposed = false;

    }
}
