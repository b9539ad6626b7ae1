/*
 * Stores the letter one on-screen key adds to the code; M4SetKeyLock writes it and
 * M4KeybordTextLock reads it when the key is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M4KeybordItem : MonoBehaviour
    {
        public string m_KeyValue;
        void Awake()
        {
            // Needs a Button on the same GameObject.
            GetComponent<Button>().onClick.AddListener(Btn_Click);
        }

        public void Btn_Click()
        {
        }
    }
}
