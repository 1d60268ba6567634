namespace IxviRo
{
	public class NetEventQueue : MwMrQueue<NetEvent>
	{
		public NetEventQueue(int capacity) : base(capacity)
		{
		}
	}
}
