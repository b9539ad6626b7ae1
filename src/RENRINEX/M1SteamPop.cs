/*
 * Popup with no behaviour beyond its PopBase opening.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M1SteamPop : PopBase
    {
        
        public override void Open()
        {
            base.Open();

        }
    }
}
