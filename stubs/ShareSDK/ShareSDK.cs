// Stand-in for the share SDK (cn.sharesdk.unity3d). There is no platform to share to here, so the
// platform list answers shareHandler with Success and the content it was given.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
        Begin,
        Success,
        Fail,
        Cancel
    }

    public enum PlatformType
    {
        Unknown,
        QQ
    }

    public enum ContentType
    {
        Auto,
        Text,
        Image
    }

    public delegate void ResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    public class ShareContent
    {
        internal readonly Hashtable content = new Hashtable();

        public void SetText(string text) { content["text"] = text; }
        public void SetTitle(string title) { content["title"] = title; }
        public void SetImageUrl(string imageUrl) { content["imageUrl"] = imageUrl; }
        public void SetTitleUrl(string titleUrl) { content["titleUrl"] = titleUrl; }
        public void SetSiteUrl(string siteUrl) { content["siteUrl"] = siteUrl; }
        public void SetUrl(string url) { content["url"] = url; }
        public void SetShareType(int shareType) { content["shareType"] = shareType; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public ResultHandler authHandler;
        public ResultHandler shareHandler;
        public ResultHandler showUserHandler;
        public ResultHandler getFriendsHandler;
        public ResultHandler followFriendHandler;
        int reqID;

        public int ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            reqID++;
            if (shareHandler != null)
            {
                shareHandler(reqID, ResponseState.Success, PlatformType.Unknown, (Hashtable)content.content.Clone());
            }
            return reqID;
        }

        /// <summary>
        /// No platform is authorized here, so the info is empty.
        /// </summary>
        public Hashtable GetAuthInfo(PlatformType type)
        {
            return new Hashtable();
        }
    }
}
