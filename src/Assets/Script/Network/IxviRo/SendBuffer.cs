using System;

namespace IxviRo
{
	public class SendBuffer
	{
		protected const int DEFAULT_SIZE = 4096;

		private byte[]	m_buffer = new byte[DEFAULT_SIZE];
		private int		m_length;

		public byte[] GetBuffer
		{
			get { return m_buffer; }
		}

		public int Length
		{
			get { return m_length; }
		}

		public void Write(ushort id, byte[] data)
		{
			int length = NetHeader.GetSizeOf() + data.Length;
			if( length > ushort.MaxValue )
			{
				throw new Exception("SendBuffer: Packet Too Long");
			}

			if( m_buffer.Length < length )
			{
				m_buffer = new byte[length];
			}

			new NetHeader((ushort)length, id).Write(m_buffer, 0);
			Buffer.BlockCopy(data, 0, m_buffer, NetHeader.GetSizeOf(), data.Length);
			m_length = length;
		}

		public void Clear()
		{
			m_length = 0;
		}
	}
}
