// Stand-in for the native plug-in's web view: it keeps the page it is asked to load and what it is asked to do, and shows nothing;
// a test can hand it a message from the page as a person's tap on a link would send it (ReceiveMessage).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class WebView : MonoBehaviour
    {
#pragma warning disable CS0067 // never raised: the stand-in loads no page
        public static event Action<WebView> DidFinishLoadEvent;
#pragma warning restore CS0067
        public static event Action<WebView, WebViewMessage> DidReceiveMessageEvent;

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

        /// <summary>
        /// The stand-in's own (not the plug-in's): a message from the page, as its link in the registered URL
        /// scheme sends one when a person taps it (DidReceiveMessageEvent).
        /// </summary>
        public void ReceiveMessage(WebViewMessage message) { DidReceiveMessageEvent?.Invoke(this, message); }

        /// <summary>Removes the web view: the component is destroyed at the end of the frame.</summary>
        public void Destroy() { Destroy(this); }
    }

    public class WebViewMessage
    {
        public string Host { get; set; }
        public Dictionary<string, string> Arguments { get; set; } = new Dictionary<string, string>();
    }
}
