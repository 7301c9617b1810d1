/*
 * Keeps a queue that holds at most Limit items and drops the oldest items from the front when a
 * new item or a lower limit would go past it. It wraps a Queue<T> and forwards most calls to it.
 * Only Enqueue and the Limit setter enforce the cap, and both lock on the instance while trimming.
 */
using System.Collections;

namespace System.Collections.Generic
{
    [System.Serializable]
    public class FixedSizedQueue<T>
    {
        Queue<T> q;
        private int m_Limit;

        public FixedSizedQueue(int size)
        {
            Limit = size;
            q = new Queue<T>(Limit);
        }

        /// <summary>
        /// The limit is set to the starting count, so the queue is full at once and each later
        /// Enqueue evicts one oldest item.
        /// </summary>
        public FixedSizedQueue(IEnumerable<T> collection)
        {
            q = new Queue<T>(collection);
            Limit = q.Count;
        }

        public int Limit
        {
            get { return m_Limit; }
            set
            {
                // Lowering the limit trims the oldest items, while raising it only stores the new
                // cap. Example: with five items, a new limit of 2 dequeues three and keeps the two
                // newest.
                if (value < m_Limit)
                { // then we are restricting the queue
                    lock (this)
                    {
                        while (q.Count > value)
                        {
                            q.Dequeue();
                        }
                    }
                }

                m_Limit = value;
            }
        }

        public int Count { get { return q.Count; } }

        public void Enqueue(T obj)
        {
            q.Enqueue(obj);
            // The item is added before trimming, so a limit of 0 drops each new item straight
            // away.
            lock (this)
            {
                while (q.Count > Limit)
                    q.Dequeue();
            }
        }

        public T Dequeue()
        {
            return q.Dequeue();
        }

        public void CopyTo(T[] array, int idx)
        {
            q.CopyTo(array, idx);
        }

        public void Clear()
        {
            q.Clear();
        }

        public bool Contains(T item)
        {
            return q.Contains(item);
        }

        public Queue<T>.Enumerator GetEnumerator()
        {
            return q.GetEnumerator();
        }

        public T Peek()
        {
            return q.Peek();
        }

        public T[] ToArray()
        {
            return q.ToArray();
        }

        public void TrimExcess()
        {
            q.TrimExcess();
        }

        public override bool Equals(object queue)
        {
            return q.Equals(queue);
        }

        public override int GetHashCode()
        {
            return q.GetHashCode();
        }
    } // class
} // namespace
