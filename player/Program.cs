// The start (being written).
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
