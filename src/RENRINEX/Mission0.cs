/*
 * Sets up and enters this mission. While the tutorial is unfinished, Init removes the tutorial's
 * two bag items and zeroes its progress keys before base.Init, then grants the badge group once.
 * Open either plays the intro animation once or goes straight to ShowScene. When the intro ends,
 * the common and bag windows and the scene are restored behind a fade. ShowScene reopens the
 * recorded exit scene, or the elevator view if there is none.
 */
using UnityEngine;

namespace RENRINEX
{
    public class Mission0 : MissionBase
    {
        // 每个主界面
        public MissionSceneBase m_Elevator; //竖版的游戏

        public MissionSceneBase m_M1Corridor; //横版的操作
        public MissionSceneBase m_M1RoomPanel;
        public MissionSceneBase m_M1BedRoom;
        public M0StartAnim m_StartAnim;

        /// <summary>
        /// Progress keys set during the tutorial. They are zeroed together with the removed items
        /// so an unfinished tutorial replays from the start.
        /// </summary>
        private string[] key = new string[]
        {
            "SayChat1019",
            "GetChair",     //得到草垫
            "SetChair",     //扔草垫
            "touchbottleImage",  //点击瓶子
            "GettouchKey",       // 获得钥匙
            "SetDoorKey3"       //点击钥匙
        };

        public override void Init(MissionName Name)
        {
            //根据游戏引导，需要清除的数据
            if(!GameDataManager.IsGuidOK)
            {
                Bag.RemoveItemForName("RENRINEX_RoomItem_DoorKey3");
                Bag.RemoveItemForName("RENRINEX_RoomItem_Chair");
                for (int i = 0; i < key.Length; i++)
                {
                    DataMgr.SaveInt(key[i], 0);
                }
            }

            base.Init(Name);

            // Guarded by its own key so the badge group is added to the bag data only once;
            // ResetBagInfo follows the change.
            if (!DataMgr.IsDo("SetM0_BadgeGroup"))
            {
                GameDataManager.SaveGetBagData("RENRINEX_BadgeGroup");

                DataMgr.SaveDo("SetM0_BadgeGroup");
                Bag.ResetBagInfo();
            }
        }

        /// <summary>
        /// 开始场景开场白
        /// </summary>
        public override void Open()
        {
            base.Open();

            //是否显示片头动画
            if (!DataMgr.IsDo("GameStartAnim"))
            {
                //开始播放声音
                SoundManager.Instance.PlayBGM(SoundName.startbgm, false);
                Window_Common.CloseWindow();
                Window_Bag.CloseWindow();
                // Both windows stay closed while the intro plays. The end callback reopens them
                // inside the black fade, so the swap is hidden.
                m_StartAnim.gameObject.SetActive(true);
                m_StartAnim.OnEndCall = () =>
                {
                    UIRoot.Instance.ShowBlack(1,()=>
                    {
                        m_StartAnim.gameObject.SetActive(false);

                        Window_Common.OpenWindow(); //吐司
                        Window_Bag.OpenWindow(); //包包


                        ShowScene();
                        UIRoot.Instance.HideBlackEx(1,null);
                        SoundManager.Instance.PlayBGM(SoundName.bgm2, true);
                        GameAnalysis.SetUserLevel(2);
                    });
                }; 

                // Returning here leaves ShowScene to the intro's end callback, so it runs once.
                return;
            }

            ShowScene();
        }
        //调转到指定的界面，没有的话就跳转到竖版默认的界面
        private void ShowScene()
        {
            string Name = DataMgr.ExitSceneName;
            // With no recorded exit scene, the elevator view opens without animation.
            if (ExtendClass.IsNull(Name))
            {
                m_Elevator.Btn_OpenNoAnim();
            }
            else
            {
                MissionManager.Instance.OpenMissionSceneByName(Name, false);
            }
        }
    }
}
