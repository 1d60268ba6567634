// Stands in for the game server: a plain TCP server on 127.0.0.1 that reads the packet framing the game's
// IxviRo.TcpSession writes ([length: ushort, little endian, header included][packet id: ushort][data]) and
// sends each packet back unchanged to the client that sent it.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public class LoopbackServer
	{
		public const int HeaderSize = 4;

		private readonly TcpListener m_listener;
		private readonly List<TcpClient> m_clients = new List<TcpClient>();

		// The port listened on (the one asked for, or the one the system chose for 0).
		public int Port { get; private set; }

		private LoopbackServer(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			new Thread(Accept) { IsBackground = true, Name = "GameServer accept" }.Start();
		}

		public static LoopbackServer Start(int port)
		{
			return new LoopbackServer(port);
		}

		public void Stop()
		{
			m_listener.Stop();
			lock (m_clients)
			{
				foreach (TcpClient client in m_clients)
				{
					client.Close();
				}
				m_clients.Clear();
			}
		}

		private void Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = m_listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (System.ObjectDisposedException)
				{
					return;
				}
				lock (m_clients)
				{
					m_clients.Add(client);
				}
				new Thread(() => Echo(client)) { IsBackground = true, Name = "GameServer client" }.Start();
			}
		}

		private void Echo(TcpClient client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				byte[] header = new byte[HeaderSize];
				while (ReadFully(stream, header, 0, HeaderSize))
				{
					int length = header[0] | (header[1] << 8);
					if (length < HeaderSize)
					{
						break;
					}
					byte[] packet = new byte[length];
					header.CopyTo(packet, 0);
					if (!ReadFully(stream, packet, HeaderSize, length - HeaderSize))
					{
						break;
					}
					stream.Write(packet, 0, length);
				}
			}
			catch (IOException)
			{
			}
			catch (System.ObjectDisposedException)
			{
			}
			client.Close();
			lock (m_clients)
			{
				m_clients.Remove(client);
			}
		}

		private static bool ReadFully(Stream stream, byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				int read = stream.Read(buffer, offset, count);
				if (read <= 0)
				{
					return false;
				}
				offset += read;
				count -= read;
			}
			return true;
		}
	}
}
