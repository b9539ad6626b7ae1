/*
 * Shows a debug panel prefab loaded from Resources, with a grid of buttons added at run time.
 * ShowNorvarioDebugPanel instantiates the prefab, keeps the component in a static field and wires
 * the close button. SetInitAction stores a callback that Start invokes right after creating the
 * button dictionary, so AddBtn calls belong in that callback. Start also scales the grid and the
 * close button to the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace EVVANOR
{

    public class NorvarioDebugPanel :MonoBehaviour
    {
        /// <summary>
        /// Static so the static AddBtn can reach the panel; every call to ShowNorvarioDebugPanel
        /// replaces it with the newest panel.
        /// </summary>
        private static NorvarioDebugPanel self;
        private Transform m_BtnParent;
        private Transform m_BtnItem;

        /// <summary>
        /// 按钮初始化回调
        /// </summary>
        private Action m_initAction;

        /// <summary>
        /// 当前实例化按钮列表
        /// Key: 按钮名称
        /// </summary>
        private Dictionary<string, Transform> btns;

        /// <summary>
        /// 创建调试面板单例
        /// </summary>
        protected static NorvarioDebugPanel ShowNorvarioDebugPanel()
        {
            self = Instantiate(Resources.Load<GameObject>("NorvarioDebugPanel")).AddComponent<NorvarioDebugPanel>();
            self.m_BtnItem = self.transform.Find("DebugPanel/BtnItem");
            self.m_BtnParent = self.transform.Find("DebugPanel/BtnGroup");
            self.transform.Find("DebugPanel/Btn_Close").GetComponent<Button>().onClick.AddListener(self.Btn_Close);
            return self;
        }

        void Start()
        {
            btns = new Dictionary<string, Transform>();
            // Runs only after btns exists, because AddBtn writes into that dictionary and would
            // throw on null if called before Start.
            m_initAction?.Invoke();
            GridLayoutGroup grid = transform.Find("DebugPanel/BtnGroup").GetComponent<GridLayoutGroup>();
            float scalex = Screen.width / 1136.0f;
            float scaley = Screen.height / 640.0f;
            // Uses the shorter side's ratio: a 2272x1080 landscape screen gives 1080/640 = 1.6875,
            // and a 1080x2340 portrait screen gives 1080/1136, about 0.95.
            float scale = Screen.width > Screen.height ? scaley : scalex;
            grid.cellSize *= scale;
            grid.spacing *= scale;
            transform.Find("DebugPanel/Btn_Close").localScale *= (scale);

        }

        /// <summary>
        /// 按钮初始化回调
        /// </summary>
        /// <param name="initAction"></param>
        public void SetInitAction(Action initAction)
        {
            m_initAction = initAction;
        }

        public void Btn_Close()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// 添加按钮
        /// </summary>
        /// <param name="btnName">按钮显示的名字</param>
        /// <param name="clickAction">按钮的点击事件</param>
        protected static void AddBtn(string btnName, Action clickAction)
        {
           
           Transform transform = Instantiate(self.m_BtnItem, self.m_BtnParent);
            // A null or empty name is keyed by the current count, e.g. the third button gets "2";
            // a key that is already present makes Dictionary.Add throw ArgumentException.
            if (string.IsNullOrEmpty(btnName))
                self.btns.Add(self.btns.Count.ToString(), transform);
            else
                self.btns.Add(btnName, transform);

            transform.GetComponentInChildren<Text>().text = btnName;
            transform.GetComponent<Button>().onClick.AddListener(() =>
            {
                clickAction?.Invoke();
            });
            // Activated explicitly so the clone shows even when the template item is inactive.
            transform.gameObject.SetActive(true);

        }
    }

}
