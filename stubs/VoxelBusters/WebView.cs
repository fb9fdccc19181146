// Stand-in for the native plug-in's web view: it keeps the page it is asked to load and what it is asked to do, and shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class WebView : MonoBehaviour
    {
#pragma warning disable CS0067 // never raised: the stand-in loads no page and receives no message
        public static event Action<WebView> DidFinishLoadEvent;
        public static event Action<WebView, WebViewMessage> DidReceiveMessageEvent;
#pragma warning restore CS0067

        public Rect Frame { get; set; }

        /// <summary>The last URL LoadRequest was given.</summary>
        public string URL { get; private set; }
        public bool IsHidden { get; private set; }
        public readonly List<string> URLSchemeNames = new List<string>();
        public readonly List<string> EvaluatedScripts = new List<string>();

        public void LoadRequest(string _URL) { URL = _URL; }

        public void AddNewURLSchemeName(string _newURLScheme)
        {
            if (!URLSchemeNames.Contains(_newURLScheme)) URLSchemeNames.Add(_newURLScheme);
        }

        public void EvaluateJavaScriptFromString(string _javaScript) { EvaluatedScripts.Add(_javaScript); }

        public void Hide() { IsHidden = true; }

        /// <summary>Removes the web view: the component is destroyed at the end of the frame.</summary>
        public void Destroy() { Destroy(this); }
    }

    public class WebViewMessage
    {
        public string Host { get; set; }
        public Dictionary<string, string> Arguments { get; set; } = new Dictionary<string, string>();
    }
}
