namespace ZennoVik
{
	/// <summary>
	/// Raised by the framework when it is used wrongly (missing setup, unknown names, bad values).
	/// </summary>
	public class ZennoVikException : System.Exception
	{
		public ZennoVikException(string message) : base(message)
		{
		}
	}
}
