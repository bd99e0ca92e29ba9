using System;

namespace cMonex.MonexModel
{
	public class MonexException : Exception
	{
		public MonexException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// A data file or value could not be read or written; the message names that value or file.
	/// </summary>
	public class MonexDataException : MonexException
	{
		public MonexDataException(string message, string data) : base(message + " [" + data + "]")
		{
		}
	}
}
