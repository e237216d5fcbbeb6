// Stand-in for the ShareSDK plug-in: no social network. Sharing prints the platform and the text,
// then reports Begin and Success to the handler.
using System;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat, Facebook }

    public delegate void ShareHandler(ResponseState state, PlatformType platform);

    public class ShareSDK : MonoBehaviour
    {
        public ShareHandler shareHandler;

        public void ShareContent(PlatformType platform, string text)
        {
            Console.WriteLine("[Share] " + platform + ": " + text);
            shareHandler(ResponseState.Begin, platform);
            shareHandler(ResponseState.Success, platform);
        }
    }
}
