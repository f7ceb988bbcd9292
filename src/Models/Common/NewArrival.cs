/*
 * Fetches new-arrival information from the server and caches it per content type for Cake, Ice,
 * Cookie and LunchPlate, with a separate request that checks for an unwatched new movie.
 * GetInformationListFromServer sends the last stored timestamp and rebuilds the cache when the
 * response arrives. When the server reports no update, the cache is reloaded from the saved
 * history. Otherwise the new entries are added, up to twelve older history entries are merged
 * behind them, and the result is saved with a fresh timestamp. onCompleteGetNewArrivalList turns
 * true once a response is handled, and the cache readers depend on that having happened. Each
 * entry is stored in prefs as a version#sheet#image string, and Information converts between the
 * two forms in both directions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using UniRx;
using ZennoVik;

namespace Models.Common
{
    public class NewArrival : Base
    {
        // 通信プロトコル
        private const string API_PROTOCOL = "https";

        // 新着動画が存在するかを確認するためのAPIのパス
        private const string API_METHOD_PATH_MOVIE = "/ja_JP/PlayLab/get/movie/newArrival";

        // 動画以外の新着リストを取得するためのAPIのパス
        private const string API_METHOD_PATH_WITHOUT_MOVIE = "/ja_JP/PlayLab/get/newArrival/list";

        // ホストのMap(キーがtrueなら本番環境)
        private static readonly Dictionary<bool, string> API_HOSTNAME_MAP = new Dictionary<bool, string>()
        {
            { true,     "api.app-service.example"       },
            { false,    "api.stage.app-service.example" } 
        };

        // Observe
        public ReactiveProperty<bool> onCompleteGetNewArrivalList = new ReactiveProperty<bool>(false);
        // contentType順に入ってるリスト新着メニュー
        Dictionary<ContentType, List<Information>> informationList;
        // 最終更新のタイムスタンプ
        int updatedTimestamp = -1;

        // 新着動画があったかを確認できたかどうか
        bool _isGetCheckedNewMovie = false;


#region Singleton

        // インスタンス生成
        private static NewArrival _instance;

        /// <summary>
        /// Prototypeの生成はprivate
        /// </summary>
        NewArrival()
        {
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static NewArrival instance
        {
            get
            {
                // The instance is created lazily and reused afterwards; the constructor is
                // private, so every caller shares one cache.
                if (_instance == null)
                {
                    _instance = new NewArrival();
                }

                return _instance;
            }
        }

#endregion Singleton

#region Enum

        /// <summary>
        /// Server content_type values are cast to this enum, but only Cake, Ice, Cookie and
        /// LunchPlate get cache lists.
        /// </summary>
        public enum ContentType
        {
            Tower       = 1,
            Cake        = 2,
            Ice         = 3,
            Cookie      = 4,
            Movie       = 5,
            LunchPlate  = 6,
        }

#endregion Enum

#region Properties        

        public bool isGetCheckedNewMovie {
            get {
                return _isGetCheckedNewMovie;
            }
        }

#endregion

        /// <summary>
        /// Clears the checked flag, then requests the new-movie list. The flag turns true again
        /// once the response is handled, whether or not it parsed.
        /// </summary>
        public void GetNewArrivalMovieIdFromServer() {
            // 新着動画があったかを確認できたかどうか
            _isGetCheckedNewMovie = false;
            var url = "{0}://{1}{2}".Sprintf(API_PROTOCOL, API_HOSTNAME_MAP[!Debug.isDebugBuild], API_METHOD_PATH_MOVIE);
            // リクエストを送信する
            ObservableHTTP.Get(url)
                .Subscribe(
                        response => {
                            var hash = Json.Deserialize(response) as System.Collections.IDictionary;
                            if (hash == null) {
                                _isGetCheckedNewMovie = true;
                                return;
                            }
                            var result = hash["movie_list"] as System.Collections.IList;
                            if (result == null) {
                                _isGetCheckedNewMovie = true;
                                return;
                            }
                            // Only the first entry of movie_list is examined, because the loop
                            // returns after it. If that movie has not been watched, the movie
                            // new-arrival flag is set true; nothing here sets it back to false.
                            foreach (System.Collections.IDictionary movieResource in result) {
                                // MiniJSON returns whole numbers as long, so the value is unboxed
                                // as long before narrowing it to int.
                                int movieId = (int)(long)movieResource["id"];
                                if (!DAO.Prefs.GameDataMovie.WatchedMovie(movieId)) {
                                    DAO.Prefs.GameDataMovie.SetNewArrival(true);
                                }
                                _isGetCheckedNewMovie = true;
                                return;
                            }
                            // Reached only when movie_list is present but empty.
                            _isGetCheckedNewMovie = true;
                        }
                    );

                return;
        }

        // 新着リソース情報をサーバーから取得
        public void GetInformationListFromServer()
        {
            // リクエストのためのパラメはOption
            Dictionary<string, object> keyValues = new Dictionary<string, object>();
            // The stored timestamp, or -1 when none has been saved. Only a real value is sent as
            // last_retrieve_timestamp.
            updatedTimestamp = DAO.Prefs.GameDataMain.GetUpdatedTimestampNewArrival();
            if (updatedTimestamp != -1) {
                keyValues["last_retrieve_timestamp"] = updatedTimestamp;
            }
            var url = "{0}://{1}{2}".Sprintf(API_PROTOCOL, API_HOSTNAME_MAP[!Debug.isDebugBuild], API_METHOD_PATH_WITHOUT_MOVIE);
            // リクエストを送信する
            ObservableHTTP.Get(url, keyValues)
                .Subscribe(
                    response => {
                        // 初期化
                        informationList = new Dictionary<ContentType, List<Information>>(){
                            { ContentType.Cake,         new List<Information>() },
                            { ContentType.Ice,          new List<Information>() },
                            { ContentType.Cookie,       new List<Information>() },
                            { ContentType.LunchPlate,   new List<Information>() },
                        };

                        // Before parsing, the cache is replaced with four fresh empty lists.
                        // Earlier contents are therefore dropped, and a response that fails to
                        // parse leaves all four lists empty.
                        ParseNewArrivalList(response);
                        // This is set true even when parsing returned early, so it only signals
                        // that a response arrived and was handled. It is not reset for later
                        // requests.
                        onCompleteGetNewArrivalList.Value = true;
                    }
                );
        }

        // そのコンテンツに新着があるかどうか
        public bool Exists(ContentType contentType)
        {
            // Needs the cache built by a response and one of the four prepared keys; otherwise the
            // lookup throws.
            return 0 < informationList[contentType].Count;
        }

        // 取得したリソース情報を外部でも利用する
        public List<Information> GetInformationListFromCache(ContentType contentType)
        {
            // Returns null before the first response has been handled. After that it returns the
            // cached list itself, so the caller sees any entries SetDAO appends later.
            if (informationList == null) {
                return null;
            }
            return informationList[contentType];
        }

        // DAOからリソース情報を取得
        private void LoadInformationListFromDAO()
        {
            LoadInformationListFromDAO(ContentType.Cake);
            LoadInformationListFromDAO(ContentType.Ice);
            LoadInformationListFromDAO(ContentType.Cookie);
            LoadInformationListFromDAO(ContentType.LunchPlate);
        }
        private void LoadInformationListFromDAO(ContentType contentType)
        {
            // Replaces this type's list with entries rebuilt from the saved history strings.
            informationList[contentType] = new List<Information>();

            // Each saved version#sheet#image string is parsed back into an Information.
            var shortenNames = this.GetShortenNames(contentType);
            foreach (string shortenName in shortenNames) {
                informationList[contentType].Add(new Information(shortenName));
            }
        }

        // DAOからリソース情報を取得
        private List<string> GetShortenNames(ContentType contentType)
        {
            // Tower and Movie have no history here, so they fall through to null.
            switch(contentType)
            {
                case ContentType.Cake:          return DAO.Prefs.GameDataMain.GetNewArrivalHistoryList(Resource.ContentType.Cake);
                case ContentType.Ice:           return DAO.Prefs.GameDataMain.GetNewArrivalHistoryList(Resource.ContentType.Ice);
                case ContentType.Cookie:        return DAO.Prefs.GameDataMain.GetNewArrivalHistoryList(Resource.ContentType.Cookie);
                case ContentType.LunchPlate:    return DAO.Prefs.GameDataMain.GetNewArrivalHistoryList(Resource.ContentType.LunchPlate);
            }
            return null;
        }

        // リソース情報を取得
        private void ParseNewArrivalList(string response)
        {
            var hash = Json.Deserialize(response) as System.Collections.IDictionary;
            if (hash == null) {
                return;
            }

            // When is_updated is false, the saved history becomes the cache, and nothing is
            // written back or re-timestamped.
            bool isUpdated = (bool) hash["is_updated"];
            if (!isUpdated) {
                LoadInformationListFromDAO();
                return;
            }

            var result = hash["new_arrival_list"] as System.Collections.IList;
            if (result == null) {
                return;
            }
            foreach (System.Collections.IDictionary contentResource in result) {
                // Each entry goes into the list for its content_type. A type outside the four
                // prepared keys would make this lookup throw.
                informationList[(NewArrival.ContentType)(int)(long)contentResource["content_type"]].Add(
                        new Information((int)(long)contentResource["resource_version"],
                                        contentResource["resource_name"] as string,
                                        contentResource["name"] as string)
                        );
            }

            // The server's output_timestamp becomes the next request's last_retrieve_timestamp.
            // SetDAO saves it after the lists.
            updatedTimestamp = (int)(long)hash["output_timestamp"];
            SetDAO();

            return;
        }

        // DAOにリソース情報を記録
        private void SetDAO()
        {
            // Each type is saved only if it received new entries, but the timestamp is stored
            // either way.
            SetDAO(ContentType.Cake);
            SetDAO(ContentType.Ice);
            SetDAO(ContentType.Cookie);
            SetDAO(ContentType.LunchPlate);

            DAO.Prefs.GameDataMain.SetUpdatedTimestampNewArrival(updatedTimestamp);
        }

        private void SetDAO(ContentType contentType)
        {
            // A type with no new entries keeps its stored history and its new-arrival flag
            // unchanged.
            if (!this.Exists(contentType)) { return; }

            // 現在DAOに保存されている情報を取得、その他変数を宣言
            List<string> currentHistoryList = this.GetCurrentNewArrivalHistoryList(contentType);

            int index = 0;
            // Up to twelve older entries are appended after the new ones, both in the cache and in
            // what gets saved. For example, 3 new entries plus 20 stored ones give 15, and the
            // next update starts from those 15.
            for (; index < currentHistoryList.Count && index < 12; ++index) {
                informationList[contentType].Add(new Information(currentHistoryList[index]));
            }

            // Every entry, with the new ones first, is flattened to its version#sheet#image string
            // for storage.
            List<string> jointList = new List<string>();
            foreach (Information information in this.informationList[contentType]) {
                jointList.Add(information.generateShortenName());
            }

            switch(contentType)
            {
                case ContentType.Cake:
                    DAO.Prefs.GameDataMain.SetNewArrivalHistoryList(Resource.ContentType.Cake, jointList);
                    // Marks this content's own new-arrival flag true; no code here clears it.
                    DAO.Prefs.GameDataPretendCakeShop.SetNewArrival(true);
                    break;
                case ContentType.Ice:
                    DAO.Prefs.GameDataMain.SetNewArrivalHistoryList(Resource.ContentType.Ice, jointList);
                    DAO.Prefs.GameDataPretendIceCream.SetNewArrival(true);
                    break;
                case ContentType.Cookie:
                    DAO.Prefs.GameDataMain.SetNewArrivalHistoryList(Resource.ContentType.Cookie, jointList);
                    DAO.Prefs.GameDataPretendCookieHouse.SetNewArrival(true);
                    break;
                case ContentType.LunchPlate:
                    DAO.Prefs.GameDataMain.SetNewArrivalHistoryList(Resource.ContentType.LunchPlate, jointList);
                    DAO.Prefs.GameDataPretendLunchPlate.SetNewArrival(true);
                    break;
            }
            return;
        }

        // DAOからリソース情報を取得
        private List<string> GetCurrentNewArrivalHistoryList(ContentType contentType)
        {
            switch(contentType)
            {
                case ContentType.Cake:          return DAO.Prefs.GameDataMain.GetNewArrivalHistoryList(Resource.ContentType.Cake);
                case ContentType.Ice:           return DAO.Prefs.GameDataMain.GetNewArrivalHistoryList(Resource.ContentType.Ice);
                case ContentType.Cookie:        return DAO.Prefs.GameDataMain.GetNewArrivalHistoryList(Resource.ContentType.Cookie);
                case ContentType.LunchPlate:    return DAO.Prefs.GameDataMain.GetNewArrivalHistoryList(Resource.ContentType.LunchPlate);
            }
            // Unlike GetShortenNames, an unhandled type yields an empty list here instead of null.
            return new List<string>();
        }

        /// <summary>
        /// One new-arrival resource: the resource version, the sprite sheet name and the image
        /// name.
        /// </summary>
        public class Information {
            public int resourceVersion;
            public string spriteSheetName;
            public string imageName;

            public Information(int resourceVersion, string spriteSheetName, string imageName) {
                this.resourceVersion    = resourceVersion;
                this.spriteSheetName    = spriteSheetName;
                this.imageName          = imageName;
            }

            /// <summary>
            /// Reverses generateShortenName by splitting on '#' and reading the version, sheet and
            /// image in that order. For example, 3#sheet#img gives version 3, sheet name sheet and
            /// image name img.
            /// </summary>
            public Information(string shortenName) {
                var array = shortenName.Split('#');
                this.resourceVersion    = int.Parse(array[0]);
                this.spriteSheetName    = array[1];
                this.imageName          = array[2];
            }

            public string generateShortenName() {
                return "{0}#{1}#{2}".Sprintf(this.resourceVersion.ToString(), this.spriteSheetName, this.imageName);
            }

            public string GetImageNameForHistory()
            {
                // Joins the version and image name with an underscore; for example, version 3 and
                // image img give 3_img.
                return "{0}_{1}".Sprintf(resourceVersion, imageName);
            }
        }
    }
}
