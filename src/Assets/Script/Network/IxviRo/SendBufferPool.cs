using System.Collections.Generic;

namespace IxviRo
{
	public class SendBufferPool : NetSingleton<SendBufferPool>
	{
		private Stack<SendBuffer>	m_pool = new Stack<SendBuffer>();
		private object				m_lock = new object();

		public void Initialize(int count)
		{
			lock( m_lock )
			{
				while( m_pool.Count < count )
				{
					m_pool.Push(new SendBuffer());
				}
			}
		}

		public SendBuffer Allocate()
		{
			lock( m_lock )
			{
				if( m_pool.Count > 0 )
				{
					return m_pool.Pop();
				}
			}
			return new SendBuffer();
		}

		public void Rlease(ref SendBuffer buffer)
		{
			if( buffer == null )
			{
				return;
			}

			buffer.Clear();
			lock( m_lock )
			{
				m_pool.Push(buffer);
			}
			buffer = null;
		}
	}
}
