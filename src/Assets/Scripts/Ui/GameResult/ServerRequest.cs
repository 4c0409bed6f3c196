using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace App.Server
{
    // Posts the player's feedback comment to the comment server. Its address is commentUrl, which the text asset
    // Resources/ServerRequest (one line: the address) sets when present.
    public class ServerRequest
    {
        public const string SETTINGS_RESOURCE = "ServerRequest";

        public static ServerRequest Instance { get; private set; }

        public string commentUrl = "http://127.0.0.1:5087/comment";
        public string comment;

        public bool IsInit { get; private set; }

        private HttpClient client;

        public static void Init()
        {
            if (Instance == null)
            {
                Instance = new ServerRequest();
            }
            TextAsset settings = Resources.Load<TextAsset>(SETTINGS_RESOURCE);
            if (settings != null && settings.text.Trim().Length > 0)
            {
                Instance.commentUrl = settings.text.Trim();
            }
            Instance.client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            Instance.IsInit = true;
        }

        // Posts Instance.comment as the form field "comment" without holding up the frame; the outcome is logged.
        public static Task SendComment()
        {
            if (Instance == null || !Instance.IsInit)
            {
                Init();
            }
            string url = Instance.commentUrl;
            var form = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("comment", Instance.comment ?? string.Empty) });
            return Instance.client.PostAsync(url, form).ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    Debug.LogWarning("ServerRequest: comment not sent to " + url + ": " + (t.IsCanceled ? "timed out" : t.Exception.GetBaseException().Message));
                }
                else
                {
                    Debug.Log("ServerRequest: comment sent to " + url + ", answer " + (int)t.Result.StatusCode);
                }
            });
        }
    }
}
