using System;

namespace IxviRo
{
	public class GameSession : TcpSession
	{
		public const ushort PACKET_ID_START	= 0;
		public const ushort PACKET_ID_END	= 1000;

		private PacketHandlerMap m_handlerMap = new PacketHandlerMap(PACKET_ID_START, PACKET_ID_END);

		public PacketHandlerMap HandlerMap
		{
			get { return m_handlerMap; }
		}

		public bool Send(ushort id, byte[] data)
		{
			SendBuffer buffer = NetSingleton<SendBufferPool>.Instance.Allocate();
			buffer.Write(id, data);
			return PostSend(buffer);
		}

		public void Process(int timeout)
		{
			NetEvent netEvent = null;
			while( GetEventCompletion(out netEvent, timeout) )
			{
				if( netEvent.m_type == ENetEventType.NE_Recv )
				{
					Dispatch(netEvent);
				}
				ReleaseNetEvent(ref netEvent);
			}
		}

		protected void Dispatch(NetEvent netEvent)
		{
			NetHeader header = new NetHeader(netEvent.m_buffer, 0);
			if( !m_handlerMap.IsValid(header.m_id) )
			{
				return;
			}

			byte[] data = new byte[header.m_length - NetHeader.GetSizeOf()];
			Buffer.BlockCopy(netEvent.m_buffer, NetHeader.GetSizeOf(), data, 0, data.Length);
			m_handlerMap.Call(header.m_id)(header.m_id, data);
		}
	}
}
