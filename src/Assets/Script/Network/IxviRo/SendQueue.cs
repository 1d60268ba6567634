namespace IxviRo
{
	public class SendQueue : MwMrQueue<SendBuffer>
	{
		public SendQueue(int capacity) : base(capacity)
		{
		}

		public bool PushToResend(SendBuffer buffer)
		{
			return Push(buffer);
		}
	}
}
