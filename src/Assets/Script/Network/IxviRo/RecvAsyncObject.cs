using System.Net.Sockets;

namespace IxviRo
{
	public class RecvAsyncObject
	{
		private Socket	m_workSocket;
		private byte[]	m_recvBuffer;
		private int		m_offset;

		public Socket WorkSocket
		{
			get { return m_workSocket; }
		}

		public byte[] RecvBuffer
		{
			get { return m_recvBuffer; }
		}

		public int Offset
		{
			get { return m_offset; }
		}

		public void Set(Socket socket, byte[] buffer, int offset)
		{
			m_workSocket	= socket;
			m_recvBuffer	= buffer;
			m_offset		= offset;
		}

		public void Clear()
		{
			m_workSocket	= null;
			m_recvBuffer	= null;
			m_offset		= 0;
		}
	}
}
