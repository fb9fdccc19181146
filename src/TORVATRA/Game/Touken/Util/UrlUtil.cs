/*
 * Builds server path prefixes and handles URLs and query strings. The asset bundle and ADV
 * prefixes embed a version segment from _GetVersion. ChangeSchemeHttps rewrites a URL to https.
 * EncodeQueryString and ParseQueryString convert between a NameValueCollection and key=value&...
 * text, without any escaping.
 */
using TORVATRA.Game.Common;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TORVATRA.Game.Touken.Util
{
    public class UrlUtil
    {
        public static string GetAssetBundleBasePath()
        {
            // For example, version name "1.2.3" gives "/sp/1.2.3/asset".
            return "/sp" + _GetVersion() + "/asset";
        }
        public static string GetADVBasePath()
        {
            return "/sp" + _GetVersion() + "/adv";
        }

        public static string ChangeSchemeHttps(string url)
        {
            var uri = new UriBuilder(url);
            uri.Scheme = "https";
            // Port is not among the requested components, so an explicit port is dropped from the
            // result.
            string uri_str = new Uri(uri.ToString()).GetComponents(UriComponents.Scheme | UriComponents.UserInfo | UriComponents.Host | UriComponents.Path | UriComponents.Query | UriComponents.Fragment, UriFormat.UriEscaped);
            // Removes one trailing slash, so a bare host comes back without its root slash.
            if (uri_str.Substring(uri_str.Length - 1) == "/")
            {
                uri_str = uri_str.Remove(uri_str.Length - 1);
            }
            return uri_str;
        }

        private static string _GetVersion()
        {
            string version = AndroidBundleVersionManager.GetVersionName();
            // A version name made only of digits and dots is used as it is.
            if (Regex.IsMatch(version, "^[0-9.]+$")) return "/" + version;

            int index = version.LastIndexOf('.');
            if (index < 0) throw new UnityException("UrlUtil version is failed [" + version + "]");

            // Otherwise everything from the last dot onward is cut, and yen signs, dots and digits
            // are removed from the rest. For example, "rc1.2.3" becomes "rc1.2" and then "rc", so
            // the segment is "/rc". A name with no dot throws above.
            string ex_version = version.Substring(0, index);
            ex_version = Regex.Replace(ex_version, @"[¥.0-9]", string.Empty);
            return "/" + ex_version;
        }

        public static string GetWebViewHtmlPath()
        {
            return "/sp/html";
        }

        /// <summary> 文字列-文字列 (Dictionary) 型 の ペアリストからクエリ形式の文字列に変換する</summary>
        /// <param name="nv"> 文字列-文字列 (Dictionary) 型 の ペアリスト</param>
        /// <returns>クエリ フォーマットへの変換された文字列</returns>
        public static string EncodeQueryString(NameValueCollection nv)
        {
            List<string> args = new List<string>();
            foreach (string key in nv.Keys)
            {
                // Keys and values are joined without URL encoding. A key added several times
                // yields its values comma-joined by the collection, and an empty collection gives
                // an empty string.
                args.Add(key + @"=" + nv[key]);
            }
            return string.Join("&", args.ToArray());
        }

        public static NameValueCollection ParseQueryString(string s)
        {
            var nvc = new NameValueCollection();
            if (s == string.Empty || s == "?")
            {
                return nvc;
            }
            // Everything up to and including the first '?' is dropped, so both a full URL and a
            // bare query are accepted.
            if (s.Contains("?"))
            {
                s = s.Substring(s.IndexOf('?') + 1);
            }
            foreach (string vp in Regex.Split(s, "&"))
            {
                // Only the first '=' separates key and value, so a value may itself contain '='.
                string[] singlePair = vp.Split(new[] { '=' }, 2);
                if (singlePair.Length == 2)
                {
                    nvc.Add(singlePair[0], singlePair[1]);
                }
                else
                {
                    // A part without '=' becomes a key with an empty value, e.g. "a=1&b" gives
                    // a="1" and b="". Repeated keys are added, not replaced.
                    nvc.Add(singlePair[0], string.Empty);
                }
            }
            return nvc;
        }
    }
}
