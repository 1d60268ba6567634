namespace IxviRo
{
	public struct NetHeader
	{
		public ushort	m_length;
		public ushort	m_id;

		public NetHeader(ushort length, ushort id)
		{
			m_length	= length;
			m_id		= id;
		}

		public NetHeader(byte[] buffer, int offset)
		{
			m_length	= (ushort)(buffer[offset] | (buffer[offset + 1] << 8));
			m_id		= (ushort)(buffer[offset + 2] | (buffer[offset + 3] << 8));
		}

		public static int GetSizeOf()
		{
			return 4;
		}

		public void Write(byte[] buffer, int offset)
		{
			buffer[offset]		= (byte)m_length;
			buffer[offset + 1]	= (byte)(m_length >> 8);
			buffer[offset + 2]	= (byte)m_id;
			buffer[offset + 3]	= (byte)(m_id >> 8);
		}
	}
}
