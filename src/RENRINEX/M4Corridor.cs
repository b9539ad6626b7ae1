using DG.Tweening;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 第4层走廊
    /// </summary>
    public class M4Corridor : CorridorBase
    {

    }
}
