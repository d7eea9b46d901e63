/*
 * Connects the ShareSDK component on the same object to result handlers and opens its share menu.
 * Start assigns one handler per operation type. Share builds an image share with fixed text, title
 * and links, then asks the SDK to show its platform list. Every handler follows the same pattern:
 * on success it prints the result, JSON-encoded where data is returned; on failure it prints the
 * "stack" and "msg" entries of the result table; on cancel it prints a notice. Any other state is
 * ignored.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class ShareManager : MonoBehaviour
{
    private ShareSDK ssdk;
    public static ShareManager Instance;
    private string imagePath;
    public string mSharePicPath = "ShareRes/icon";
    void Awake()
    {
        Instance = this;
    }
	void Start ()
    {
        // A ShareSDK component must be on this GameObject; calling Share before Start runs would
        // find ssdk null.
        ssdk = this.gameObject.GetComponent<ShareSDK>();
        ssdk.authHandler = OnAuthResultHandler;
        ssdk.shareHandler = OnShareResultHandler;
        ssdk.showUserHandler = OnGetUserInfoResultHandler;
        ssdk.getFriendsHandler = OnGetFriendsResultHandler;
        ssdk.followFriendHandler = OnFollowFriendResultHandler;
    }
	public void Share()
    {
        ShareContent content = new ShareContent();
        content.SetText("神烦狗--强势插入的100种姿势");
        content.SetTitle("神烦狗2");
        content.SetImageUrl("http://share-assets.example/icon.png");
        content.SetTitleUrl("http://game-home.example/");
        content.SetSiteUrl("http://game-home.example/");
        content.SetUrl("http://game-home.example/");
        // The share type is set to image, alongside the image URL set above.
        content.SetShareType((int)ContentType.Image);
        ssdk.ShowPlatformList(null, content, 100, 100);
    }
    /// <summary>
    /// reqID is not read; the handlers tell operations apart only by which SDK delegate each one is
    /// attached to.
    /// </summary>
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("authorize success !Platform :" + type);
        }
        else if (state == ResponseState.Fail)
        {

            // On failure the result table should hold "stack" and "msg"; a missing key reads as
            // null from the Hashtable and prints as empty text.
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);

        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("share successfully - share result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {

            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);

        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
            // After fetching user info, the stored auth info is also printed, always for the QQ
            // platform whatever type reported.
            print("AuthInfo:" + MiniJSON.jsonEncode(ssdk.GetAuthInfo(PlatformType.QQ)));
            print("Get userInfo success !Platform :" + type);
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("get friend list result :");
            print(MiniJSON.jsonEncode(result));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("Follow friend successfully !");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }
}
