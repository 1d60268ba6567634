namespace IxviRo
{
	public delegate void PacketHandler(ushort id, byte[] data);
}
