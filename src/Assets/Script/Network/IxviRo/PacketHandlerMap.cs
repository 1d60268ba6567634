/*
 * Table of packet handlers indexed by packet id minus the start id. Bind stores a callback,
 * IsValid reports whether one is bound, and Call returns it or null. Initialize must run before
 * any of them.
 */
using System;

namespace IxviRo
{
	public class PacketHandlerMap
	{
		private PacketHandler[]	m_handler;
		private ushort			m_start;
		private ushort			m_end;

		public PacketHandlerMap()
		{
		}

		public PacketHandlerMap(ushort start, ushort end)
		{
			Initialize(start, end);
		}

		public void Initialize(ushort start, ushort end)
		{
			m_start		= start;
			m_end		= end;
			m_handler	= new PacketHandler[end + 1];
			for( ushort i = 0; i <= end - start; i++ )
			{
				m_handler[i] = null;
			}
		}

		public void Bind(ushort id, PacketHandler callback)
		{
			// An id below start wraps to a large ushort and fails the bound check. For example,
			// start 100 and id 99 give 65535.
			ushort index = (ushort)(id - m_start);
			if( index > m_end )
			{
				throw new Exception("PacketHandler: Out Of Bounds");
			}
			m_handler[index] = callback;
		}

		public bool IsValid(ushort id)
		{
			ushort index = (ushort)(id - m_start);
			if( index > m_end || m_handler[index] == null )
			{
				return false;
			}
			return true;
		}

		public PacketHandler Call(ushort id)
		{
			if( m_handler[id - m_start] == null )
			{
				return null;
			}
			return m_handler[id - m_start];
		}
	}
}
