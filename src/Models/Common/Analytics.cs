/*
 * Builds analytics events through an Event builder and separately posts movie-play counts to an
 * HTTP API. Every event starts in CreateDefaultEvent, which attaches the stored purchase status
 * and, for free-trial users, the remaining ticket count. The Send variants then add a referrer,
 * movie id, character, build revision or current content before sending. The current content is
 * not passed in; it is derived from the scenes that are loaded. A movie id given to Send also
 * triggers the play-count POST, whose URL is built from the protocol, a build-dependent host, a
 * path prefix and a per-method path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using MiniJSON;
using ZennoVik;
using ZennoVik.Settings;


namespace Models.Common
{

    /// <summary>
    /// 分析のモデル
    /// </summary>
    public class Analytics : Base
    {
        /// <summary>
        /// 通信プロトコル
        /// </summary>
        private const string  API_PROTOCOL      = "https";
        
        /// <summary>
        /// APIのパス接頭辞
        /// </summary>
        private const string  API_PATH_PREFIX   = "/ja_JP/PlayLab";
        
        /// <summary>
        /// APIのパスのMap
        /// </summary>
        private static readonly Dictionary<APIMethod, string> API_METHOD_PATH_MAP = new Dictionary<APIMethod, string>()
        {
            { APIMethod.PlayMovie,          "/set/movie/count/play"         },
        };


        /// <summary>
        /// APIの種類
        /// </summary>
        private enum APIMethod
        {
            /// <summary>
            /// This is the only member, and it is the only key in API_METHOD_PATH_MAP. CreateURL
            /// looks a method up in that dictionary, so any member added here needs an entry there
            /// too.
            /// </summary>
            PlayMovie           = 1,
        }

        /// <summary>
        /// どこから遷移したか
        /// </summary>
        public enum Referrer
        {
            Nothing             = 0,
            Tower               = 1,
            TowerPurchase       = 2,
            TowerRoof           = 3,
            TowerMovie          = 4,
            TowerFreeMovie      = 5,
            TowerCake           = 6,
            TowerIce            = 7,
            TowerCookie         = 8,
            TowerSetting        = 9,
            MoviePreview        = 10,
            MovieList           = 11,
            MovieCharacter      = 12,
            Result              = 13,
            Reward              = 14,
            Setting             = 15,
            SearchMovie         = 16,
            RemainTicketDialog  = 17,
            TowerLunchPlate     = 18,
        }

        /// <summary>
        /// The movie type is sent as its int in the play-count request's type parameter. Nothing is
        /// never sent, because referrers without a mapping return before the request is built.
        /// </summary>
        public enum MovieType
        {
            Nothing     = 0,
            Preview     = 1025,
            Thumbnail   = 1026,
            Character   = 1027,
            Parent      = 1028,
            FreeMovie   = 1029,
        }

        /// <summary>
        /// コンテンツID群
        /// </summary>
        public enum Contents
        {
            Nothing   = 0,
            Movie     = 1,
            Cake      = 2,
            Ice       = 3,
            Cookie    = 4,
            LunchPlate = 5,
        }


        /// <summary>
        /// 単純なイベントを送信する
        /// </summary>
        /// <param name="eventName">Event name.</param>
        public static void SendWithContents(string eventName)
        {
            // GetCurrentContents returns Nothing when no content scene is loaded, and that value
            // is still attached as contents.
            CreateDefaultEvent(eventName)
                .AddParameterAsString("contents", GetCurrentContents())
                .Send();
        }
        public static void SendWithContents(string eventName, Result.CorrectState correctState)
        {
            CreateDefaultEvent(eventName)
                .AddParameterAsString("contents", GetCurrentContents())
                .AddParameterAsString("correct_state", correctState)
                .Send();
        }

        public static void SendWithMovieIdToZennoVikServer(int movieId, Referrer referrer)
        {
            // Only five referrers map to a movie type. Every other referrer, Nothing included,
            // returns at the default case without sending any request.
            MovieType type = MovieType.Nothing;
            switch (referrer) {
            case Referrer.MoviePreview:
                type = MovieType.Preview;
                break;
            case Referrer.MovieList:
                type = MovieType.Thumbnail;
                break;
            case Referrer.MovieCharacter:
                type = MovieType.Character;
                break;
            case Referrer.SearchMovie:
                type = MovieType.Parent;
                break;
            case Referrer.TowerFreeMovie:
                type = MovieType.FreeMovie;
                break;
            default:
                return;
            }
            // The request parameters are the movie id and the numeric movie type; for example,
            // referrer MovieList gives type 1026.
            Dictionary<string, object>  parameters  = new Dictionary<string, object>()
            {
                {   "movie_id", movieId },
                {   "type"    , (int) type}
            };
            
            // Nothing is done with the response; the handler passed to Subscribe is empty.
            SendRequestAsObservable(APIMethod.PlayMovie, parameters)
                .Subscribe(response => {});
        }

        /// <summary>
        /// 単純なイベントを送信する(キャラクター付き)
        /// </summary>
        /// <param name="eventName">Event name.</param>
        public static void SendWithCharacter(string eventName, Models.Movie.CharacterType characterType)
        {
            CreateDefaultEvent(eventName)
                .AddParameterAsString("character", characterType)
                .Send();
        }

        /// <summary>
        /// 単純なイベントを送信する(バージョン付き)
        /// </summary>
        /// <param name="eventName">Event name.</param>
        public static void SendWithBuildVersion(string eventName)
        {
            // Adds the build revision from BuildSetting under the version key.
            CreateDefaultEvent(eventName)
                .AddParameterAsString("version", BuildSetting.instance.appBuildRevision)
                .Send();
        }

        /// <summary>
        /// オプションが入ったりしたフルなイベント送信
        /// </summary>
        /// <param name="eventName">Event name.</param>
        /// <param name="referrer">Referrer.</param>
        /// <param name="movieId">Movie identifier.</param>
        /// <param name="withContents">If set to <c>true</c> with contents.</param>
        public static void Send(string eventName, Referrer? referrer = null, int movieId = -1, bool withContents = false)
        {
            // Each optional key is added only when supplied: referrer when non-null, movie_id when
            // it is not the -1 default, and contents when withContents is true.
            var sendEvent = CreateDefaultEvent(eventName);

            // キーを追加
            if (referrer != null)
            {
                sendEvent.AddParameterAsString("referrer", referrer);
            }
            if (movieId != -1)
            {
                sendEvent.AddParameterAsString("movie_id", movieId);

                // A movie id also triggers the play-count POST. Because referrer.Value is read
                // here, a call that passes a movie id must also pass a referrer. The POST itself
                // is skipped when that referrer has no movie type.
                SendWithMovieIdToZennoVikServer(movieId, referrer.Value);
            }
            if (withContents)
            {
                sendEvent.AddParameterAsString("contents", GetCurrentContents());
            }

            // イベントの送信
            sendEvent.Send();
        }

        /// <summary>
        /// ユーザーの状態などの伴った分析イベントを生成(送信はしない)
        /// </summary>
        /// <returns>The default event.</returns>
        /// <param name="eventName">Event name.</param>
        static ZennoVik.Libraries.Analytics.Event CreateDefaultEvent(string eventName)
        {
            // イベントを作る
            var status      = DAO.Prefs.Purchasing.GetStatus();
            // Every event carries user_status, taken from the stored purchase status.
            var createEvent = ZennoVik.Libraries.Analytics.Event.Create(eventName)
                .AddParameterAsString("user_status", status);

            // 体験版なら残りチケットも追加
            if (status == Purchasing.Status.FreeTrial)
            {
                // Only free-trial users get the remain_ticket parameter.
                createEvent.AddParameterAsString("remain_ticket", DAO.Prefs.Purchasing.GetTicketRemain());
            }

            return createEvent;
        }

        /// <summary>
        /// 現在のコンテンツを調べて取得する
        /// </summary>
        /// <returns>The current contents.</returns>
        static Contents GetCurrentContents()
        {
            var contents    = Contents.Nothing;
            // Every loaded scene is checked, and a later match overwrites an earlier one. For
            // example, with scenes Main and Cake loaded the result is Cake, and with no content
            // scene loaded it stays Nothing.
            var sceneCount  = SceneManager.sceneCount;
            for (var i = 0; i < sceneCount; i++)
            {
                var scene       = SceneManager.GetSceneAt(i);
                var sceneName   = scene.name;
                switch (sceneName)
                {
                    case "Movie":       contents = Contents.Movie;          break;
                    case "Cake":        contents = Contents.Cake;           break;
                    case "Cookie":      contents = Contents.Cookie;         break;
                    case "Ice":         contents = Contents.Ice;            break;
                    case "LunchPlate":  contents = Contents.LunchPlate;      break;
                    default: break;
                }
            }
            return contents;
        }
        /// <summary>
        /// 最終的なリクエストの送信処理
        /// </summary>
        /// <returns>リクエスト成功(Subscribeできる)</returns>
        /// <param name="apiMethod">API method.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="headers">Headers.</param>
        static System.IObservable<string> SendRequestAsObservable(APIMethod apiMethod, Dictionary<string, object> parameters = null, Dictionary<string, string> headers = null)
        {
            // Posts the optional parameters and headers, either of which may be null, to the URL
            // built for the given method.
            return ObservableHTTP.Post
                (
                    CreateURL(apiMethod),
                    parameters,
                    headers,
                    true
                );
        }

        /// <summary>
        /// URLを生成する
        /// </summary>
        /// <returns>The URL.</returns>
        /// <param name="apiMethod">API method.</param>
        static string CreateURL(APIMethod apiMethod)
        {
            // Joins protocol, host, path prefix and the method's path from API_METHOD_PATH_MAP in
            // that order, with no separator added between them. A method missing from the map
            // makes the indexer throw KeyNotFoundException.
            return "{0}://{1}{2}{3}".Sprintf
                (
                    API_PROTOCOL,
                    API_HOSTNAME,
                    API_PATH_PREFIX,
                    API_METHOD_PATH_MAP[apiMethod]
                );
        }

        /// <summary>
        /// ホスト名(デバッグビルドならstage)
        /// </summary>
        /// <value>The API hostname.</value>
        static string API_HOSTNAME
        {
            get
            {
                // In a debug build, .stage is inserted right after api in the host name; in a
                // release build the placeholder gets an empty string.
                return "api{0}.app-service.example".Sprintf(Debug.isDebugBuild ? ".stage" : string.Empty);
            }
        }
    }
}
