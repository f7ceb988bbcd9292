/*
 * Runs work on a thread-pool thread and hands the result back through a polled Update call.
 * RunWorkerAsync queues DoWork with a fresh DoWorkEventArgs and catches any exception into its
 * Error. It then packs the result, error and cancel flag into RunWorkerCompletedEventArgs. Update
 * must be called again and again on the consuming thread.
 */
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
				// A null callback becomes one that returns false. RunWorkerAsync always passes
				// null, so IsCanceled is false for work it starts.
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

		/// <summary>
		/// Runs DoWork on a pool thread. RunWorkerCompleted is raised on the main thread by
		/// Update (ThreadObserver pumps it every frame); IsBusy stays true until then.
		/// </summary>
		public class BackgroundWorker
		{
			/// <summary>
			/// This counter is shared by all instances. Interlocked.Increment gives each new worker
			/// a distinct number, so the first is named BackgroundWorker1 and the next
			/// BackgroundWorker2.
			/// </summary>
			private static int _count;
			private readonly string _name = "BackgroundWorker" + System.Threading.Interlocked.Increment( ref _count );
			private volatile bool _finished;
			private RunWorkerCompletedEventArgs _completed;

			public event EventHandler<DoWorkEventArgs> DoWork;
			public event EventHandler<RunWorkerCompletedEventArgs> RunWorkerCompleted;

			public bool IsBusy { get; private set; }

			public string GetName()
			{
				return _name;
			}

			public void RunWorkerAsync( object argument )
			{
				IsBusy = true;
				_finished = false;
				System.Threading.ThreadPool.QueueUserWorkItem( _ => {
					var e = new DoWorkEventArgs( argument, null );
					try {
						if( DoWork != null ) {
							DoWork( this, e );
						}
					} catch( Exception exception ) {
						// The exception is stored, not rethrown, so it never escapes the pool
						// thread. It reaches RunWorkerCompleted as Error.
						e.Error = exception;
					}
					_completed = new RunWorkerCompletedEventArgs( e.Result, e.Error, e.IsCanceled );
					// The volatile write comes after _completed is assigned, so when Update sees
					// true it also sees the finished args.
					_finished = true;
				} );
			}

			public void Update()
			{
				// IsBusy is cleared here, before the event, so a handler sees the worker as idle.
				if( IsBusy && _finished ) {
					IsBusy = false;
					if( RunWorkerCompleted != null ) {
						RunWorkerCompleted( this, _completed );
					}
				}
			}
		}
	}
}
