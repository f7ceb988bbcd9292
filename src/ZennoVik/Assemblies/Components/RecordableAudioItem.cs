/*
 * Records microphone input into an AudioClip and keeps it under Application.persistentDataPath as
 * two files named after fileName: an ObjectPacker-packed AudioInformation with the clip format
 * (.info), and the raw float samples (.bytes). RecordStart opens the device, and a coroutine waits
 * for recording to stop, then calls Save. Load, Save and Delete run their file I/O on a
 * BackgroundWorker registered with ThreadObserver. The completion handlers then apply the results,
 * set the hasComplete flags and invoke the before/after delegates. Delete also destroys the
 * GameObject, ending the item.
 */
using System;
using System.IO;
using System.Collections;
using MsgPack;
using UnityEngine;
using Application = UnityEngine.Application;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;

namespace ZennoVik.Assemblies.Components
{
	public partial class RecordableAudioItem : AudioItem
	{
		/// <summary>
		/// Receives the item itself, so one handler can serve many items.
		/// </summary>
		public delegate void OnThreadVicinityDelegate(RecordableAudioItem instance);


		/// <summary>
		/// The argument structs carry values taken on the caller, so DoWork uses only these copies
		/// and File, never the AudioClip.
		/// </summary>
		private struct BackgroundWorkerArgument_Load
		{
			public string					pathInfo;
			public string					pathAudio;
		}
		private struct BackgroundWorkerArgument_Save
		{
			public string					name;
			public string					pathInfo;
			public string					pathAudio;
			public float[]					data;
			public float					length;
			public int						sampleLength;
			public int						channelCount;
			public int						frequency;
			public bool						isStreaming;
		}
		private struct BackgroundWorkerArgument_Delete
		{
			public string					pathInfo;
			public string					pathAudio;
		}

		/// <summary>
		/// Carries samples and format back to the completion handler, which builds the AudioClip
		/// from them.
		/// </summary>
		private struct BackgroundWorkerResult_Load
		{
			public float[]					data;
			public AudioInformation			info;
		}
		private struct BackgroundWorkerResult_Save
		{
		}
		private struct BackgroundWorkerResult_Delete
		{
		}


		/// <summary>
		/// Both extensions are appended after Path.Combine, giving e.g. ".../voice.info" and
		/// ".../voice.bytes" for fileName "voice".
		/// </summary>
		private const string					EXTENSION_INFO								= ".info";
		private const string					EXTENSION_AUDIO								= ".bytes";

		private string							_fileName									= string.Empty;
		/// <summary>
		/// Passed to Microphone.Start as the clip length in seconds. Looping is off, so recording
		/// stops on its own when this runs out.
		/// </summary>
		private int								_duration									= 0;
		/// <summary>
		/// Index into Microphone.devices. RecordStart and RecordStop log an error when it is out of
		/// range.
		/// </summary>
		private int								_microphoneIndex							= 0;

		/// <summary>
		/// Set true only by the worker completion handlers. Delete clears the load and save flags.
		/// </summary>
		private bool							_hasCompleteSave							= false;
		private bool							_hasCompleteLoad							= false;
		private bool							_hasCompleteDelete							= false;
		private bool							_isRecording								= false;

		private OnThreadVicinityDelegate		_onBeforeLoad								= null;
		private OnThreadVicinityDelegate		_onAfterLoad								= null;
		private OnThreadVicinityDelegate		_onBeforeSave								= null;
		private OnThreadVicinityDelegate		_onAfterSave								= null;


		public string fileName
		{
			get { return this._fileName; }
			set
			{
				if(this._fileName != value)
				{
					this._fileName = value;
				}
			}
		}

		public int duration
		{
			get { return this._duration; }
			set
			{
				if(this._duration != value)
				{
					this._duration = value;
				}
			}
		}

		public int microphoneIndex
		{
			get { return this._microphoneIndex; }
			set
			{
				if(this._microphoneIndex != value)
				{
					this._microphoneIndex = value;
				}
			}
		}


		public bool hasCompleteSave
		{
			get { return this._hasCompleteSave; }
			set
			{
				if(this._hasCompleteSave != value)
				{
					this._hasCompleteSave = value;
				}
			}
		}

		public bool hasCompleteLoad
		{
			get { return this._hasCompleteLoad; }
			set
			{
				if(this._hasCompleteLoad != value)
				{
					this._hasCompleteLoad = value;
				}
			}
		}

		public bool hasCompleteDelete
		{
			get { return this._hasCompleteDelete; }
			set
			{
				if(this._hasCompleteDelete != value)
				{
					this._hasCompleteDelete = value;
				}
			}
		}

		public bool isRecording
		{
			get { return this._isRecording; }
			set
			{
				if(this._isRecording != value)
				{
					this._isRecording = value;
				}
			}
		}


		public OnThreadVicinityDelegate onBeforeLoad
		{
			get { return this._onBeforeLoad; }
		}

		public OnThreadVicinityDelegate onAfterLoad
		{
			get { return this._onAfterLoad; }
		}

		public OnThreadVicinityDelegate onBeforeSave
		{
			get { return this._onBeforeSave; }
		}

		public OnThreadVicinityDelegate onAfterSave
		{
			get { return this._onAfterSave; }
		}
		

		/// <summary>
		/// The GameObject name and the file base name are both fileName. Save later stores that
		/// name in the info and Load uses it as the clip name.
		/// </summary>
		public static RecordableAudioItem CreateInstance(string fileName, int duration = 0, int microphoneIndex = 0)
		{
			GameObject gObj = new GameObject(fileName);
			RecordableAudioItem instance = gObj.AddComponent<RecordableAudioItem>();

			instance.name				= fileName;
			instance.fileName			= fileName;
			instance.duration			= duration;
			instance.microphoneIndex	= microphoneIndex;

			return instance;
		}

		/// <summary>
		/// True only when both the audio and info files exist.
		/// </summary>
		public static bool ExistRecordedAudio(string fileName)
		{
			return File.Exists(GenerateFilePath(fileName, EXTENSION_AUDIO)) && File.Exists(GenerateFilePath(fileName, EXTENSION_INFO));
		}

		/// <summary>
		/// A missing device logs an error. A running "Recording" sequence or an active recording
		/// returns silently.
		/// </summary>
		public void RecordStart()
		{
			if(Microphone.devices.Length <= this.microphoneIndex)
			{
				Debug.LogError("Could not find microphone device.");
				return;
			}

			if(Root.currentRoot.sequence.Exists("Recording"))
			{
				return;
			}

			if(this.isRecording)
			{
				return;
			}

			this.isRecording = true;

			int minimumRequiredFrequency	= 0;
			int maximumSupportedFrequency	= 0;
			Microphone.GetDeviceCaps(Microphone.devices[this.microphoneIndex], out minimumRequiredFrequency, out maximumSupportedFrequency);

			// Uses the device's highest frequency, or 44100 when the caps report 0: caps (16000,
			// 48000) record at 48000, caps (0, 0) at 44100.
			this.audioClip = Microphone.Start(Microphone.devices[this.microphoneIndex], false, this.duration, maximumSupportedFrequency != 0 ? maximumSupportedFrequency : 44100);

			// A null clip means the microphone did not start, so the flag is cleared to allow
			// another attempt.
			if(null == this.audioClip)
			{
				this.isRecording = false;
				return;
			}

			// Polls once per frame and saves automatically once recording stops.
			StartCoroutine(ObserveRecordFinish());
		}

		/// <summary>
		/// Ending the device makes ObserveRecordFinish save and clear isRecording. This method does
		/// not clear it itself.
		/// </summary>
		public void RecordStop()
		{
			if(Microphone.devices.Length <= this.microphoneIndex)
			{
				Debug.LogError("Could not find microphone device.");
				return;
			}

			if(false == this.isRecording)
			{
				return;
			}

			Microphone.End(Microphone.devices[this.microphoneIndex]);

			if(Root.currentRoot.sequence.Exists("Recording"))
			{
				Root.currentRoot.sequence.Load("Recording", false, -1).Stop();
			}
		}

		/// <summary>
		/// onBeforeLoad runs synchronously on the caller. onAfterLoad runs only when reading
		/// succeeded.
		/// </summary>
		public void Load()
		{
			// This invokes onBeforeLoad.
			if(null != this.onBeforeLoad)
			{
				this.onBeforeLoad(this);
			}

			BackgroundWorker bg = new BackgroundWorker();

			bg.DoWork				+= delegate (System.Object sender, DoWorkEventArgs e)
			{
				BackgroundWorkerArgument_Load work		= (BackgroundWorkerArgument_Load)e.Argument;

				ObjectPacker owner			= new ObjectPacker();

				// BlockCopy counts bytes, so the whole byte array fills a float array a quarter
				// its length: 8000 bytes become 2000 samples.
				byte[] rawData		= File.ReadAllBytes(work.pathAudio);
				float[] data		= new float[rawData.Length / 4];
				Buffer.BlockCopy(rawData, 0, data, 0, rawData.Length);

				AudioInformation audioInfo = owner.Unpack<AudioInformation>(File.ReadAllBytes(work.pathInfo));

				e.Result			= new BackgroundWorkerResult_Load()
				{
					data			= data,
					info			= audioInfo
				};
			};

			bg.RunWorkerCompleted	+= delegate (System.Object sender, RunWorkerCompletedEventArgs e)
			{
				// A missing or unreadable file leaves no result: the item stays unloaded.
				if(null != e.Error)
				{
					Debug.LogError(e.Error.Message);
					return;
				}

				BackgroundWorkerResult_Load result		= (BackgroundWorkerResult_Load)e.Result;

				// sampleLength is per channel, while data holds sampleLength × channelCount
				// interleaved values, matching the size Save used.
				AudioClip clip = AudioClip.Create(result.info.name, result.info.sampleLength, result.info.channelCount, result.info.frequency, result.info.isStreaming);
				clip.SetData(result.data, 0);
				this.audioClip = clip;

				this.hasCompleteLoad = true;

				if(null != this.onAfterLoad)
				{
					this.onAfterLoad(this);
				}
			};

			bg.RunWorkerAsync(new BackgroundWorkerArgument_Load()
			{
				pathInfo	= GetFilePath(EXTENSION_INFO),
				pathAudio	= GetFilePath(EXTENSION_AUDIO)
			});

			SingletonMonoBehaviour<ThreadObserver>.instance.Observe(bg);
		}

		/// <summary>
		/// Samples are read from the clip on the calling thread, before the worker starts.
		/// </summary>
		public void Save()
		{
			if(null != this.onBeforeSave)
			{
				this.onBeforeSave(this);
			}

			// samples is per channel, so 10 s of stereo at 44100 Hz needs 882000 floats, which are
			// written as 3528000 bytes.
			float[] data		= new float[audioClip.samples * audioClip.channels];
			audioClip.GetData(data, 0);

			BackgroundWorker bg = new BackgroundWorker();

			bg.DoWork				+= delegate (System.Object sender, DoWorkEventArgs e)
			{
				BackgroundWorkerArgument_Save work		= (BackgroundWorkerArgument_Save)e.Argument;

				ObjectPacker owner			= new ObjectPacker();

				// The reverse of Load's conversion: 4 bytes per float, copied verbatim.
				byte[] rawData		= new byte[work.data.Length * 4];
				Buffer.BlockCopy(work.data, 0, rawData, 0, rawData.Length);

				AudioInformation audioInfo = new AudioInformation();
				audioInfo.name			= work.name;
				audioInfo.length		= work.length;
				audioInfo.sampleLength	= work.sampleLength;
				audioInfo.channelCount	= work.channelCount;
				audioInfo.frequency		= work.frequency;
				audioInfo.isStreaming	= work.isStreaming;

				File.WriteAllBytes(work.pathInfo, owner.Pack(audioInfo));
				File.WriteAllBytes(work.pathAudio, rawData);

				e.Result			= new BackgroundWorkerResult_Save()
				{
				};
			};

			bg.RunWorkerCompleted	+= delegate (System.Object sender, RunWorkerCompletedEventArgs e)
			{
				this.hasCompleteSave = true;

				if(null != this.onAfterSave)
				{
					this.onAfterSave(this);
				}
			};

			bg.RunWorkerAsync(new BackgroundWorkerArgument_Save()
			{
				name				= this.name,
				pathInfo			= GetFilePath(EXTENSION_INFO),
				pathAudio			= GetFilePath(EXTENSION_AUDIO),
				data				= data,
				length				= this.audioClip.length,
				sampleLength		= this.audioClip.samples,
				channelCount		= this.audioClip.channels,
				frequency			= this.audioClip.frequency,
				isStreaming			= this.audioClip.loadType == AudioClipLoadType.Streaming
			});

			SingletonMonoBehaviour<ThreadObserver>.instance.Observe(bg);
		}

		/// <summary>
		/// Deletes both files. File.Delete does not throw for a missing file. No before/after
		/// delegates run here.
		/// </summary>
		public void Delete()
		{
			BackgroundWorker bg = new BackgroundWorker();

			bg.DoWork					+= delegate (System.Object sender, DoWorkEventArgs e)
			{
				BackgroundWorkerArgument_Delete work		= (BackgroundWorkerArgument_Delete)e.Argument;

				File.Delete(work.pathInfo);
				File.Delete(work.pathAudio);

				e.Result			= new BackgroundWorkerResult_Delete()
				{
				};
			};

			bg.RunWorkerCompleted	+= delegate (System.Object sender, RunWorkerCompletedEventArgs e)
			{
				this.hasCompleteLoad		= false;
				this.hasCompleteSave		= false;
				this.hasCompleteDelete		= true;
				this.audioClip				= null;
				// The item is destroyed here, so it must not be used after Delete completes.
				GameObject.Destroy(gameObject);
			};

			bg.RunWorkerAsync(new BackgroundWorkerArgument_Delete()
			{
				pathInfo					= GetFilePath(EXTENSION_INFO),
				pathAudio					= GetFilePath(EXTENSION_AUDIO)
			});

			SingletonMonoBehaviour<ThreadObserver>.instance.Observe(bg);
		}


		#region --------------------------------------- Private methods ---------------------------------------

		/// <summary>
		/// Stops waiting when RecordStop ends the device or the duration runs out.
		/// </summary>
		private IEnumerator ObserveRecordFinish()
		{
			while(Microphone.IsRecording(Microphone.devices[this.microphoneIndex]))
			{
			    yield return null;
			}

			// isRecording is cleared only after Save is started, so RecordStart stays blocked
			// until this point.
			this.Save();
			this.isRecording = false;
		}

		private string GetFilePath(string extension)
		{
			return GenerateFilePath(this.fileName, extension);
		}

		/// <summary>
		/// The extension is concatenated after Combine rather than being part of the combined name.
		/// </summary>
		private static string GenerateFilePath(string fileName, string extension)
		{
			return Path.Combine(Application.persistentDataPath, fileName) + extension;
		}

		#endregion
	}
}
