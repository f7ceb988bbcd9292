/*
 * Builds and parses HTTP(S) URLs whose host is either looked up by service type in a
 * per-environment table or given verbatim. ToString joins scheme, host, optional port, path, query
 * and fragment. Parse splits a string with one regex, maps a known host back to its Type and
 * decodes the query with ParseQueryString. CreateQueryString is the matching encoder and joins
 * pairs through AppendParameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZennoVik.Utilities
{
    public class URL
    {
        /// <summary>
        /// Values run from WWW = 1 to MovieTexture = 7. Other (99) is the only type missing from
        /// the host table and means the hostname field is used instead.
        /// </summary>
        public enum Type
        {
            WWW = 1,
            API,
            WebView,
            WebApp,
            Static,
            AssetBundle,
            MovieTexture,
            Other = 99,
        }

        private static readonly Dictionary<bool, string> _PROTOCOL_MAP = new Dictionary<bool, string>()
        {
            { true, "https" },
            { false, "http" }
        };

        /// <summary>
        /// Keyed by whether production hosts are wanted. Looking up Other here would throw
        /// KeyNotFoundException, which ToString avoids by testing for Other first.
        /// </summary>
        private static readonly Dictionary<bool, Dictionary<Type, string>> _HOSTNAME_MAP = new Dictionary<bool, Dictionary<Type, string>>()
        {
            {
                true,  //production server
                new Dictionary<Type, string>()
                {
                    { Type.WWW, "www.play-portal.example" },
                    { Type.API, "api.play-portal.example" },
                    { Type.WebView, "wv.play-portal.example" },
                    { Type.WebApp, "app.play-portal.example" },
                    { Type.Static, "static.play-portal.example" },
                    { Type.AssetBundle, "cache-app-raw-01.play-portal.example" },
                    { Type.MovieTexture, "cache-app-raw-03.play-portal.example" },
                }
            },
            {
                false, //staging server
                new Dictionary<Type, string>()
                {
                    { Type.WWW, "www.stage.play-portal.example" },
                    { Type.API, "api.stage.play-portal.example" },
                    { Type.WebView, "wv.stage.play-portal.example" },
                    { Type.WebApp, "app.stage.play-portal.example" },
                    { Type.Static, "static.stage.play-portal.example" },
                    { Type.AssetBundle, "cache-app-raw-dev-01.play-portal.example" },
                    { Type.MovieTexture, "cache-app-raw-dev-03.stage.play-portal.example" },
                }
            }
        };

        public Type type {
            get { return _type; }
            set { if (_type != value)  _type = value; }
        }
        private Type _type = Type.WWW;

        public bool secure {
            get { return _secure; }
            set { if (_secure != value)  _secure = value; }
        }
        private bool _secure = true;
        /// <summary>
        /// Emitted only when type is Other; Parse fills it only in that case and keeps the original
        /// letter case.
        /// </summary>
        public string hostname {
            get { return _hostname; }
            set { if (_hostname != value)  _hostname = value; }
        }
        private string _hostname = string.Empty;
        public int port {
            get { return _port; }
            set { if (_port != value)  _port = value; }
        }
        /// <summary>
        /// Any value of -1 or less leaves the port out of ToString.
        /// </summary>
        private int _port = -1;
        /// <summary>
        /// Appended directly after host and port, so a non-empty path needs its own leading slash.
        /// </summary>
        public string path {
            get { return _path; }
            set { if (_path != value)  _path = value; }
        }
        private string _path = string.Empty;
        public Dictionary<string, object> parameterMap {
            get { return _parameterMap; }
            set { if (_parameterMap != value)  _parameterMap = value; }
        }
        private Dictionary<string, object> _parameterMap;
        public string hash {
            get { return _hash; }
            set { if (_hash != value)  _hash = value; }
        }
        private string _hash = string.Empty;

        public URL()
        {
        }

        public override string ToString()
        {
            return ToString(false);
        }

        public string ToString(bool forceProduction)
        {
            return StringExtension.Sprintf(
                "{0}://{1}{2}{3}{4}{5}", 
                _PROTOCOL_MAP[secure],
                type == Type.Other ? hostname : _HOSTNAME_MAP[forceProduction || UnityEngine.Debug.isDebugBuild == false][type],
                port <= -1 ? string.Empty : StringExtension.Sprintf(":{0}", port),
                path,
                CreateQueryString(parameterMap),
                string.IsNullOrEmpty(hash) ? string.Empty : StringExtension.Sprintf("#{0}", hash)
            );
        }

        public static URL Parse(string url)
        {
            if (string.IsNullOrEmpty (url))
                return null;
            
            // Groups: 1 is the scheme, 2 the host, 3 ":port", 4 the path from '/', 5 the query
            // without '?', and 6 the fragment. A string with no path after the host fails to match
            // and leaves every group empty, so the result is a non-secure Other URL with empty
            // fields, not null.
            var pattern = @"^(https?)://([^:/]+)(:\d+)?(/[^?#]*)\??([^#]*)#?(.*)$";
            var match = Regex.Match(url, pattern);
            var u = new URL()
            {
                secure = match.Groups[1].Value.ToLower() == "https",
                type = Type.Other,
            };
            // The host is lowercased and checked against both environments, but only the Type is
            // kept, so a parsed staging API URL prints with the production API host in a release
            // build.
            foreach (var pair in _HOSTNAME_MAP)
            {
                if (pair.Value.ToList().Any(pair_ => pair_.Value == match.Groups[2].Value.ToLower()))
                    u.type = pair.Value.ToList().First(pair_ => pair_.Value == match.Groups[2].Value.ToLower()).Key;
            }
            if (u.type == Type.Other)
                u.hostname = match.Groups[2].Value;
            // The regex accepts any run of digits, so a port beyond int range makes int.Parse
            // throw OverflowException.
            if (!string.IsNullOrEmpty(match.Groups[3].Value))
                u.port = int.Parse(Regex.Replace(match.Groups[3].Value, @"^:", string.Empty));
            u.path = match.Groups[4].Value;
            u.parameterMap = ParseQueryString(match.Groups[5].Value);
            u.hash = match.Groups[6].Value;
            return u;
        }

        /// <summary>
        /// Example: "?a=1&amp;b[]=2&amp;b[]=3&amp;c[x]=4&amp;a=5" gives {a: "5", b: ["2","3"], c:
        /// {x: "4"}}; a repeated plain key keeps the last value.
        /// </summary>
        public static Dictionary<string, object> ParseQueryString(string queryString)
        {
            if (string.IsNullOrEmpty(queryString))
                return new Dictionary<string, object>();
            
            if (Regex.IsMatch(queryString, @"^\?"))
                queryString = queryString.Substring(1);
            
            var map = new Dictionary<string, object>();
            var queryStrings = queryString.Split(new string[]{ "&" }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var queryString_ in queryStrings)
            {
                // Group 1 is the key (with no '[' or '='), group 3 the text inside the brackets,
                // and group 4 the value. '=' is optional, so a bare "flag" maps to an empty
                // string. Only the value is unescaped.
                var match = Regex.Match(queryString_, @"^([^[=]+)(\[([^]]*)\])?=?(.*)$");
                var isListOrDictionaryKey = !string.IsNullOrEmpty(match.Groups[2].Value);
                var isDictionaryKey = isListOrDictionaryKey && !string.IsNullOrEmpty(match.Groups[3].Value);
                var key = match.Groups[1].Value;
                var dictionaryKey = match.Groups[3].Value;
                var value = UnityEngine.WWW.UnEscapeURL(match.Groups[4].Value);
                if (isDictionaryKey)
                {
                    // A repeated key[sub] makes Dictionary.Add throw ArgumentException. A key
                    // already stored in another form, such as "k=1" before "k[x]=2", makes the
                    // cast throw InvalidCastException.
                    if (!map.ContainsKey(key))
                        map[key] = new Dictionary<string, string>();
                    ((Dictionary<string, string>)map[key]).Add(dictionaryKey, value);
                }
                else if (isListOrDictionaryKey)
                {
                    if (!map.ContainsKey(key))
                        map[key] = new List<string>();
                    ((List<string>)map[key]).Add(value);
                }
                else
                    map[key] = value;
            }
            return map;
        }

        public static string CreateQueryString(Dictionary<string, object> parameterMap, bool prependQuestionMark = true)
        {
            // Empty input returns "" with no '?', even when prependQuestionMark is true.
            if (parameterMap == null || parameterMap.Count == 0)
                return string.Empty;
            var queryString = string.Empty;
            parameterMap.ToList().ForEach(pair => {
                if (pair.Value is System.Collections.IDictionary)
                {
                    var map = pair.Value as System.Collections.IDictionary;
                    foreach (System.Collections.DictionaryEntry pair_ in map)
                        queryString = queryString.AppendParameter(StringExtension.Sprintf("{0}[{1}]={2}", UnityEngine.WWW.EscapeURL(pair.Key), UnityEngine.WWW.EscapeURL(pair_.Key.ToString()), UnityEngine.WWW.EscapeURL(pair_.Value.ToString())));
                }
                else if (pair.Value is System.Collections.IList)
                {
                    var list = pair.Value as System.Collections.IList;
                    for (int i = 0; i < list.Count; ++i)
                        queryString = queryString.AppendParameter(StringExtension.Sprintf("{0}[]={1}", UnityEngine.WWW.EscapeURL(pair.Key), UnityEngine.WWW.EscapeURL(list[i].ToString())));
                }
                else 
                    queryString = queryString.AppendParameter(StringExtension.Sprintf("{0}={1}", UnityEngine.WWW.EscapeURL(pair.Key), UnityEngine.WWW.EscapeURL(pair.Value.ToString())));
            });
            return StringExtension.Sprintf("{0}{1}", prependQuestionMark ? "?" : string.Empty, queryString);
        }
    }

    internal static class InternalStringExtension
    {
        /// <summary>
        /// Adds '&amp;' only when queryString is non-empty: "" with "a=1" gives "a=1", then "a=1"
        /// with "b=2" gives "a=1&amp;b=2".
        /// </summary>
        public static string AppendParameter(this string queryString, string parameter)
        {
            return StringExtension.Sprintf("{0}{1}{2}", queryString, 0 < queryString.Length ? "&" : string.Empty, parameter);
        }
    }
}
