/*
 * Relays the web view's page-load progress to subscribers of OnLoadProgress, logging each value
 * before passing it on to the base chrome client.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;


namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public class RemoteWebChromeClient : WebChromeClient
    {
        public event Action<int> OnLoadProgress;

        public override void OnProgressChanged(WebView view, int newProgress)
        {
            Console.WriteLine(string.Format("Progress {0}", newProgress));
            // The event is raised without a null check, so a handler must be attached before the
            // web view starts loading.
            OnLoadProgress(newProgress);

            base.OnProgressChanged(view, newProgress);
        }
    }
}
