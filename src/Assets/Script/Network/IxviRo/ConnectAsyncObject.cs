using System.Net.Sockets;

namespace IxviRo
{
	public class ConnectAsyncObject
	{
		private Socket m_workSocket;

		public Socket WorkSocket
		{
			get { return m_workSocket; }
		}

		public void Set(Socket socket)
		{
			m_workSocket = socket;
		}

		public void Clear()
		{
			m_workSocket = null;
		}
	}
}
