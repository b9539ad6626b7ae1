/*
 * Base for popup parts; subclasses override the empty Open and Close hooks.
 */
using UnityEngine;

namespace RENRINEX
{
    public class PopComponent : MonoBehaviour
    {
        public virtual void Open()
        {

        }
        public virtual void Close()
        {

        }
    }
}
