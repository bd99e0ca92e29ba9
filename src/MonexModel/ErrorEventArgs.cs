/*
 * Carries an exception to error event handlers; it is read-only after construction.
 */
using System;

namespace cMonex.MonexModel
{
	public class ErrorEventArgs : EventArgs
	{
		private Exception _exception;

		public ErrorEventArgs(Exception exception)
		{
			_exception = exception;
		}

		public Exception exception
		{
			get {return _exception;}
		}
	}
}
