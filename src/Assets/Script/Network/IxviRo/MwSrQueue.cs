/*
 * Lock-guarded queue where Push returns true and Pop returns null when empty. A subclass using the
 * parameterless constructor must call Initialize before any push, pop or Size, because the queue
 * is allocated only there.
 */
using System.Collections.Generic;

namespace IxviRo
{
	public class MwSrQueue<T> where T : class, new()
	{
		private Queue<T>	m_queue;
		private object		m_lock = new object();

		public MwSrQueue()
		{
		}

		public MwSrQueue(int capacity)
		{
			Initialize(capacity);
		}

		protected void Initialize(int capacity)
		{
			m_queue = new Queue<T>(capacity);
		}

		public void Clear()
		{
		}

		public long Size
		{
			get { return m_queue.Count; }
		}

		public virtual T Pop()
		{
			T item = null;
			lock( m_lock )
			{
				if( m_queue.Count > 0 )
				{
					item = m_queue.Dequeue();
				}
			}
			return item;
		}

		public virtual bool Push(T t_)
		{
			lock( m_lock )
			{
				m_queue.Enqueue(t_);
			}
			return true;
		}
	}
}
