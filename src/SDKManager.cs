/*
 * Wraps a single rewarded-video ad. Start initializes the ad library, hooks the load, fail, start,
 * reward and close events, and requests the first ad. PlayAD shows a loaded ad and queues the
 * caller's callback in mOnRewardADFinish. The reward event runs every queued callback once and
 * then empties the queue. While an ad is on screen, game time and audio are paused; closing
 * restores them and requests the next ad, and a failed load requests again at once.
 */
using EvvoVia.Api;
using System;
using UnityEngine;

public class SDKManager : MonoBehaviour {

    private RewardBasedVideoAd rewardBasedVideo;

    public static SDKManager Instance;

    /// <summary>
    /// Pending reward callbacks; AddListenerOnRewardADPlay fills this and the reward handler
    /// empties it after each reward.
    /// </summary>
    private Void_Void mOnRewardADFinish;

    private void Awake()
    {
        Instance = this;
    }
    void Start () {
        //监听视屏回调

        bool isTest = false;
        MobileAds.Initialize(isTest);

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        //广告加载完成回调
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        //广告加载失败回调
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        //广告开启全屏
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        //奖励
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        //关闭广告
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        //正式请求广告
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// 加载视屏
    /// </summary>
    private void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";
        //不定时加载视屏
        rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);

        print("RequestRewardBasedVideo" + adUnitId );
    }

    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }
    /// <summary>
    /// 视屏播放完成的奖励
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        print("激励视频奖励回调" + args.Amount);
        if (mOnRewardADFinish != null)
        {
            mOnRewardADFinish();
            // Each callback is removed after it runs, so a later reward does not repeat an earlier
            // caller's reward.
            Delegate[] a = mOnRewardADFinish.GetInvocationList();
            for (int i = 0; i < a.Length; i++)
            {
                mOnRewardADFinish -= a[i] as Void_Void;
            }
        }
    }
    /// <summary>
    /// 广告加载失败
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        //不定时加载视屏
        RequestRewardBasedVideo();
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }
    /// <summary>
    /// 再出现广告的时候俺暂停游戏
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        AudioListener.volume = 0;
        // A time scale of 0 freezes time-based updates while the ad plays; the close handler sets
        // it back to 1.
        Time.timeScale = 0;
    }
    /// <summary>
    /// 关闭广告
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        AudioListener.volume = 1;
        Time.timeScale = 1;
        RequestRewardBasedVideo();
    }
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("激励视频加载完成");
    }
    /// <summary>
    /// 播放广告的方法
    /// </summary>
    /// <param name="evn">广告播放完成后回调</param>
    public void PlayAD(Void_Void evn)
    {
        //show the ad
        if (rewardBasedVideo.IsLoaded())
        {
            // The callback is queued only when an ad is actually shown; if none is loaded, evn is
            // dropped and never called.
            rewardBasedVideo.Show();

            AddListenerOnRewardADPlay(evn);
        }
        else
        {
            print("Reward based video ad is not ready yet");
        }
    }

    private void AddListenerOnRewardADPlay(Void_Void evn)
    {
        // Each delegate in evn is removed before it is added, so passing the same callback twice
        // before a reward still runs it once; evn must not be null here.
        Delegate[] a = evn.GetInvocationList();
        for(int i = 0; i < a.Length; i++)
        {
            mOnRewardADFinish -= a[i] as Void_Void;
        }
        mOnRewardADFinish += evn;
    }
}
