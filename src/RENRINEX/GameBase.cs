/*
 * Gives scene and puzzle scripts a MonoBehaviour base that hands common work to shared managers:
 * chats go to Window_Chat, named coroutines and delays to DelayCallAction, and saved key/value
 * data to DataMgr. Touch blocking goes through UIRoot, and the bag window is fetched from
 * Window_Bag. It also holds batch helpers that change visibility, raycast reception or activation
 * across arrays of Images or GameObjects; a null entry is logged and skipped. ShowInterstitialAd
 * decides whether an interstitial ad may show from review and purchase flags, then shows it at
 * most once per room ID by using a saved flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class GameBase : MonoBehaviour
    {
        /// <summary>
        /// Init sets this flag on its first call, so subclasses can tell whether the base setup has
        /// already run.
        /// </summary>
        [HideInInspector]
        public bool m_Init;

        /// <summary>
        /// Any caller can read it, but only this class or a subclass can assign it.
        /// </summary>
        public Window_Common m_Common
        {
            get;
            protected set;
        }

        //设置游戏区域是否可点击按钮
        public bool CanTouch
        {
            set
            {
                // The value is inverted: the blocking object is active exactly when touch is not
                // allowed, so setting true deactivates it and lets game-area touches through.
                UIRoot.Instance.m_GameTouchGo.SetActive(!value);
            }
        }

        //设置UI区域是否可点击按钮
        public bool CanUITouch
        {
            set
            {
                // The same inversion as CanTouch, applied to the UI-area blocking object.
                UIRoot.Instance.m_UITouchGo.SetActive(!value);
            }
        }

        public Window_Bag Bag
        {
            get
            {
                // The window is looked up again on every access rather than cached.
                return Window_Bag.GetWindow();
            }
        }

        //逻辑执行，只执行一次
        public virtual void Init()
        {
            // Only the flag is set here; subclasses such as LockBase do their own setup first and
            // then call this base.
            if (!m_Init)
            {
                m_Init = true;
            }
        }

        //进入一个对话
        //ParagraphId对话Sheet中对应的ID
        public Window_Chat StartChat(string ParagraphId, System.Action<ChatEndItem> FinishedCallBack = null, bool IsSave = true)
        {
            // FinishedCallBack receives a ChatEndItem when the chat finishes; IsSave is passed
            // through unchanged.
            return Window_Chat.StartChat(ParagraphId, FinishedCallBack, IsSave);
        }

        public Window_Chat StartChat1(string ParagraphId, System.Action FinishedCallBack = null, bool IsSave = true)
        {
            // Works like StartChat but takes a parameterless callback, for callers that don't need
            // the ChatEndItem.
            return Window_Chat.StartChat1(ParagraphId, FinishedCallBack, IsSave);
        }

        #region Coroutine

        //启动一个协程 ，不用跟通过方法的字符串执行协程，这样不方便停止，因为启动的实际是一个新的协程
        public void AddCoroutine(string name, IEnumerator action)
        {
            // The name is the handle for this coroutine: pass the same name to RemoveCoroutine to
            // stop it.
            DelayCallAction.Instance.AddCoroutine(name, action);
        }

        //移除协程
        public void RemoveCoroutine(string name)
        {
            DelayCallAction.Instance.RemoveCoroutine(name);
        }

        //延迟有任务
        public void DelayStart(float Time, System.Action Action)
        {
            DelayCallAction.Instance.DelayStart(Time, Action);
        }

        //延迟并且不可中断
        public void DelayAction(float Time, System.Action Action)
        {
            DelayCallAction.Instance.DelayAction(Time, Action);
        }

        #endregion

        #region 数据保存

        /// <summary>
        /// This overload only marks the key as done, and IsDo reads that mark back. The
        /// two-argument overload stores an explicit value, which LockBase uses to keep a number as
        /// text.
        /// </summary>
        protected void SaveDo(string Key)
        {
            DataMgr.SaveDo(Key);
        }

        protected void SaveDo(string Key, string Value)
        {
            DataMgr.SaveDo(Key, Value);
        }

        protected void SaveInt(string Key, int Value)
        {
            DataMgr.SaveInt(Key, Value);
        }

        protected void SaveString(string Key, string Value)
        {
            DataMgr.SaveString(Key, Value);
        }

        protected void SaveBool(string Key, bool Value)
        {
            DataMgr.SaveBool(Key, Value);
        }

        protected void SaveFloat(string Key, float Value)
        {
            DataMgr.SaveFloat(Key, Value);
        }

        protected void SaveLong(string Key, long Value)
        {
            DataMgr.SaveLong(Key, Value);
        }

        protected bool IsDo(string Key)
        {
            return DataMgr.IsDo(Key);
        }

        protected bool HaveKey(string Key)
        {
            return DataMgr.HaveKey(Key);
        }

        /// <summary>
        /// Every getter forwards its default to DataMgr unchanged, so callers choose what a missing
        /// key reads as.
        /// </summary>
        protected int GetInt(string Key, int defaultValue = 0)
        {
            return DataMgr.GetInt(Key, defaultValue);
        }

        protected string GetString(string Key, string DefaultValue = "")
        {
            return DataMgr.GetString(Key, DefaultValue);
        }

        protected float GetFloat(string Key, float defaultValue = 0f)
        {
            return DataMgr.GetFloat(Key, defaultValue);
        }

        protected bool GetBool(string Key, bool defaultValue = false)
        {
            return DataMgr.GetBool(Key, defaultValue);
        }

        #endregion

        #region Image显示隐藏

        //不响应--- 隐藏
        protected void HideImages(Image[] images, bool isNowSet = false)
        {
            // isNowSet picks InVisiable over Hide. This mirrors LockBase, where OpenInit restores
            // a solved state with InVisiable and LockOpen uses Hide during live play.
            for (int i = 0; i < images.Length; i++)
            {
                if (images[i] != null)
                {
                    if (isNowSet)
                    {
                        images[i].InVisiable();
                    }
                    else
                    {
                        images[i].Hide();
                    }
                }
                else
                {
                    // A null slot is logged with this object's name and skipped, so the rest of
                    // the array is still processed; a null array itself throws at images.Length.
                    Debug.LogError("HideImages Image is NULL--->" + gameObject.name);
                }
            }
        }

        //响应--- 显示
        protected void ShowImages(Image[] images, bool isNowSet = false)
        {
            // The mirror of HideImages: isNowSet picks Visiable over Show.
            for (int i = 0; i < images.Length; i++)
            {
                if (images[i] != null)
                {
                    if (isNowSet)
                    {
                        images[i].Visiable();
                    }
                    else
                    {
                        images[i].Show();
                    }
                }
                else
                {
                    Debug.LogError("ShowImages Image is NULL--->" + gameObject.name);
                }
            }
        }

        //不响应--- 不隐藏
        protected void InVisiable(Image[] images)
        {
            for (int i = 0; i < images.Length; i++)
            {
                if (images[i] != null)
                {
                    images[i].InVisiable();
                }
                else
                {
                    Debug.LogError("InVisiable Image is NULL--->" + gameObject.name);
                }
            }
        }

        //响应--- 不隐藏
        protected void Visiable(Image[] images)
        {
            for (int i = 0; i < images.Length; i++)
            {
                if (images[i] != null)
                {
                    images[i].Visiable();
                }
                else
                {
                    Debug.LogError("Visiable Image is NULL--->" + gameObject.name);
                }
            }
        }

        //射线接受try or false
        protected void RayCastImages(Image[] images, bool flag)
        {
            // true lets the images receive clicks; false makes raycasts pass through them to
            // whatever lies behind.
            for (int i = 0; i < images.Length; i++)
            {
                if (images[i] != null)
                {
                    images[i].raycastTarget = flag;
                }
                else
                {
                    Debug.LogError("RayCastImages Image is NULL--->" + gameObject.name + " --->Type :" + flag);
                }
            }
        }
        #endregion

        /// <summary>
        /// Null entries are logged together with the requested state and skipped, as in the Image
        /// helpers.
        /// </summary>
        protected void ActiveObject(GameObject[] gos, bool flag)
        {
            for (int i = 0; i < gos.Length; i++)
            {
                if (gos[i] != null)
                {
                    gos[i].SetActive(flag);
                }
                else
                {
                    Debug.LogError("ActiveObject is NULL --->" + gameObject.name + "  --->Type :" + flag);
                }
            }
        }

        //删除当前父节点下的Item
        public void RemoveChild(string childName)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount and the indices
            // stay stable during this forward loop and every child with the matching name is
            // removed, duplicates included.
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (child.name == childName)
                    Destroy(child);
            }
        }

        //删除组件下得所有子组件
        public void RemoveAllChild()
        {
            // This overload empties this object's own transform; the overload below empties any
            // transform passed in.
            for (int i = transform.childCount - 1; i > -1; i--)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }

        //删除当前父节点下的所有Item
        public void RemoveAllChild(Transform transf)
        {
            for (int i = transf.childCount - 1; i > -1; i--)
            {
                Destroy(transf.GetChild(i).gameObject);
            }
        }

        //显示插页广告----N级房间通关时，观看回顾不显示，内购不显示
        protected void ShowInterstitialAd(int missionID, int roomID, bool reviewShow = true,bool isBuyShow = true)
        {
            // The ad is allowed by default. In review mode it shows only if reviewShow is true,
            // and after an ad purchase it shows only if isBuyShow is true. Example: IsReview true,
            // reviewShow false gives false; IsReview false, IsBuyAd true, isBuyShow true leaves it
            // true.
            bool flag = true;
            if (GameDataManager.IsReview)
            {
                flag = false;
                if (reviewShow)
                {
                    flag = true;
                }
            }
            if (GameDataManager.IsBuyAd && !isBuyShow)
            {
                flag = false;
            }
            Debug.Log(string.Format("==插页==missionID:{0},roomID:{1},回顾是否要显示:{2},内购过是否要显示:{3},isShow:{4}", missionID, roomID, reviewShow, isBuyShow,flag));
            if (flag)
            {
                // The once-only key depends on roomID alone, so equal room IDs in different
                // missions share one flag.
                string isDoStr = "ShowRoomInterstitialAd" + roomID.ToString();
                var isShow = DataMgr.GetBool(isDoStr, false);
                if (!isShow)
                {
                    // The flag is saved only after an ad is actually shown, so a room whose ad
                    // wasn't ready stays eligible on the next call.
                    if (AdManager.Instance.IsInterAdOk(EVVANOR.ADTYPE.A_Auto))
                    {
                        AdManager.Instance.ShowInterstitialAd(EVVANOR.ADTYPE.A_Config);
                        GameAnalysis.Event_InterstitialAd("M" + missionID + "_Room" + roomID);
                        DataMgr.SaveBool(isDoStr, true);
                    }
                    else Debug.Log("==插页未准备好==");
                }
            }
        }

        //不受ScaleWith影响点的位置, 
        //在相机模式下必须使用
        public static Vector2 UIPointConvert(Transform transform, RectTransform ParentRect = null)
        {
            // Projects the transform's world position to the screen through Camera.main, converts
            // that point into ParentRect's local space (or the root canvas's when ParentRect is
            // null) with the canvas camera, then adds the pivot offset so the result is the rect's
            // centre. Example: width 100 and pivot x 0 give vectorX = 100 × 0.5 = 50.
            Canvas canvas = UIRoot.Instance.m_Canvas;
            Camera camera = UIRoot.Instance.m_Canvas.worldCamera;
            // transform must be a RectTransform; otherwise the cast yields null and reading rect
            // throws.
            RectTransform temp = transform as RectTransform;
            var rect = temp.rect;
            var pivotX = temp.pivot.x;
            var pivotY = temp.pivot.y;
            var vectorX = rect.width * (0.5f - pivotX);
            var vectorY = rect.height * (0.5f - pivotY);
            Vector2 localClickPosition;
            if(ParentRect !=null)
            {
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(ParentRect, Camera.main.WorldToScreenPoint(transform.position), camera, out localClickPosition))
                {
                }
            }
            else
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Camera.main.WorldToScreenPoint(transform.position), camera, out localClickPosition);
            }
            localClickPosition.x += vectorX;
            localClickPosition.y += vectorY;
            return localClickPosition;
        }

    }

}
