using RENRINEX;
using UnityEngine;

namespace RENRINEX
{
    public class DebugShow : MonoBehaviour
    {

        // Start is called before the first frame update
        void Start()
        {
            // The object hides itself on its first frame.
            this.gameObject.SetActive(false);
        }

    }
}
