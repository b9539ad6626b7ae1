/*
 * Handles one clickable object that several bag items can be used on, each described by an
 * OperationInfo. A click picks the first entry whose required item is selected. If that entry
 * isn't yet saved as done, the click grants and removes bag items, applies the entry's visual
 * changes, chat and callback, and saves it. Once every entry is done the whole operation is saved,
 * after which m_Images spin forever and m_SetHay accepts raycasts. Init replays saved entries and
 * restores that spinning state.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DG.Tweening;
namespace RENRINEX {
    [Serializable]
    public class OperationInfo {
        public string m_OperationName;
        /// <summary>
        /// When set, completing this entry writes "0" under this operation name in DataMgr.
        /// </summary>
        public string m_DeleteOperationName;
        /// 需要选择物品的名字
        public string m_NeedSelectItemName;
        
        /// <summary>
        /// Only the first entry's tip is ever shown, when no entry matches and the whole operation
        /// isn't done.
        /// </summary>
        public string m_FailedTopTextId;
        /// 完成后获取道具
        public string[] m_GetItemNames;
        /// 完成后允许别项否则判断会出错
        public string[] m_DeleteItemNames;
        public Image[] m_HideImages;
        public Image[] m_RayCastFalseImages;
        public Image[] m_ShowImages;
        public Image[] m_RayCastTrueImages;
        public Image[] m_InVisiableImages;
        public Image[] m_VisiableImages;
        public GameObject[] m_ObjActiveTrue;
        public GameObject[] m_ObjActiveFalse;
        
        [Tooltip("完成后对话")] public string m_EndChat;

        [Tooltip("完成后回调")] public EventTrigger m_CompleteCall;

    }

    public class OperationMultipleItems : GameBase, IPointerClickHandler
    {
        public string m_OperationName;
        public Image[] m_Images;

        public OperationInfo[] m_OperationItems;

        public Image m_SetHay;

        /// <summary>
        /// True only inside Init's replay loop.
        /// </summary>
        private bool m_IsRestoring;

        // Use this for initialization
        public override void Init() {
            base.Init();

            // Done items are replayed through CompleteTween on load, without their chats,
            // callbacks or deletes.
            m_IsRestoring = true;
            foreach (var item in m_OperationItems) {
                if (item != null) {
                    if (DataMgr.IsDo(item.m_OperationName)) {
                        CompleteTween(item);
                    }
                }
            }
            m_IsRestoring = false;
            CheckAllComplete();
        }

        public void OnPointerClick(PointerEventData data) {
            var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            OperationInfo operItem = null;
            for (int i = 0; i < m_OperationItems.Length; i++) {
                var item = m_OperationItems[i];
                // Entries with an empty item name can never be picked by a click.
                if (!string.IsNullOrEmpty(item.m_NeedSelectItemName) 
                    && bag.IsSelect(item.m_NeedSelectItemName)) {
                    operItem = m_OperationItems[i];
                    break;
                }
            }

            if (operItem == null && !DataMgr.IsDo(m_OperationName))
            {
                // Assumes at least one entry exists. A click with no match after the whole
                // operation is done shows nothing.
                UIRoot.Instance.ShowTopID(m_OperationItems[0].m_FailedTopTextId);
            }

            // An entry that is already done ignores further clicks, so its items aren't granted or
            // removed again.
            if (operItem != null && !DataMgr.IsDo(operItem.m_OperationName)) {
                //获取道具
                for (int i = 0; i < operItem.m_GetItemNames.Length; i++) {
                    bag.GetItem(GameDataManager.GetItemInfo(operItem.m_GetItemNames[i]), true, true);
                }
                //删除道具
                for (int i = 0; i < operItem.m_DeleteItemNames.Length; i++) {
                    bag.DeleteItem(operItem.m_DeleteItemNames[i]);
                }
                CompleteTween(operItem);
                // Saved after CompleteTween, so the entry counts as done by the time
                // CheckAllComplete runs.
                DataMgr.SaveDo(operItem.m_OperationName);
                CheckAllComplete();
            }
        }

        public void CompleteTween(OperationInfo info) {
            for (int i = 0; i < info.m_HideImages.Length; i++) {
                info.m_HideImages[i].Hide();
            }
            for (int i = 0; i < info.m_ShowImages.Length; i++) {
                // Activates the GameObject before Show so that images on inactive objects also
                // appear.
                info.m_ShowImages[i].gameObject.SetActive(true);
                info.m_ShowImages[i].Show();
            }
            for (int i = 0; i < info.m_VisiableImages.Length; i++) {
                info.m_VisiableImages[i].Visiable();
            }
            for (int i = 0; i < info.m_InVisiableImages.Length; i++) {
                info.m_InVisiableImages[i].InVisiable();
            }
            for (int i = 0; i < info.m_RayCastTrueImages.Length; i++) {
                info.m_RayCastTrueImages[i].raycastTarget = true;
            }
            for (int i = 0; i < info.m_RayCastFalseImages.Length; i++) {
                info.m_RayCastFalseImages[i].raycastTarget = false;
            }
            for (int i = 0; i < info.m_ObjActiveTrue.Length; i++) {
                info.m_ObjActiveTrue[i].SetActive(true);
            }
            for (int i = 0; i < info.m_ObjActiveFalse.Length; i++) {
                info.m_ObjActiveFalse[i].SetActive(false);
            }
            if(!m_IsRestoring && !info.m_EndChat.IsNull())
            {
                Window_Chat.StartChat(info.m_EndChat, null, true);
            }

            if (!m_IsRestoring && info.m_CompleteCall != null) {
                if (info.m_CompleteCall.m_CallBackEvent != null) {
                    info.m_CompleteCall.m_CallBackEvent.Invoke();
                }
            }

            if (!m_IsRestoring && !string.IsNullOrEmpty(info.m_DeleteOperationName)) {
                DataMgr.SaveDo(info.m_DeleteOperationName, "0");
            }
        }

        void CheckAllComplete() {
            bool isAll = true;
            for (int i = 0; i < m_OperationItems.Length; i++) {
                if (!DataMgr.IsDo(m_OperationItems[i].m_OperationName)) {
                    isAll = false;
                }
            }

            // Saves the whole operation only when every entry is done; an empty entry list counts
            // as done.
            if (isAll) {
                DataMgr.SaveDo(m_OperationName);
            }

            // Tested separately so that an operation saved earlier also restores its spinning and
            // clickable state.
            if (DataMgr.IsDo(m_OperationName)) {
                for (int i = 0; i < m_Images.Length; i++) {
                    // Each image turns a full -360 degrees every 3 seconds at constant speed,
                    // looping forever.
                    m_Images[i].transform.DORotate(new Vector3(0, 0, -360), 3, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
                }
                m_SetHay.raycastTarget = true;
            }
        }
    }
}
