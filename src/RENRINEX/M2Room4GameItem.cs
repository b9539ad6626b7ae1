/*
 * Relays 2D trigger entries on this object to the OnTrigger action and does nothing when it is
 * unset.
 */
using System;
using UnityEngine;
namespace RENRINEX {
    public class M2Room4GameItem : MonoBehaviour
    {
        public Action OnTrigger;
        void OnTriggerEnter2D(Collider2D other)
        {
            if (OnTrigger != null) {
                OnTrigger();
            }
        }
    }
}
