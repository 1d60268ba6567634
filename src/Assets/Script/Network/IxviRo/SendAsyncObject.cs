using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace IxviRo
{
	public class SendAsyncObject
	{
		private Socket					m_workSocket;
		private List<SendBuffer>		m_bufferQueue = new List<SendBuffer>();
		private List<ArraySegment<byte>>	m_segmentList = new List<ArraySegment<byte>>();

		public Socket WorkSocket
		{
			get { return m_workSocket; }
		}

		public List<SendBuffer> BufferQueue
		{
			get { return m_bufferQueue; }
		}

		public List<ArraySegment<byte>> SegmentList
		{
			get { return m_segmentList; }
		}

		public void Add(SendBuffer buffer)
		{
			m_bufferQueue.Add(buffer);
			m_segmentList.Add(new ArraySegment<byte>(buffer.GetBuffer, 0, buffer.Length));
		}

		public void Set(Socket socket)
		{
			m_workSocket = socket;
		}

		public void Clear()
		{
			for( int i = 0; i < m_bufferQueue.Count; i++ )
			{
				SendBuffer buffer = m_bufferQueue[i];
				NetSingleton<SendBufferPool>.Instance.Rlease(ref buffer);
			}
			m_bufferQueue.Clear();
			m_segmentList.Clear();
			m_workSocket = null;
		}
	}
}
