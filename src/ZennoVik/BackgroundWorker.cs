using System;

namespace ZennoVik
{
	namespace Utilities
	{
		public class DoWorkEventArgs : EventArgs
		{
			public DoWorkEventArgs( object argument, Func<bool> canceled )
			{
				Argument = argument;
				// A null delegate means never cancelled. IsCanceled calls the delegate on every
				// read, so the worker sees cancellation requested mid-run.
				_canceled = (canceled != null) ? canceled : () => false;
			}
			
			private Func<bool> _canceled;
			public bool IsCanceled {
				get { return _canceled(); }
			}
			
			public object Argument { get; private set; }
			public object Result { get; set; }
			public Exception Error { get; set; }
		}
		
		/// <summary>
		/// Read-only snapshot of how the work ended, built once at completion.
		/// </summary>
		public class RunWorkerCompletedEventArgs : EventArgs
		{
			public RunWorkerCompletedEventArgs( object result, Exception error, bool canceled )
			{
				Result = result;
				Error = error;
				IsCanceled = canceled;
			}
			
			public bool IsCanceled { get; private set; }
			public object Result { get; private set; }
			public Exception Error { get; private set; }
		}
	}
}
