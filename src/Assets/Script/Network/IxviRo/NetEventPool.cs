using System.Collections.Generic;

namespace IxviRo
{
	public class NetEventPool
	{
		private Stack<NetEvent>	m_pool = new Stack<NetEvent>();
		private object			m_lock = new object();

		public void Initialize(int count)
		{
			lock( m_lock )
			{
				while( m_pool.Count < count )
				{
					m_pool.Push(new NetEvent());
				}
			}
		}

		public NetEvent Allocate()
		{
			lock( m_lock )
			{
				if( m_pool.Count > 0 )
				{
					return m_pool.Pop();
				}
			}
			return new NetEvent();
		}

		public void Rlease(ref NetEvent netEvent)
		{
			if( netEvent == null )
			{
				return;
			}

			netEvent.Clear();
			lock( m_lock )
			{
				m_pool.Push(netEvent);
			}
			netEvent = null;
		}
	}
}
