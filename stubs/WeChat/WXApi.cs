// Stands in for the WeChat open SDK's Unity plug-in: sign-in by auth code (account from WECHAT_ACCOUNT) and
// sharing, which is logged and whose image is written to persistentDataPath.
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace WeChat
{
    public static class WXApi
    {
        static int shares;

        /// <summary>The player signs in; onCode gets the auth code "&lt;account&gt;.&lt;random hex&gt;" on the next frame.</summary>
        public static void Login(Action<string> onCode)
        {
            string account = Environment.GetEnvironmentVariable("WECHAT_ACCOUNT");
            if (string.IsNullOrEmpty(account))
                account = "player";
            string code = account + "." + Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
            Player.Post(() => onCode(code));
        }

        public static void ShareImage(int scene, byte[] image, byte[] thumb)
        {
            string path = Path.Combine(Application.persistentDataPath, "wechat_share_" + (++shares) + ".png");
            File.WriteAllBytes(path, image);
            Debug.Log("[wechat] share image, scene " + scene + ": " + image.Length + " bytes, thumb " + (thumb?.Length ?? 0) + " bytes -> " + path);
        }

        public static void ShareWebPage(int scene, string url, string title, string description, byte[] thumb)
        {
            Debug.Log("[wechat] share web page, scene " + scene + ": '" + title + "' (" + description + ") " + url + ", thumb " + (thumb?.Length ?? 0) + " bytes");
        }

        public static void ShareText(int scene, string text)
        {
            Debug.Log("[wechat] share text, scene " + scene + ": '" + text + "'");
        }
    }
}
