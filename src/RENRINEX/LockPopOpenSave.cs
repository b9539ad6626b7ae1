/*
 * Calls LockOpen right after the base Open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class LockPopOpenSave : LockBase
    {


        public override void Open()
        {
            base.Open();
            LockOpen();
        }

    }
}
