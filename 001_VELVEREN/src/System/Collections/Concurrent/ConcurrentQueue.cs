/*
 * Wraps a generic Queue<T> so that each method and property takes a lock on one private object
 * before touching it, letting several threads share the queue. TryDequeue checks Count and removes
 * inside the same lock, so two callers cannot both take the last item. Count and IsEmpty are
 * snapshots that can change as soon as the lock is released.
 */
using System.Collections.Generic;

namespace System.Collections.Concurrent
{
    public class ConcurrentQueue<T>
    {
        private Queue<T> _queue;
        /// <summary>
        /// The lock object shared by every member that reads or changes _queue.
        /// </summary>
        private object _syncRoot = new object();
        public ConcurrentQueue()
        {
            _queue = new Queue<T>();
        }
        public ConcurrentQueue(int capacity)
        {
            _queue = new Queue<T>(capacity);
        }
        public ConcurrentQueue(IEnumerable<T> collection)
        {
            _queue = new Queue<T>(collection);
        }
        public void Enqueue(T item)
        {
            lock (_syncRoot)
            {
                _queue.Enqueue(item);
            }
        }
        public bool TryDequeue(out T item)
        {
            lock (_syncRoot)
            {
                if (_queue.Count > 0)
                {
                    item = _queue.Dequeue();
                    return true;
                }
                item = default(T);
                return false;
            }
        }
        public void Clear()
        {
            lock (_syncRoot)
            {
                _queue.Clear();
            }
        }
        public int Count
        {
            get
            {
                lock (_syncRoot)
                {
                    return _queue.Count;
                }
            }
        }
        public bool IsEmpty
        {
            get
            {
                lock (_syncRoot)
                {
                    return _queue == null ? true : _queue.Count == 0 ? true : false;
                }
            }
        }
        public T[] ToArray()
        {
            lock (_syncRoot)
            {
                // Queue.ToArray returns a new array, so the result is unaffected by later changes
                // to the queue.
                return _queue.ToArray();
            }
        }
    }
}
