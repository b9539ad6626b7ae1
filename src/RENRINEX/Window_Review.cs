/*
 * Runs the level review menu. Open copies each mission's end-puzzle flag into an "EndPuzzle{i}"
 * setting, then reads those settings into m_LvPassList to show one image per passed mission.
 * Btn_Review works only for passed missions. It reads the mission's review save, and if that save
 * has progress but an unfinished end puzzle, it asks whether to continue or restart. StartGame
 * optionally wipes the review save, then switches windows behind a black fade and opens the
 * mission.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	public class Window_Review : WindowBase
	{
		public Image[] m_Images;
		/// <summary>
		/// Used only for its type, to count the MissionName members.
		/// </summary>
		MissionName enm;
        List<bool> m_LvPassList = new List<bool>();
		public override void Init(WindowName name)
		{
			base.Init(name);
            enm = MissionName.Mission0;
        }
		public override void Open()
		{
			base.Open();
            m_LvPassList.Clear();
			// The count is the number of MissionName names; m_Images must have at least that many
			// entries.
			int count = Enum.GetNames(enm.GetType()).Length;
 
            for (int i = 0; i < count; i++)
			{
                // Only sets the setting and never clears it, so a mission once recorded as passed
                // stays passed.
                bool result = GameDataManager.GetData_Original2("M" + (i) + "_EndPuzzle");//获取指定内容
				if (result == true)
				{
                    GameDataManager.SaveSetting("EndPuzzle" + i, "1");
                }
			}

              for (int i = 0; i < count; i++)
              {
                  {
                    string key = "EndPuzzle"+ i;
                    // A missing key reads as false, meaning not passed.
                    m_LvPassList.Add(GameDataManager.GetSetttingData(key, false));
                  }
              }
                 
      
            for (int i = 0; i < m_LvPassList.Count; i++)
			{
                Image image = m_Images[i].GetComponent<Image>();
				if (m_LvPassList[i])
				{
					image.SetActive(true);
				}
				else
				{
					image.SetActive(false);
				}
			}
		}
		public override void Close()
		{
			base.Close();
		}
		/// <summary>
		/// 显示对应关卡
		/// </summary>
		public void Btn_Review(int index)
		{
            
            SoundManager.PlayClickEffect();
            // The index doubles as the mission number cast to MissionName in StartGame.
            if (m_LvPassList[index] == true)
			{
				GameDataManager.IsReview=true;
              
                GameDataManager.m_BadgeDataTemp.Clear();
                string missionName = "RENRINEX_1_Mission";
                missionName = "Review_" + missionName;

                // Same key that StartGame deletes when restarting: "Review_RENRINEX_1_Mission"
                // plus the index.
                string reviewKey = missionName + index;
                Dictionary<string, string> missionData = new Dictionary<string, string>(); 
                SerializationDictionary<string, string> missionDT = null;
                // If parsing throws, the error is logged and missionData stays empty, which leads
                // to a fresh start below.
                try
                {
                     missionDT = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(reviewKey));
                }
                catch (Exception ex)
                {
                    Debug.LogError("关卡存档损坏！" + ex.ToString());
                }
                if (missionDT != null)
                {
                    missionData = missionDT.ToDictionary();
                }
                string endPuzzleKey = "M" + index + "_EndPuzzle";
                bool isCompleteEndPuzzle = false;
                string missionValue = "";
                if (missionData != null && missionData.TryGetValue(endPuzzleKey, out missionValue))
                {

                    if (string.IsNullOrEmpty(missionValue) == false)
                    {
                        // Only the exact value "1" counts as completed.
                        isCompleteEndPuzzle = (missionValue == "1" ? true : false);
                    }
                }
                if (!isCompleteEndPuzzle )
                {
                    // With saved progress, Yes continues from the save (delete false) and Cancel
                    // restarts (delete true). Index 8 skips the prompt and always restarts.
                    if(missionData.Count>0&& index!=8)
                    { 
                        var win = Window_CW.OpenWindow();
                        win.IsClickMaskClose = false;
                        win.OpenCWYesNo();
                        win.m_CWTitleText.SetText("126");
                        win.m_CWContent.SetText("New5");
                        win.m_CWYesText.SetText("New3");
                        win.m_CWNoText.SetText("New4");
                        win.m_YesCallback = delegate
                        {

                            GameDataManager.LastMission = index;
                            StartGame(index, false);
                            };
                        win.m_CancelCallback = delegate
                        {

                            GameDataManager.LastMission = index;
                            StartGame(index, true);
                        }; 
                        return;
                    }
                    GameDataManager.LastMission = index;
                    StartGame(index);
                    return;
                }

                // A completed end puzzle always starts fresh, since delete defaults to true.
                GameDataManager.LastMission = index;
                StartGame(index);
			} else {
				UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("New2"));
			}
		}
        /// <summary>
        /// delete 删除场景信息
        /// </summary>
        void StartGame(int index,bool delete= true) {
            // Removes the review save and its "_Bag" file, clears badges and closes the bag
            // window, so no earlier run carries over.
            if (delete)
            {     
                FileManager.DeleteFile("Review_RENRINEX_1_Mission" + index);
                FileManager.DeleteFile("Review_RENRINEX_1_Mission" + index+"_Bag");
                GameDataManager.ClearBadge();
                WindowManager.Instance.CloseWindow(WindowName.Window_Bag, true);
            }
            // Index 0 maps to Mission0; the mission data is loaded before the black fade begins.
            MissionName mn = (MissionName)index;
            GameDataManager.GetMissionDatas(index);     
            // Windows are swapped and the mission is opened while the screen is black; the ad
            // check happens only after the fade-out finishes.
            UIRoot.Instance.ShowBlack(1f,()=> {
                Window_Start.CloseWindow();
                Window_Common.OpenWindow();
                Window_Bag.OpenWindow().ResetBagInfo();
                CloseWindow();     
                MissionManager.Instance.OpenMission(mn);
                UIRoot.Instance.HideBlackEx(1f, () => {

                    Debug.Log("==回顾显示插页广告==");
                    if (AdManager.Instance.IsInterAdOk(EVVANOR.ADTYPE.A_Auto) == true)
                    {
                        AdManager.Instance.ShowInterstitialAd(EVVANOR.ADTYPE.A_Config);
                        // The analytics label is 1-based, so index 0 is logged as "M1".
                        GameAnalysis.Event_InterstitialAd("M" + (index + 1) + "回顾插页");
                    }
                    else
                    {
                        Debug.Log("==回顾插页广告未准备好==");
                    }
                  
                });
            },"");
        }
        public static void CloseWindow()
		{
			WindowManager.Instance.CloseWindow(WindowName.Window_Review);
		}
	}
}
