namespace Example
{
	public static class Program
	{
		public static void Main (string[] args)
		{
			new PlayerScene (args [0]);
		}
	}
}
