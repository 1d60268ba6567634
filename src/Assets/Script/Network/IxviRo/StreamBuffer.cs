using System;

namespace IxviRo
{
	public class StreamBuffer
	{
		protected const int BUFFER_SIZE = ushort.MaxValue + 1 + 4096;

		private byte[]	m_buffer = new byte[BUFFER_SIZE];
		private int		m_read;
		private int		m_write;

		public byte[] GetBuffer
		{
			get { return m_buffer; }
		}

		public int Length
		{
			get { return m_write - m_read; }
		}

		public void Clear()
		{
			m_read	= 0;
			m_write	= 0;
		}

		public int GetReadPosition()
		{
			return m_read;
		}

		public int GetWritePosition(int size)
		{
			if( m_write + size > m_buffer.Length )
			{
				Buffer.BlockCopy(m_buffer, m_read, m_buffer, 0, Length);
				m_write	-= m_read;
				m_read	= 0;
			}
			return m_write;
		}

		public void Move(int size)
		{
			m_write += size;
		}

		public void Flush(int size)
		{
			m_read += size;
			if( m_read >= m_write )
			{
				Clear();
			}
		}
	}
}
