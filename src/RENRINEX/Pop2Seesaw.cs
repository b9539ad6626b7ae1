/*
 * Seesaw popup where four plates weighing 1, 3, 5 and 7 are placed on or taken off two sides. Each
 * plate's side is saved under SetM2Plate plus its index, and -1 means not placed. Init rebuilds
 * the sides from those keys and tilts the seesaw and pointer to match. Each placement retilts
 * them, and a level result gives a key item, saves the solved flag and switches off all taps.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace RENRINEX
{
    public class Pop2Seesaw : PopBase
    {
        public Image[] m_TriggerImages;
        public Image[] m_PlateImages;
        public RectTransform m_SeesawTrans;
        public RectTransform m_PointerTrans;
        //水平条上盘子装置的父容器
        public RectTransform[] m_HorizontalTrans;
        /// <summary>
        /// Filled in Init, so Btn_SetPlate and Btn_GetPlate need Init to have run first.
        /// </summary>
        private RectTransform[] m_PlateTrans = new RectTransform[4];
        /// <summary>
        /// Weight of each plate by its index; the plate index comes from the digit in the item
        /// name.
        /// </summary>
        private int[] m_Weight = { 1, 3, 5, 7 };
        /// <summary>
        /// Index 0 is the left side and 1 the right. Each list holds plate indices, so a side's
        /// load is the sum of their weights.
        /// </summary>
        private List<int>[] m_SetedPlates = { new List<int>(), new List<int>() };
        Window_Bag m_Bag;

        public override void Init()
        {
            for (int i = 0; i < 4; i++)
            {
                int index = DataMgr.GetInt("SetM2Plate" + i, -1);
                m_PlateTrans[i] = m_PlateImages[i].rectTransform;
                if (index != -1)
                {
                    m_SetedPlates[index].Add(i);
                    m_PlateTrans[i].SetParent(m_HorizontalTrans[index]);
                    m_PlateImages[i].Visiable(true);
                }
            }
            // Example: left holds plates 0 and 3 (1+7=8), right holds 1 and 2 (3+5=8), so weightDiff is 0
            // and the seesaw is level.
            int l2 = 0; int r2 = 0;
            for (int i = 0; i < m_SetedPlates[0].Count; i++)
            {
                l2 += m_Weight[m_SetedPlates[0][i]];
            }
            for (int i = 0; i < m_SetedPlates[1].Count; i++)
            {
                r2 += m_Weight[m_SetedPlates[1][i]];
            }
            int weightDiff = l2 - r2;
            // Restoring applies 2 degrees per unit of imbalance, matching the tween used by taps.
            m_SeesawTrans.Rotate(new Vector3(0, 0, weightDiff * 2));
            m_PointerTrans.Rotate(new Vector3(0, 0, weightDiff * 2));

            // A solved seesaw keeps its restored pose but blocks every trigger and plate tap.
            if (DataMgr.GetBool("OpenM2Seesaw"))
            {
                for (int i = 0; i < m_TriggerImages.Length; i++)
                {
                    m_TriggerImages[i].raycastTarget = false;
                }
                for (int i = 0; i < m_PlateImages.Length; i++)
                {
                    m_PlateImages[i].raycastTarget = false;
                }
            }
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

            base.Init();
        }

        public void Btn_SetPlate(int index)
        {
            if (m_Bag.m_SelectedItem != null)
                if (m_Bag.m_SelectedItem.m_Info.m_ItemName.StartsWith("M2Plate"))
                {
                    // The eighth character of the item name is the plate index, so M2Plate3 gives
                    // plate 3, weight 7. Only one digit is read.
                    int plateIndex = int.Parse(m_Bag.m_SelectedItem.m_Info.m_ItemName.Substring(7, 1));
                    DataMgr.SaveInt("SetM2Plate" + plateIndex, index);
                    m_SetedPlates[index].Add(plateIndex);
                    m_PlateTrans[plateIndex].SetParent(m_HorizontalTrans[index]);
                    // Clearing the local tilt after reparenting makes the plate take its angle
                    // from the side it joins.
                    m_PlateTrans[plateIndex].localRotation = Quaternion.identity;
                    m_PlateImages[plateIndex].Show(true);
                    m_Bag.UseItem(true);
                    int l = 0; int r = 0;
                    for (int i = 0; i < m_SetedPlates[0].Count; i++)
                    {
                        l += m_Weight[m_SetedPlates[0][i]];
                    }
                    for (int i = 0; i < m_SetedPlates[1].Count; i++)
                    {
                        r += m_Weight[m_SetedPlates[1][i]];
                    }
                    int weightDiff = l - r;
                    // DORotate sets an absolute angle, so the seesaw goes to weightDiff*2 degrees
                    // rather than turning by it. Left 7 against right 3 gives 8 degrees.
                    m_SeesawTrans.DORotate(new Vector3(0, 0, weightDiff * 2), 0.25f);
                    m_PointerTrans.DORotate(new Vector3(0, 0, weightDiff * 2), 0.25f);

                    // Solving is checked only when a plate is placed, never when one is taken
                    // back.
                    if (weightDiff == 0)
                    {
                        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo("M2Key"));
                        DataMgr.SaveDo("OpenM2Seesaw");
                        for (int i = 0; i < m_TriggerImages.Length; i++)
                        {
                            m_TriggerImages[i].raycastTarget = false;
                        }
                        for (int i = 0; i < m_PlateImages.Length; i++)
                        {
                            m_PlateImages[i].raycastTarget = false;
                        }
                    }
                }
        }

        public void Btn_GetPlate(int index)
        {
            m_PlateImages[index].Hide(false);

            m_PlateTrans[index].SetParent(transform);

            ItemInfo itemInfo = GameDataManager.GetItemInfo("M2Plate" + index);
            m_Bag.GetItem(itemInfo);
            int plateWeightIndex = DataMgr.GetInt("SetM2Plate" + index, -1);
            // Uses the saved side to pick which list to remove from, so the plate must currently
            // be placed.
            m_SetedPlates[plateWeightIndex].Remove(index);
            DataMgr.SaveString("SetM2Plate" + index, string.Empty);
            int l = 0; int r = 0;
            for (int i = 0; i < m_SetedPlates[0].Count; i++)
            {
                l += m_Weight[m_SetedPlates[0][i]];
            }
            for (int i = 0; i < m_SetedPlates[1].Count; i++)
            {
                r += m_Weight[m_SetedPlates[1][i]];
            }
            int weightDiff = l - r;

            // The seesaw also retilts on removal, at the same 2 degrees per unit of weight.
            m_SeesawTrans.DORotate(new Vector3(0, 0, weightDiff * 2), 0.25f);
            m_PointerTrans.DORotate(new Vector3(0, 0, weightDiff * 2), 0.25f);
        }
    }
}
