/*
 * Runs a horizontally scrolling menu of items. Static methods fetch a menu JSON from a remote API
 * or from StreamingAssets, download every image it references into a folder named for the menu id
 * under persistentDataPath, and only then save the JSON and store its id and timestamp in
 * PlayerPrefs. CanRender checks that the stored id's JSON and all its images exist, and Load
 * relies on it. Perform builds the scene, Load reads the saved JSON, renders seven items around
 * the stored start index and deletes folders of other ids. Move shifts every item one slot, then
 * adds one item on the leading side and drops one on the trailing side, so seven remain.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZennoVik.Libraries;
using PreviewLabs;
using MiniJSON;
using UniRx;

using ResourceLoader = ZennoVik.Libraries.ResourceLoader;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

namespace ZennoVik.UI.Menu
{
	/// <summary>
	/// Only one instance is reachable through instance, and each Awake overwrites it with the
	/// newest Container.
	/// </summary>
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		public delegate void OnCloseMenu();
		public delegate void OnStartPavilion(string pavilionName);
		public delegate void OnCompleteRetrieve(bool result);
		/// <summary>
		/// The values act as signed steps: they are added to currentIndex and multiplied by 3 to
		/// reach the outermost slot.
		/// </summary>
		public enum MoveDirection
		{
			Left = -1,
			Right = 1,
		}
		private static Container _instance = null;
		public static Container instance { get { return _instance; } }
		public const float MOVE_DURATION = 0.25f;

		public Background background = null;
		public Field field = null;
		public Advertise advertise = null;
		public Character character = null;
		public ItemMovieBackground itemMovieBackground = null;
		private OnCloseMenu _onHideMenu = null;
		public OnCloseMenu onCloseMenu { get { return _onHideMenu; } set { _onHideMenu = value; } }
		private OnStartPavilion _onStartPavilion = null;
		public OnStartPavilion onStartPavilion { get { return _onStartPavilion; } set { _onStartPavilion = value; } }
		private List<Item.Data> itemDataList = new List<Item.Data>();
		private LinkedList<Item> itemList = new LinkedList<Item>();
		private int _currentIndex = 0;
		/// <summary>
		/// Assigning a different value also stores it as the model's startIndex, so a rebuilt menu
		/// reopens on the same item; assigning the same value writes nothing.
		/// </summary>
		public int currentIndex
		{
			set
			{
				if (_currentIndex != value)
				{
					_currentIndex = value;
					Models.UI.Menu.instance.startIndex = value;
				}
			}
			get { return _currentIndex; }
		}
		private const int CLOUD_COUNT = 4;
		private const int MAX_PARALELL_DOWNLOAD_COUNT = 3;

		public override void Awake()
		{
			_instance = this;
		}
		public override void Prepare()
		{
			base.Prepare();
			// The added check reports not ready until some menu id has been stored; the default of
			// -1 means nothing has been retrieved yet.
			onPrepareDelegateList.Add(() =>
			{
				if (PlayerPrefs.GetInt(PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID, -1) < 0)
					return false;

				return true;
			});
		}
		public override IEnumerator Perform()
		{
			// Base setup runs to completion before any child object is created.
			yield return StartCoroutine(base.Perform());

			background = Instantiate<Background>();
			@field = Instantiate<Field>();
			Instantiate<ButtonBack>();
			Instantiate<ButtonMoveLeft>();
			Instantiate<ButtonMoveRight>();
			advertise = Instantiate<Advertise>();
			character = Instantiate<Character>();

			// Positions are shuffled once, before the initial clouds are created with consecutive
			// indices.
			Cloud.ShufflePositionList();
			for (int i = 0; i < CLOUD_COUNT; i++)
			{
				var cloud = Instantiate<Cloud>();
				cloud.index = i;
				cloud.generateType = Cloud.GenerateType.BeforeRender;
			}
			GenerateRandomCloud();

			// Load returns early when CanRender fails, which leaves the menu without items.
			Load();

			position = Vector2.zero;
			Utilities.UI.Review.Show();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// Clearing the displayed id lets a later CleanUp delete this menu's folder.
			_displayingApplicationMenuId =  -1;
		}
		/// <summary>
		/// The default of -1 means the last stored id is checked; a negative id at this point means
		/// no menu can be shown.
		/// </summary>
		public static bool CanRender(int applicationMenuId = -1)
		{
			if (applicationMenuId == -1)
				applicationMenuId = PlayerPrefs.GetInt(PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID, -1);

			if (applicationMenuId < 0)
				return false;

			return ExistsAllFiles(applicationMenuId);
		}
		/// <summary>
		/// Checks that the saved data.json exists, is non-empty and parses, then checks each item's
		/// banner, both building images and, only when its URL is non-empty, the movie image. The
		/// first missing piece logs an error and returns false; a JSON with no item list passes.
		/// </summary>
		private static bool ExistsAllFiles(int applicationMenuId)
		{
			if (!File.Exists(CreateJSONFilePath(applicationMenuId)))
			{
				Debug.LogError("JSON file doest not exists. [{0}]".Sprintf(CreateJSONFilePath(applicationMenuId)));
				return false;
			}
			var jsonText = System.IO.File.ReadAllText(CreateJSONFilePath(applicationMenuId));
			if(string.IsNullOrEmpty(jsonText))
			{
				Debug.LogError("JSON file is empty.");
				return false;
			}
			var jsonDictionary = (IDictionary)Json.Deserialize(jsonText);
			if(jsonDictionary == null)
			{
				Debug.LogError("Invalid JSON format.");
				return false;
			}
			var itemDataJsonList = (IList)jsonDictionary["application_menu_item_list"];
			if(itemDataJsonList != null)
			{
				int index = 0;
				foreach (IDictionary itemDataDictionary in itemDataJsonList)
				{
					var itemData = new Item.Data(applicationMenuId, itemDataDictionary, index++);
					if(!File.Exists(CreateImageFilePath(applicationMenuId, itemData.URLImageBanner)))
					{
						Debug.LogError("File does not exists.: [{0}]".Sprintf(CreateImageFilePath(applicationMenuId, itemData.URLImageBanner)));
						return false;
					}
					if(!File.Exists(CreateImageFilePath(applicationMenuId, itemData.URLImageBuilding1)))
					{
						Debug.LogError("File does not exists.: [{0}]".Sprintf(CreateImageFilePath(applicationMenuId, itemData.URLImageBuilding1)));
						return false;
					}
					if(!File.Exists(CreateImageFilePath(applicationMenuId, itemData.URLImageBuilding2)))
					{
						Debug.LogError("File does not exists.: [{0}]".Sprintf(CreateImageFilePath(applicationMenuId, itemData.URLImageBuilding2)));
						return false;
					}
					if(!string.IsNullOrEmpty(itemData.URLImageMovie))
					{
						if(!File.Exists(CreateImageFilePath(applicationMenuId, itemData.URLImageMovie)))
						{
							Debug.LogError("File does not exists.: [{0}]".Sprintf(CreateImageFilePath(applicationMenuId, itemData.URLImageMovie)));
							return false;
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// With no connection, replays whether any menu id was stored before instead of calling the
		/// API. Otherwise the request sends the application id, last timestamp and last id. Success
		/// is reported only if CanRender passes after retrieval.
		/// </summary>
		public static IObservable<bool> RetrieveFromRemoteAPI()
		{
			if(!Utilities.HTTP.isConnected)
			{
				var subject = new ReplaySubject<bool>();
				subject.OnNext(PlayerPrefs.GetInt(PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID, -1) >= 0);
				subject.OnCompleted();
				return subject.AsObservable();
			}
			return Observable.Create<bool>(observer =>
			{
				// Protocol, host and path come from I18N strings; debug builds default to http and
				// a staging host.
				var url = "{0}://{1}{2}".Sprintf(
					I18N.GetString("api_protocol", Debug.isDebugBuild ? "http" : "https", false, false),
					I18N.GetString("api_hostname", Debug.isDebugBuild ? "api.stage.menuservice.example" : "api.menuservice.example", false, false),
					I18N.GetString("api_path_get_application_menu", "/ja_JP/common/get/application/menu", false, false));
				var parameters = new Dictionary<string, object>();
				parameters.Add("application_id", Settings.ZennoVikSetting.instance.ksApplicationId.ToString());
				parameters.Add("last_retrieve_timestamp", PlayerPrefs.GetInt(PPKEY_LAST_RETRIEVE_TIMESTAMP, 0).ToString());
				parameters.Add("last_retrieve_application_menu_id", PlayerPrefs.GetInt(PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID, -1).ToString());
				return ObservableHTTP.Get(url, parameters, null, true, 30, 3).Subscribe(responseText => 
				{
					RetrieveFromJSONAsObservable(RetrieveTarget.RemoteAPI, responseText).Subscribe(_ => 
					{

					}, e =>
					{
						observer.OnError(e);
					}, () =>
					{
						// Finishing retrieval is not enough: the files for the stored id must
						// exist. A response that is neither new nor updated keeps the old id, so
						// it passes only if that id's files are still present.
						if (!CanRender())
						{
							observer.OnError(new Exception("Failure to retrieve from Remote API."));							
						}
						else
						{
							observer.OnNext(true);
							observer.OnCompleted();
							Debug.Log("Complete retrieve from Remote API.");
						}
					});
				}, e =>
				{
					observer.OnError(e);
				});
			});
		}
		/// <summary>
		/// If the stored menu already renders, true is replayed without reading anything. Otherwise
		/// the bundled data.json under the zero-padded id 0 folder is read, and its images are
		/// copied into persistentDataPath.
		/// </summary>
		public static IObservable<bool> RetrieveFromStreamingAssets()
		{
			if (CanRender())
			{
				var subject = new ReplaySubject<bool>();
				subject.OnNext(true);
				subject.OnCompleted();
				return subject.AsObservable();
			}
			return Observable.Create<bool>(observer =>
			{
				var directorytPath = BASE_DIRECTORY_PATH;
				var filePath = JSON_FILE_PATH.Sprintf(0);
				var jsonFilePath = Utilities.IO.Path.CombineAll(UnityEngine.Application.streamingAssetsPath, directorytPath, filePath);
				if(!jsonFilePath.Contains("://"))
					jsonFilePath = "file://{0}".Sprintf(jsonFilePath);
				
				return ObservableHTTP.Get(jsonFilePath, null, null, true, 30, 3).Subscribe(jsonText => 
				{
					RetrieveFromJSONAsObservable(RetrieveTarget.StreamingAssets, jsonText).Subscribe(_ => 
					{
					
					}, e =>
					{
						observer.OnError(e);
					}, () =>
					{
						if (!CanRender())
						{
							observer.OnError(new Exception("Failure to retrieve from StreamingAssets."));							
						}
						else
						{
							observer.OnNext(true);
							observer.OnCompleted();
							Debug.Log("Complete retrieve from StreamingAssets.");
						}
					});
				}, e =>
				{
					observer.OnError(e);
				});
			});
		}
		/// <summary>
		/// Deletes every id folder under the menu directory except those of the last stored id, the
		/// id being retrieved and the id being displayed. A folder whose name does not parse counts
		/// as id 0, so it is kept only when one of those ids is 0.
		/// </summary>
		public static void CleanUp()
		{
			DirectoryInfo root = new DirectoryInfo(Utilities.IO.Path.CombineAll(UnityEngine.Application.persistentDataPath, BASE_DIRECTORY_PATH));
			foreach (DirectoryInfo directory in root.GetDirectories())
			{
				int applicationMenuId = 0;
				int.TryParse(directory.Name, out applicationMenuId);
				if (( PlayerPrefs.GetInt(PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID, -1) >= 0 && applicationMenuId == PlayerPrefs.GetInt(PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID)) ||
				    (                                 _retrievingApplicationMenuId >= 0 && applicationMenuId == _retrievingApplicationMenuId) ||
				    (                                  _displayingApplicationMenuId >= 0 && applicationMenuId == _displayingApplicationMenuId))
					continue;
				
				Debug.Log("Delete directory: {0}", directory.FullName);
				Utilities.IO.Directory.DeleteRecursive(directory.FullName);
			}
		}
		/// <summary>
		/// Removes every cached menu and resets both PlayerPrefs keys, so CanRender fails until a
		/// new retrieval completes.
		/// </summary>
		public static void Clear()
		{
			Utilities.IO.Directory.DeleteRecursive(Utilities.IO.Path.CombineAll(UnityEngine.Application.persistentDataPath, BASE_DIRECTORY_PATH));
			PlayerPrefs.SetInt(PPKEY_LAST_RETRIEVE_TIMESTAMP, 0);
			PlayerPrefs.SetInt(PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID, -1);
			PlayerPrefs.Flush();
			_retrievingApplicationMenuId = -1;
			_displayingApplicationMenuId = -1;
		}
		private enum RetrieveTarget
		{
			RemoteAPI = 1,
			StreamingAssets = 2,
		}
		/// <summary>
		/// -1 means no id; CleanUp keeps the folder of any id set here.
		/// </summary>
		private static int _retrievingApplicationMenuId = -1;
		private static int _displayingApplicationMenuId = -1;
		/// <summary>
		/// When the response is neither new nor updated, this completes at once without touching
		/// files. Otherwise it resets the start index, marks the id as being retrieved and queues
		/// one download per image. Only after all downloads succeed are the JSON saved and the id
		/// and timestamp stored. A failed download errors past the Select, so the previous id stays
		/// stored.
		/// </summary>
		private static IObservable<Unit> RetrieveFromJSONAsObservable(RetrieveTarget retrieveTarget, string jsonText)
		{			
			var jsonDictionary = (IDictionary)Json.Deserialize(jsonText);
			if (!(bool)jsonDictionary["is_newly"] && !(bool)jsonDictionary["is_updated"])
				return Observable.Return(Unit.Default);

			Models.UI.Menu.instance.startIndex = 0;
			// MiniJSON yields integers as long, hence the cast through long.
			var applicationMenuId   = (int)(long)jsonDictionary["application_menu_id"];
			var itemDataJsonList       = (IList)jsonDictionary["application_menu_item_list"];
			_retrievingApplicationMenuId = applicationMenuId;

			RetrieveImageDelegate retrieveImageDelegate = null;
			switch(retrieveTarget)
			{
			case RetrieveTarget.RemoteAPI:     retrieveImageDelegate = RetrieveImageFromRemoteURLAsObservable; break;
			case RetrieveTarget.StreamingAssets: retrieveImageDelegate = RetrieveImageFromStreamingAssetsAsObservable; break;
			}
			var observableList = new List<IObservable<Unit>>();
			if(itemDataJsonList != null)
			{
				int i = 0;
				foreach (IDictionary itemDataDictionary in itemDataJsonList)
				{
					// The menu id passed here does not matter for the URLs read from the item;
					// files are placed under applicationMenuId from the JSON.
					Item.Data itemData = new Item.Data(0, itemDataDictionary, i++);
					observableList.Add(retrieveImageDelegate(itemData.URLImageBanner  , applicationMenuId));
					observableList.Add(retrieveImageDelegate(itemData.URLImageBuilding1, applicationMenuId));
					observableList.Add(retrieveImageDelegate(itemData.URLImageBuilding2, applicationMenuId));
					if (!string.IsNullOrEmpty(itemData.URLImageMovie))
						observableList.Add(retrieveImageDelegate(itemData.URLImageMovie, applicationMenuId));
				}
			}
			
			// Downloads are subscribed inside the coroutine, which limits how many run at once.
			return Observable.FromCoroutine<Unit>(observer => 
			{
				return RetrieveImageCoroutine(observer, observableList);
			}).Select(a =>
			{
				// Saving the JSON after the images keeps CanRender from seeing a menu whose files
				// are incomplete.
				SaveJSONFile(applicationMenuId, jsonText);
				PlayerPrefs.SetInt(PPKEY_LAST_RETRIEVE_TIMESTAMP             , Utilities.DateTime.currentTimestamp);
				PlayerPrefs.SetInt(PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID, applicationMenuId);
				PlayerPrefs.Flush();
				_retrievingApplicationMenuId = -1;
				return a;
			});
		}

		/// <summary>
		/// Subscribes to the observables in order and waits a frame whenever five are in flight. An
		/// error is logged and counted as complete, and a success is counted through OnNext. Once
		/// every observable has finished, a full success count gives one OnNext, otherwise OnError;
		/// for example, 12 listed and 11 succeeded gives an error.
		/// </summary>
		private static IEnumerator RetrieveImageCoroutine(IObserver<Unit> observer, List<IObservable<Unit>> observableList)
		{
			int countProcessing = 0;
			int countSucceed = 0;
			int countComplete = 0;
			foreach (var observable in observableList)
			{
				while (countProcessing >= 5)
					yield return null;

				System.Threading.Interlocked.Increment(ref countProcessing);
				observable.Subscribe(i => 
				{
					System.Threading.Interlocked.Increment(ref countSucceed);
				}, e => 
				{
					Debug.LogException(e);
					System.Threading.Interlocked.Increment(ref countComplete);
					System.Threading.Interlocked.Decrement(ref countProcessing);
				}, () => 
				{
					System.Threading.Interlocked.Increment(ref countComplete);
					{
						System.Threading.Interlocked.Decrement(ref countProcessing);
					}
				});
			}

			// Polling each frame keeps this on the coroutine, whichever thread the callbacks run
			// on.
			while (observableList.Count != countComplete)
				yield return null;
			
			if(observableList.Count != countSucceed)
				observer.OnError(new Exception("Failure to retrieve some file(s)."));
			else
				observer.OnNext(Unit.Default);

			observer.OnCompleted();
		}


		private delegate IObservable<Unit> RetrieveImageDelegate(string url, int applicationMenuId);
		/// <summary>
		/// Saves the image under the menu id folder in image/, named without its extension. For
		/// example, id 123 and a URL ending in banner.png give 0000000123/image/banner. An existing
		/// file is reused without downloading.
		/// </summary>
		private static IObservable<Unit> RetrieveImageFromRemoteURLAsObservable(string url, int applicationMenuId)
		{
			var imagePath = Utilities.IO.Path.CombineAll(UnityEngine.Application.persistentDataPath, BASE_DIRECTORY_PATH, IMAGE_FILE_PATH.Sprintf(applicationMenuId, Path.GetFileNameWithoutExtension(url)));
			if(File.Exists(imagePath))
				return Observable.Return(Unit.Default);

			var directoryPath = Path.GetDirectoryName(imagePath);
			if(System.IO.Directory.Exists(directoryPath) == false)
				System.IO.Directory.CreateDirectory(directoryPath);
			return RetrieveImageAsObservable(url, imagePath);
		}
		/// <summary>
		/// Reads the bundled copy, whose name keeps its extension, and writes to the same
		/// extensionless persistent path that CreateImageFilePath and LoadImageToTexture expect.
		/// </summary>
		private static IObservable<Unit> RetrieveImageFromStreamingAssetsAsObservable(string url, int applicationMenuId = default(int))
		{
			var destinationPath = Utilities.IO.Path.CombineAll(UnityEngine.Application.persistentDataPath, BASE_DIRECTORY_PATH, IMAGE_FILE_PATH.Sprintf(applicationMenuId, Path.GetFileNameWithoutExtension(url)));
			if(File.Exists(destinationPath))
				return Observable.Return(Unit.Default);
			
			var directoryPath = Path.GetDirectoryName(destinationPath);
			if(System.IO.Directory.Exists(directoryPath) == false)
				System.IO.Directory.CreateDirectory(directoryPath);

			var imagePath = Utilities.IO.Path.CombineAll(UnityEngine.Application.streamingAssetsPath, BASE_DIRECTORY_PATH, IMAGE_FILE_PATH.Sprintf(applicationMenuId, Path.GetFileName(url)));
			if(!imagePath.Contains("://"))
				imagePath = "file://{0}".Sprintf(imagePath);
			return RetrieveImageAsObservable(imagePath, destinationPath);
		}
		/// <summary>
		/// The bytes are written on a thread-pool thread after the download, so the file exists
		/// only once OnNext arrives.
		/// </summary>
		private static IObservable<Unit> RetrieveImageAsObservable(string url, string destinationPath)
		{
			var imagePath = destinationPath;
			return ObservableHTTP.GetAndGetBytes(url, null, null, true, 30, 3)
			.Finally(() => { })
			.ObserveOn(Scheduler.ThreadPool)
			.Select(x =>
			{
				File.WriteAllBytes(imagePath, x);
				return Unit.Default;
			});
		}
		private static void SaveJSONFile(int applicationMenuId, string jsonText)
		{
			var jsonFilePath = Utilities.IO.Path.CombineAll(UnityEngine.Application.persistentDataPath, BASE_DIRECTORY_PATH, JSON_FILE_PATH.Sprintf(applicationMenuId));
			// An existing data.json for the same id is overwritten with the latest content.
			{
				// The id folder is created first because WriteAllText does not create directories.
				var jsonDirectoryPath = Path.GetDirectoryName(jsonFilePath);
				if (Directory.Exists(jsonDirectoryPath) == false)
					Directory.CreateDirectory(jsonDirectoryPath);
				File.WriteAllText(jsonFilePath, jsonText);
			}
		}
		private static string CreateJSONFilePath(int applicationMenuId)
		{
			return Utilities.IO.Path.CombineAll(UnityEngine.Application.persistentDataPath, BASE_DIRECTORY_PATH, JSON_FILE_PATH.Sprintf(applicationMenuId));
		}
		/// <summary>
		/// Must match the naming used when downloading, or ExistsAllFiles reports the images as
		/// missing.
		/// </summary>
		private static string CreateImageFilePath(int applicationMenuId, string baseURL)
		{
			return Utilities.IO.Path.CombineAll(UnityEngine.Application.persistentDataPath, BASE_DIRECTORY_PATH, IMAGE_FILE_PATH.Sprintf(applicationMenuId, Path.GetFileNameWithoutExtension(baseURL)));
		}
		private const string BASE_DIRECTORY_PATH = "ZennoVikMenu";
		/// <summary>
		/// D10 pads the id with zeros to ten digits, so 42 becomes 0000000042.
		/// </summary>
		private const string IMAGE_FILE_PATH = "{0:D10}/image/{1}";
		private const string JSON_FILE_PATH = "{0:D10}/data.json";
		private const string PPKEY_LAST_RETRIEVE_TIMESTAMP = "ZennoVikMenu_LastRetrieve_Timestamp";
		private const string PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID = "ZennoVikMenu_LastRetrieve_ApplicationMenuID";
		/// <summary>
		/// Reads the JSON of the last stored id. The item data and displayed id are set only when
		/// an item list exists, and then seven items are rendered and stale folders removed.
		/// </summary>
		public void Load()
		{
			if (!CanRender())
				return;

			var jsonText = System.IO.File.ReadAllText(Utilities.IO.Path.CombineAll(UnityEngine.Application.persistentDataPath, BASE_DIRECTORY_PATH, JSON_FILE_PATH.Sprintf(PlayerPrefs.GetInt(PPKEY_LAST_RETRIEVE_APPLICATION_MENU_ID))));
			var jsonDictionary = (IDictionary)Json.Deserialize(jsonText);
			var itemDataJsonList = (IList)jsonDictionary["application_menu_item_list"];
			if(itemDataJsonList != null)
			{
				int index = 0;
				int applicationMenuId = (int)(long)jsonDictionary["application_menu_id"];
				_displayingApplicationMenuId = applicationMenuId;
				foreach (IDictionary itemDataDictionary in itemDataJsonList)
				{
					itemDataList.Add(new Item.Data(applicationMenuId, itemDataDictionary, index++));
				}
				RenderItems();
				CleanUp();
			}
		}
		/// <summary>
		/// Creates seven items at slots -3 to 3 around the start index, wrapping indices past
		/// either end. For example, start 0 with 10 items uses data 7, 8, 9, 0, 1, 2, 3.
		/// </summary>
		public void RenderItems()
		{
			var startIndex = Models.UI.Menu.instance.startIndex;
			for (int i = 0; i < 7; i++)
			{
				var index = i + Models.UI.Menu.instance.startIndex - 3;
				if (index < 0)                  index += itemDataList.Count;
				else if (index >= itemDataList.Count) index -= itemDataList.Count;

				var item = Instantiate<Item>();
				item.relativePosition = (Item.RelativePosition)(i - 3);
				item.data = itemDataList[index];
				itemList.AddLast(item);
			}
			// Writes to the model only when the start index differs from the current field.
			currentIndex = startIndex;
		}
		private struct BackgroudWorkerArgument_Read
		{
			public string path;
			public OnCompleteReadImage onCompleteReadImage;
		}
		private struct BackgroudWorkerArgument_Write
		{
			public byte[] data;
			public string sourcePath;
			public string destinationPath;
			public OnCompleteWriteImage onCompleteWriteImage;
		}
		public delegate void OnCompleteReadImage(byte[] data);
		private struct BackgroundWorkerResult_Read
		{
			public byte[] data;
			public OnCompleteReadImage onCompleteReadImage;
		}
		public delegate void OnCompleteWriteImage(string path);
		private struct BackgroundWorkerResult_Write
		{
			public string path;
			public OnCompleteWriteImage onCompleteWriteImage;
		}
		/// <summary>
		/// The cached file is loaded as a texture through the HTTP loader, and the WWW is disposed
		/// once the resource loader has the texture.
		/// </summary>
		public void LoadImageToTexture(int applicationMenuID, string url, Assemblies.Core.Image assembly, Vector2 imageSize)
		{
			var imagePath = Utilities.IO.Path.CombineAll(UnityEngine.Application.persistentDataPath, BASE_DIRECTORY_PATH, IMAGE_FILE_PATH.Sprintf(applicationMenuID, Path.GetFileNameWithoutExtension(url)));
			if(!imagePath.Contains("://"))
				imagePath = "file://{0}".Sprintf(imagePath);
			ObservableHTTP.GetWWW(imagePath, null, null, true, 30, 3).Subscribe(x => 
			{
				ResourceLoader.instance.LoadImage(assembly, x.texture);
				x.Dispose();
			});
		}
		/// <summary>
		/// Raises the background during the animation and lowers it when the items finish
		/// performing. After the shift animation and a half-second wait, the index wraps, one item
		/// enters on the leading side and one leaves the trailing side.
		/// </summary>
		public void Move(MoveDirection moveDirection)
		{
			background.BringToFront();

			this.ObserveToPerform<Item>();
			didPerformDelegateList.Add(() =>
			{
				background.BringToBack();
			});
			sequence
				.InitOrLoad("Move")
				.Add(() => 
				{
					character.Flip(moveDirection);
					field.Move(moveDirection);
					foreach(var item in itemList)
					{
						item.Move(moveDirection);
					}
				})
				.Wait(0.5f)
				.Add(() => 
				{
					// Wrap example with 10 items: index 9 moving right becomes 0, and index 0
					// moving left becomes 9.
					currentIndex += (int)moveDirection;
					if(currentIndex < 0)
					{
						currentIndex = itemDataList.Count - 1;
					}
					else if(currentIndex >= itemDataList.Count)
					{
						currentIndex = 0;
					}
					AppendItem(moveDirection);
					RemoveItem(moveDirection);
				})
				.Run();

		}
		/// <summary>
		/// Picks the data three places beyond the new current index in the move direction and
		/// places the item at the outer slot. For example, current 8 of 10 moving right gives index
		/// 11, which wraps to 1, at slot +3.
		/// </summary>
		public void AppendItem(MoveDirection moveDirection)
		{
			var index = currentIndex + (3 * (int)moveDirection);
			if(index < 0)
			{
				index = itemDataList.Count + index;
			}
			else if(index >= itemDataList.Count)
			{
				index = index - itemDataList.Count;
			}
			var item = Instantiate<Item>();
			item.relativePosition = (Item.RelativePosition)(3 * (int)moveDirection);
			item.data = itemDataList[index];
			switch(moveDirection)
			{
			case MoveDirection.Left:  itemList.AddFirst(item); break;
			case MoveDirection.Right: itemList.AddLast(item);  break;
			}
		}
		/// <summary>
		/// Drops the item on the side opposite the move, which keeps seven in the list; Hide is
		/// called before the item is dropped.
		/// </summary>
		public void RemoveItem(MoveDirection moveDirection)
		{
			switch(moveDirection)
			{
			case MoveDirection.Left:
				itemList.Last.Value.Hide();
				itemList.RemoveLast();
				break;
			case MoveDirection.Right:
				itemList.First.Value.Hide();
				itemList.RemoveFirst();
				break;
			}
		}
		/// <summary>
		/// Re-enables input only on the centre banner image, skipping items whose frame or image is
		/// not set yet.
		/// </summary>
		public void Reactivate()
		{
			if(itemList != null)
			{
				itemList
					.Where(x => 
					{
						return x.relativePosition == Item.RelativePosition.Center
						&& null != x.itemBannerFrame
						&& null != x.itemBannerFrame.itemBannerImage;
					})
					.ToList()
					.ForEach(x => 
					{
						x.itemBannerFrame.itemBannerImage.eventReceivable = true;
					});
			}
		}
		/// <summary>
		/// Each step spawns one cloud and returns a random wait of 2.5 to 5 seconds before the next
		/// step.
		/// </summary>
		private void GenerateRandomCloud()
		{
			sequence.InitOrLoad("GenerateRandomCloud", true).AddWithWait(() =>
			{
				var cloud = Instantiate<Cloud>();
				cloud.generateType = Cloud.GenerateType.AfterRender;
				return UnityEngine.Random.Range(2.5f, 5f);
			}).Run();
		}
	}
}
