/*
 * On opening, shows an ad. While flag "4003" is set and the end puzzle is not reached, it starts
 * chat "4004", whose answer picks one of two drive items. Each answer removes one drive item right
 * away and shows a VHS effect for 2 seconds. At 2.7 seconds it starts a follow-up chat and, when
 * that chat ends, removes the other drive item. It then sets the end puzzle, either by character
 * death or normally. Either way both drive items end up out of the bag.
 */
using UnityEngine;
namespace RENRINEX
{
    public class M4Room5 : NormalRoomBase
    {
        public EndPuzzle1 m_EndPuzzle;
        public override void Open()
        {
            base.Open();
            ShowInterstitialAd(4, 5, true, false);
            if (DataMgr.IsDo("4003") && !IsEndPuzzle())
            {
                StartChat("4004", (chatItem) =>
                {
                    if (chatItem.AnswerID == "L_4002")
                    {
                        Bag.DeleteItem("RENRINEX_D4DriveFalse");
                        CameraFx.Instance.Show_TV_VHS();
                        DelayStart(2f,()=>{
                            CameraFx.Instance.Hide_TV_VHS();
                        });
                        // Starts 0.7 seconds after the VHS effect is hidden.
                        DelayStart(2.7f, () =>
                        {
                            StartChat1("4016", () =>
                            {
                                Bag.DeleteItem("RENRINEX_D4Drive");
                                // Reached only through answer L_4002, once chat "4016" ends.
                                m_EndPuzzle.OnSetEndPuzzleByRoleDie();
                            });
                        });
                    }
                    else if (chatItem.AnswerID == "L_4003")
                    {
                        Bag.DeleteItem("RENRINEX_D4Drive");
                        CameraFx.Instance.Show_TV_VHS();
                        DelayStart(2f, () => {
                            CameraFx.Instance.Hide_TV_VHS();
                        });
                        DelayStart(2.7f,()=>{
                            StartChat1("4017", () =>
                            {
                                Bag.DeleteItem("RENRINEX_D4DriveFalse");
                                // Answer L_4003 goes through chat "4017" to the normal end-puzzle
                                // setup.
                                m_EndPuzzle.OnSetEndPuzzle();
                            });
                        });
                    }
                });
            }
        }
    }
}
