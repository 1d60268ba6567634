/*
 * Asynchronous TCP client session that turns socket callbacks into a queue of events for a
 * consumer. Connect, receive and send finish in callbacks that may run on other threads. These
 * push pooled NetEvent objects (connected, received packet, closed) into a queue and signal a
 * ManualResetEvent. The owner drains the events with GetEventCompletion and hands each one back
 * through ReleaseNetEvent. Initialize must run before Connect, and it also resets a reused
 * session. Interlocked flags keep at most one send in flight and one close per initialization.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IxviRo
{
	public class TcpSession
	{
		public enum EConnState
		{
			CS_Disconnected = 0,
			CS_TryConnecting,
			CS_Connected,
			CS_Closed,
		}

		protected const int TIMEOUT_POST	= 3000;
		protected const int TIMEWAIT_POST	= 30;

		protected Socket				m_socket;
		protected StreamBuffer			m_recvBuffer;
		/// <summary>
		/// Holds 1 while a BeginSend is in flight. PostSend claims it with CompareExchange, and
		/// OnSendCompleted frees it.
		/// </summary>
		protected int					m_sendSync;
		protected int					m_closeSync;
		protected int					m_connState;
		protected NetEventQueue			m_eventQueue;
		protected ManualResetEvent		m_netEvent;
		protected IPEndPoint			m_remoteAddr;
		protected AsyncCallback			m_connectComplete;
		protected AsyncCallback			m_sendComplete;
		protected AsyncCallback			m_recvComplete;
		private SendQueue				m_sendQueue;
		protected NetEventPool			m_netEventPool = new NetEventPool();

		public TcpSession()
		{
			m_recvBuffer		= new StreamBuffer();
			m_netEventPool.Initialize(200);
			m_eventQueue		= new NetEventQueue(256);
			m_netEvent			= new ManualResetEvent(false);
			m_connectComplete	= new AsyncCallback(OnConnectCompleted);
			m_sendComplete		= new AsyncCallback(OnSendCompleted);
			m_recvComplete		= new AsyncCallback(OnRecvCompleted);
			m_sendQueue			= new SendQueue(64);
		}

		public EConnState CONNSTATE
		{
			get { return (EConnState)m_connState; }
			set { Interlocked.Exchange(ref m_connState, (int)value); }
		}

		public bool IsDisconnected
		{
			get
			{
				if( m_socket == null )
				{
					return true;
				}
				return !m_socket.Connected || EConnState.CS_Disconnected == CONNSTATE || EConnState.CS_Closed == CONNSTATE;
			}
		}

		public bool IsConnected
		{
			get { return EConnState.CS_Connected == CONNSTATE; }
		}

		/// <summary>
		/// With isDns the host name is resolved and its first address is used. Otherwise remoteAddr
		/// must be a literal IP address, or IPAddress.Parse throws.
		/// </summary>
		public void Initialize(string remoteAddr, ushort remotePort, bool isDns = false)
		{
			IPAddress address = null;
			if( isDns )
			{
				address = Dns.GetHostEntry(remoteAddr).AddressList[0];
			}
			else
			{
				address = IPAddress.Parse(remoteAddr);
			}
			m_remoteAddr = new IPEndPoint(address, remotePort);
			Initialize();
		}

		protected void Initialize()
		{
			// Shuts down and closes any previous socket, then returns pending events and send
			// buffers to their pools, so a reused session starts with no stale data. A new socket
			// is created each time because a closed socket cannot connect again.
			CloseSocket();
			if( m_socket != null )
			{
				m_socket.Close();
			}

			m_recvBuffer.Clear();
			m_netEvent.Reset();

			NetEvent netEvent = null;
			while( (netEvent = m_eventQueue.Pop()) != null )
			{
				m_netEventPool.Rlease(ref netEvent);
			}

			SendBuffer sendBuffer = null;
			while( (sendBuffer = m_sendQueue.Pop()) != null )
			{
				NetSingleton<SendBufferPool>.Instance.Rlease(ref sendBuffer);
			}

			m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			SetSocketOption();

			CONNSTATE = EConnState.CS_Disconnected;
			Interlocked.Exchange(ref m_sendSync, 0);
			Interlocked.Exchange(ref m_closeSync, 0);
		}

		public void DisConnect()
		{
			Close();
		}

		protected void SetSocketOption()
		{
			m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			m_socket.LingerState		= new LingerOption(false, 0);
			m_socket.NoDelay			= true;
			m_socket.ReceiveBufferSize	= 64000;
			m_socket.SendBufferSize		= 64000;
		}

		public bool Connect()
		{
			try
			{
				CONNSTATE = EConnState.CS_TryConnecting;
				ConnectAsyncObject connectObject = new ConnectAsyncObject();
				connectObject.Set(m_socket);
				m_socket.BeginConnect(m_remoteAddr, m_connectComplete, connectObject);
			}
			catch( SocketException )
			{
				return false;
			}
			catch( Exception e )
			{
				throw e;
			}
			return true;
		}

		protected void Close()
		{
			// Only the first caller since Initialize gets past this check, so exactly one Closed
			// event is queued even if several callbacks fail.
			if( Interlocked.CompareExchange(ref m_closeSync, 1, 0) != 0 )
			{
				return;
			}

			CONNSTATE = EConnState.CS_Closed;
			CloseSocket();

			NetEvent netEvent = m_netEventPool.Allocate();
			netEvent.Set(ENetEventType.NE_Closed, 0);
			m_eventQueue.Push(netEvent);
			m_netEvent.Set();
		}

		protected bool CloseSocket()
		{
			if( m_socket != null && m_socket.Connected )
			{
				try
				{
					m_socket.Shutdown(SocketShutdown.Both);
				}
				catch( SocketException )
				{
					return false;
				}
				return true;
			}
			return false;
		}

		public bool PostRecv()
		{
			if( IsDisconnected )
			{
				return false;
			}

			try
			{
				RecvAsyncObject recvObject = new RecvAsyncObject();
				// Each receive reserves 4096 bytes at the stream buffer's write position and reads
				// straight into them.
				recvObject.Set(m_socket, m_recvBuffer.GetBuffer, m_recvBuffer.GetWritePosition(4096));
				m_socket.BeginReceive(recvObject.RecvBuffer, recvObject.Offset, 4096, SocketFlags.None, m_recvComplete, recvObject);
			}
			catch( SocketException )
			{
				Close();
				return false;
			}
			catch( ObjectDisposedException )
			{
				return false;
			}
			catch( Exception e )
			{
				throw e;
			}
			return true;
		}

		/// <summary>
		/// A null buffer is allowed and only flushes what is already queued, which OnSendCompleted
		/// relies on. If another send holds the flag, the buffer waits in the queue. Otherwise
		/// every queued buffer is gathered into one BeginSend. The buffer goes back to the pool
		/// when the session is disconnected or the push fails.
		/// </summary>
		public bool PostSend(SendBuffer buffer)
		{
			if( IsDisconnected )
			{
				NetSingleton<SendBufferPool>.Instance.Rlease(ref buffer);
				return false;
			}

			try
			{
				if( buffer != null && !m_sendQueue.Push(buffer) )
				{
					NetSingleton<SendBufferPool>.Instance.Rlease(ref buffer);
					return false;
				}

				if( Interlocked.CompareExchange(ref m_sendSync, 1, 0) != 0 )
				{
					return true;
				}

				SendAsyncObject sendObject = new SendAsyncObject();
				SendBuffer sendBuffer = null;
				while( (sendBuffer = m_sendQueue.Pop()) != null )
				{
					sendObject.Add(sendBuffer);
				}

				if( sendObject.BufferQueue.Count == 0 )
				{
					sendObject.Clear();
					Interlocked.Exchange(ref m_sendSync, 0);
					return false;
				}

				sendObject.Set(m_socket);
				m_socket.BeginSend(sendObject.SegmentList, SocketFlags.None, m_sendComplete, sendObject);
			}
			catch( SocketException e )
			{
				if( e.SocketErrorCode != SocketError.IOPending && e.SocketErrorCode != SocketError.WouldBlock )
				{
					Close();
					return false;
				}
			}
			catch( Exception e )
			{
				throw e;
			}
			return true;
		}

		/// <summary>
		/// Cuts as many whole packets as the buffer holds. The header length is the packet size
		/// including the header. If a header says 100 but only 60 bytes are buffered, the loop
		/// stops and waits for the next receive. A length that is positive but shorter than the
		/// header, or longer than the whole buffer, closes the session. A zero length discards
		/// everything buffered.
		/// </summary>
		protected void ParseStream()
		{
			int length = 0;
			while( true )
			{
				length = m_recvBuffer.Length;
				if( NetHeader.GetSizeOf() > length )
				{
					break;
				}

				NetHeader header = new NetHeader(m_recvBuffer.GetBuffer, m_recvBuffer.GetReadPosition());
				if( ( header.m_length > 0 && header.m_length < NetHeader.GetSizeOf() ) || header.m_length > m_recvBuffer.GetBuffer.Length )
				{
					Close();
					return;
				}

				if( length < header.m_length )
				{
					break;
				}

				if( header.m_length > 0 )
				{
					NetEvent netEvent = m_netEventPool.Allocate();
					netEvent.Set(ENetEventType.NE_Recv, m_recvBuffer.GetBuffer, m_recvBuffer.GetReadPosition(), (int)header.m_length);
					m_eventQueue.Push(netEvent);
					m_recvBuffer.Flush(header.m_length);
					m_netEvent.Set();
				}
				else
				{
					m_recvBuffer.Flush(m_recvBuffer.Length);
				}
			}
		}

		public void OnConnectCompleted(IAsyncResult ar)
		{
			try
			{
				ConnectAsyncObject connectObject = (ConnectAsyncObject)ar.AsyncState;
				connectObject.WorkSocket.EndConnect(ar);

				CONNSTATE = EConnState.CS_Connected;

				NetEvent netEvent = m_netEventPool.Allocate();
				netEvent.Set(ENetEventType.NE_Connected, 0);
				m_eventQueue.Push(netEvent);
				m_netEvent.Set();

				connectObject.Clear();
				PostRecv();
			}
			catch( ObjectDisposedException )
			{
			}
			catch( SocketException )
			{
				Close();
			}
			catch( Exception e )
			{
				throw e;
			}
		}

		public void OnRecvCompleted(IAsyncResult ar)
		{
			RecvAsyncObject recvObject = (RecvAsyncObject)ar.AsyncState;
			try
			{
				int received = recvObject.WorkSocket.EndReceive(ar);
				// Zero bytes means the peer closed the connection. The PostRecv that follows then
				// returns false because the session reports itself disconnected.
				if( 0 >= received )
				{
					Close();
				}
				else
				{
					m_recvBuffer.Move(received);
					ParseStream();
				}

				recvObject.Clear();
				PostRecv();
			}
			catch( SocketException )
			{
				Close();
			}
			catch( ObjectDisposedException )
			{
			}
			catch( Exception e )
			{
				throw e;
			}
		}

		public void OnSendCompleted(IAsyncResult ar)
		{
			SendAsyncObject sendObject = (SendAsyncObject)ar.AsyncState;
			try
			{
				sendObject.WorkSocket.EndSend(ar);
				sendObject.Clear();

				// The flag is freed before PostSend(null) so that buffers queued while this send
				// was in flight go out in the next batch.
				Interlocked.Exchange(ref m_sendSync, 0);
				PostSend(null);
			}
			catch( SocketException )
			{
				Close();
			}
			catch( ObjectDisposedException )
			{
			}
			catch( Exception e )
			{
				throw e;
			}
		}

		protected void PostResend(SendAsyncObject so)
		{
			if( so.BufferQueue.Count > 0 )
			{
				foreach( SendBuffer buffer in so.BufferQueue )
				{
					if( buffer != null )
					{
						m_sendQueue.PushToResend(buffer);
					}
				}
			}
		}

		/// <summary>
		/// Returns false at once when the queue is empty, so the timeout is only waited on when
		/// events exist. After a pop the signal is reset and set again only if events remain, so it
		/// tracks whether the queue still holds events.
		/// </summary>
		public bool GetEventCompletion(out NetEvent outNetEvent, int timeout = -1)
		{
			outNetEvent = null;
			if( m_eventQueue.Size == 0 )
			{
				return false;
			}

			if( !m_netEvent.WaitOne(timeout) )
			{
				return false;
			}

			NetEvent netEvent = m_eventQueue.Pop();
			if( netEvent == null )
			{
				return false;
			}

			m_netEvent.Reset();
			if( m_eventQueue.Size > 0 )
			{
				m_netEvent.Set();
			}

			outNetEvent = netEvent;
			return true;
		}

		public void ReleaseNetEvent(ref NetEvent netEvent)
		{
			m_netEventPool.Rlease(ref netEvent);
		}
	}
}
