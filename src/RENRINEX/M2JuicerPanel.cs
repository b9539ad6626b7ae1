/*
 * Juicer panel that, once the cup has been placed, takes the selected cup from the bag and plays a
 * fill animation, saving a flag so the step counts as done.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M2JuicerPanel : M2PanelBase
    {
        [Header("酒杯")]
        public Image m_cupImage;
        public Image m_liquorImage;

        [Header("酒杯装满")]
        public Image m_fullLiquorImage;

        public override void Open()
        {
            base.Open();
        }

        public void JoinLiquor()
        {
            // Without the placed-cup flag the click does nothing, not even a tip.
            if (DataMgr.IsDo("PutItemCupOk"))
            {
                Window_Bag m_bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                if (m_bag.IsSelect("RENRINEX_Room3Item_Cup"))
                {
                    m_bag.UseItem();//消掉酒杯
                    // The flag is saved at once, before the animation plays.
                    DataMgr.SaveDo("M3JoinLiquor");
                    // Steps run in order, with half-second pauses between cup and liquid and
                    // between liquid and full glass; hiding the liquid follows the full image.
                    Sequence m_sequence = DOTween.Sequence();
                    
                    m_sequence.Append(m_cupImage.Show());//显示杯子
                    m_sequence.AppendInterval(0.5f);
                    m_sequence.Append(m_liquorImage.Show());//显示液体
                    m_sequence.AppendInterval(0.5f);
                    m_sequence.Append(m_fullLiquorImage.Show());//液体变满
                    m_sequence.Append(m_liquorImage.Hide());//隐藏液体
                    // The cup becomes clickable only after the whole sequence, so it can't be
                    // tapped mid-animation.
                    m_sequence.AppendCallback(delegate {
                        m_cupImage.raycastTarget = true;
                    });

                   
                }
                else
                {
                    UIRoot.Instance.ShowTopID("Top2018");
                }
            }
        }
    }
}
