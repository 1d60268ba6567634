namespace IxviRo
{
	public enum ENetEventType
	{
		NE_None = 0,
		NE_Connected,
		NE_Recv,
		NE_Closed,
	}
}
