/*
 * Runs an external command with stdout and stderr redirected, collecting each line into string
 * buffers through async read events, then signals completion on a replaying subject. Run blocks
 * until exit, while RunAsync returns at once and signals from the Exited event. Because the
 * subject replays, callers can subscribe after starting a run and still receive the result.
 */
using System;
using System.Text;
using UniRx;

namespace ZennoVik.Utilities{
	/// <summary>
	/// モバイル用：使い方
	/// var p = new ZennoVik.Utilities.Process("adb.exe", @"shell dumpsys window windows| /bin/grep mCurrentFocus");
	/// p.RunAsync();
	/// p.OnExitedAsObservable().Subscribe(_=>Debug.Log(p.ReadStandardErrorAsObservable()));
	/// </summary>
	public class Process : IDisposable{
		private string _command = string.Empty;

		private string _arguments = string.Empty;

		/// <summary>
		/// ReplaySubject keeps every exit notification, so each later subscriber receives all of
		/// them. Dispose completes it.
		/// </summary>
		private ReplaySubject<Unit> onExited;

		private StringBuilder stdout = new StringBuilder();

		private StringBuilder stderr = new StringBuilder();

		public Process(string command, string arguments = ""){
			this.command = command;
			this.arguments = arguments;
			stdout = new StringBuilder ();
			stderr = new StringBuilder ();
			onExited = new ReplaySubject<Unit> ();
		}

		public string command {
			get{ 
				return _command;
			}
			set{ 
				if( _command != value ){
					_command = value;
				}
			}
		}

		public string arguments {
			get{ 
				return _arguments;
			}
			set{ 
				if( _arguments != value ){
					_arguments = value;
				}
			}
		}

		public IObservable<Unit> OnExitedAsObservable(){
			return onExited.AsObservable ();
		}

		public IObservable<string> ReadStandardOutputAsObservable(){
			// The buffer is read when each exit notification is delivered, so the string holds
			// whatever was collected by then.
			return onExited.Select (_ => stdout.ToString ()).AsObservable ();
		}

		public IObservable<string> ReadStandardErrorAsObservable(){
			return onExited.Select (_ => stderr.ToString ()).AsObservable ();
		}

		public void Run(){
			_Run ();
		}

		public void RunAsync(){
			_Run (true);
		}

		private void _Run(bool runAsync = false){
			var psi = new System.Diagnostics.ProcessStartInfo (command, arguments);
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.UseShellExecute = false;
			psi.CreateNoWindow = true;
			var process = System.Diagnostics.Process.Start (psi);
			{
				// Null Data marks the end of a stream and is skipped. These handlers run on reader
				// threads, not on the caller's thread.
				process.OutputDataReceived += (sender,e)=>{
					if(e.Data!=null){
						stdout.AppendLine(e.Data);
					}
				};
				process.ErrorDataReceived += (sender,e)=>{
					if(e.Data!=null){
						stderr.AppendLine(e.Data);
					}
				};
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
				if(runAsync){
					// Waiting again lets the redirected streams finish draining before reading is
					// cancelled and the exit is signalled.
					process.Exited += (sender,e)=>{
						process.WaitForExit ();
						process.CancelOutputRead();
						process.CancelErrorRead ();
						process.Close ();
						onExited.OnNext (Unit.Default);
					};
					// Without this flag the Exited event is never raised, so onExited would never
					// fire in async mode.
					process.EnableRaisingEvents = true;
				}else{
					process.WaitForExit ();
					process.CancelOutputRead();
					process.CancelErrorRead ();
					process.Close ();
					onExited.OnNext (Unit.Default);
				}
			}
		}

		public void Dispose(){
			onExited.OnCompleted ();
		}
	}
}
