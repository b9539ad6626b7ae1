/*
 * Turns ad and flag requests into NativeControl calls with numeric event codes and routes Android
 * replies, which NativeControl passes to doWork, to overridable handlers. Subclasses must
 * implement the pay and gift result handlers, and only the instance given to
 * NativeControl.initNavInterface receives replies. The rewarded-video callback is kept in a field
 * and reused until the next showVideoAd replaces it.
 */
using System;
using UnityEngine;
using LitJson;

namespace Martian
{
    /// <summary>
    /// These codes are sent as the type argument of sendMessage and matched in doWork's switch;
    /// replies of other codes, such as HideBanner, reach no handler.
    /// </summary>
    public class EventType
    {
        public const int ShowBanner = 1;
        public const int RewardedVideo = 2;
        public const int Interstitial = 3;
        public const int HideBanner = 5;
        public const int ToastMessage = 10;
        public const int USER_INFO = 20;
        public const int Pay = 21;
        public const int PropDelivered = 22;
        public const int PayResult = 23;
        public const int Gift = 24;
        public const int CODE_PAY_SUCCESS = 10;
        public const int CODE_PAY_FAIL = 11;
        public const int CODE_PAY_CANCEL = 11;
    }

    public abstract class NativeInterface : MonoSingleton<NativeInterface>
    {

        protected NativeInterface()
        {
        }
        private delegate void videoHandle(ADResult result);
        /// <summary>
        /// Not cleared after it fires, so every later video reply reports to the last callback
        /// given.
        /// </summary>
        private videoHandle OnVideoHandle;


        /// <summary>
        /// Receives the parsed fields of a Pay reply; called only from doWork.
        /// </summary>
        public abstract void onPayResult(int result, string goodsId, string orderId);

        /// <summary>
        /// Called from doWork for Gift replies, with propNumber as the result.
        /// </summary>
        public abstract void onGiftResult(int result, string propType, string msg);

        /// <summary>
        /// Reached from doWork when a RewardedVideo reply reads "Success".
        /// </summary>
        public virtual void videoClose()
        {
            if (OnVideoHandle != null)
            {
                OnVideoHandle(ADResult.Success);
            }
        }

        public virtual void videoFail() {
            if (OnVideoHandle != null)
            {
                OnVideoHandle(ADResult.Fail);
            }
        }
        public virtual void bannerFail() {
            Debug.Log("banner load failed.....");
        }

        public virtual void interstitialFail() {
            Debug.Log("interstitial load failed.....");
        }

        public virtual void interstitialClose()
        {
            Debug.Log("interstitial close.....");
        }

        /// <summary>
        /// 是否有视频广告
        /// </summary>
        public bool getVideoFlag()
        {
            // Synchronous query answered directly by the Java method, not through the reply path.
            return NativeControl.GetInstance().sendMessage<Boolean>("getVideoFlag");
        }
        /// <summary>
        /// 是否有插屏广告
        /// </summary>
        public bool getIntersFlag()
        {
            return NativeControl.GetInstance().sendMessage<Boolean>("getIntersFlag");
        }

        /// <summary>
        /// EventType.RewardedVideo
        /// </summary>
        public virtual void showVideoAd(Action<ADResult> callback)
        {
            // A null callback leaves the previous handler in place.
            if (callback != null)
            {
                OnVideoHandle = delegate (ADResult result)
                {
                    callback(result);
                };
            }
            // The result arrives later through doWork, not as a return value.
            NativeControl.GetInstance().sendMessage(EventType.RewardedVideo);
        }

        /// <summary>
        /// EventType.ShowBanner
        /// </summary>
        /// <param name="isVisible">Visible.</param>
        public virtual void setBannerVisible(bool isVisible)
        {
            if (isVisible)
            {
                // Showing and hiding use separate codes rather than a parameter.
                NativeControl.GetInstance().sendMessage(EventType.ShowBanner);
            }
            else
            {
                NativeControl.GetInstance().sendMessage(EventType.HideBanner);
            }
        }

        /// <summary>
        /// EventType.Interstitial
        /// </summary>
        public virtual void showInterstitialAd()
        {
            NativeControl.GetInstance().sendMessage(EventType.Interstitial);
        }

        public void doWork(int type, string content)
        {
            switch (type)
            {
                case EventType.ShowBanner:
                    // Banner replies other than "Fail" are ignored.
                    if (content == NativeConstants.Fail)
                    {
                        bannerFail();
                    }
                    break;
                case EventType.Interstitial:
                    // Any other content, for example "Close", is treated as a failure.
                    if (content == "Success")
                    {
                        interstitialClose();
                    }
                    else
                    {
                        interstitialFail();
                    }
                    break;
                case EventType.RewardedVideo:
                    // Same split as interstitials: only "Success" counts as a completed video.
                    if (content == "Success")
                    {
                        videoClose();
                    }
                    else
                    {
                        videoFail();
                    }
                    break;
                case EventType.Pay:
                    try
                    {
                        // The content is itself JSON, e.g.
                        // {"payResult":10,"goodsId":"g1","orderId":"o1"} gives onPayResult(10,
                        // "g1", "o1"); malformed JSON or a non-integer payResult is logged and the
                        // handler skipped.
                        JsonData jsonData = JsonMapper.ToObject(new JsonReader(content));
                        int payResult = int.Parse(jsonData["payResult"].ToString());
                        string goodsId = (jsonData["goodsId"].ToString());
                        string orderId = (jsonData["orderId"].ToString());
                        onPayResult(payResult, goodsId, orderId);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("pay json parse error..." + e);
                    }
                    break;
                case EventType.Gift:
                    try
                    {
                        JsonData jsonData = JsonMapper.ToObject(new JsonReader(content));
                       
                        // propNumber is passed as the result argument; propType is optional, so
                        // {"propNumber":1,"msg":"ok"} gives onGiftResult(1, "", "ok").
                        int propNumber = int.Parse(jsonData["propNumber"].ToString());
                        string msg = (jsonData["msg"].ToString());
                        string propType = "";
                        if (jsonData.ContainsKey("propType"))
                        {
                            propType = (jsonData["propType"].ToString());
                        }
                        // 礼包的购买结果
                      
                        onGiftResult(propNumber, propType, msg);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("gift json parse error..." + e);
                    }
                    break;
            }
        }
    }
}
