/*
 * Jigsaw piece that keeps its own drop position and completion in DataMgr, under keys built from
 * the controller's name and its own object name. Init restores a saved position and, once the
 * piece is complete, hides its raycast image. OnEndDrag saves the position, tests this piece
 * against its target, then asks m_Controller to check the whole puzzle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace RENRINEX
{
    public class JigsawPart : DragBase
    {
        public Image m_Trigger; 
        public LockJigsawBase m_Controller;
        public Vector2 m_RegionPos; 
        public bool m_Complete { get; private set; }
        public float m_MistakeValue = 10;
        private string m_KeyName;

        public override void Init()
        {
            base.Init();
            m_Trigger = GetComponent<Image>();
            // Two pieces with the same object name under same-named controllers share this key, so
            // they also share a saved position and a completion flag.
            m_KeyName = m_Controller.gameObject.name+gameObject.name;
            if (DataMgr.IsDo(m_KeyName+"Complete"))
            {
                Extension.Visiable(m_Trigger,false);
                m_Complete = true;
                float x = DataMgr.GetFloat(m_KeyName + "PosX", m_trans.anchoredPosition.x);
                float y = DataMgr.GetFloat(m_KeyName + "PosY", m_trans.anchoredPosition.y);
                m_trans.anchoredPosition = new Vector2(x,y);
            }
            else
            {
                // When the controller needs every piece set, a piece without its "Set" flag is
                // left untouched, keeping its authored visibility and position.
                if(m_Controller.m_NeedSetAll&&!DataMgr.IsDo("Set"+ m_KeyName))
                {
                    return; 
                }
                Extension.Visiable(m_Trigger,true);
                float x = DataMgr.GetFloat(m_KeyName + "PosX",m_trans.anchoredPosition.x);
                float y = DataMgr.GetFloat(m_KeyName + "PosY", m_trans.anchoredPosition.y);
                m_trans.anchoredPosition = new Vector2(x, y);
            }
           
            
        }


        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            // Moving the piece to the last sibling draws it above the other pieces while it is
            // held.
            m_trans.SetAsLastSibling();
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            DataMgr.SaveDo(m_KeyName + "PosX", m_trans.anchoredPosition.x.ToString());
            DataMgr.SaveDo(m_KeyName + "PosY", m_trans.anchoredPosition.y.ToString());
            ChargeCorrect();
            m_Controller.ChargeCorrect(); 
        }

        public bool ChargeCorrect()
        {
            // Both axes must be within m_MistakeValue. With a region of (100, 50) and the default
            // of 10, a drop at (108, 43) snaps in, while a drop at (112, 50) does not.
            if (Mathf.Abs(m_trans.anchoredPosition.x - m_RegionPos.x)
                 <= m_MistakeValue 
                 && Mathf.Abs(m_trans.anchoredPosition.y - m_RegionPos.y) <= m_MistakeValue) {
                DataMgr.SaveDo(m_KeyName + "Complete");
                DataMgr.SaveDo(m_KeyName + "PosX", m_RegionPos.x.ToString());
                DataMgr.SaveDo(m_KeyName + "PosY", m_RegionPos.y.ToString());
                m_Trigger.raycastTarget = false;
                m_Trigger.rectTransform.DOAnchorPos(m_RegionPos,0.1f);
                m_Complete = true;
                return true;
            }
            return false;
        }



    }
}
