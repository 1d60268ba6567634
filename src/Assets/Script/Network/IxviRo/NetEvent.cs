using System;

namespace IxviRo
{
	public class NetEvent
	{
		public ENetEventType	m_type;
		public byte[]			m_buffer = new byte[0];

		public void Set(ENetEventType type, int error)
		{
			m_type = type;
		}

		public void Set(ENetEventType type, byte[] buffer, int offset, int length)
		{
			m_type = type;
			if( m_buffer.Length < length )
			{
				m_buffer = new byte[length];
			}
			Buffer.BlockCopy(buffer, offset, m_buffer, 0, length);
		}

		public void Clear()
		{
			m_type = ENetEventType.NE_None;
		}
	}
}
