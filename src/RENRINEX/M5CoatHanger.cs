/*
 * Puzzle where neighbouring pieces are swapped. Each trigger shows the sprite indexed by its
 * m_MyKey value. The first click selects a piece and darkens its shadow overlay. The second click
 * swaps the two sprites and values when the pieces are neighbours, then clears the selection
 * either way. After every click, m_MyKey is compared with m_Key entry by entry, and a full match
 * opens the lock. CloseInit takes a snapshot of the starting order. LockReset uses it to restore
 * the pieces, and so does Close while the puzzle is unsolved.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace RENRINEX
{
    public class M5CoatHanger : LockBase
    {
        public Sprite[] m_Sprites;
        /// <summary>
        /// -1 means no piece is selected.
        /// </summary>
        private int chooseIndex = -1;
        public int[] m_Key;
        public int[] m_MyKey;
        private int[] m_initKey;

        public GameObject ButtonObject;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // m_Key, m_MyKey and m_Triggers are read with the same indices, and their values
                // index m_Sprites.
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];
            }
            base.OpenInit();

            ButtonObject.gameObject.GetComponent<VerticalLayoutGroup>().spacing = 0;
        }

        protected override void CloseInit()
        {
            chooseIndex = -1;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_MyKey[i]];
            }
            // A copy of the starting order is kept so reset and close can restore it.
            m_initKey = new int[m_MyKey.Length];
            m_MyKey.CopyTo(m_initKey, 0);
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            if (chooseIndex == -1)
            {
                chooseIndex = index;
                // Darkens the selected piece's shadow overlay to about 59 percent alpha (150/255).
                m_Triggers[chooseIndex].rectTransform.Find("shadowImage").GetComponent<Image>().Shadow(150 / 255f);
            }
            else
            {
                // Only indices one apart count as neighbours. Selecting 2 then clicking 1 or 3
                // swaps; clicking 4 or 2 again only clears the selection.
                if (IsAdjoin(chooseIndex, index))
                {
                    Sprite sprite = m_Triggers[chooseIndex].sprite;
                    m_Triggers[chooseIndex].sprite = m_Triggers[index].sprite;
                    m_Triggers[index].sprite = sprite;
                    m_Triggers[chooseIndex].color = new Color(200f, 200f, 200f, 255f);
                    int curKey = m_MyKey[chooseIndex];
                    m_MyKey[chooseIndex] = m_MyKey[index];
                    m_MyKey[index] = curKey;
                }
                m_Triggers[chooseIndex].rectTransform.Find("shadowImage").GetComponent<Image>().Shadow(0f);
                chooseIndex = -1;
            }
            // Runs after selection-only clicks too, so a click can also open the lock when the
            // order already matches.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }

        private bool IsAdjoin(int chooseIndex, int changeIndex)
        {
            if (chooseIndex + 1 == changeIndex || chooseIndex - 1 == changeIndex)
            {
                return true;
            }
            return false;
        }

        public override void LockReset()
        {
            if(chooseIndex != -1)
            {
                m_Triggers[chooseIndex].rectTransform.Find("shadowImage").GetComponent<Image>().Shadow(0f);
            }
            chooseIndex = -1;
            // Depends on CloseInit having filled m_initKey first.
            m_initKey.CopyTo(m_MyKey, 0);
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_initKey[i]];
            }
        }

        public override void LockOpen()
        {
            // Removes the selection shadow so the solved view shows no piece still darkened.
            if (chooseIndex != -1)
            {
                m_Triggers[chooseIndex].rectTransform.Find("shadowImage").GetComponent<Image>().Shadow(0f);
            }
            base.LockOpen();
        }

        public override void Close()
        {
            base.Close();
            // Only an unsolved puzzle is put back to its starting order, so a solved arrangement
            // stays in place.
            if(DataMgr.IsDo(m_OpreationName) == false)
            {
                if (chooseIndex != -1)
                {
                    m_Triggers[chooseIndex].rectTransform.Find("shadowImage").GetComponent<Image>().Shadow(0f);
                }
                chooseIndex = -1;
                m_initKey.CopyTo(m_MyKey, 0);
                for (int i = 0; i < m_Triggers.Length; i++)
                {
                    m_Triggers[i].sprite = m_Sprites[m_initKey[i]];
                }
            }
        }
    }
}
