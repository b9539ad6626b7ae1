/*
 * On opening, refreshes the box puzzle's key dots after the base panel opens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    public class M7Room8BoxGamePanel : MPanelBase
    {
        public M7BoxDownGame m_boxDownGame;

        public override void Open()
        {
            base.Open();
            m_boxDownGame.Open();
        }

    }
}
