/*
 * Holds the corridor's door items, which CorridorBase indexes by doorID minus one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace RENRINEX
{
    public class DoorClass : GameBase
    {
        public DoorItem[] m_DoorItems;
    }
}
