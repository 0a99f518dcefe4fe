/*
 * Holds items in first-in-first-out queues, one per integer priority, kept in a SortedList whose
 * comparer orders keys from highest to lowest. Index 0 is therefore always the highest priority
 * bucket. Enqueue creates a bucket the first time a priority is used. Dequeue takes from bucket 0
 * and drops the bucket once it is empty. The class has no locking of its own.
 */
using System;
using System.Collections.Generic;

namespace CalnoRix.Collections
{
    /// <summary>
    /// Base On Sorted List with Queue.
    /// </summary>
    public class PriorityQueue<T>
    {
        /// <summary>
        /// Total items across all buckets, kept separately from the SortedList, whose Count is the
        /// number of priorities.
        /// </summary>
        private int m_Count;

        /// <summary>
        /// declare SortedList With Comparer
        /// </summary>
        private SortedList<int, Queue<T>> m_Queue;

        public PriorityQueue()
        {
            m_Count = 0;

            m_Queue = new SortedList<int, Queue<T>>(new DescendingComparer());
        }

        public void Enqueue(int priority, T value)
        {
            Queue<T> q;
            // Items with equal priority come out in arrival order: Enqueue(3,a), Enqueue(3,b),
            // Enqueue(7,c) dequeue as c, a, b.
            if (!m_Queue.TryGetValue(priority, out q))
            {
                q = new Queue<T>();
                m_Queue.Add(priority, q);
            }
            q.Enqueue(value);
            m_Count++;
        }

        public void Enqueue(T value)
        {
            // Default priority is 1, so anything enqueued above 1 is dequeued first.
            Enqueue(1, value);
        }

        public T Dequeue()
        {
            if (IsEmpty)
            {
                throw new Exception("Priority queue do not have elements now.");
            }
            T v = m_Queue.Values[0].Dequeue();
            // Removing the emptied bucket keeps the rule that Values[0], when present, is never
            // empty, which IsEmpty and the next Dequeue rely on.
            if (m_Queue.Values[0].Count == 0)
            {
                m_Queue.RemoveAt(0);
            }
            m_Count--;
            return v;
        }

        public bool IsEmpty
        {
            get { return m_Queue.Count <= 0 || m_Queue.Values[0].Count <= 0; }
        }

        public int Count { get { return m_Count; } }

        /// <summary>
        /// clear all content
        /// </summary>
        public void Clear()
        {
            foreach (var q in m_Queue.Values)
            {
                q.Clear();
            }
            m_Queue.Clear();
            m_Count = 0;
        }

        /// <summary>
        /// Sorts higher priorities first
        /// </summary>
        private class DescendingComparer : IComparer<int>
        {
            #region IComparer<int> Members

            public int Compare(int x, int y)
            {
                // Reversed ordering with plain comparisons, so Compare(5,1) is -1 and 5 sorts
                // first; no subtraction means no overflow at int.MinValue or int.MaxValue.
                return x > y ? -1 : x < y ? 1 : 0;
            }

            #endregion
        }
    }
}
