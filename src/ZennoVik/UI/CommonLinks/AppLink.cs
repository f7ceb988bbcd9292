/*
 * Slot that fetches an advertised app link for its type and shows it as a banner or an icon.
 * Prepare waits until type is set, and Perform then calls LoadAdvertise. LoadAdvertise asks the
 * API for the entry when HTTP reports a connection; otherwise it marks the load as failed. A
 * successful reply fills in the URLs and the image data, and OnFinishLoadAdvertise then creates
 * the banner or icon-pedestal child for the mode and attaches a URLOpener. The children call Open
 * on tap, which runs the open through the child lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using UnityEngine;

namespace ZennoVik.UI.CommonLinks
{
    public class AppLink : Assemblies.Core.Rect
    {
        /// <summary>
        /// Holds Loadind until either a reply or a missing connection sets it to Success or
        /// Failure; callers read it through loadState.
        /// </summary>
        public enum LoadState
        {
            Success,
            Failure,
            Loadind,
        }

        public enum Mode
        {
            Banner = 1,
            Icon,
        }

        /// <summary>
        /// Cast to int and sent to API.GetAdvertise, so each member's explicit number is the value
        /// the request uses.
        /// </summary>
        public enum Type
        {
            Unknown = -1,

            GasolinePayment = 3,
            DentistPayment = 4,

            HamburgTitle = 201,
            HamburgPayment = 202,

            Mcdonald = 601,

            HelloKittyLaboTowerAd = 3201,
            HelloKittyLaboTowerAdShowButton = 3202,
            HelloKittyLaboInformation = 3203,

            InternalAdvertise = 10001,
            ExternalAdvertise = 10002,
        }

        /// <summary>
        /// Mode has no member at 0, so if mode is left unset, the switch in OnFinishLoadAdvertise
        /// matches no case and creates no child.
        /// </summary>
        private Mode _mode;
        private Behaviours.URLOpener _urlOpener;
        private Vector2 _imageSize = Vector2.zero;
        private Image _contents;
        private Type _type = Type.Unknown;
        private string _urlNormal = string.Empty;
        private string _urlFailover = string.Empty;
        private string _dataURI = string.Empty;
        private LoadState _loadState = LoadState.Loadind;

        public Mode mode {
            get
            {
                return _mode;
            }
            set
            {
                if (_mode != value) {
                    _mode = value;
                }
            }
        }

        public Vector2 imageSize {
            get
            {
                return _imageSize;
            }
            set
            {
                if (_imageSize != value) {
                    _imageSize = value;
                }
            }
        }

        public Type type {
            get
            {
                return _type;
            }
            set
            {
                if (_type != value) {
                    _type = value;
                }
            }
        }

        public string urlNormal {
            get
            {
                return _urlNormal;
            }
            set
            {
                if (_urlNormal != value) {
                    _urlNormal = value;
                }
            }
        }

        public string urlFailover {
            get
            {
                return _urlFailover;
            }
            set
            {
                if (_urlFailover != value) {
                    _urlFailover = value;
                }
            }
        }

        public string dataURI {
            get
            {
                return _dataURI;
            }
            set
            {
                if (_dataURI != value) {
                    _dataURI = value;
                }
            }
        }

        public LoadState loadState {
            get
            {
                return _loadState;
            }
        }

        public Image contents {
            get
            {
                return _contents;
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() => {
                if (Type.Unknown == type) {
                    return false;
                }

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            LoadAdvertise();
        }

        public void LoadAdvertise()
        {
            API.OnFailureLoadAdvertise onFailure = () => {
                _loadState = LoadState.Failure;
            };

            API.OnSuccessLoadAdvertise onSuccess = (json) => {
                // Treats the reply as a hit only when found_count is present and positive and
                // application_link exists; anything else takes the onFailure path. found_count
                // must be boxed as a long for the cast.
                if (null != json && null != json["found_count"] && 0 < (long)json["found_count"] && null != json["application_link"]) {
                    IDictionary apl = json["application_link"] as IDictionary;
                    // The deep-link code and failover URL are both optional; a missing one leaves
                    // its property at the previous value, which is empty by default.
                    if (null != apl["destination_application_map"]) {
                        IDictionary dam = apl["destination_application_map"] as IDictionary;
                        if (null != dam["code"]) {
                            urlNormal = (string)dam["code"];
                        }
                    }
                    if (null != apl["failover_url"]) {
                        urlFailover = (string)apl["failover_url"];
                    }
                    // The image entry becomes the data URI that the banner or icon loads as a
                    // remote image.
                    dataURI = (string)apl["image"];
                    OnFinishLoadAdvertise();
                } else {
                    onFailure();
                }
            };

            // Without a connection, the failure path runs at once and no request is sent.
            if (HTTP.isConnected) {
                API.GetAdvertise(onSuccess, onFailure, (int)type);
            } else {
                onFailure();
            }
        }

        public void OnFinishLoadAdvertise()
        {
            _loadState = LoadState.Success;
            switch (mode) {
                case Mode.Banner:
                    AppLinkBanner banner = Instantiate<AppLinkBanner>();
                    banner.appLink = this;
                    _contents = banner;
                    break;

                case Mode.Icon:
                    AppLinkIconPedestal iconPedestal = Instantiate<AppLinkIconPedestal>();
                    iconPedestal.appLink = this;
                    _contents = iconPedestal;
                    break;
            }
            // Attached after the child is created, using the URLs read from the reply.
            _urlOpener = Behaviours.URLOpener.AddComponentTo(this, urlNormal, urlFailover);
        }

        public virtual void Open()
        {
            // When the deep link is that fixed marker and there is no failover URL, there is
            // nothing to open, so the tap is ignored.
            if (urlNormal == "___dummy___" && String.IsNullOrEmpty(urlFailover)) {
                return;
            }
            Utilities.UI.ChildLock(() => { // URLの直開かれは禁止
                _urlOpener.OpenURL();
            });
        }
    }
}
