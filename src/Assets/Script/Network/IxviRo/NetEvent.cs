using System;

namespace IxviRo
{
	public class NetEvent
	{
		public ENetEventType	m_type;
		public int				m_error;
		public byte[]			m_buffer = new byte[0];
		public int				m_length;

		public void Set(ENetEventType type, int error)
		{
			m_type		= type;
			m_error		= error;
			m_length	= 0;
		}

		public void Set(ENetEventType type, byte[] buffer, int offset, int length)
		{
			m_type	= type;
			m_error	= 0;
			if( m_buffer.Length < length )
			{
				m_buffer = new byte[length];
			}
			Buffer.BlockCopy(buffer, offset, m_buffer, 0, length);
			m_length = length;
		}

		public void Clear()
		{
			m_type		= ENetEventType.NE_None;
			m_error		= 0;
			m_length	= 0;
		}
	}
}
