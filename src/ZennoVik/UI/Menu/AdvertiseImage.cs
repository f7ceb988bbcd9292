/*
 * Fetches an advertisement link from a remote API and shows its image inside the menu
 * advertisement. Perform attaches a RemoteImage that sends the type code. Its parse callback pulls
 * out the image address and wires a URLOpener with the link's destination code and fallback URL.
 * On success the ancestor Advertise slides in through Show. On failure the whole Advertise object
 * is destroyed, so no empty frame stays on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Tweens;
using ZennoVik.Behaviours;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using UnityEngine.EventSystems;

namespace ZennoVik.UI.Menu
{
	/// <summary>
	/// 広告を表示する画像を表すクラスです。
	/// </summary>

	public class AdvertiseImage : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage
	{
		/// <summary>
		/// 広告リンクの広告タイプコード
		/// </summary>

		const string ADVERTISE_TYPE_CODE = "10003";


		public AdvertiseImage() : base()
		{
		}


		/// <summary>
		/// 準備処理
		/// 初期化完了時に実行されるメソッド
		/// </summary>

		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() => {

				return true;
			});
		}


		/// <summary>
		/// 実行処理
		/// 準備完了時に実行されるメソッド
		/// </summary>

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			AdvertiseImage source = this;

			string remoteURL = ZennoVik.Utilities.HTTP.CreateURLForAPI("/{locale}/common/get/application/link", "service.example", ZennoVik.Utilities.HTTP.Protocol.HTTPS);

			Dictionary<string, object> parameter = new Dictionary<string, object>();

			parameter.Add("type", ADVERTISE_TYPE_CODE);

			RemoteImage.AddComponentTo(source, remoteURL, parameter,
				(IDictionary json) => { // Parse API Result

					// A missing or non-dictionary application_link makes the parse return an empty
					// string instead of an image address.
					IDictionary applicationLink = json["application_link"] as IDictionary;
					if (null != applicationLink)
					{
						// Both values default to empty, so URLOpener still receives strings when
						// the map or failover_url is absent.
						string destinationApplicationCode = string.Empty;
						string failoverURL = string.Empty;

						if (null != applicationLink["destination_application_map"])
						{
							IDictionary destinationApplicationMap = applicationLink["destination_application_map"] as IDictionary;
							if (null != destinationApplicationMap["code"])
							{
								destinationApplicationCode = (string)destinationApplicationMap["code"];
							}
						}

						if (null != applicationLink["failover_url"])
						{
							failoverURL = (string)applicationLink["failover_url"];
						}

						URLOpener.AddComponentTo(this, destinationApplicationCode, failoverURL, true, true);

						// The 'as' cast yields null when image is not a string.
						return applicationLink["image"] as string;
					}

					return string.Empty;
				},
				() => { // Load Succeed Callback

				gameObject.GetComponentInParent<Advertise>().Show();
			},
				(ZennoVik.Utilities.HTTP.ErrorCode errorCode, string errorMessage) => { // Load Failure Callback

				// Destroying that ancestor removes this image along with it.
				if(null != gameObject.GetComponentInParent<Advertise>()){
					GameObject.Destroy (gameObject.GetComponentInParent<Advertise>().gameObject);
				}
			}
			);
		}
	} // class AdvertiseImage
} // namespace ZennoVik.UI.Menu
