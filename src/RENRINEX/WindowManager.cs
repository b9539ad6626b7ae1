/*
 * Creates, caches and tracks UI windows keyed by WindowName. Init starts an async load of one
 * prefab per enum name from the renrinex_prefabs bundle into a cache keyed by name. OpenWindow
 * instantiates from that cache, or loads the prefab synchronously when it is missing, parents the
 * window under the UIRoot panel for its depth and registers it. Later calls reuse the registered
 * instance. Closing keeps the instance unless destroy is passed, and the prefab cache is never
 * emptied.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRINEX
{
	// 窗口管理器
	public class WindowManager : MonoBehaviour
	{
		private static WindowManager m_Instance;
		public static WindowManager Instance
		{
			get
			{
				if (!m_Instance)//没得话就加载一个
				{
					// The component is created on GameManager's object on first access, or again
					// once the stored one has been destroyed.
					m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
				}
				return m_Instance;
			}
		}



		private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
		// 缓存窗口预制体管理器(减少AB包读取IO，该内存没做回收管理)
		private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

		/// <summary>
		/// 预加载窗口预制体
		/// </summary>
		public void Init()//加载
		{
			LoadFinishCallBack LoadCallBack = delegate (Object asset)
			{
				lock (m_WindowPrefabDic)
				{
					// A duplicate name is skipped, since OpenWindow may already have loaded the
					// same prefab synchronously.
					if (m_WindowPrefabDic.ContainsKey(asset.name))
					{
						return;
					}
					m_WindowPrefabDic.Add(asset.name, asset as GameObject);
				}
			};
			// Every WindowName is expected to match a prefab name in the renrinex_prefabs bundle.
			string[] WindowArr = System.Enum.GetNames(typeof(WindowName));
			for (int i = 0; i < WindowArr.Length; i++)
			{
				StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.renrinex_prefabs,
					WindowArr[i],LoadCallBack));
			}
		}

		/// <summary>
		/// 打开界面
		/// </summary>
		/// <typeparam name="T">界面类型</typeparam>
		/// <param name="Name">界面名</param>
		/// <returns></returns>
		public T OpenWindow<T>(WindowName Name) where T : WindowBase//打开界面
		{
			WindowBase win;
			//在打开
			if (!m_WindowDic.TryGetValue(Name, out win))
			{
				GameObject tWinObj;
				lock (m_WindowPrefabDic)
				{
					//在缓存
					if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out tWinObj))
					{
						tWinObj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.renrinex_prefabs, Name.ToString());
						m_WindowPrefabDic.Add(Name.ToString(), tWinObj);
					}
				}
				win = Object.Instantiate(tWinObj).GetComponent<WindowBase>();

				// Passing false for worldPositionStays keeps the prefab's local layout under the
				// panel chosen by the integer value of m_Depth.
				win.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)win.m_Depth], false);//在DP节点创建
				m_WindowDic.Add(Name, win);//放进去打开列表
				win.Init(Name);//初始化
			}
			// Open runs on every call, including when the window is already registered.
			win.Open();//打开
			return (T)win;
		}

		/// <summary>
		/// 关闭界面
		/// </summary>
		/// <param name="Name">界面名</param>
		/// <param name="destroy">是否删除缓存</param>
		public void CloseWindow(WindowName Name, bool destroy = false)//关闭
		{
			WindowBase win;
			if (!m_WindowDic.TryGetValue(Name, out win))
			{
				Debug.LogWarning("不存在可关闭窗口：" + Name);
				return;
			}

			win.Close();
			if (destroy)
			{
				// Only a destroyed window leaves the dictionary; a closed one is reused by the
				// next OpenWindow.
				m_WindowDic.Remove(Name);
				Object.Destroy(win.gameObject);
			}
		}
		/// <summary>
		/// 得到窗口
		/// </summary>
		/// <typeparam name="T">界面类型</typeparam>
		/// <param name="Name">界面名</param>
		/// <returns></returns>
		public T GetWindow<T>(WindowName Name) where T : WindowBase//得到窗口
		{
			WindowBase win;
			if (!m_WindowDic.TryGetValue(Name, out win))
			{
				Debug.LogWarning("不存在已打开窗口：" + Name);
				// Returns null for a window that was never opened or was destroyed. A closed but
				// kept window is still returned, and a wrong T throws InvalidCastException at the
				// cast.
				return null;
			}
			return (T)win;
		}

	}
}
