namespace MsgPack.Compiler
{
	/// <summary>
	///		Specifies type of variables.
	/// </summary>
	public enum VariableType
	{
		/// <summary>
		///		Local variable.
		/// </summary>
		Local,

		/// <summary>
		///		Argument.
		/// </summary>
		Arg
	}
}
