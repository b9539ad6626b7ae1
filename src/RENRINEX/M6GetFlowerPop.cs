/*
 * Bag popup whose flower action calls GetFlower on the open scene, and only when that scene is an
 * M6Room7.
 */
using UnityEngine;
using UnityEngine.UI; 
using DG.Tweening;

namespace RENRINEX
{
public class M6GetFlowerPop : BagPopBase
{
  
    public void GetFlower()
    {
        M6Room7 m6room7 = MissionManager.Instance.NowOpenScene as M6Room7;
        if (m6room7 != null)
        {       
            m6room7.GetFlower();
        }
    }

}
}
